// Stand-in for DevExpress.XtraEditors.SimpleButton (DevExpress WinForms is not served): a Windows Forms Button with
// the image options and tooltip callers set; a click on a modal dialog closes it as on Windows (see OnClick).
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.ViewInfo;

namespace DevExpress.XtraEditors
{
	public class SimpleButton : Button
	{
		// Mono's Form keeps its result in this field; setting the property itself closes a modal form at once.
		private static readonly FieldInfo formDialogResult = typeof(Form).GetField("dialog_result", BindingFlags.Instance | BindingFlags.NonPublic);

		/// <summary>
		/// On Windows a button's click gives its form the button's DialogResult, raises Click, and the modal dialog
		/// closes only if a result is still set once the click is handled, so a handler that sets None keeps it open.
		/// Mono's Button sets the form's DialogResult before Click, and a modal form closes the moment it is set; so the
		/// button holds the result in the form while Click is raised, then sets the result that the click left.
		/// </summary>
		protected override void OnClick(EventArgs e)
		{
			Form form = FindForm();
			DialogResult result = DialogResult;
			if (result == DialogResult.None || form == null || !form.Modal || formDialogResult == null)
			{
				base.OnClick(e);
				return;
			}
			formDialogResult.SetValue(form, result);
			DialogResult = DialogResult.None;
			try
			{
				base.OnClick(e);
			}
			finally
			{
				DialogResult = result;
			}
			if (form.DialogResult != DialogResult.None)
				form.DialogResult = form.DialogResult;
		}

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
