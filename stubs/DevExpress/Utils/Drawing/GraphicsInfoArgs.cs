// Stand-in for DevExpress.Utils.Drawing.GraphicsInfoArgs, StyleObjectInfoArgs, HeaderObjectInfoArgs and ObjectPainter (DevExpress
// WinForms is not served): an element's bounds and caption as a painter draws it; the painter fills the bounds and writes
// the caption.
using System.Collections.Generic;
using System.Drawing;

namespace DevExpress.Utils.Drawing
{
	public class GraphicsInfoArgs : ObjectInfoArgs
	{
	}

	public class StyleObjectInfoArgs : GraphicsInfoArgs
	{
		public AppearanceObject Appearance { get; set; } = new AppearanceObject();
	}

	public class HeaderObjectInfoArgs : StyleObjectInfoArgs
	{
		public string Caption { get; set; }

		public Rectangle CaptionRect { get; set; }

		/// <summary>Whether the header draws its right edge (the last of a group may not).</summary>
		public bool AllowRightBorder { get; set; } = true;

		/// <summary>The elements drawn inside the header (a sort or filter glyph).</summary>
		public List<ObjectInfoArgs> InnerElements { get; } = new List<ObjectInfoArgs>();
	}

	public class ObjectPainter
	{
		public virtual void DrawObject(ObjectInfoArgs e)
		{
		}

		/// <summary>Has the element's painter draw it with the cache.</summary>
		public static void DrawObject(GraphicsCache cache, ObjectPainter painter, ObjectInfoArgs e)
		{
			painter?.DrawObject(e);
		}
	}
}

namespace DevExpress.Utils.Drawing
{
	/// <summary>An element drawn inside another (a header's sort glyph): its painter, its arguments, whether it shows.</summary>
	public class DrawElementInfo : ObjectInfoArgs
	{
		public ObjectPainter ElementPainter { get; set; }

		public ObjectInfoArgs ElementInfo { get; set; }

		public bool Visible { get; set; } = true;
	}
}
