namespace Devart.Shell
{
	/// <summary>
	/// A control whose selection the clipboard commands (a context menu's Cut, Copy and Paste) act on.
	/// </summary>
	public interface IClipboardUser
	{
		bool CanCut { get; }

		bool CanCopy { get; }

		bool CanPaste { get; }

		void Cut();

		void Copy();

		void Paste();
	}
}
