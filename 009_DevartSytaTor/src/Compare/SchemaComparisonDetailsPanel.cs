/*
 * Shows a compact toolbar of six toggle buttons above a text comparison view and keeps them in
 * step with an ITextCompareControl. Word wrap, line numbers and white space flip their own pushed
 * state and write it straight to the control. Hex, sort columns and format DDL instead run named
 * shell commands, and their pushed look is set from outside. Each button's Tag holds a boxed bool
 * that says whether the button may be shown. Its visibility is that flag ANDed with the panel not
 * being collapsed. SetComparisonControl must run before the collapse handler starts applying
 * visibility.
 */
using System;
using System.Windows.Forms;
using Devart.Shell;
using Devart.Shell.Controls;
using Devart.Shell.Core.Interfaces.Services.Command;
using Devart.SytaTor;
using Devart.Windows.Forms;
using Devart.Windows.Forms.XtraEditors;
using DevExpress.XtraEditors;

namespace Devart.SytaTor.Compare
{
	public class SchemaComparisonDetailsPanel : SourceTargetPanelSmall
	{
		/// <summary>
		/// Every button's Tag is the permission flag read by SetCalculatorButtonVisibility, and
		/// Visible is set only through that flag or SetupToolbarButtons.
		/// </summary>
		private readonly TransparentButton btWordWrap;

		private readonly TransparentButton btWhiteSpace;

		private readonly TransparentButton btShowNumbers;

		private readonly TransparentButton btHex;

		private readonly TransparentButton btSortColumns;

		private readonly TransparentButton btFormatDdl;

		/// <summary>
		/// The attached comparison view, null until SetComparisonControl gives one; IsInitialized
		/// reports exactly this.
		/// </summary>
		private ITextCompareControl comparisonControl;

		/// <summary>
		/// Only the pushed look changes here; clicking this button does not flip it, so the owner
		/// sets the value after the command runs.
		/// </summary>
		public bool SortColumns
		{
			get
			{
				return btSortColumns.Pushed;
			}
			set
			{
				btSortColumns.Pushed = value;
			}
		}

		public bool FormatDdl
		{
			get
			{
				return btFormatDdl.Pushed;
			}
			set
			{
				btFormatDdl.Pushed = value;
			}
		}

		/// <summary>
		/// The getter unboxes Tag, so Tag must first be set by this setter or by
		/// SetupToolbarButtons. The setter stores the permission and applies it at once, and it
		/// stays hidden while the panel is collapsed.
		/// </summary>
		public bool SortColumnsVisible
		{
			get
			{
				return (bool)btSortColumns.Tag;
			}
			set
			{
				btSortColumns.Tag = value;
				SetCalculatorButtonVisibility(btSortColumns, value && !base.Collapsed);
			}
		}

		public bool ViewWhiteSpaceVisible
		{
			get
			{
				return (bool)btWhiteSpace.Tag;
			}
			set
			{
				btWhiteSpace.Tag = value;
				SetCalculatorButtonVisibility(btWhiteSpace, value && !base.Collapsed);
			}
		}

		public bool ViewHexVisible
		{
			get
			{
				return (bool)btHex.Tag;
			}
			set
			{
				btHex.Tag = value;
				SetCalculatorButtonVisibility(btHex, value && !base.Collapsed);
			}
		}

		public bool IsInitialized => comparisonControl != null;

