// Stand-in for DevExpress.XtraEditors.Controls.EditorButton and its collection (DevExpress WinForms is not served):
// a button of a button editor, shown as a small Windows Forms button at the editor's right.
using System.Collections.ObjectModel;

namespace DevExpress.XtraEditors.Controls
{
	public class EditorButton
	{
		public EditorButton()
			: this(ButtonPredefines.Ellipsis)
		{
		}

		public EditorButton(ButtonPredefines kind)
		{
			Kind = kind;
		}

		public EditorButton(ButtonPredefines kind, string toolTip)
			: this(kind)
		{
			ToolTip = toolTip;
		}

		/// <summary>A button with its caption (width 0: the button's own), shown or not, at the left or not, with an image, a
		/// shortcut that presses it and a hint.</summary>
		public EditorButton(ButtonPredefines kind, string caption, int width, bool enabled, bool visible, bool isLeft, EditorButtonImageOptions imageOptions, DevExpress.Utils.KeyShortcut shortcut, string toolTip)
			: this(kind, toolTip)
		{
			Caption = caption;
			Width = width;
			Enabled = enabled;
			Visible = visible;
			IsLeft = isLeft;
			Shortcut = shortcut;
			if (imageOptions != null)
				Image = imageOptions.Image;
		}

		/// <summary>As above, the image placed as imageLocation says.</summary>
		public EditorButton(ButtonPredefines kind, string caption, int width, bool enabled, bool visible, bool isLeft, ImageLocation imageLocation, System.Drawing.Image image, DevExpress.Utils.KeyShortcut shortcut)
			: this(kind, caption, width, enabled, visible, isLeft, (EditorButtonImageOptions)null, shortcut, null)
		{
			ImageLocation = imageLocation;
			Image = image;
		}

		public ImageLocation ImageLocation { get; set; }

		/// <summary>Whether the image's transparent colour is drawn transparent.</summary>
		public bool EnableImageTransparency { get; set; }

		public ButtonPredefines Kind { get; set; }

		private string caption;

		/// <summary>The button's text; an editor's button shows it as it changes.</summary>
		public string Caption
		{
			get { return caption; }
			set
			{
				caption = value;
				CaptionChanged?.Invoke(this, System.EventArgs.Empty);
			}
		}

		internal event System.EventHandler CaptionChanged;

		public int Width { get; set; }

		public bool IsLeft { get; set; }

		public DevExpress.Utils.KeyShortcut Shortcut { get; set; }

		public string ToolTip { get; set; }

		public bool Visible { get; set; } = true;

		public bool Enabled { get; set; } = true;

		public SimpleButtonImageOptions ImageOptions { get; } = new SimpleButtonImageOptions();

		public System.Drawing.Image Image
		{
			get { return ImageOptions.Image; }
			set { ImageOptions.Image = value; }
		}

		/// <summary>As above, with the button's appearance, tag and super tip (the stand-in keeps the tag alone) and
		/// whether its image is drawn transparent.</summary>
		public EditorButton(ButtonPredefines kind, string caption, int width, bool enabled, bool visible, bool isLeft, ImageLocation imageLocation, System.Drawing.Image image, DevExpress.Utils.KeyShortcut shortcut, DevExpress.Utils.AppearanceObject appearance, string toolTip, object tag, DevExpress.Utils.SuperToolTip superTip, bool enableImageTransparency)
			: this(kind, caption, width, enabled, visible, isLeft, imageLocation, image, shortcut)
		{
			ToolTip = toolTip;
			Tag = tag;
			EnableImageTransparency = enableImageTransparency;
		}

		public object Tag { get; set; }
	}

	public class EditorButtonCollection : Collection<EditorButton>
	{
		public void AddRange(EditorButton[] buttons)
		{
			foreach (EditorButton button in buttons)
				Add(button);
		}
	}
}
