// Stand-in for DevExpress.Utils.Drawing.ObjectInfoArgs and BorderPainter (DevExpress WinForms is not served): the
// bounds an element is drawn in, and the border around a client rectangle (one pixel each side).
using System.Drawing;

namespace DevExpress.Utils.Drawing
{
	public class ObjectInfoArgs
	{
		public Rectangle Bounds { get; set; }

		public ObjectState State { get; set; }
	}

	public class BorderPainter
	{
		public virtual int BorderWidth => 1;

		public Rectangle CalcBoundsByClientRectangle (ObjectInfoArgs info)
		{
			return Rectangle.Inflate(info.Bounds, BorderWidth, BorderWidth);
		}
	}
}

namespace DevExpress.Utils.Drawing
{
	/// <summary>The bounds a border is drawn around, with the appearance it is drawn in.</summary>
	public class BorderObjectInfoArgs : ObjectInfoArgs
	{
		public BorderObjectInfoArgs(AppearanceObject appearance, System.Drawing.Rectangle bounds, AppearanceObject backAppearance)
		{
			Appearance = appearance;
			Bounds = bounds;
		}

		public AppearanceObject Appearance { get; }
	}
}