		public SchemaComparisonDetailsPanel()
		{
			base.Name = "SchemaComparisonDetailsPanel";
			btWordWrap = new TransparentButton
			{
				Anchor = AnchorStyles.None,
				AutoSize = true,
				Name = "btWrap",
				Margin = Paddings.DefaultMargin,
				ImageList = ServiceManager.Images.ImageList,
				ImageIndex = ServiceManager.Images.GetImageIndex(212),
				ToolTip = TextCompareSR.WordWrapCmdTooltip
			};
			btWordWrap.Click += BtWordWrap_Click;
			btShowNumbers = new TransparentButton
			{
				Anchor = AnchorStyles.None,
				AutoSize = true,
				Name = "btShowNumbers",
				Margin = Paddings.DefaultMargin,
				ImageList = ServiceManager.Images.ImageList,
				ImageIndex = ServiceManager.Images.GetImageIndex(218),
				ToolTip = TextCompareSR.ShowLineNumbersCmdTooltip
			};
			btShowNumbers.Click += BtShowNumbers_Click;
			btWhiteSpace = new TransparentButton
			{
				Anchor = AnchorStyles.None,
				AutoSize = true,
				Name = "btShowWhiteSpace",
				Margin = Paddings.DefaultMargin,
				ImageList = ServiceManager.Images.ImageList,
				ImageIndex = ServiceManager.Images.GetImageIndex(213),
				ToolTip = TextCompareSR.ViewWhiteSpaceTooltip
			};
			btWhiteSpace.Click += BtWhiteSpace_Click;
			btHex = new TransparentButton
			{
				Anchor = AnchorStyles.None,
				AutoSize = true,
				Name = "btShowHex",
				Margin = Paddings.DefaultMargin,
				ImageList = ServiceManager.Images.ImageList,
				ImageIndex = ServiceManager.Images.GetImageIndex(2206),
				ToolTip = TextCompareSR.ViewHexTooltip
			};
			btHex.Click += BtHex_Click;
			btSortColumns = new TransparentButton
			{
				Anchor = AnchorStyles.None,
				AutoSize = true,
				Name = "btSortColumns",
				Margin = Paddings.DefaultMargin,
				ImageList = ServiceManager.Images.ImageList,
				ImageIndex = ServiceManager.Images.GetImageIndex(100),
				ToolTip = TextCompareSR.SortColumnsAndConstraintsTooltip
			};
			btSortColumns.Click += SortColumnsAndConstraints_Click;
			btFormatDdl = new TransparentButton
			{
				Anchor = AnchorStyles.None,
				AutoSize = true,
				Name = "btFormatDdl",
				Margin = Paddings.DefaultMargin,
				ImageList = ServiceManager.Images.ImageList,
				ImageIndex = ServiceManager.Images.GetImageIndex(1837),
				ToolTip = TextCompareSR.FormatDdlCmdTooltip
			};
			btFormatDdl.Click += BtFormatDdl_Click;
			base.ButtonLayoutToolTip = CompareSR.TextCompareToolWindowCmdToolTip;
			// Layout is suspended while the six buttons go into one row of six columns, the first
			// held left by Paddings.StickLeft; layout then resumes without an immediate pass.
			tlpLayoutButtons.SuspendLayout();
			tlpLayoutButtons.InitColumnStyles(6);
			tlpLayoutButtons.InitRowStyles(1, (0, new RowStyle(SizeType.Percent, 100f)));
			tlpLayoutButtons.Controls.Add(Paddings.StickLeft(btWordWrap), 0, 0);
			tlpLayoutButtons.Controls.Add(btShowNumbers, 1, 0);
			tlpLayoutButtons.Controls.Add(btWhiteSpace, 2, 0);
			tlpLayoutButtons.Controls.Add(btHex, 3, 0);
			tlpLayoutButtons.Controls.Add(btFormatDdl, 4, 0);
			tlpLayoutButtons.Controls.Add(btSortColumns, 5, 0);
			tlpLayoutButtons.ResumeLayout(performLayout: false);
		}

		public void SetComparisonControl(ITextCompareControl control)
		{
			// Unsubscribing from the previous control before replacing it stops a swapped-out
			// control from still driving these buttons.
			if (comparisonControl != null)
			{
				comparisonControl.PropertyChanged -= ComparisonControl_PropertyChanged;
			}
			comparisonControl = control;
			// All six buttons are enabled only while a control is attached; passing null disables
			// them but leaves their Tag and Pushed values as they were.
			btWhiteSpace.Enabled = (btWordWrap.Enabled = (btShowNumbers.Enabled = (btSortColumns.Enabled = (btFormatDdl.Enabled = btHex.Enabled = control != null))));
			if (control != null)
			{
				// Order matters: capabilities set Tag and Visible first, the control's current
				// state then sets Pushed, and only after that does the panel listen for changes.
				SetupToolbarButtons();
				UpdateToolbarButtons();
				comparisonControl.PropertyChanged += ComparisonControl_PropertyChanged;
			}
		}

		public void SetHexPushed(bool isPushed)
		{
			btHex.Pushed = isPushed;
		}

