// Stand-in for DevExpress.XtraLayout.LayoutControl (DevExpress WinForms is not served): a panel holding the controls
// of its items where the form's designer placed them, with the texts of its root's items.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraLayout
{
	public class LayoutControl : Panel, ISupportInitialize
	{
		public LayoutControlGroup Root { get; set; }

		public bool AllowCustomization { get; set; }

		public bool UseLocalBindingContext { get; set; }

		public OptionsCustomizationForm OptionsCustomizationForm { get; } = new OptionsCustomizationForm();

		public OptionsFocus OptionsFocus { get; } = new OptionsFocus();

		/// <summary>Where each root item's text is drawn: how far right of the designer's place.</summary>
		private readonly Dictionary<BaseLayoutItem, int> shifts = new Dictionary<BaseLayoutItem, int>();

		public void BeginInit()
		{
		}

		public void EndInit()
		{
		}

		/// <summary>The items' places are in the designer's units, as the controls' are: they scale with the controls (a form
		/// whose font is larger than the designer's).</summary>
		protected override void ScaleControl(SizeF factor, BoundsSpecified specified)
		{
			base.ScaleControl(factor, specified);
			foreach (BaseLayoutItem item in Root?.Items ?? new LayoutItemCollection())
			{
				item.Location = Point.Round(new PointF(item.Location.X * factor.Width, item.Location.Y * factor.Height));
				item.Size = Size.Round(new SizeF(item.Size.Width * factor.Width, item.Size.Height * factor.Height));
				item.TextSize = Size.Round(new SizeF(item.TextSize.Width * factor.Width, item.TextSize.Height * factor.Height));
			}
		}

		/// <summary>An item's text stands left of its control; where the text is wider than the designer measured it, the
		/// control and the items after it on its row move right by the difference (and the items after a control wider than
		/// its item with it).</summary>
		protected override void OnHandleCreated(EventArgs e)
		{
			base.OnHandleCreated(e);
			// Once: a handle made again finds its controls moved already.
			if (shifts.Count > 0)
				return;
			foreach (IGrouping<int, BaseLayoutItem> row in (Root?.Items ?? new LayoutItemCollection()).GroupBy(item => item.Location.Y))
			{
				int shift = 0;
				foreach (BaseLayoutItem item in row.OrderBy(item => item.Location.X))
				{
					shifts[item] = shift;
					if (item is LayoutControlItem withControl && withControl.Control != null)
					{
						if (HasText(item))
							shift += Math.Max(0, TextRenderer.MeasureText(item.Text, Font).Width - item.TextSize.Width);
						withControl.Control.Left += shift;
						shift = Math.Max(shift, withControl.Control.Right - item.Location.X - item.Size.Width);
					}
				}
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			foreach (KeyValuePair<BaseLayoutItem, int> shifted in shifts.Where(shifted => HasText(shifted.Key)))
			{
				BaseLayoutItem item = shifted.Key;
				TextRenderer.DrawText(e.Graphics, item.Text, Font, new Point(item.Location.X + shifted.Value + item.Spacing.Left, item.Location.Y + (item.Size.Height - Font.Height) / 2), ForeColor);
			}
		}

		private static bool HasText(BaseLayoutItem item) => item.TextVisible && !string.IsNullOrEmpty(item.Text) && !(item is LayoutControlGroup);
	}

	public class OptionsCustomizationForm
	{
		public Rectangle DesignTimeCustomizationFormPositionAndSize { get; set; }
	}

	public class OptionsFocus
	{
		public bool EnableAutoTabOrder { get; set; } = true;

		public bool AllowFocusControlOnLabelClick { get; set; }
	}
}
