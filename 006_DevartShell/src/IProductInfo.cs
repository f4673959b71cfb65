using System;
using System.Drawing;

namespace Devart.Shell
{
	/// <summary>
	/// The product's identity as the shell and its modules read it.
	/// </summary>
	public interface IProductInfo
	{
		Version Version { get; }

		Icon Icon { get; }

		BuildType BuildType { get; }

		string GetString(string type);

		Image GetImage(ProductImage imageType);

		Image GetImage(ProductImage imageType, double dpiX, double dpiY);
	}
}
