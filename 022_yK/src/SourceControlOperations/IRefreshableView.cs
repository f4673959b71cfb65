using Devart.Shell;

namespace SourceControlOperations
{
	/// <summary>
	/// A view that can be refreshed and restyled.
	/// </summary>
	internal interface IRefreshableView
	{
		void DoRefresh();

		/// <summary>
		/// Called with the style service when the default visual style changes.
		/// </summary>
		void OnDefaultStyleChanged(IVisualStyleService service);
	}
}
