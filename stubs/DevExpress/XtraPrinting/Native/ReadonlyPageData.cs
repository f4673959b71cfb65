// Stand-in for DevExpress.XtraPrinting.Native.ReadonlyPageData (DevExpress WinForms is not served): the page layout it is made from.
using System.Drawing.Printing;

namespace DevExpress.XtraPrinting.Native
{
	public class ReadonlyPageData
	{
		public ReadonlyPageData(Margins margins, Margins minMargins, PaperKind paperKind, bool landscape)
		{
			Margins = margins;
			MinMargins = minMargins;
			PaperKind = paperKind;
			Landscape = landscape;
		}

		public Margins Margins { get; }

		public Margins MinMargins { get; }

		public PaperKind PaperKind { get; }

		public bool Landscape { get; }
	}
}
