/*
 * Defines the scroll bar annotation settings, a view model over them, and the options page that
 * binds check boxes to that view model. ScrollBarOptionGroup registers five flags, all on by
 * default. The view model reads and writes the flags straight through whichever group it holds,
 * and raises change notifications so the bound controls refresh. The page opens an edit session on
 * the "ScrollBar" group in LoadToControls and hands that group to the view model. ApplyChanges or
 * DiscardChanges then closes the session with or without a commit. The master flag
 * ShowAnnotationOverVerticalScrollBar drives the Enabled state of the other four check boxes.
 */
#region Using Directives


using Devart.ComponentModel;
using Devart.ComponentModel.MVVM;
using Devart.SytaTor.Shell.Options;
using Devart.SytaTor.Shell.Properties;
using Devart.Shell;
using Devart.Shell.Common.OptionGroup;
using Devart.Shell.UI.Forms.Options;

#endregion

namespace Devart.SytaTor.Shell.Options
{
	/// <summary>
	/// The name given here is the same id the page below passes to StartEditGroup and
	/// FinishEditGroup.
	/// </summary>
	[OptionGroup(Name = "ScrollBar")]
	internal class ScrollBarOptionGroup : SimpleOptionGroup
	{
		#region Constructors

		public ScrollBarOptionGroup()
		{
			AddOption("ShowAnnotationOverVerticalScrollBar", true);
			AddOption("ShowChanges", true);
			AddOption("ShowMarks", true);
			AddOption("ShowErrorsAndWarnings", true);
			AddOption("ShowCaretPosition", true);
		}

		#endregion
	}

	/// <summary>
	/// Holds no flag values itself. Each getter reads from OptionGroup and each setter writes to
	/// it, so swapping the group changes every value at once.
	/// </summary>
	public class ScrollBarOptionPageViewModel : ViewModelBase
	{
		#region Public Properties

		public bool ShowAnnotationOverVerticalScrollBar
		{
			get { return OptionGroup.GetValue<bool>("ShowAnnotationOverVerticalScrollBar"); }
			set
			{
				// Skipping equal values avoids writing to the group and raising notifications when
				// a binding echoes the current value back.
				if(ShowAnnotationOverVerticalScrollBar != value)
				{
					OptionGroup.SetValue("ShowAnnotationOverVerticalScrollBar", value);
					// The four *Enabled properties return this flag, so they are announced as
					// well. Turning it from true to false disables the check boxes for changes,
					// marks, errors and caret position, but keeps their own stored values.
					OnPropertyChanged("ShowAnnotationOverVerticalScrollBar", "ShowChangesEnabled", "ShowMarksEnabled", "ShowErrorsAndWarningsEnabled", "ShowCaretPositionEnabled");
				}
			}
		}

		public bool ShowChanges
		{
			get { return OptionGroup.GetValue<bool>("ShowChanges"); }
			set
			{
				if(ShowChanges != value)
				{
					OptionGroup.SetValue("ShowChanges", value);
					OnPropertyChanged("ShowChanges");
				}
			}
		}

		/// <summary>
		/// A read-only mirror of the master flag, bound to the Enabled state of its check box; the
		/// other three *Enabled properties work the same way.
		/// </summary>
		public bool ShowChangesEnabled
		{
			get { return ShowAnnotationOverVerticalScrollBar; }
		}

		public bool ShowMarks
		{
			get { return OptionGroup.GetValue<bool>("ShowMarks"); }
			set
			{
				if(ShowMarks != value)
				{
					OptionGroup.SetValue("ShowMarks", value);
					OnPropertyChanged("ShowMarks");
				}
			}
		}

		public bool ShowMarksEnabled
		{
			get { return ShowAnnotationOverVerticalScrollBar; }
		}

		public bool ShowErrorsAndWarnings
		{
			get { return OptionGroup.GetValue<bool>("ShowErrorsAndWarnings"); }
			set
			{
				if(ShowErrorsAndWarnings != value)
				{
					OptionGroup.SetValue("ShowErrorsAndWarnings", value);
					OnPropertyChanged("ShowErrorsAndWarnings");
				}
			}
		}

		public bool ShowErrorsAndWarningsEnabled
		{
			get { return ShowAnnotationOverVerticalScrollBar; }
		}

		public bool ShowCaretPosition
		{
			get { return OptionGroup.GetValue<bool>("ShowCaretPosition"); }
			set
			{
				if(ShowCaretPosition != value)
				{
					OptionGroup.SetValue("ShowCaretPosition", value);
					OnPropertyChanged("ShowCaretPosition");
				}
			}
		}

