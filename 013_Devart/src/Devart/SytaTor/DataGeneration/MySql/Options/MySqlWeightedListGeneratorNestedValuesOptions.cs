/*
 * Builds default nested weighted lists for a MySQL column's weighted-list generator, choosing them
 * by the column type's name. Each recognised type gets two outer items, and each outer item holds
 * inner value and weight items. The outer weights are 40 and 60 for most types, and 40 and 5 for
 * TIME, DATE and DATETIME. Values are built in the CLR type that matches the column type: Int16,
 * Int32 or Int64 for integers, decimal, float or double for numerics, strings for text and byte
 * arrays for binary. An unrecognised name gets an empty list.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;
using Devart.Common;
using Devart.SytaTor.DataGeneration.Interfaces;
using Devart.SytaTor.DataGeneration.Options;
using Devart.Shell;

namespace Devart.SytaTor.DataGeneration.MySql.Options
{
	[Serializable]
	public class MySqlWeightedListGeneratorNestedValuesOptions : WeightedListGeneratorNestedValuesOptions
	{
		public MySqlWeightedListGeneratorNestedValuesOptions()
		{
		}

		public MySqlWeightedListGeneratorNestedValuesOptions(DgColumn column, DgSettings settings)
			: base(column, settings)
		{
		}

        /// <summary>
        /// The switch matches exact, case-sensitive names. For INT, the first outer item (weight
        /// 40) holds 1 (5) and 2 (20), and the second (weight 60) holds 3 (25), 4 (10) and 5 (15).
        /// </summary>
        protected override IEnumerable<WeightedListItem> GetWeightedListNestedValuesDefaults(DgColumnType columnType)
		{
			// Capacity 2 matches the two outer items that each branch adds.
			var values = new List<WeightedListItem>(2);
			switch (columnType.Name)
			{
				case "TINYINT":
					{
						// TINYINT and SMALLINT values are boxed as Int16.
						values.Add(new WeightedListItem(new List<WeightedListItem>
													{
														new WeightedListItem(Convert.ToInt16(1),  5),
														new WeightedListItem(Convert.ToInt16(2), 20)
													}, 40));
						values.Add(new WeightedListItem(new List<WeightedListItem>
													{
														new WeightedListItem(Convert.ToInt16(3), 25),
														new WeightedListItem(Convert.ToInt16(4), 10),
														new WeightedListItem(Convert.ToInt16(5), 15)
													}, 60));
					}
					break;
				case "SMALLINT":
					{
						values.Add(new WeightedListItem(new List<WeightedListItem>
													{
														new WeightedListItem(Convert.ToInt16(1),  5),
														new WeightedListItem(Convert.ToInt16(2), 20)
													}, 40));
						values.Add(new WeightedListItem(new List<WeightedListItem>
													{
														new WeightedListItem(Convert.ToInt16(3), 25),
														new WeightedListItem(Convert.ToInt16(4), 10),
														new WeightedListItem(Convert.ToInt16(5), 15)
													}, 60));
					}
					break;
				case "INT":
				case "MEDIUMINT":
					{
						// Plain literals box as Int32 for INT and MEDIUMINT.
						values.Add(new WeightedListItem(new List<WeightedListItem>
													{
														new WeightedListItem(1,  5),
														new WeightedListItem(2, 20)
													}, 40));
						values.Add(new WeightedListItem(new List<WeightedListItem>
													{
														new WeightedListItem(3, 25),
														new WeightedListItem(4, 10),
														new WeightedListItem(5, 15)
													}, 60));
					}
					break;
				case "BIGINT":
					{
						// BIGINT values are boxed as Int64.
						values.Add(new WeightedListItem(new List<WeightedListItem>
													{
														new WeightedListItem(Convert.ToInt64(1),  5),
														new WeightedListItem(Convert.ToInt64(2), 20)
													}, 40));
						values.Add(new WeightedListItem(new List<WeightedListItem>
													{
														new WeightedListItem(Convert.ToInt64(3), 25),
														new WeightedListItem(Convert.ToInt64(4), 10),
														new WeightedListItem(Convert.ToInt64(5), 15)
													}, 60));
					}
					break;
				case "DECIMAL":
				case "NUMERIC":
					{
                        decimal value1, value2, value3, value4, value5;

                        // When precision equals scale the column has no integer digits, so whole
                        // numbers would not fit. A scale of 1 turns the values into 0.1 to 0.5.
                        // DECIMAL(3,3) gets 0.1 to 0.5, and DECIMAL(10,2) gets 1 to 5.
                        if (columnType.Precision == columnType.Scale)
                        {
                            value1 = new decimal(1, 0, 0, false, 1);
                            value2 = new decimal(2, 0, 0, false, 1);
                            value3 = new decimal(3, 0, 0, false, 1);
                            value4 = new decimal(4, 0, 0, false, 1);
                            value5 = new decimal(5, 0, 0, false, 1);
                        }
                        else
                        {
                            value1 = 1;
                            value2 = 2;
                            value3 = 3;
                            value4 = 4;
                            value5 = 5;
                        }

						values.Add(new WeightedListItem(new List<WeightedListItem>
													{
														new WeightedListItem(value1,  5),
														new WeightedListItem(value2, 20)
													}, 40));
                        values.Add(new WeightedListItem(new List<WeightedListItem>
													{
                                                        new WeightedListItem(value3, 25),
                                                        new WeightedListItem(value4, 10),
                                                        new WeightedListItem(value5, 15)
													}, 60));
					}
					break;
				case "FLOAT":
					{
						// Convert.ToSingle makes the boxed values float rather than double.
						values.Add(new WeightedListItem(new List<WeightedListItem>
													{
														new WeightedListItem(Convert.ToSingle(1.0),  5),
														new WeightedListItem(Convert.ToSingle(2.0), 20)
													}, 40));
						values.Add(new WeightedListItem(new List<WeightedListItem>
													{
														new WeightedListItem(Convert.ToSingle(3.0), 25),
														new WeightedListItem(Convert.ToSingle(4.0), 10),
														new WeightedListItem(Convert.ToSingle(5.0), 15)
													}, 60));

					}
					break;
				case "DOUBLE":
					{
						values.Add(new WeightedListItem(new List<WeightedListItem>
													{
														new WeightedListItem(1.0,  5),
														new WeightedListItem(2.0, 20)
													}, 40));
						values.Add(new WeightedListItem(new List<WeightedListItem>
													{
														new WeightedListItem(3.0, 25),
														new WeightedListItem(4.0, 10),
														new WeightedListItem(5.0, 15)
													}, 60));

					}
					break;
				case "TINYTEXT":
				case "LONGTEXT":
				case "TEXT":
				case "MEDIUMTEXT":
					{
						// A text type flagged as binary by the type helper gets byte values
						// instead of strings.
						if (this.Container.Resolve<IDgColumnTypeHelper>().IsBinary(columnType))
						{
							this.FillBinaryValues(values);
						}
						else
						{
							this.FillTextValues(values);
						}
					}
					break;

				// These character types always get strings, with no binary check.
				case "VARCHAR":
				case "NVARCHAR":
				case "NCHAR":
				case "CHAR":
					{
						this.FillTextValues(values);
						break;
					}

				case "TIME":
					{
						// TIME values are TimeSpan durations, and the second outer item weighs 5,
						// not 60.
						values.Add(new WeightedListItem(new List<WeightedListItem>
													{
														new WeightedListItem(new TimeSpan(0, 0,  1),  5),
														new WeightedListItem(new TimeSpan(7, 7,  7), 20)
													}, 40));
						values.Add(new WeightedListItem(new List<WeightedListItem>
													{
														new WeightedListItem(new TimeSpan(11, 11, 11), 5),
														new WeightedListItem(new TimeSpan(12, 12, 12), 10)
													}, 5));
					}
					break;
				case "DATE":
					{
						// DATE values fall at midnight, and the outer weights are 40 and 5.
						values.Add(new WeightedListItem(new List<WeightedListItem>
													{
														new WeightedListItem(new DateTime(1970, 1, 1),  5),
														new WeightedListItem(new DateTime(1999, 1, 1), 20)
													}, 40));
						values.Add(new WeightedListItem(new List<WeightedListItem>
													{
														new WeightedListItem(new DateTime(2000, 1, 1),  5),
														new WeightedListItem(new DateTime(2007, 7, 7), 10)
													}, 5));
					}
					break;
				case "DATETIME":
					{
						// DATETIME values carry time parts, and the outer weights are 40 and 5.
						values.Add(new WeightedListItem(new List<WeightedListItem>
													{
														new WeightedListItem(new DateTime(1970, 1, 1, 0,0,1),  5),
														new WeightedListItem(new DateTime(1999, 1, 1, 0,0,1), 20)
													}, 40));
						values.Add(new WeightedListItem(new List<WeightedListItem>
													{
														new WeightedListItem(new DateTime(2000, 1, 1, 1,1,1),  5),
														new WeightedListItem(new DateTime(2007, 7, 7, 7,7,7), 10)
													}, 5));
					}
					break;
				case "TINYBLOB":
				case "LONGBLOB":
				case "VARBINARY":
				case "BINARY":
				case "BLOB":
				case "MEDIUMBLOB":
					{
						// Binary and blob types always get byte-array values.
						this.FillBinaryValues(values);

					}
					break;
			}
			// For a name not listed above the list is returned empty.
			return values;
		}

		/// <summary>
		/// Appends two string groups to the caller's list, with the same inner and outer weights as
		/// the numeric branches.
		/// </summary>
		private void FillTextValues(List<WeightedListItem> values)
		{
			values.Add(new WeightedListItem(new List<WeightedListItem>
			{
				new WeightedListItem("A", 5), 
				new WeightedListItem("B", 20) 
			}, 40));
			values.Add(new WeightedListItem(new List<WeightedListItem>
												{
													new WeightedListItem("C", 25),
													new WeightedListItem("D", 10),
													new WeightedListItem("E", 15)
												}, 60));
		}
		/// <summary>
		/// Each value is a new one-byte array, so no two items share an array instance.
		/// </summary>
		private void FillBinaryValues(List<WeightedListItem> values)
		{
			values.Add(new WeightedListItem(new List<WeightedListItem>
											{
                                                new WeightedListItem(new byte[] { 0x11 }, 5), 
												new WeightedListItem(new byte[] { 0x22 }, 20) 
											}, 40));

			values.Add(new WeightedListItem(new List<WeightedListItem>
												{
													new WeightedListItem(new byte[] { 0x33 }, 25),
													new WeightedListItem(new byte[] { 0x44 }, 10),
													new WeightedListItem(new byte[] { 0x55 }, 15)
												}, 60));
		}
	}
}
