using System;

namespace Devart.SytaTor
{
	/// <summary>
	/// A document names a project side that is not loaded.
	/// </summary>
	[Serializable]
	public class ProjectNotLoadedException : Exception
	{
		public ProjectNotLoadedException(string message)
			: base(message)
		{
		}
	}
}
