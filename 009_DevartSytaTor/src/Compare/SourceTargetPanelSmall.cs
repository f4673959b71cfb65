/*
 * Shows a compact header for one compared object pair: the source name and icon, an operation icon
 * in the middle, then the target name, a layout button and the inherited expand/collapse button.
 * The constructor builds the nested table layouts, and callers fill in names, types and the
 * comparison state through setters. Both buttons follow the enabled state of the
 * DetailsSeparateLayout command in DocumentCompare.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Devart.Shell;
using Devart.Shell.Controls;
using Devart.Shell.Core.Interfaces.Services.Command;
using Devart.Shell.Drawing;
using Devart.Windows.Forms;
using Devart.Windows.Forms.XtraEditors;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;

using Devart.SytaTor;
using Devart.SytaTor.Controls;
using Resources = Devart.SytaTor.CompareSR;

namespace Devart.SytaTor.Compare
{
	public class SourceTargetPanelSmall : PanelWithCollapseButton
	{
		private readonly DPictureBox pbOperation;
		private readonly DLabelControl lbSource;
		private readonly DLabelControl lbTarget;
		private readonly TransparentButton btLayout;
		protected readonly DTableLayoutPanel tlpLayoutButtons;
		
		public SourceTargetPanelSmall()
		{
			this.Name = "SourceTargetPanelSmall";

			this.Padding = Padding.Empty;
			// Collapsed is set here before btLayout is created further down, which is why
			// OnCollapsedChanged checks btLayout for null.
			this.Collapsed = false;

			ExpandCollapseButton.Anchor = AnchorStyles.None;
			ExpandCollapseButton.AutoSize = true;
			ExpandCollapseButton.Dock = DockStyle.None;
			ExpandCollapseButton.ImageLocation = ImageLocation.Default;
			ExpandCollapseButton.ImageIndex = ServiceManager.Images.GetImageIndex(54);
			ExpandCollapseButton.ImageList = ServiceManager.Images.ImageList;
			ExpandCollapseButton.Kind = ButtonPredefines.Glyph;
			ExpandCollapseButton.Margin = Paddings.DefaultMargin;
			
			pbOperation = new DPictureBox () { Name = "pbOperation" };

			lbSource = new DLabelControl()
			{
				AutoSizeMode = LabelAutoSizeMode.None,
				Dock = DockStyle.Fill,
				ImageAlignToText = ImageAlignToText.RightCenter,
				Name = "lbSource",
				Text = CompareSR.SourceTargetPanelSmall_lbSource_Text,
			};
			// Far alignment with the icon on the right keeps the source text and its type icon
			// against the central operation picture, mirroring the target label on the other side.
			lbSource.Appearance.TextOptions.HAlignment = HorzAlignment.Far;
			lbSource.Appearance.TextOptions.Trimming = Trimming.EllipsisPath;

			lbTarget = new DLabelControl () 
			{
				AutoSizeMode = LabelAutoSizeMode.None,
				Dock = DockStyle.Fill,
				Name = "lbTarget",
				Text = CompareSR.SourceTargetPanelSmall_lbTarget_Text,
			};
			lbTarget.Appearance.TextOptions.Trimming = Trimming.EllipsisPath;

			btLayout = new TransparentButton () 
			{
				Anchor = AnchorStyles.None,
				AutoSize = true,
				ImageList = ServiceManager.Images.ImageList,
				ImageIndex = ServiceManager.Images.GetImageIndex(1828),
				Margin = Paddings.DefaultMargin,
				Name = "btLayout",
			};
			btLayout.Click += new EventHandler(this.btLayout_Click);

			tlpLayoutButtons = new DTableLayoutPanel () { Name = "tlpLayoutButtons" };

			var tlpLeft = new DTableLayoutPanel () { Name = "tlpLeft" };
			tlpLeft.SuspendLayout ();
			// Two columns: column 0 holds tlpLayoutButtons, which is protected so subclasses can
			// fill it, and column 1, at 100 percent, gives the rest of the width to the source
			// label.
			tlpLeft.InitColumnStyles (2,
				( 1, new ColumnStyle (SizeType.Percent, 100f))
			);
			tlpLeft.InitRowStyles (1, ( 0, new RowStyle (SizeType.Percent, 100f)));
			tlpLeft.Controls.Add (tlpLayoutButtons, 0, 0);
			tlpLeft.Controls.Add (lbSource, 1, 0);
			tlpLeft.ResumeLayout (false);

			var tlpRight = new DTableLayoutPanel () { Name = "tlpRight" };
			tlpRight.SuspendLayout ();
			// Three columns: the target label in column 0 takes the spare width, followed by the
			// layout button and the expand/collapse button at the right edge.
			tlpRight.InitColumnStyles (3,
				( 0, new ColumnStyle (SizeType.Percent, 100f))
			);
			tlpRight.InitRowStyles (1, ( 0, new RowStyle (SizeType.Percent, 100f)));
			tlpRight.Controls.Add (lbTarget, 0, 0);
			tlpRight.Controls.Add (btLayout, 1, 0);
			tlpRight.Controls.Add (ExpandCollapseButton.Stick (AnchorStyles.Right), 2, 0);
			tlpRight.ResumeLayout (false);

			var tlpLayout = new DTableLayoutPanel () { Name = "tlpLayout" };
			tlpLayout.SuspendLayout ();
			// Columns 0 and 2 split the width 50/50, so the operation picture in column 1 stays
			// centred between source and target.
			tlpLayout.InitColumnStyles (3,
				( 0, new ColumnStyle (SizeType.Percent, 50f)),
				( 2, new ColumnStyle (SizeType.Percent, 50f))
			);
			tlpLayout.InitRowStyles (1, ( 0, new RowStyle (SizeType.Percent, 100f)));
			tlpLayout.Controls.Add (tlpLeft, 0, 0);
			tlpLayout.Controls.Add (pbOperation, 1, 0);
			tlpLayout.Controls.Add (tlpRight, 2, 0);
			tlpLayout.ResumeLayout (false);

			this.Controls.Add (tlpLayout);
			this.Controls.SetChildIndex (tlpLayout, 0);
			
			// With no argument the buttons just mirror the command's current state, so a panel
			// built while the command is disabled starts with both buttons hidden.
			UpdateLayoutButton ();
		}

		/// <summary>
		/// Sets the tooltip for a layout button.
		/// </summary>
		/// <value>The layout button tooltip.</value>
		public string ButtonLayoutToolTip
		{
			set { btLayout.ToolTip = value; }
		}        

		/// <summary>
		/// Gets or sets the source object name.
		/// </summary>
		/// <value>The source object name.</value>
		public string SourceObjectName
		{
			get { return lbSource.Text; }
			set { lbSource.Text = value; }
		}

		/// <summary>
		/// Sets the type of the source object.
		/// </summary>
		/// <value>The type of the source object.</value>
		public string SourceObjectType
		{
			// A null or empty type clears the icon instead of looking one up.
			set { lbSource.Image = string.IsNullOrEmpty(value) ? null : new ImageDescriptor(SytaTorUtils.GetImageByType(value)); }
		}       

		/// <summary>
		/// Gets or sets the target object name.
		/// </summary>
		/// <value>The target object name.</value>
		public string TargetObjectName
		{
			get { return lbTarget.Text; }
			set { lbTarget.Text = value; }
		}

		/// <summary>
		/// Sets the target type of the object.
		/// </summary>
		/// <value>The type of the target object.</value>
		public string TargetObjectType
		{
			set { lbTarget.Image = string.IsNullOrEmpty(value) ? null : new ImageDescriptor(SytaTorUtils.GetImageByType(value)); }
		}      

		/// <summary>
		/// Sets the image of the operation.
		/// </summary>
		/// <value>The image of the operation.</value>
		public ComparisonState ComparisonState
		{
			set
			{
				pbOperation.Image = new ImageDescriptor(GetIconIndex(value), ServiceManager.Images.ImageSize);
			}
		}

		/// <summary>
		/// Maps each listed state to an image id, and any other state gives 0.
		/// </summary>
		private int GetIconIndex(ComparisonState state)
		{
			switch (state)
			{
				case ComparisonState.NotEqual:
					return 1840;
				case ComparisonState.SourceOnly:
					return 1841;
				case ComparisonState.TargetOnly:
					return 1839;
				case ComparisonState.Identical:
					return 1838;
				case ComparisonState.Conflict:
					return 1817;
				default:
					return 0;
			}			
		}

		/// <summary>
		/// Does nothing if the command is not registered. Otherwise UpdateCommand refreshes its
		/// state first and an explicit value then overrides it. Both buttons are enabled and
		/// visible only while the command is enabled, so enabled: false hides both.
		/// </summary>
		public void UpdateLayoutButton (Boolean? enabled = null)
		{
			var command = ServiceManager.Commands.FindCommand ("DetailsSeparateLayout", "DocumentCompare");
			if (command != null)
			{
				ServiceManager.Commands.UpdateCommand (command, null);

				if (enabled != null)
					command.Enabled = enabled.Value;

				ExpandCollapseButton.Enabled = ExpandCollapseButton.Visible = command.Enabled;
				btLayout.Enabled = btLayout.Visible = command.Enabled;
			}
		}

		public void SetLabelsVisible (Boolean visible)
		{
			// Only the three content controls are toggled. The buttons keep whatever
			// UpdateLayoutButton last set.
			pbOperation.Visible =
			lbSource.Visible =
			lbTarget.Visible = visible;
		}

		protected override void OnCollapsedChanged()
		{
			base.OnCollapsedChanged();

			if (btLayout != null)
				btLayout.Visible = !Collapsed;
		}

		private void btLayout_Click(object sender, EventArgs e)
		{
			// The command runs first, then UpdateLayoutButton(false) overrides the refreshed
			// state. After one click both buttons stay disabled and hidden until
			// UpdateLayoutButton is called again.
			ServiceManager.Commands.InvokeCommand ("DetailsSeparateLayout", "DocumentCompare", null);

			UpdateLayoutButton (enabled: false);
		}
	}
}
