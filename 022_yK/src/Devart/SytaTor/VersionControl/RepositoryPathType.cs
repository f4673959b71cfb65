/*
 * Kinds of repository path; the default value is Local (0).
 */
namespace Devart.SytaTor.VersionControl
{
	public enum RepositoryPathType
	{
		Local = 0,
		Server = 1,
		Unc = 2,
	}
}
