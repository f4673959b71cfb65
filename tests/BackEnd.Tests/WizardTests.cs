/*
 * Runs a small wizard inside the studio, with the message service replaced by a recorder, and
 * drives it through its own form. TestWizard hooks the form's Shown event to run the test's
 * Script, which clicks buttons by name and ends by finishing or cancelling. Pages are registered
 * by id. CanShowPage and IsPageValid let a test skip or reject pages, and DoExecuteInternal
 * records the page and source it ran with or throws the Failure it was given. Validation and
 * failure messages arrive through ShowError, and that is how the tests see them.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Devart.Shell;
using Devart.Shell.Wizards;
using Devart.SytaTor.Wizards;
using Xunit;

namespace BackEnd.Tests
{
	/// <summary>
	/// The wizard framework under Xvfb: a two-page wizard driven through its window as the user would, its page rules,
	/// the validation messages, the work and the result.
	/// </summary>
	public class WizardTests
	{
		/// <summary>
		/// ShowMessage answers 0 without showing anything. Only ShowError texts are kept, in order,
		/// for the asserts.
		/// </summary>
		private sealed class RecordingMessages : IMessageService
		{
			public readonly List<string> Errors = new List<string>();

			public int ShowMessage (IWin32Window owner, string text, string caption, string details, string[] buttons, int defaultButton, int cancelButton, MessageIcon icon, string checkBoxText, ref bool checkBoxValue)
			{
				return 0;
			}

			public void ShowError (IWin32Window owner, string text)
			{
				Errors.Add(text);
			}

			public string DefaultCaption
			{
				get { return "Test"; }
			}
		}

		/// <summary>
		/// Loads counts every LoadStateInternal call. The text box is filled from the wizard only
		/// on the first load, so after Back it keeps what the user typed. SaveState writes the text
		/// to the wizard's Source, which IsPageValid and the work read.
		/// </summary>
		private sealed class SourcePage : WizardPage
		{
			public readonly TextBox Source = new TextBox();
			public int Loads;

			public SourcePage (IWizard wizard)
				: base(wizard)
			{
				Controls.Add(Source);
			}

			protected override void LoadStateInternal (bool firstTime)
			{
				Loads++;
				if (firstTime)
					Source.Text = ((TestWizard)Wizard).Source;
			}

			public override void SaveState ()
			{
				((TestWizard)Wizard).Source = Source.Text;
			}
		}

		/// <summary>
		/// An empty page that gives the wizard a second step to move to and back from.
		/// </summary>
		private sealed class OptionsPage : WizardPage
		{
			public OptionsPage (IWizard wizard)
				: base(wizard)
			{
			}
		}

		private sealed class TestWizard : SytaTorWizard
		{
			/// <summary>
			/// Run from the form's Shown event, which fires once, so a test scripts the whole
			/// session in one call.
			/// </summary>
			public Action<TestWizard, WizardForm> Script;
			public Exception Failure;
			/// <summary>
			/// Makes CanShowPage refuse PageOptions, so the source page has no next page.
			/// </summary>
			public bool SkipOptions;
			/// <summary>
			/// Adds the library's ProgressPage and FinishPage after the options page.
			/// </summary>
			public bool WithResultPages;
			public readonly List<string> Work = new List<string>();

			public TestWizard ()
				: base(null)
			{
				Caption = "Test";
				actionText = "Run";
			}

			public string Source { get; set; }

			protected override void RegisterPages ()
			{
				RegisterPage(typeof(SourcePage), "PageSource", "Source", "Choose the source", null);
				RegisterPage(typeof(OptionsPage), "PageOptions", "Options", "Set the options", null);
				if (WithResultPages)
				{
					RegisterPage(typeof(ProgressPage), "PageProgress", "Progress", "The work runs", null);
					RegisterPage(typeof(FinishPage), "PageFinish", "Finish", "The work is over", null);
				}
			}

			protected override bool CanShowPage (bool forward, string currentPageId, string candidateId)
			{
				return !(SkipOptions && candidateId == "PageOptions");
			}

			/// <summary>
			/// The MessageException text is what reaches ShowError, and the first test shows that
			/// the wizard then stays on the page.
			/// </summary>
			protected override bool IsPageValid (string pageId)
			{
				if (pageId == "PageSource" && string.IsNullOrEmpty(Source))
					throw new MessageException("Choose a source.");
				return base.IsPageValid(pageId);
			}

			protected override void DoExecuteInternal ()
			{
				if (Failure != null)
					throw Failure;
				Work.Add(CurrentPageId);
				Work.Add(Source);
				// The summary set here is what FinishPage shows.
				wizardResult.Summary = "Done with " + Source;
			}

			protected override WizardForm CreateWizardForm ()
			{
				WizardForm form = base.CreateWizardForm();
				form.Shown += (sender, e) => Script(this, form);
				return form;
			}
		}

		/// <summary>
		/// Runs the test in the studio started as its start does, its messages recorded.
		/// </summary>
		private static void InStudio (Action<RecordingMessages> body)
		{
			StudioHost.Run("Ent", shell =>
			{
				RecordingMessages messages = new RecordingMessages();
				ServiceManager.Container.RegisterInstance<IMessageService>(messages);
				body(messages);
			});
		}

		/// <summary>
		/// Searches child controls recursively and clicks the first control with that name.
		/// </summary>
		private static void Click (WizardForm form, string button)
		{
			((Button)form.Controls.Find(button, true)[0]).PerformClick();
		}

		/// <summary>
		/// Source starts as null, so the first Next fails validation: the page stays PageSource and
		/// the error is recorded. After the user types 'sakila', Next moves to PageOptions. Back
		/// reloads the source page, making Loads 2 while the typed text is kept. Finish then runs
		/// the work from PageSource.
		/// </summary>
		[Fact]
		public void PagesAreValidatedBeforeTheWizardMovesOnAndRuns ()
		{
			InStudio(messages =>
			{
				using (TestWizard wizard = new TestWizard())
				{
					List<string> seen = new List<string>();
					wizard.Script = (w, form) =>
					{
						seen.Add(w.CurrentPageId);
						Assert.False(w.CanGoBack);
						Click(form, "btnNext");
						seen.Add(w.CurrentPageId);
						((SourcePage)w.CurrentPage).Source.Text = "sakila";
						Click(form, "btnNext");
						seen.Add(w.CurrentPageId);
						Click(form, "btnBack");
						seen.Add(w.CurrentPageId);
						Assert.Equal(2, ((SourcePage)w.CurrentPage).Loads);
						Assert.Equal("sakila", ((SourcePage)w.CurrentPage).Source.Text);
						Click(form, "btnFinish");
					};
					wizard.SetProperty("Source", null);

					WizardResult result = wizard.Execute();

					Assert.Equal(new[] { "PageSource", "PageSource", "PageOptions", "PageSource" }, seen);
					Assert.Equal(new[] { "Choose a source." }, messages.Errors);
					Assert.Equal(WizardResultState.Success, result.State);
					Assert.Equal(new[] { "PageSource", "sakila" }, wizard.Work);
				}
			});
		}

		/// <summary>
		/// Keyboard: Tab goes through the buttons in the order they stand, and Next, turned off under the keyboard on the
		/// last page, hands it to the work's button, the one Enter runs.
		/// </summary>
		[Fact]
		public void TabFollowsTheButtonsAndTheLastPageHandsTheFocusToTheWork ()
		{
			InStudio(messages =>
			{
				using (TestWizard wizard = new TestWizard())
				{
					string[] order = null;
					Control focused = null;
					wizard.Script = (w, form) =>
					{
						Control Find(string name) => form.Controls.Find(name, true)[0];
						// GetNextControl with forward true gives the control that Tab reaches from
						// each button.
						order = new[] { form.GetNextControl(Find("btnBack"), true).Name, form.GetNextControl(Find("btnNext"), true).Name, form.GetNextControl(Find("btnFinish"), true).Name };
						Find("btnNext").Select();
						Click(form, "btnNext");
						// Read right after the move to the last page, where Next is turned off.
						focused = form.ActiveControl;
						Click(form, "btnCancel");
					};
					wizard.SetProperty("Source", "world");
					wizard.Execute();
					Assert.Equal(new[] { "btnNext", "btnFinish", "btnCancel" }, order);
					Assert.Equal("btnFinish", focused?.Name);
				}
			});
		}

		/// <summary>
		/// With SkipOptions, Next is off from the start, and Cancel before Finish gives a Cancel
		/// state, no work and Aborted set. With a Failure, Finish runs the work, its exception
		/// message goes to ShowError, the form stays open, and the result state is Error.
		/// </summary>
		[Fact]
		public void AWizardClosedBeforeItsWorkIsCancelledAndAFailedWorkKeepsTheWindow ()
		{
			InStudio(messages =>
			{
				using (TestWizard wizard = new TestWizard { SkipOptions = true })
				{
					wizard.Script = (w, form) =>
					{
						Assert.False(w.CanGoNext);
						Click(form, "btnCancel");
					};
					wizard.SetProperty("Source", "world");
					Assert.Equal(WizardResultState.Cancel, wizard.Execute().State);
					Assert.Empty(wizard.Work);
					Assert.True(wizard.Aborted);
				}

				using (TestWizard wizard = new TestWizard { Failure = new InvalidOperationException("The server went away.") })
				{
					wizard.Source = "world";
					wizard.Script = (w, form) =>
					{
						Click(form, "btnFinish");
						Assert.True(form.Visible);
						Click(form, "btnCancel");
					};
					Assert.Equal(WizardResultState.Error, wizard.Execute().State);
					Assert.Equal(new[] { "The server went away." }, messages.Errors);
				}
			});
		}

		/// <summary>
		/// Next reaches PageOptions, the last page before the result pages, so Next is off there.
		/// Finish runs the work on PageProgress, which records that page id, and then lands on
		/// PageFinish, where every navigation button is off and the work's summary is shown.
		/// </summary>
		[Fact]
		public void TheWorkRunsOnTheProgressPageAndItsResultStaysOnTheFinishPage ()
		{
			InStudio(messages =>
			{
				using (TestWizard wizard = new TestWizard { WithResultPages = true, Source = "sakila" })
				{
					List<string> seen = new List<string>();
					wizard.Script = (w, form) =>
					{
						Click(form, "btnNext");
						seen.Add(w.CurrentPageId);
						Assert.False(w.CanGoNext);
						Click(form, "btnFinish");
						seen.Add(w.CurrentPageId);
						Assert.True(form.Visible);
						Assert.False(w.CanGoBack || w.CanGoNext || w.CanFinish);
						Assert.Equal("Done with sakila", ((FinishPage)w.CurrentPage).Summary);
						Click(form, "btnCancel");
					};

					Assert.Equal(WizardResultState.Success, wizard.Execute().State);
					Assert.Equal(new[] { "PageOptions", "PageFinish" }, seen);
					Assert.Equal(new[] { "PageProgress", "sakila" }, wizard.Work);
				}
			});
		}
	}
}
