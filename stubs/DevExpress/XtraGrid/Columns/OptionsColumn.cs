// Stand-in for DevExpress.XtraGrid.Columns.OptionsColumn and OptionsColumnFilter (DevExpress WinForms is not served):
// what the user may do with a column, and whether it can be filtered by.
namespace DevExpress.XtraGrid.Columns
{
	public class OptionsColumnFilter
	{
		public bool AllowFilter { get; set; } = true;

		public bool AllowAutoFilter { get; set; } = true;
	}

	public class OptionsColumn
	{
		public bool AllowSize { get; set; } = true;

		public bool ShowInCustomizationForm { get; set; } = true;

		public DevExpress.Utils.DefaultBoolean AllowSort { get; set; } = DevExpress.Utils.DefaultBoolean.Default;

		public bool AllowFocus { get; set; } = true;

		public bool FixedWidth { get; set; }

		public bool AllowEdit { get; set; } = true;

		public bool AllowMove { get; set; } = true;

		public DevExpress.Utils.DefaultBoolean AllowMerge { get; set; } = DevExpress.Utils.DefaultBoolean.Default;

		private bool showCaption = true;

		/// <summary>Whether the column's header shows its caption; a bound grid's header follows it at once.</summary>
		public bool ShowCaption
		{
			get { return showCaption; }
			set
			{
				showCaption = value;
				ShowCaptionChanged?.Invoke();
			}
		}

		internal System.Action ShowCaptionChanged;

		public bool ReadOnly { get; set; }

		public bool AllowShowHide { get; set; } = true;

		public DevExpress.Utils.DefaultBoolean AllowGroup { get; set; } = DevExpress.Utils.DefaultBoolean.Default;
	}
}
