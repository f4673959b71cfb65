using System;
using System.IO;
using Devart.Shell;
using Shell2;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace System.Runtime.CompilerServices
{
	[AttributeUsage(AttributeTargets.Method, Inherited = false)]
	internal sealed class ModuleInitializerAttribute : Attribute
	{
	}
}

namespace BackEnd.Tests
{
	internal static class TestRun
	{
		/// <summary>
		/// The program keeps its settings, links and histories under the user's configuration folder: a test run keeps
		/// them in a folder of its own, so that what a run killed earlier left (or the user's own) is not what the next finds.
		/// </summary>
		[System.Runtime.CompilerServices.ModuleInitializer]
		internal static void UseAConfigurationFolderOfItsOwn ()
		{
			string folder = Path.Combine(Path.GetTempPath(), "backend-tests-config-" + System.Diagnostics.Process.GetCurrentProcess().Id);
			if (Directory.Exists(folder))
				Directory.Delete(folder, true);
			Directory.CreateDirectory(folder);
			Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", folder);
			AppDomain.CurrentDomain.ProcessExit += (sender, e) => Directory.Delete(folder, true);
		}
	}

	/// <summary>
	/// Starts Shell2.MainShell as Program.Run builds it, behind the licence check: the test sets the licence's edition itself.
	/// </summary>
	internal static class ShellHost
	{
		public sealed class Run
		{
			public MainShell Shell;
			public int ExitCode;
			public string Output;
			public string Error;
		}

		/// <summary>
		/// The test's own licence: a valid one of the edition, or none for null.
		/// </summary>
		public static void SetLicence (string edition)
		{
			if (edition == null)
				Licensing.LicenseSession.Manager.Reset();
			else
				Licensing.LicenseSession.Manager.SetCurrentState(Licensing.LicenseState.Valid, edition);
		}

		public static Run Start (string edition, params string[] args)
		{
			TextWriter output = Console.Out, error = Console.Error;
			StringWriter capturedOutput = new StringWriter(), capturedError = new StringWriter();
			Console.SetOut(capturedOutput);
			Console.SetError(capturedError);
			try
			{
				SetLicence(edition);
				MainShell shell = new MainShell(new ShellInitParameters(new Product.ProductInfo()) { Arguments = args });
				shell.Start();
				return new Run { Shell = shell, ExitCode = shell.ExitCode, Output = capturedOutput.ToString(), Error = capturedError.ToString() };
			}
			finally
			{
				Console.SetOut(output);
				Console.SetError(error);
				Environment.ExitCode = 0;
			}
		}
	}
}
