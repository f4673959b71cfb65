// Stand-in for DevExpress.XtraEditors.ViewInfo.BaseEditViewInfo (DevExpress WinForms is not served): an editor's value and
// the text it shows for it.
namespace DevExpress.XtraEditors.ViewInfo
{
	public class BaseEditViewInfo
	{
		public object EditValue { get; set; }

		public virtual string DisplayText
		{
			get { return EditValue?.ToString() ?? string.Empty; }
		}

		/// <summary>The parts of the text the find panel matched (start, length); null when none.</summary>
		public DevExpress.Utils.Text.CharacterRange[] MatchedRanges { get; set; }

		public bool UseHighlightSearchAppearance { get; set; } = true;
	}
}
