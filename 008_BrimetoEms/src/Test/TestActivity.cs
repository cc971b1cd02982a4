/*
 * Runs one named test case on screen. It reads the case name from the intent extra and looks it up
 * in CrossTest. It routes the case's output into a scrolling log view on the UI thread and adds a
 * button for each test, plus "Test All" and "Clear". The case is started at the end of OnCreate
 * and stopped in OnDestroy.
 */
using System;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

using Android.App;
using Android.Content.PM;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.OS;

using Brimeto.Ems.Cross;

namespace Brimeto.Ems.Test
{
    [Activity(Label = "TestActivity")]
    [CodeAttribute(Developers.ServiceModuleManager)]
    public class TestActivity : Activity
    {
        /// <summary>
        /// Intent extra key; TestMainActivity puts the case name under it when starting this
        /// activity.
        /// </summary>
        public static string kKeyTestCase = "TestCase";

		private TextView _title;
		private TextView _log_text;
		private CrossTestCase _test_case;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            Brimeto.Ems.Internal.GlobalConfiguration.TestMode = true;
            SetContentView(Resource.Layout.Test);

			_log_text = FindViewById<TextView>(Resource.Id.Log);
			_log_text.MovementMethod = new Android.Text.Method.ScrollingMovementMethod();

			// The activity must be started with extras; Extras is read without a null check.
			string test_case_name = Intent.Extras.GetString(kKeyTestCase);

			_test_case = CrossTest.Instance.FindTestCase(test_case_name);
			// An unknown name leaves only the empty log, with no buttons; the case is never
			// started, and OnDestroy skips stopping it.
			if (_test_case == null) { return; }

			_title = FindViewById<TextView>(Resource.Id.Title);
			_title.Text = _test_case.Name;
			_title.TextSize = _title.TextSize * 1.2f;
			_title.SetTextColor(Android.Graphics.Color.Cyan);

            // The scheduler comes from the UI synchronization context, so the result writer can
            // touch the log view.
            CrossTest.Instance.SetTaskScheduler(TaskScheduler.FromCurrentSynchronizationContext());
			CrossTest.Instance.SetResultWriter((s) =>
			{
				_log_text.Append(s + "\n");
	
				// scroll to bottom
				int scroll_limit = _log_text.Layout.GetLineTop(_log_text.LineCount) - _log_text.Height;
				// Example: 40 lines of 20 px give GetLineTop(40)=800; in a 300 px view that is
				// 500, so the view scrolls to 500. Shorter text gives a negative value and scrolls
				// to the top.
				if (scroll_limit > 0)
				{ _log_text.ScrollTo(0, scroll_limit); }
				else
				{ _log_text.ScrollTo(0, 0); }
			});

			AddTests(_test_case);
			AddTestAllButton(_test_case);
			AddClearButton(_test_case);

			_test_case.OnTestCaseStart();
        }

		protected override void OnDestroy()
		{
			if (_test_case != null)
			{ _test_case.OnTestCaseStop(); }
			base.OnDestroy();
		}

		private void AddTests(CrossTestCase test_case)
		{
			foreach (var test in test_case)
			{ AddTestDelegateToUI(test.name, test.handler); }
		}

		private void AddTestDelegateToUI(string test_name, EventHandler test_delegate)
		{
			var tests = FindViewById<LinearLayout>(Resource.Id.Tests);

			var button = new Button(this) { Text = test_name };
			button.Click += test_delegate;
			tests.AddView(button);
		}

		private void AddTestAllButton(CrossTestCase test_case)
		{
			// Added only when the case has tests. The handlers run one after another on the UI
			// thread, with a null sender.
			if (test_case.Count > 0)
			{
				EventHandler test_all = (sender, e) => { foreach (var test in test_case) { test.handler(null, EventArgs.Empty); } };
				AddTestDelegateToUI("Test All", test_all);
			}
		}

		private void AddClearButton(CrossTestCase test_case)
		{
			if (test_case.Count > 0)
			{
				var tests = FindViewById<LinearLayout>(Resource.Id.Tests);

				var button = new Button(this) { Text = "Clear" };
				// Empties only the log text; the test buttons stay.
				button.Click += (sender, e) => { _log_text.Text = ""; };
				tests.AddView(button);
			}
		}		
    }
}
