using System;

namespace Devart.SytaTor.DbObjectModels.MySql
{
	/// <summary>
	/// The kind of a MySQL index; FullText and Fulltext are one.
	/// </summary>
	[Flags]
	public enum MySqlIndexModificatorType
	{
		None = 0,

		Unique = 1,

		Fulltext = 2,

		FullText = Fulltext,

		Spatial = 4
	}
}
