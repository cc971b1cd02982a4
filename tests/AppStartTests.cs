using System;
using System.IO;
using Android.App;
using Android.Widget;
using Start;
using Xunit;

public class AppStartTests
{
    /// <summary>
    /// The start as a user sees it, through the start example: splash, agreement (accepted), then MainActivity in trial
    /// mode with its six grid items, and a trial licence file written under the data root.
    /// </summary>
    [Fact]
    public void StartShowsAgreementThenMainGridInTrialMode()
    {
        var home = Environment.GetEnvironmentVariable("HOME");
        var root = Path.Combine(Path.GetTempPath(), "appstart-" + Guid.NewGuid().ToString("N"));
        try
        {
            Assert.Equal("AgreementActivity", StartProgram.Launch(root).GetType().Name);
            StartProgram.Run("tap agreement_check_layout");
            StartProgram.Run("tap agreement_continue");

            var main = AndroidHost.Current;
            Assert.Equal("MainActivity", main.GetType().Name);
            var ids = AndroidHost.ResourceClass.GetNestedType("Id");
            var grid = main.FindViewById<GridView>((int)ids.GetField("gridView").GetRawConstantValue());
            Assert.Equal(6, grid.Adapter.Count);
            Assert.Equal(main.GetString((int)AndroidHost.ResourceClass.GetNestedType("String").GetField("trial").GetRawConstantValue()), main.ActionBar.Subtitle);
            Assert.Contains("\"isTrial\":true", File.ReadAllText(Path.Combine(root, "sdcard", "Brimeto.Ems.License", "App.Droid", "license.json")));
        }
        finally
        {
            AndroidHost.Reset();
            Environment.SetEnvironmentVariable("HOME", home);
        }
    }
}
