using Devart.Shell;

namespace ErrorList
{
	/// <summary>
	/// The control of the Error List window as ErrorListService reads the selected error from it.
	/// </summary>
	internal interface IErrorSelectionSource
	{
		IError SelectedError { get; }
	}
}
