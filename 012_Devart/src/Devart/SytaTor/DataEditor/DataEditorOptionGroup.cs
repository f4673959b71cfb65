using System.ComponentModel;
using Devart.Shell;

namespace Devart.SytaTor.DataEditor
{
	/// <summary>
	/// How data grids write values: the format of floating-point numbers and of dates with their times.
	/// </summary>
	[OptionGroup(Name = "DataEditor")]
	public class DataEditorOptionGroup : OptionGroup
	{
		[DefaultValue("G")]
		public string FloatFormat;

		[DefaultValue("yyyy-MM-dd HH:mm:ss")]
		public string DateTimeEditFormat;
	}
}
