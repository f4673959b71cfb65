/*
 * Builds the default weighted list of value ranges for a numeric, time or date column type. Each
 * known type gets three ranges weighted 25, 15 and 10, a total of 50; for numeric and TIME types
 * each range starts where the previous one ends. Unknown type names get an empty list. The literal
 * types, such as Int16 for TINYINT and SMALLINT, long for BIGINT or decimal for DECIMAL, set the
 * type of the values each range holds.
 */
using System;
using System.Collections.Generic;
using Devart.SytaTor.DataGeneration.Options;
using System.Xml.Serialization;
using Devart.SytaTor.DataGeneration.Enums;
using Devart.ComponentModel.Runtime;

namespace Devart.SytaTor.DataGeneration.MySql.Options
{
	[Serializable]
	public class MySqlWeightedListGeneratorRangeValuesOptions : WeightedListGeneratorRangeValuesOptions
	{
		public MySqlWeightedListGeneratorRangeValuesOptions()
		{
		}
		public MySqlWeightedListGeneratorRangeValuesOptions(DgColumn column, DgSettings settings)
			: base(column, settings)
		{
		}

		/// <summary>
		/// The switch matches names exactly and case-sensitively; the list capacity of 3 matches
		/// the three items each case adds.
		/// </summary>
		protected override IEnumerable<WeightedListItem> GetWeightedListRangeValuesDefaults(DgColumnType columnType)
		{
			List<WeightedListItem> range = new List<WeightedListItem>(3);

			// Assigned and read only in the DECIMAL and NUMERIC branch, which picks bounds from
			// precision and scale.
			decimal item1;
			decimal item2;
			decimal item3;
			decimal item4;

			switch (columnType.Name)
			{
				case "TINYINT":
					// The casts make both bounds Int16 instead of the default int of the literals.
					range.Add(new WeightedListItem(new WeightedListRangeItem((Int16)11, (Int16)22), 25));
					range.Add(new WeightedListItem(new WeightedListRangeItem((Int16)22, (Int16)33), 15));
					range.Add(new WeightedListItem(new WeightedListRangeItem((Int16)33, (Int16)44), 10));
					break;
				case "SMALLINT":
					range.Add(new WeightedListItem(new WeightedListRangeItem((Int16)11, (Int16)22), 25));
					range.Add(new WeightedListItem(new WeightedListRangeItem((Int16)22, (Int16)33), 15));
					range.Add(new WeightedListItem(new WeightedListRangeItem((Int16)33, (Int16)44), 10));
					break;
				case "INT":
				case "MEDIUMINT":
					range.Add(new WeightedListItem(new WeightedListRangeItem(11, 22), 25));
					range.Add(new WeightedListItem(new WeightedListRangeItem(22, 33), 15));
					range.Add(new WeightedListItem(new WeightedListRangeItem(33, 44), 10));
					break;
				case "BIGINT":
					range.Add(new WeightedListItem(new WeightedListRangeItem(11L, 22L), 25));
					range.Add(new WeightedListItem(new WeightedListRangeItem(22L, 33L), 15));
					range.Add(new WeightedListItem(new WeightedListRangeItem(33L, 44L), 10));
					break;
				case "FLOAT":
					range.Add(new WeightedListItem(new WeightedListRangeItem(11f, 22f), 25));
					range.Add(new WeightedListItem(new WeightedListRangeItem(22f, 33f), 15));
					range.Add(new WeightedListItem(new WeightedListRangeItem(33f, 44f), 10));
					break;
				case "DOUBLE":
					range.Add(new WeightedListItem(new WeightedListRangeItem(11d, 22d), 25));
					range.Add(new WeightedListItem(new WeightedListRangeItem(22d, 33d), 15));
					range.Add(new WeightedListItem(new WeightedListRangeItem(33d, 44d), 10));
					break;
				case "DECIMAL":
				case "NUMERIC":
					// Precision equal to scale leaves no integer digits, so the bounds 0.1 to 0.4
					// are used; one integer digit gives 1 to 4; otherwise 11 to 44. Example:
					// DECIMAL(5,5) gets 0.1–0.2, 0.2–0.3 and 0.3–0.4; DECIMAL(3,2) gets 1–2, 2–3
					// and 3–4; DECIMAL(10,2) gets 11–22, 22–33 and 33–44.
					if (columnType.Precision == columnType.Scale)
					{
						// The decimal(double) constructor converts the double literals, so 0.1
						// becomes the decimal 0.1.
						item1 = new decimal(0.1);
						item2 = new decimal(0.2);
						item3 = new decimal(0.3);
						item4 = new decimal(0.4);
					}
					else if (columnType.Precision - columnType.Scale == 1)
					{
						item1 = decimal.One;
						item2 = new decimal(2);
						item3 = new decimal(3);
						item4 = new decimal(4);
					}
					else
					{
						item1 = new decimal(11);
						item2 = new decimal(22);
						item3 = new decimal(33);
						item4 = new decimal(44);
					}
					range.Add(new WeightedListItem(new WeightedListRangeItem(item1, item2), 25));
					range.Add(new WeightedListItem(new WeightedListRangeItem(item2, item3), 15));
					range.Add(new WeightedListItem(new WeightedListRangeItem(item3, item4), 10));
					break;
				case "TIME":
					// The TIME ranges run 00:00:01 to 07:07:07, 07:07:07 to 11:11:11 and 11:11:11
					// to 12:12:12.
					range.Add(new WeightedListItem(new WeightedListRangeItem(new TimeSpan(0, 0, 1), new TimeSpan(7, 7, 7)), 25));
					range.Add(new WeightedListItem(new WeightedListRangeItem(new TimeSpan(7, 7, 7), new TimeSpan(11, 11, 11)), 15));
					range.Add(new WeightedListItem(new WeightedListRangeItem(new TimeSpan(11, 11, 11), new TimeSpan(12, 12, 12)), 10));
					break;
				case "DATE":
					range.Add(new WeightedListItem(new WeightedListRangeItem(new DateTime(1970, 1, 1), new DateTime(1999, 1, 1)), 25));
					range.Add(new WeightedListItem(new WeightedListRangeItem(new DateTime(2000, 1, 1), new DateTime(2007, 7, 7)), 15));
					range.Add(new WeightedListItem(new WeightedListRangeItem(new DateTime(2007, 7, 7), new DateTime(2011, 11, 11)), 10));
					break;
				case "DATETIME":
					range.Add(new WeightedListItem(new WeightedListRangeItem(new DateTime(1970, 1, 1, 0, 0, 1), new DateTime(1999, 1, 1, 0, 0, 1)), 25));
					range.Add(new WeightedListItem(new WeightedListRangeItem(new DateTime(2000, 1, 1, 1, 1, 1), new DateTime(2007, 7, 7, 7, 7, 7)), 15));
					range.Add(new WeightedListItem(new WeightedListRangeItem(new DateTime(2007, 7, 7, 7, 7, 7), new DateTime(2011, 11, 11, 11, 11, 11)), 10));
					break;
			}

			return range;
		}
	}
}
