using System;

namespace Studio
{
	/// <summary>
	/// The studio's executable: the program's studio start (the licence check, then the studio's main window).
	/// </summary>
	internal static class Program
	{
		[STAThread]
		private static void Main (string[] args)
		{
			Startup.StudioProgram.Main(args);
		}
	}
}
