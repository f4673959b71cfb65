using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Devart.Shell.Studio;
using Product;
using Shell2;

namespace Startup
{
	/// <summary>
	/// The studio's start (Studio.exe): the program's licence check, then the studio on its main window.
	/// </summary>
	public static class StudioProgram
	{
		public static void Main (string[] args)
		{
			LicenseManager.Validate(typeof(Program));
			Run(args);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void Run (string[] args)
		{
			try
			{
				using (StudioMainShell shell = new StudioMainShell(new StudioInitParameters(new ProductInfo()) { Arguments = args }))
				{
					shell.Start();
				}
			}
			catch (OperationCanceledException)
			{
			}
		}
	}
}
