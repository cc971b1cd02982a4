using System;
using System.IO;
using Android.App;
using Android.Widget;
using App.Services.Interface;
using App.Services.Utils;
using Brimeto.Ems;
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
            Tests.OpticalSurveyTests.FreshLicenseManager();
            PlatBase.Reset();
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

    /// <summary>
    /// On a new data folder the main screen asks for the instrument series (those the driver set-up knows), stores the
    /// choice and goes on to the TPSDK licence check, which refuses here; a restart asks no more and goes to the check.
    /// </summary>
    [Fact]
    public void MainScreenAsksForTheSeriesOnce_ThenRunsTheLicenceCheck()
    {
        var home = Environment.GetEnvironmentVariable("HOME");
        var root = Path.Combine(Path.GetTempPath(), "appstart-" + Guid.NewGuid().ToString("N"));
        try
        {
            Tests.OpticalSurveyTests.FreshLicenseManager();
            PlatBase.Reset();
            StartProgram.Launch(root);
            StartProgram.Run("tap agreement_check_layout");
            StartProgram.Run("tap agreement_continue");
            Assert.Contains("5: R10", StartProgram.Describe());
            StartProgram.Run("pick listView 5");
            Assert.Equal(InstrumentSeries.R10, PlatBase.GetService<IInstrumentService>().GetInstrumentSerie());
            Assert.Contains("tvMessage: License activation failed.", StartProgram.Describe());

            AndroidHost.Reset();
            PlatBase.Reset();
            StartProgram.Launch(root);
            Assert.Equal("MainActivity", AndroidHost.Current.GetType().Name);
            Assert.DoesNotContain("R10", StartProgram.Describe());
            Assert.Contains("tvMessage: License activation failed.", StartProgram.Describe());
        }
        finally
        {
            Tests.OpticalSurveyTests.FreshLicenseManager();
            AndroidHost.Reset();
            Environment.SetEnvironmentVariable("HOME", home);
        }
    }
}
