namespace Devart.SytaTor.SourceControl
{
	/// <summary>
	/// How developers share a linked database: each has a copy of their own (Dedicated) or all work
	/// on one (Shared). The other names are the spellings the callers use.
	/// </summary>
	public enum DatabaseDevelopmentModelType
	{
		Dedicated = 0,
		Shared = 1,
		Monitored = 2,
		PECR = 3,
		Forward = 4,
		LocalDb = 5,
		DatabaseFolder = 6,

		DedicatedDatabase = Dedicated,
		SharedDatabase = Shared,
	}
}
