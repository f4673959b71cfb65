// Stand-in for DevExpress.XtraEditors.ViewInfo.BaseEditViewInfo (DevExpress WinForms is not served): an editor's value and
// the text it shows for it; its bounds, the best size for its text, and where a point falls in it.
using System.Drawing;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors.ViewInfo
{
	public class BaseEditViewInfo
	{
		public BaseEditViewInfo()
		{
		}

		public BaseEditViewInfo(RepositoryItem item)
		{
			Item = item;
		}

		public RepositoryItem Item { get; }

		public object EditValue { get; set; }

		public virtual string DisplayText
		{
			get { return EditValue?.ToString() ?? string.Empty; }
		}

		/// <summary>The parts of the text the find panel matched (start, length); null when none.</summary>
		public DevExpress.Utils.Text.CharacterRange[] MatchedRanges { get; set; }

		public bool UseHighlightSearchAppearance { get; set; } = true;

		public virtual bool Enabled
		{
			get { return true; }
		}

		public Rectangle Bounds { get; set; }

		/// <summary>The point the mouse is at, in the editor's coordinates.</summary>
		public Point MousePosition { get; set; }

		public AppearanceObject Appearance { get; } = new AppearanceObject();

		public AppearanceObject PaintAppearance
		{
			get { return Appearance; }
		}

		public BorderPainter BorderPainter { get; } = new BorderPainter();

		/// <summary>The size the text takes, as CalcBestFitTextSize measured it.</summary>
		public Size TextSize { get; private set; }

		public virtual Size CalcBestFit(Graphics g)
		{
			CalcBestFitTextSize(g);
			Size client = CalcClientSize(g);
			return new Size(client.Width + TextSize.Width, System.Math.Max(client.Height, TextSize.Height));
		}

		protected void UpdatePainters()
		{
		}

		protected void CalcBestFitTextSize(Graphics g)
		{
			TextSize = Size.Ceiling(g.MeasureString(DisplayText, Appearance.Font ?? SystemFonts.DefaultFont));
		}

		/// <summary>The size of what the editor draws besides its text (a check box's glyph).</summary>
		protected virtual Size CalcClientSize(Graphics g)
		{
			return Size.Empty;
		}

		public EditHitInfo CalcHitInfo(Point point)
		{
			return new EditHitInfo(point, Bounds.IsEmpty || Bounds.Contains(point));
		}

		/// <summary>Whether the point is one the editor lights up under the mouse.</summary>
		protected virtual bool IsHotEdit(EditHitInfo hitInfo)
		{
			return !hitInfo.IsEmpty;
		}

		/// <summary>The error icon a cell shows, and its tooltip; shown when ShowErrorIcon is set.</summary>
		public Image ErrorIcon { get; set; }

		public virtual string ErrorIconText { get; set; }

		public bool ShowErrorIcon { get; set; }

		public bool FillBackground { get; set; }

		/// <summary>Where the error icon is drawn; empty when the editor shows none.</summary>
		public Rectangle ErrorIconBounds { get; set; }

		/// <summary>The tooltip at a point of the editor: the text it shows.</summary>
		public virtual ToolTipControlInfo GetToolTipInfo(Point point)
		{
			return new ToolTipControlInfo(EditValue, DisplayText);
		}

		/// <summary>Lays out the editor's content within its bounds.</summary>
		protected virtual void CalcClientRect(Rectangle bounds)
		{
			Bounds = bounds;
		}

		public virtual void Dispose()
		{
		}

		/// <summary>The size of the error icon the layout leaves room for.</summary>
		protected Size fErrorIconSize;

		/// <summary>Lays the editor out in its bounds; the stand-in's editors lay themselves out.</summary>
		public virtual void CalcViewInfo(System.Drawing.Graphics g)
		{
		}
	}
}