		public bool ShowCaretPositionEnabled
		{
			get { return ShowAnnotationOverVerticalScrollBar; }
		}

		internal ScrollBarOptionGroup OptionGroup
		{
			// Created lazily with defaults, so the bindings have values before the page loads a
			// real group; LoadToControls replaces it.
			get { return optionGroup ?? (optionGroup = new ScrollBarOptionGroup()); }
			set
			{
				// Null is rejected, and the full refresh runs only when SetPropertyValue returns
				// true.
				if(SetPropertyValue(ref optionGroup, Argument.VerifyNotNull(value, "value")))
					OnOptionGroupChanged();
			}
		}

		#endregion

		#region Internal Methods

		/// <summary>
		/// Resets the given group to its defaults. A refresh is raised only when that group is the
		/// bound one, since the controls show no other group.
		/// </summary>
		internal void ResetOptionGroup(ScrollBarOptionGroup group)
		{
			group.SetDefaults();
			if(OptionGroup == group)
				OnOptionGroupChanged();
		}

		#endregion

		#region Private Methods

		private void OnOptionGroupChanged()
		{
			// Lists all nine properties, because a new or reset group can change every flag and
			// therefore every Enabled state.
			OnPropertyChanged("ShowAnnotationOverVerticalScrollBar", "ShowChanges", "ShowChangesEnabled", "ShowMarks", "ShowMarksEnabled", "ShowErrorsAndWarnings", "ShowErrorsAndWarningsEnabled", "ShowCaretPosition", "ShowCaretPositionEnabled");
		}

		#endregion

		#region Private Fields

		private ScrollBarOptionGroup optionGroup;

		#endregion
	}
}

namespace ErrorList
{
	[TextEditorOptionPageCategory]
	[OptionPage(Id = "ScrollBar", Category = "TextEditor", Name = "ScrollBarOptionPageName", Resource = typeof(Resources), Order = 80)]
	internal class ScrollBarOptionPage : OptionPage
	{
		#region Constructors

		public ScrollBarOptionPage()
		{
			this.Padding = new System.Windows.Forms.Padding(4, 0, 0, 0);

			var layout = new Devart.Windows.Forms.DTableLayoutPanel
			{
				Name = "tlpScrollBar",
			};
			var labelDisplay = new Devart.Windows.Forms.XtraEditors.DSeparator(Resources.ScrollBarOptionPage_lbDisplay_Text, DevExpress.Utils.HorzAlignment.Default)
			{
				Name = "lbDisplay"
			};
			var chkShowAnnotationOverVerticalScrollBar = new Devart.Windows.Forms.XtraEditors.DCheckEdit()
			{
				Name = "chkShowAnnotationOverVerticalScrollBar",
				Text = Resources.ScrollBarOptionPage_chkShowAnnotationOverVerticalScrollBar_Text
			};
			var chkShowChanges = new Devart.Windows.Forms.XtraEditors.DCheckEdit()
			{
				Name = "chkShowChanges",
				Text = Resources.ScrollBarOptionPage_chkShowChanges_Text
			};
			var chkShowMarks = new Devart.Windows.Forms.XtraEditors.DCheckEdit()
			{
				Name = "chkShowChanges",
				Text = Resources.ScrollBarOptionPage_chkShowMarks_Text
			};
			var chkShowErrorsAndWarnings = new Devart.Windows.Forms.XtraEditors.DCheckEdit()
			{
				Name = "chkShowErrorsAndWarnings",
				Text = Resources.ScrollBarOptionPage_chkShowErrorsAndWarnings_Text
			};
			var chkShowCaretPosition = new Devart.Windows.Forms.XtraEditors.DCheckEdit()
			{
				Name = "chkShowCaretPosition",
				Text = Resources.ScrollBarOptionPage_chkShowCaretPosition_Text
			};
			// The sub-options are indented one step further than the master check box, which shows
			// that they depend on it.
			layout.BeginLayout().
				Add(labelDisplay, 0, 0).
				Add(chkShowAnnotationOverVerticalScrollBar, 0, 1).IndentLeft(1).
				Add(chkShowChanges, 0, 2).IndentLeft(2).
				Add(chkShowMarks, 0, 3).IndentLeft(2).
				Add(chkShowErrorsAndWarnings, 0, 4).IndentLeft(2).
				Add(chkShowCaretPosition, 0, 5).IndentLeft(2).
				FillVertically(6, 100f).FillHorizontally(100f).
			EndLayout();
			this.Controls.Add(layout);

			// The context creates the view model of the given type. Checked is bound to each flag
			// and Enabled to its *Enabled mirror, so unchecking the master check box disables the
			// four below it.
			DevExpress.Utils.MVVM.MVVMContext mvvm = new DevExpress.Utils.MVVM.MVVMContext(this.Components);
			mvvm.ContainerControl = this;
			mvvm.ViewModelType = typeof(ScrollBarOptionPageViewModel);
			var fluent = mvvm.OfType<ScrollBarOptionPageViewModel>();
			fluent.SetBinding(chkShowAnnotationOverVerticalScrollBar, checkBox => checkBox.Checked, viewModel => viewModel.ShowAnnotationOverVerticalScrollBar);
			fluent.SetBinding(chkShowChanges, checkBox => checkBox.Checked, viewModel => viewModel.ShowChanges);
			fluent.SetBinding(chkShowChanges, checkBox => checkBox.Enabled, viewModel => viewModel.ShowChangesEnabled);
			fluent.SetBinding(chkShowMarks, checkBox => checkBox.Checked, viewModel => viewModel.ShowMarks);
			fluent.SetBinding(chkShowMarks, checkBox => checkBox.Enabled, viewModel => viewModel.ShowMarksEnabled);
			fluent.SetBinding(chkShowErrorsAndWarnings, checkBox => checkBox.Checked, viewModel => viewModel.ShowErrorsAndWarnings);
			fluent.SetBinding(chkShowErrorsAndWarnings, checkBox => checkBox.Enabled, viewModel => viewModel.ShowErrorsAndWarningsEnabled);
			fluent.SetBinding(chkShowCaretPosition, checkBox => checkBox.Checked, viewModel => viewModel.ShowCaretPosition);
			fluent.SetBinding(chkShowCaretPosition, checkBox => checkBox.Enabled, viewModel => viewModel.ShowCaretPositionEnabled);

			// Kept so that the load, apply and reset overrides reach the same instance the
			// bindings use.
			viewModel = mvvm.GetViewModel<ScrollBarOptionPageViewModel>();
		}

