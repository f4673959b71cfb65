using Devart.SytaTor.Controls;
using Devart.SytaTor.FindInvalidObjects.Models;

namespace Devart.SytaTor.FindInvalidObjects.UI.DockContent
{
	/// <summary>
	/// The window's side of a search run, as its progress presenter sees it.
	/// </summary>
	internal interface IFindInvalidObjectPresenter
	{
		bool IsAnalyzing { get; }

		void ShowProgress(ProgressControl control);

		void HideProgress();

		void AddResultItem(InvalidObjectModel invalidObject);
	}
}
