namespace Devart.Shell
{
	/// <summary>
	/// What reported an error: it can go to the error's place and learns when the error leaves the list.
	/// </summary>
	public interface IErrorProvider
	{
		IError AddError(ErrorCategory category, string message, string description, object data);

		bool CanNavigate(IError error);

		void NavigateToError(IError error);

		void OnRemoveError(IError error);
	}
}
