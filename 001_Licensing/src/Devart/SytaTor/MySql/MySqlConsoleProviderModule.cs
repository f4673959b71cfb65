/*
 * Declares a sealed module tagged with the Provider feature that inherits everything from
 * MySqlProviderModule.
 */
using Devart.Shell;
using System.Runtime.InteropServices;

namespace Devart.SytaTor.MySql
{
	[Devart.Shell.Module("B593D99D-094E-4BFE-BE32-A52744872D82", true, Feature = "Provider")]
	[Guid("B593D99D-094E-4BFE-BE32-A52744872D82")]
	public sealed class MySqlConsoleProviderModule : MySqlProviderModule
	{
	}
}
