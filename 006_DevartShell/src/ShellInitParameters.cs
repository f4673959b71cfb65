using System;
using System.Linq;

namespace Devart.Shell
{
	/// <summary>
	/// What a shell starts with: the product, and the command line (the process's own arguments unless set).
	/// </summary>
	public class ShellInitParameters
	{
		public ShellInitParameters (IProductInfo productInfo)
		{
			ProductInfo = productInfo;
			Arguments = Environment.GetCommandLineArgs().Skip(1).ToArray();
		}

		public IProductInfo ProductInfo { get; }

		public string[] Arguments { get; set; }

		/// <summary>
		/// The menus the shell's window offers.
		/// </summary>
		public ShellUIParameters UI { get; } = new ShellUIParameters();
		/// The folder of the product's settings under the user's application data.
		/// </summary>
		public string ConfigFolderName
		{
			get { return ProductInfo.GetString("ConfigFolderName"); }
		}
	}
}
