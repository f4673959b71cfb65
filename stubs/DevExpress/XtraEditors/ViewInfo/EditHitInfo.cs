// Stand-in for DevExpress.XtraEditors.ViewInfo.EditHitInfo (DevExpress WinForms is not served): where a point falls in
// an editor - nowhere (empty) or in its box, and the point itself in the editor's coordinates.
using System.Drawing;

namespace DevExpress.XtraEditors.ViewInfo
{
	public class EditHitInfo
	{
		public EditHitInfo(Point hitPoint, bool isInEdit)
		{
			HitPoint = hitPoint;
			IsInEdit = isInEdit;
		}

		public Point HitPoint { get; }

		public bool IsInEdit { get; }

		public bool IsEmpty
		{
			get { return !IsInEdit; }
		}
	}
}
