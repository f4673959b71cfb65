using System.IO;

namespace Devart.Shell
{
	/// <summary>
	/// What the shell's product gives for the places it keeps settings.
	/// </summary>
	public static class ShellExtensions
	{
		/// <summary>
		/// The key under HKEY_CURRENT_USER the product keeps its settings in, ending with a backslash
		/// (Software\Devart\&lt;product&gt;\).
		/// </summary>
		public static string GetRegistryRoot (this IShell shell)
		{
			string product = shell.ProductInfo.GetString("ConfigFolderName");
			if (string.IsNullOrEmpty(product))
				product = shell.ProductInfo.GetString("ProductShortName");
			return @"Software\Devart\" + product + @"\";
		}
	}
}
