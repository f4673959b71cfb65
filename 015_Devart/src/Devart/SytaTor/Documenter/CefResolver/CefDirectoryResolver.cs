using System.IO;
using System.Reflection;

namespace Devart.SytaTor.Documenter.CefResolver
{
	/// <summary>
	/// Where the embedded browser's runtime ships: the "Cef" folder beside the assembly.
	/// </summary>
	public static class CefDirectoryResolver
	{
		public static string ResolveCefDirectory(this Assembly assembly)
		{
			return Path.Combine(Path.GetDirectoryName(assembly.Location), "Cef");
		}
	}
}
