using System;
using System.Drawing;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace Devart.Shell.Controls
{
	/// <summary>
	/// Asks for one whole number under its description (an option's value an option page cannot
	/// edit in place). OK takes it only when it is a number the editor allows: not zero unless
	/// AllowZeroValue, not above MaxValue, and matching the mask when one is set.
	/// </summary>
	public class CustomValueEditor : SizeableDialog
	{
		private readonly Label description = new Label { Name = "lbDescription", Dock = DockStyle.Top, AutoSize = true, Padding = new Padding(0, 0, 0, 4) };
		private readonly TextBox edValue = new TextBox { Name = "edValue", Dock = DockStyle.Top };
		private readonly Button btOk = new Button { Name = "btOk", Text = "OK", DialogResult = DialogResult.OK };
		private readonly Button btCancel = new Button { Name = "btCancel", Text = "Cancel", DialogResult = DialogResult.Cancel };
		private Regex mask;

		public CustomValueEditor(int value, string descriptionText)
		{
			Text = descriptionText;
			description.Text = descriptionText;
			ClientSize = new Size(320, 100);
			StartPosition = FormStartPosition.CenterParent;
			FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 34, FlowDirection = FlowDirection.RightToLeft };
			buttons.Controls.Add(btCancel);
			buttons.Controls.Add(btOk);
			Panel content = new Panel { Dock = DockStyle.Fill, Padding = new Padding(8) };
			content.Controls.Add(edValue);
			content.Controls.Add(description);
			Controls.Add(content);
			Controls.Add(buttons);
			AcceptButton = btOk;
			CancelButton = btCancel;
			Result = value;
			SetCurrentItem(value.ToString(CultureInfo.InvariantCulture));
		}

		public bool AllowZeroValue { get; set; } = true;

		public int MaxValue { get; set; } = int.MaxValue;

		/// <summary>
		/// The number OK took.
		/// </summary>
		public int Result { get; private set; }

		public void SetCurrentItem(string value)
		{
			edValue.Text = value;
		}

		/// <summary>
		/// The text the value must match (a regular expression for MaskType.RegEx).
		/// </summary>
		public void SetEditorMask(string editMask, DevExpress.XtraEditors.Mask.MaskType maskType)
		{
			mask = maskType == DevExpress.XtraEditors.Mask.MaskType.RegEx ? new Regex("^(?:" + editMask + ")$") : null;
		}

		/// <summary>
		/// Whether the text is a value the editor allows, and which.
		/// </summary>
		public bool TryGetValue(string text, out int value)
		{
			value = 0;
			if (mask != null && !mask.IsMatch(text ?? string.Empty))
				return false;
			if (!int.TryParse(text, NumberStyles.Integer, CultureInfo.CurrentCulture, out value))
				return false;
			return value >= 0 && value <= MaxValue && (AllowZeroValue || value != 0);
		}

		protected override void OnFormClosing(FormClosingEventArgs e)
		{
			base.OnFormClosing(e);
			if (DialogResult != DialogResult.OK)
				return;
			if (!TryGetValue(edValue.Text.Trim(), out int value))
			{
				e.Cancel = true;
				edValue.Focus();
				return;
			}
			Result = value;
		}
	}
}