		protected override void OnCollapsedChanged()
		{
			base.OnCollapsedChanged();
			// Before a control is attached nothing is toggled. Afterwards each Tag still vetoes
			// showing its button, so expanding never reveals a button that was ruled out.
			if (IsInitialized)
			{
				SetCalculatorButtonVisibility(btWordWrap, !base.Collapsed);
				SetCalculatorButtonVisibility(btShowNumbers, !base.Collapsed);
				SetCalculatorButtonVisibility(btWhiteSpace, !base.Collapsed);
				SetCalculatorButtonVisibility(btHex, !base.Collapsed);
				SetCalculatorButtonVisibility(btSortColumns, !base.Collapsed);
				SetCalculatorButtonVisibility(btFormatDdl, !base.Collapsed);
			}
		}

		private void SetupToolbarButtons()
		{
			// (caps | flag) == caps holds only when every bit of flag is already in caps. For
			// example, with caps = WordWrap | LineNumbers, the WhiteSpaces test fails, so that
			// button is hidden and marked not allowed.
			btWordWrap.Tag = (btWordWrap.Visible = (comparisonControl.Capabilities | TextCompareCapabilities.WordWrap) == comparisonControl.Capabilities);
			btShowNumbers.Tag = (btShowNumbers.Visible = (comparisonControl.Capabilities | TextCompareCapabilities.LineNumbers) == comparisonControl.Capabilities);
			btWhiteSpace.Tag = (btWhiteSpace.Visible = (comparisonControl.Capabilities | TextCompareCapabilities.WhiteSpaces) == comparisonControl.Capabilities);
			// These three are always allowed here; the *Visible properties can narrow them later.
			btSortColumns.Tag = true;
			btHex.Tag = true;
			btFormatDdl.Tag = true;
		}

		private void UpdateToolbarButtons()
		{
			btWordWrap.Pushed = comparisonControl.WordWrap;
			btShowNumbers.Pushed = comparisonControl.ShowLineNumbers;
			btWhiteSpace.Pushed = comparisonControl.ShowWhiteSpaces;
		}

		private void SetCalculatorButtonVisibility(CalculatorButton button, bool value)
		{
			// A Tag that was never set counts as not allowed, so the button stays hidden.
			bool flag = false;
			if (button.Tag != null)
			{
				flag = (bool)button.Tag;
			}
			button.Visible = value && flag;
		}

		private void BtShowNumbers_Click(object sender, EventArgs e)
		{
			// The view toggles flip their own pushed state and then write it to the control.
			btShowNumbers.Pushed = !btShowNumbers.Pushed;
			comparisonControl.ShowLineNumbers = btShowNumbers.Pushed;
		}

		private void BtWordWrap_Click(object sender, EventArgs e)
		{
			btWordWrap.Pushed = !btWordWrap.Pushed;
			comparisonControl.WordWrap = btWordWrap.Pushed;
		}

		private void BtWhiteSpace_Click(object sender, EventArgs e)
		{
			btWhiteSpace.Pushed = !btWhiteSpace.Pushed;
			comparisonControl.ShowWhiteSpaces = btWhiteSpace.Pushed;
		}

		private void BtHex_Click(object sender, EventArgs e)
		{
			// These handlers leave their button alone and run a named command in the
			// DocumentCompare group with no argument. SetHexPushed, SortColumns and FormatDdl set
			// the pushed look from outside.
			ServiceManager.Commands.InvokeCommand("HexView", "DocumentCompare", null);
		}

		private void SortColumnsAndConstraints_Click(object sender, EventArgs e)
		{
			ServiceManager.Commands.InvokeCommand("SortColumnsAlphabetical", "DocumentCompare", null);
		}

		private void BtFormatDdl_Click(object sender, EventArgs e)
		{
			ServiceManager.Commands.InvokeCommand("ComparisonFormatDdl", "DocumentCompare", null);
		}

		private void ComparisonControl_PropertyChanged(TextCompareControlProperties changedProperties)
		{
			// Keeps the view toggles in step when the control changes them itself; any value other
			// than these three is ignored.
			switch (changedProperties)
			{
			case TextCompareControlProperties.LineNumbers:
				btShowNumbers.Pushed = comparisonControl.ShowLineNumbers;
				break;
			case TextCompareControlProperties.WrapMode:
				btWordWrap.Pushed = comparisonControl.WordWrap;
				break;
			case TextCompareControlProperties.WhiteSpace:
				btWhiteSpace.Pushed = comparisonControl.ShowWhiteSpaces;
				break;
			}
		}
	}
}
