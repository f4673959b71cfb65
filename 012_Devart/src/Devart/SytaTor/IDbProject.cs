using Devart.Shell;

namespace Devart.SytaTor
{
	/// <summary>
	/// A database project: the scripts of a database's objects, kept beside the project file.
	/// </summary>
	public interface IDbProject : IProject
	{
	}
}
