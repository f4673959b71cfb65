/*
 * Date options for MySQL columns that also adjust the date range for system-versioned row-end
 * columns. The constructor and Assign each call one of the extension helpers below.
 */
using Devart.SytaTor.DbObjects.MySql;
using Devart.SytaTor.DataGeneration.Options;
using System;
using System.Xml.Serialization;

namespace Devart.SytaTor.DataGeneration.MySql.Options
{
	[Serializable]
	public class MySqlDateGeneratorOptions : DateGeneratorOptions
	{
		public MySqlDateGeneratorOptions()
		{
		}

		public MySqlDateGeneratorOptions(DgColumn column, DgSettings settings)
			: base(column, settings)
		{
			// Only changes the minimum offset days when the range is already OffsetFromColumn for
			// a row-end column.
			this.SetupDateTimeRangeToSystemValue(column);
		}

		public override void Assign(DgColumn column, DgSettings settings)
		{
			base.Assign(column, settings);
			// Runs after base.Assign, so for a row-end column it replaces whatever range mode the
			// base assignment chose.
			this.InitializeDateTimeRangeForSystemValue(column);
		}
	}
}
