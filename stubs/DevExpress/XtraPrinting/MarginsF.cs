// Stand-in for DevExpress.XtraPrinting.MarginsF (DevExpress WinForms is not served): page margins as floats.
namespace DevExpress.XtraPrinting
{
	public class MarginsF
	{
		public MarginsF(float left, float right, float top, float bottom)
		{
			Left = left;
			Right = right;
			Top = top;
			Bottom = bottom;
		}

		public float Left { get; set; }

		public float Right { get; set; }

		public float Top { get; set; }

		public float Bottom { get; set; }
	}
}
