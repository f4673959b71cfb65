using System.ComponentModel;
using System.Drawing;
using Devart.Shell;

namespace Devart.SytaTor.Compare
{
	/// <summary>
	/// How the data comparison document shows rows: the style of a value that differs from the other side's
	/// (CompareDiffValueCell, a text element its fonts and colours page edits), whether the one-sided tabs hide the
	/// other side's empty columns.
	/// </summary>
	[OptionGroup(Name = "DataComparisonCommon", Feature = "DataComparer")]
	public class DataComparisonCommonOptionGroup : OptionGroup
	{
		public DataComparisonCommonOptionGroup()
		{
			AddOption("CompareDiffValueCell", new TextElement { EnabledControls = EnabledControls.ForeColor | EnabledControls.BackColor, ForeColor = Color.FromArgb(192, 0, 0), BackColor = Color.FromArgb(255, 228, 225), FontStyle = FontStyle.Regular });
		}

		[DefaultValue(false)]
		public bool HideEmptyColumns;
	}
}