		#endregion

		#region Public Properties

		public override bool CanResetPageDefaults
		{
			get { return true; }
		}

		public override bool CustomResetPageDefault
		{
			get { return true; }
		}

		public override string OptionGroupId
		{
			get { return "ScrollBar"; }
		}

		#endregion

		#region Public Methods

		public override void LoadToControls(IOptionGroup optionGroup)
		{
			base.LoadToControls(optionGroup);
			// The cast throws InvalidCastException unless the group is a ScrollBarOptionGroup.
			// Assigning the group refreshes every bound control.
			viewModel.OptionGroup = (ScrollBarOptionGroup)optionGroup;
		}

		public override void LoadToControls()
		{
			base.LoadToControls();
			// Opens the edit session that ApplyChanges or DiscardChanges must later close, and
			// binds the edited group.
			viewModel.OptionGroup = (ScrollBarOptionGroup)ServiceManager.Options.StartEditGroup(OptionGroupId);
		}

		public override void ApplyChanges()
		{
			base.ApplyChanges();
			ServiceManager.Options.FinishEditGroup(OptionGroupId, true);
		}

		public override void DiscardChanges()
		{
			base.DiscardChanges();
			ServiceManager.Options.FinishEditGroup(OptionGroupId, false);
		}

		public override void ResetPageToDefault(IOptionGroup optionGroup)
		{
			base.ResetPageToDefault(optionGroup);
			// Delegates to the view model, so the defaults reach the controls when the reset group
			// is the bound one.
			viewModel.ResetOptionGroup((ScrollBarOptionGroup)optionGroup);
		}

		#endregion

		#region Private Fields

		private readonly ScrollBarOptionPageViewModel viewModel;

		#endregion
	}

	/// <summary>
	/// Has no members of its own. What it adds comes from its base class and its attributes, which
	/// reuse the page's "ScrollBar" id, category, name and order.
	/// </summary>
	[UserSettingsProvider]
	[OptionsUserSettingsCategory]
	[UserSettingsOption("ScrollBar", Name = "ScrollBarOptionPageName", Description = "ScrollBarSettingsOptionDescription", Resource = typeof(Resources), Category = "TextEditor", Order = 80)]
	internal class ScrollBarUserSettingsProvider : Devart.Shell.Common.UserSettingsProvider
	{
	}
}
