using System;

namespace Devart.SytaTor
{
	/// <summary>
	/// A document whose selection has a script to preview (the script preview window shows Preview and says so in
	/// PreviewInfo); UpdatePreview is raised when the script changes.
	/// </summary>
	public interface IScriptPreviewProvider
	{
		string Preview { get; }

		string PreviewInfo { get; }

		string FullPreviewInfo { get; }

		string Provider { get; }

		event EventHandler UpdatePreview;
	}
}
