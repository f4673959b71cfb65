// Stand-in for DevExpress.XtraEditors.SimpleButton (DevExpress WinForms is not served): a Windows Forms Button with
// the image options and tooltip callers set.
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.ViewInfo;

namespace DevExpress.XtraEditors
{
	public class SimpleButton : Button
	{
		public SimpleButtonImageOptions ImageOptions { get; } = new SimpleButtonImageOptions();

		/// <summary>Whether the text's HTML tags are drawn as formatting (the button shows the text as it is).</summary>
		public DevExpress.Utils.DefaultBoolean AllowHtmlDraw { get; set; }

		public new object ImageList
		{
			get { return ImageOptions.ImageList; }
			set { ImageOptions.ImageList = value; }
		}

		public new int ImageIndex
		{
			get { return ImageOptions.ImageIndex; }
			set { ImageOptions.ImageIndex = value; }
		}

		public bool AllowFocus
		{
			get { return GetStyle(ControlStyles.Selectable); }
			set { SetStyle(ControlStyles.Selectable, value); }
		}

		public AppearanceObject Appearance { get; } = new AppearanceObject();

		public AppearanceObject AppearanceDisabled { get; } = new AppearanceObject();

		public string ToolTip { get; set; }

		public PaintStyles PaintStyle { get; set; }

		/// <summary>
		/// The scale of the screen the button is drawn on.
		/// </summary>
		protected ScaleDPI ScaleDPI
		{
			get
			{
				using (Graphics graphics = CreateGraphics())
					return new ScaleDPI(graphics);
			}
		}

		public virtual Size CalcBestSize()
		{
			return GetPreferredSize(Size.Empty);
		}

		protected virtual BaseStyleControlViewInfo CreateViewInfo()
		{
			return new BaseStyleControlViewInfo(this);
		}

		/// <summary>Where the image stands beside the text.</summary>
		public ImageLocation ImageLocation { get; set; }

		/// <summary>The layout control whose look the button takes (kept).</summary>
		public object StyleController { get; set; }

		/// <summary>Whether a layout control sizes the button to its text (kept).</summary>
		public bool AutoWidthInLayoutControl { get; set; }
	}
}
