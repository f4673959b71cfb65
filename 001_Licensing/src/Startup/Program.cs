/*
 * Validates the license through LicenseGuard first, so an invalid license throws out of Main
 * before Run starts. Run then builds, starts and disposes the shell, and treats cancellation as a
 * quiet exit.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Devart.Shell;
using Licensing;
using Product;
using Shell2;

namespace Startup
{
	[LicenseProvider(typeof(LicenseGuard))]
	internal class Program
	{
		[STAThread]
		internal static void Main (string[] args)
		{
			LicenseManager.Validate(typeof(Program));
			Run();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static void Run ()
		{
			try
			{
				using (MainShell shell = new MainShell(new ShellInitParameters(new ProductInfo())))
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
