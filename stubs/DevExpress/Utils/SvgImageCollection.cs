// Stand-in for DevExpress.Utils.SvgImageCollection (DevExpress WinForms is not served): SVG images by name,
// as HTML templates refer to them.
using System.Collections.Generic;
using DevExpress.Utils.Svg;

namespace DevExpress.Utils
{
	public class SvgImageCollection : Dictionary<string, SvgImage>
	{
	}
}
