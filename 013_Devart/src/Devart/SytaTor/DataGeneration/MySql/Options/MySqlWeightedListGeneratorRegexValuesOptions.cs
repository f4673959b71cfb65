/*
 * Builds default weighted lists of generation patterns for a column type: three patterns weighted
 * 25, 15 and 10 for each known type name, shared by related numeric, text, time, date and binary
 * types. Names are matched exactly and case-sensitively, and types outside the switch get an empty
 * list.
 */
using System;
using System.Collections.Generic;
using Devart.SytaTor.DataGeneration.Options;
using System.Xml.Serialization;
using Devart.ComponentModel.Runtime;

namespace Devart.SytaTor.DataGeneration.MySql.Options
{
	[Serializable]
	public class MySqlWeightedListGeneratorRegexValuesOptions : WeightedListGeneratorRegexValuesOptions
	{
		public MySqlWeightedListGeneratorRegexValuesOptions()
		{
		}
		public MySqlWeightedListGeneratorRegexValuesOptions(DgColumn column, DgSettings settings)
			: base(column, settings)
		{
		}

		protected override IEnumerable<WeightedListItem> GetWeightedListRegexValuesDefaults(DgColumnType dbColumnType)
		{
			List<WeightedListItem> range = new List<WeightedListItem>(3);

			switch (dbColumnType.Name)
			{
				case "TINYINT":
					// Each pattern yields one or two digits from a narrow set, so the largest
					// value is 99, inside the TINYINT range.
					range.Add(new WeightedListItem(@"[0-4]{1,2}", 25));
					range.Add(new WeightedListItem(@"[5-7]{1,2}", 15));
					range.Add(new WeightedListItem(@"[8-9]{1,2}", 10));
					break;
				case "SMALLINT":
				case "MEDIUMINT":
				case "INT":
				case "BIGINT":
				case "FLOAT":
				case "DOUBLE":
				case "DECIMAL":
				case "NUMERIC":
					// Numeric types share patterns of a fixed leading digit followed by one or
					// more digits from a set; for example 1[0-4]+ yields 10, 14 or 1043.
					range.Add(new WeightedListItem(@"1[0-4]+", 25));
					range.Add(new WeightedListItem(@"2[5-7]+", 15));
					range.Add(new WeightedListItem(@"3[8-9]+", 10));
					break;
				case "VARCHAR":
				case "NVARCHAR":
				case "CHAR":
				case "NCHAR":
				case "LONGTEXT":
				case "TINYTEXT":
				case "MEDIUMTEXT":
				case "TEXT":
					// Text patterns split the weight between lowercase, uppercase and digit
					// strings.
					range.Add(new WeightedListItem(@"[a-z]+", 25));
					range.Add(new WeightedListItem(@"[A-Z]+", 15));
					range.Add(new WeightedListItem(@"[0-9]+", 10));
					break;
				case "TIME":
					// The three TIME patterns differ only in the two-digit hour alternative: 00 to
					// 03, 10 to 13 or 20 to 23.
					range.Add(new WeightedListItem(@"((\b\d)|(0[0-3])):[0-5]\d:[0-5]\d((.\d{1,7})?)", 25));
					range.Add(new WeightedListItem(@"((\b\d)|(1[0-3])):[0-5]\d:[0-5]\d((.\d{1,7})?)", 15));
					range.Add(new WeightedListItem(@"((\b\d)|(2[0-3])):[0-5]\d:[0-5]\d((.\d{1,7})?)", 10));
					break;
				case "DATE":
					range.Add(new WeightedListItem(@"(19|20)\d\d-(\D|1[0-2])-(0\D|1\D|2[0-8])", 25));
					range.Add(new WeightedListItem(@"20\d\d-([1-6])-(0\D|1\D|2[0-8])", 15));
					range.Add(new WeightedListItem(@"20\d\d-([7-9]|1[1-2])-(0\D|1\D|2[0-8])", 10));
					break;
				case "DATETIME":
					range.Add(new WeightedListItem(@"(19|20)\d\d-([1-9]|1[0-2])-(0\D|1\D|2[0-8]) ((\b\d)|(0[0-3])):[0-5]\d:[0-5]\d((.\d{1,7})?)", 25));
					range.Add(new WeightedListItem(@"20\d\d-([1-6])-(0\D|1\D|2[0-8]) ((\b\d)|(1[0-3])):[0-5]\d:[0-5]\d((.\d{1,7})?)", 15));
					range.Add(new WeightedListItem(@"20\d\d-([7-9]|1[1-2])-(0\D|1\D|2[0-8]) ((\b\d)|(2[0-3])):[0-5]\d:[0-5]\d((.\d{1,7})?)", 10));
					break;

				case "BLOB":
				case "TINYBLOB":
				case "LONGBLOB":
				case "MEDIUMBLOB":
				case "BINARY":
				case "VARBINARY":
					// Binary patterns are a literal 0x followed by one or more pairs of digits
					// from each set, for example 0x1232.
					range.Add(new WeightedListItem(@"0x([1-3]{2})+", 25));
					range.Add(new WeightedListItem(@"0x([4-7]{2})+", 15));
					range.Add(new WeightedListItem(@"0x([8-9]{2})+", 10));
					break;
			}

			return range;
		}
	}
}
