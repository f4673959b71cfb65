/*
 * Sets up the data comparison font-and-colors options page by reusing the shared FontColorsOptions
 * page, with its font family, size and default-font controls disabled.
 */
using DevExpress.XtraEditors;
using Devart.SytaTor.Utils;
using Devart.Shell;

namespace Devart.SytaTor.Compare {
	[OptionPage(Name = "OptionsForm_DataComparison", Feature = "DataComparer", Resource = typeof(Devart.SytaTor.CommonServicesSR), Order = 10)]
	[Devart.SytaTor.DataComparisonOptionPageCategory]
	internal class DataComparisonFontColorsOptions : FontColorsOptions {
		public DataComparisonFontColorsOptions() : base() {
			// This runs after the base constructor, which creates these controls.
			cbSize.Enabled = btDefaultFont.Enabled = cbFontFamily.Enabled = false;
		}
		
		public override string HelpKeyword { get { return DbHelpKeywords.OptionsDataCompareFontAndColors; } }
		public override string OptionGroupId { get { return "DataComparisonCommon"; } }
		public override bool CustomResetPageDefault { get { return true; } }
	}
}
