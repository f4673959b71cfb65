using Devart.Shell;
using Devart.Shell.Common.OptionGroup;

namespace Devart.SytaTor.DataGeneration
{
	/// <summary>
	/// The data generator's option group ("DataGeneration"); a provider's group derives from it to register it
	/// under its feature. The preview formats are .NET date format strings; empty, the preview takes the
	/// culture's short date or general date and time.
	/// </summary>
	public abstract class DgOptionGroup : OptionGroup
	{
		[Persistent]
		public string DatePreviewFormat;

		[Persistent]
		public string DateTimePreviewFormat;

		[Persistent]
		public string DateTimeOffsetPreviewFormat;
	}
}
