using System;

namespace Devart.Shell
{
	/// <summary>
	/// Ids of modules other parts ask for.
	/// </summary>
	public static class CommonModules
	{
		/// <summary>
		/// The database projects module (the program has none; no module carries this id).
		/// </summary>
		public static readonly Guid ProjectsGuid = new Guid("5B1E0A6C-3E0F-4E43-9A2D-6B8E2C1F7C01");
	}
}
