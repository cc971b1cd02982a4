/*
 * Lists the test cases found in this assembly as buttons. Each button opens TestActivity with the
 * case name in the intent extra. The shared CrossTest registry is cleared and filled again in
 * OnCreate, and cleared once more in OnDestroy. Instance points to the activity only after its
 * buttons are built.
 */
using System;
using System.Reflection;

using Android.App;
using Android.Content.PM;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.OS;

using Brimeto.Ems.Cross;

namespace Brimeto.Ems.Test
{
    [Activity(Label = "TestMainActivity")]
    [CodeAttribute(Developers.ServiceModuleManager)]
    public class TestMainActivity : Activity
    {
		public static Activity Instance { get; private set; }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            Brimeto.Ems.Internal.GlobalConfiguration.TestMode = true;
            SetContentView(Resource.Layout.TestMain);

			AddTestCases();

			foreach (var test in CrossTest.Instance)
			{ AddButtonForTest<TestActivity>(test.Name); }

			Instance = this;
        }

		protected override void OnDestroy()
		{
			CrossTest.Instance.Clear();
			base.OnDestroy();
		}

		private void AddTestCases()
		{
			// Clearing first keeps a re-created activity from registering each case twice.
			CrossTest.Instance.Clear();

			CrossTest.Instance.AddTestCases(Assembly.GetAssembly(GetType()).GetTypes());
		}

		private void AddButtonForTest(string text, Action action)
		{
			var tests = FindViewById<LinearLayout>(Resource.Id.Tests);

			var button = new Button(this) { Text = text };
			button.Click += (sender, e) => { action(); };
			tests.AddView(button);
		}

		private void AddButtonForTest<T>(string name) where T : Activity
		{
			// Each click starts a new TestActivity, passing the captured case name as its
			// kKeyTestCase extra.
			AddButtonForTest(name, new Action(() => {
				var intent = new Android.Content.Intent(this, typeof(T));
				intent.PutExtra(TestActivity.kKeyTestCase, name);
				StartActivity(intent);
			}));
		}
    }
}
