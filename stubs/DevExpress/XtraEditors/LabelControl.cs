// Stand-in for DevExpress.XtraEditors.LabelControl (DevExpress WinForms is not served): draws its text, with
// simple HTML tags (<b>, <href=...>) left out, and fits its size to the text as its AutoSizeMode says; a click on a
// label holding a link raises HyperlinkClick.
using System;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using DevExpress.Utils;

namespace DevExpress.XtraEditors
{
	public enum LabelAutoSizeMode
	{
		Default,
		None,
		Horizontal,
		Vertical
	}

	public class LabelControl : BaseControl
	{
		private static readonly Regex Tag = new Regex("<[^>]*>");
		private static readonly Regex Href = new Regex("<href=?([^>]*)>", RegexOptions.IgnoreCase);

		public LabelControl()
		{
			SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer | ControlStyles.SupportsTransparentBackColor, true);
			AutoSize = true;
		}

		public bool AllowHtmlString { get; set; }

		/// <summary>Whether an ampersand marks a mnemonic (kept; the stand-in draws the text as it is).</summary>
		public bool UseMnemonic { get; set; } = true;

		public string ToolTip { get; set; }

		/// <summary>Whether the label shows its ToolTip.</summary>
		public bool ShowToolTips { get; set; } = true;

		public ImageAlignToText ImageAlignToText { get; set; }

		/// <summary>
		/// How the label grows to show its text: Default and Horizontal fit its size to the text on one line, Vertical its
		/// height to the text wrapped at its width (unless it fills its container, which gives the height), None not at all.
		/// A label fitted to one line is AutoSize, so that a layout measures it by its text (Mono's table measures other
		/// controls by the size last set, which scaling may have cut).
		/// </summary>
		public LabelAutoSizeMode AutoSizeMode
		{
			get { return autoSizeMode; }
			set
			{
				autoSizeMode = value;
				AutoSize = value == LabelAutoSizeMode.Default || value == LabelAutoSizeMode.Horizontal;
				FitToText();
			}
		}

		private LabelAutoSizeMode autoSizeMode;

		/// <summary>The size of a label that neither fits itself to its text nor is given one (Windows Forms' Label's).</summary>
		protected override Size DefaultSize => new Size(100, 23);

		public override Size GetPreferredSize(Size proposedSize)
		{
			bool wrap = autoSizeMode == LabelAutoSizeMode.Vertical;
			string text = string.IsNullOrEmpty(DisplayText) ? " " : DisplayText;
			Size size = TextRenderer.MeasureText(text, Font, wrap ? new Size(Math.Max(1, Width - Padding.Horizontal), int.MaxValue) : Size.Empty, wrap ? TextFormatFlags.WordBreak : TextFormatFlags.SingleLine);
			// As high as the lines are drawn, descenders and underscores included (Mono draws them a pixel below the height
			// it measures), as the real label is its font's line high.
			return new Size(wrap ? Width : size.Width + Padding.Horizontal, size.Height + 1 + Padding.Vertical);
		}

		private void FitToText()
		{
			if (autoSizeMode == LabelAutoSizeMode.None || autoSizeMode == LabelAutoSizeMode.Vertical && Dock == DockStyle.Fill)
				return;
			Size preferred = GetPreferredSize(Size.Empty);
			if (autoSizeMode == LabelAutoSizeMode.Vertical)
				Height = preferred.Height;
			else
				Size = preferred;
		}

		protected override void OnFontChanged(EventArgs e)
		{
			base.OnFontChanged(e);
			FitToText();
		}

		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			if (autoSizeMode == LabelAutoSizeMode.Vertical)
				FitToText();
		}

		protected override void OnPaddingChanged(EventArgs e)
		{
			base.OnPaddingChanged(e);
			FitToText();
		}

		/// <summary>
		/// Text too long for the label ends in an ellipsis.
		/// </summary>
		public bool AutoEllipsis { get; set; }

		public LabelLineOrientation LineOrientation { get; set; }

		/// <summary>Draws a line across the label (down it when vertical) where it has no text.</summary>
		public bool LineVisible { get; set; }

		public event HyperlinkClickEventHandler HyperlinkClick;

		/// <summary>The text as shown: without tags when HTML is allowed.</summary>
		public string DisplayText => AllowHtmlString ? Tag.Replace(Text ?? string.Empty, string.Empty) : Text;

		protected override void OnTextChanged(EventArgs e)
		{
			base.OnTextChanged(e);
			FitToText();
			Invalidate();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			if (LineVisible && string.IsNullOrEmpty(DisplayText))
			{
				Rectangle r = ClientRectangle;
				if (LineOrientation == LabelLineOrientation.Vertical)
					e.Graphics.DrawLine(SystemPens.ControlDark, r.Width / 2, 0, r.Width / 2, r.Height);
				else
					e.Graphics.DrawLine(SystemPens.ControlDark, 0, r.Height / 2, r.Width, r.Height / 2);
				return;
			}
			TextRenderer.DrawText(e.Graphics, DisplayText, Font, ClientRectangle, ForeColor, AutoEllipsis ? TextFormatFlags.EndEllipsis : TextFormatFlags.WordBreak | TextFormatFlags.Left);
		}

		protected override void OnClick(EventArgs e)
		{
			base.OnClick(e);
			if (AllowHtmlString && HyperlinkClick != null)
			{
				Match match = Href.Match(Text ?? string.Empty);
				HyperlinkClick(this, new HyperlinkClickEventArgs { Link = match.Success ? match.Groups[1].Value : null, Text = DisplayText });
			}
		}

		/// <summary>Where the line LineVisible asks for is drawn (the stand-in draws it across the middle).</summary>
		public LineLocation LineLocation { get; set; }
	}
}
