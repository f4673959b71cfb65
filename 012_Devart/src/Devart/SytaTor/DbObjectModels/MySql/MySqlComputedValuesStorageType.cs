namespace Devart.SytaTor.DbObjectModels.MySql
{
	/// <summary>
	/// How a generated column keeps its values: not at all (not generated), computed when read (VIRTUAL), stored (STORED,
	/// or PERSISTENT in MariaDB: one value), or the server has no generated columns. NoParameter is None.
	/// </summary>
	public enum MySqlComputedValuesStorageType
	{
		None,

		NoParameter = None,

		Virtual,

		Stored,

		Persistent = Stored,

		NotSupported
	}
}
