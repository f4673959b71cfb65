namespace Devart.SytaTor.UI.ProgressControl
{
	/// <summary>
	/// A place that shows a progress panel over itself.
	/// </summary>
	public interface IProgressContainer
	{
		void ShowProgress(ProgressViewModel progress);

		void HideProgress(ProgressViewModel progress);
	}
}
