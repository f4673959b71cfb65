/*
 * A shell window's caption and visibility, and calls to show, activate and close it.
 */
namespace Devart.Shell
{
	public interface IWindow
	{
		string Caption { get; }

		bool Visible { get; }

		void Show();

		void ShowNoActivate();

		void Activate();

		void Close();
	}
}
