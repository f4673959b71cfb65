// Stand-in for DevExpress.XtraEditors.Mask.MaskProperties (DevExpress WinForms is not served): an editor's input mask.
namespace DevExpress.XtraEditors.Mask
{
	public class MaskProperties
	{
		public string EditMask { get; set; } = string.Empty;

		public bool UseMaskAsDisplayFormat { get; set; }

		public MaskType MaskType { get; set; }

		public bool ShowPlaceHolders { get; set; } = true;
	}
}
