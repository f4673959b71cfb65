using System.Globalization;
using System.Windows.Forms;

namespace Devart.Shell
{
	/// <summary>
	/// Messages made from a format and its values.
	/// </summary>
	public static class MessageServiceFormatExtensions
	{
		public static void ShowError (this IMessageService messages, IWin32Window owner, string format, params object[] args)
		{
			messages.ShowError(owner, string.Format(CultureInfo.CurrentCulture, format, args));
		}
	}
}
