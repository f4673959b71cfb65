using Devart.SytaTor.Common.MySql;

namespace Devart.SytaTor.Compare.MySql
{
	/// <summary>
	/// A MySQL scripts folder: the server the scripts are written for is given, not read.
	/// </summary>
	public interface IMySqlScriptsFolderMetadataProvider : IScriptFolderMetadataProvider
	{
		string ServerVersion { get; set; }

		MySqlServerType ServerType { get; set; }

		string Collation { get; set; }
	}
}
