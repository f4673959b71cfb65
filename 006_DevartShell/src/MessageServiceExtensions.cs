using System.Windows.Forms;

namespace Devart.Shell
{
	/// <summary>
	/// Short forms of IMessageService.ShowMessage.
	/// </summary>
	public static class MessageServiceExtensions
	{
		/// <summary>
		/// A warning with one OK button under the product's name.
		/// </summary>
		public static void ShowWarning (this IMessageService service, IWin32Window owner, string text)
		{
			bool checkBoxValue = false;
			service.ShowMessage(owner, text, ServiceManager.Shell?.ProductInfo?.GetString("ProductFullName"), null, new[] { "OK" }, 0, 0, MessageIcon.Warning, null, ref checkBoxValue);
		}
	}
}
