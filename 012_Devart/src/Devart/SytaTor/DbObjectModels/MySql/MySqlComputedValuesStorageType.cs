namespace Devart.SytaTor.DbObjectModels.MySql
{
	/// <summary>
	/// How a generated column keeps its values: not at all (not generated), computed when read (VIRTUAL), stored (STORED,
	/// or PERSISTENT in MariaDB), or the server has no generated columns.
	/// </summary>
	public enum MySqlComputedValuesStorageType
	{
		None,

		Virtual,

		Stored,

		Persistent,

		NotSupported
	}
}
