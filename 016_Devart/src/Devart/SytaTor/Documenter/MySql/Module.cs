/*
 * Declares the MySQL documenter module. Its module and Guid attributes share one identifier, and
 * its constructor passes the MySQL provider id to the documenter module base.
 */
using System.Runtime.InteropServices;
using Devart.SytaTor;
using Devart.SytaTor.Documenter;
using Devart.Shell;

namespace Devart.SytaTor.Documenter.MySql
{
	/// <summary>
	/// Represents SytaTor.Doc for MySQL Module
	/// </summary>
	[ModuleAttribute("1DAB9217-AB6C-4DA3-B183-B48B074F7993", false, Feature = "Documenter")]
	[GuidAttribute("1DAB9217-AB6C-4DA3-B183-B48B074F7993")]
	public class Module : DocumenterModule
	{
		public Module()
			: base(Constants.MySqlProviderId)
		{
		}
	}

}
