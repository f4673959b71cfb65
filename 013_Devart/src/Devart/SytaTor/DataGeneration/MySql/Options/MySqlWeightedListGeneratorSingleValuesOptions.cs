/*
 * Supplies the default weighted value lists for MySQL column types. The override switches on the
 * column type name and fills a fresh list with two or three sample values, each paired with a
 * weight and boxed as the CLR type that suits the column. Text types ask the column-type helper
 * resolved from Container whether the column is binary, and the two protected fill helpers append
 * the shared string or byte-array samples. A type name that matches no case yields an empty list,
 * not null.
 */
using System;
using System.Collections.Generic;
using Devart.SytaTor.DataGeneration.Extentions;
using Devart.SytaTor.DataGeneration.Interfaces;
using Devart.SytaTor.DataGeneration.Options;
using Devart.Shell;

namespace Devart.SytaTor.DataGeneration.MySql.Options
{
    [Serializable]
    public class MySqlWeightedListGeneratorSingleValuesOptions : WeightedListGeneratorSingleValuesOptions
    {
        public MySqlWeightedListGeneratorSingleValuesOptions()
        {
        }

        public MySqlWeightedListGeneratorSingleValuesOptions(IIocContainer container) : base(container)
        {
        }

        public MySqlWeightedListGeneratorSingleValuesOptions(DgColumn column, DgSettings settings) : base(column, settings)
        {
        }

        protected override IEnumerable<WeightedListItem> GetWeightedListSingleValuesDefaults(DgColumnType dbColumnType)
        {
            // Capacity 3 fits the largest set any case adds. BOOL adds two, BIT adds two or none,
            // and unmatched names add none.
            var defaultValues = new List<WeightedListItem>(3);

            // The switch on a string compares ordinally and is case-sensitive, so a lower-case
            // name such as "int" matches no case and yields an empty list.
            switch (dbColumnType.Name)
            {
                // BOOL gets only the values 1 and 0, weighted 25 and 15, boxed as short.
                case "BOOL":
                    defaultValues.Add(new WeightedListItem((short)1, 25));
                    defaultValues.Add(new WeightedListItem((short)0, 15));
                    break;
                // The short casts matter: an untyped 11 would be boxed as int, which is what the
                // INT case below relies on.
                case "TINYINT":
                    defaultValues.Add(new WeightedListItem((short)11, 25));
                    defaultValues.Add(new WeightedListItem((short)22, 15));
                    defaultValues.Add(new WeightedListItem((short)33, 10));
                    break;
                case "SMALLINT":
                    defaultValues.Add(new WeightedListItem((short)11, 25));
                    defaultValues.Add(new WeightedListItem((short)22, 15));
                    defaultValues.Add(new WeightedListItem((short)33, 10));
                    break;
                // MEDIUMINT shares the INT samples, boxed as int. The integer cases all use 11, 22
                // and 33 with weights 25, 15 and 10, a total of 50.
                case "INT":
                case "MEDIUMINT":
                    defaultValues.Add(new WeightedListItem(11, 25));
                    defaultValues.Add(new WeightedListItem(22, 15));
                    defaultValues.Add(new WeightedListItem(33, 10));
                    break;
                // The L suffix boxes the BIGINT samples as long.
                case "BIGINT":
                    defaultValues.Add(new WeightedListItem(11L, 25));
                    defaultValues.Add(new WeightedListItem(22L, 15));
                    defaultValues.Add(new WeightedListItem(33L, 10));
                    break;
                // DOUBLE and FLOAT keep the same numbers but box them as double and, through the f
                // suffix, float.
                case "DOUBLE":
                    defaultValues.Add(new WeightedListItem(11.0, 25));
                    defaultValues.Add(new WeightedListItem(22.0, 15));
                    defaultValues.Add(new WeightedListItem(33.0, 10));
                    break;
                case "FLOAT":
                    defaultValues.Add(new WeightedListItem(11f, 25));
                    defaultValues.Add(new WeightedListItem(22f, 15));
                    defaultValues.Add(new WeightedListItem(33f, 10));
                    break;
                // DECIMAL and NUMERIC pick the sample size from how many integer digits are left
                // once the scale is taken from the precision, so the samples fit the column.
                case "DECIMAL":
                case "NUMERIC":
                    decimal first, second, third;
                    // When precision equals scale there are no integer digits, as in DECIMAL(5,5),
                    // so the samples are 0.1 to 0.3.
                    if (dbColumnType.Precision == dbColumnType.Scale)
                    {
                        first = 0.1M;
                        second = 0.2M;
                        third = 0.3M;
                    }
                    else if (dbColumnType.Precision - dbColumnType.Scale == 1)
                    {
                        // One integer digit, as in DECIMAL(3,2) where 3 − 2 = 1, allows 1 to 3 but
                        // not 11.
                        first = 1M;
                        second = 2M;
                        third = 3M;
                    }
                    else
                    {
                        // Two or more integer digits, as in DECIMAL(10,2), take 11, 22 and 33.
                        first = 11M;
                        second = 22M;
                        third = 33M;
                    }

                    defaultValues.Add(new WeightedListItem(first, 25));
                    defaultValues.Add(new WeightedListItem(second, 15));
                    defaultValues.Add(new WeightedListItem(third, 10));
                    break;

                case "TEXT":
                case "TINYTEXT":
                case "LONGTEXT":
                case "MEDIUMTEXT":
                    // The helper is resolved from Container on each call. A text-named column it
                    // reports as binary gets byte arrays instead of the strings A, B and C.
                    if (Container.Resolve<IDgColumnTypeHelper>().IsBinary(dbColumnType))
                    {
                        FillBinaryValues(defaultValues);
                    }
                    else
                    {
                        FillStringValues(defaultValues);
                    }
                    break;
                // The character types get the string samples without any binary check.
                case "CHAR":
                case "VARCHAR":
                case "NVARCHAR":
                case "NCHAR":
                    FillStringValues(defaultValues);
                    break;
                // TIME samples are TimeSpan values, the earliest one second past midnight.
                case "TIME":
                    defaultValues.Add(new WeightedListItem(new TimeSpan(0, 0, 1), 25));
                    defaultValues.Add(new WeightedListItem(new TimeSpan(7, 7, 7), 15));
                    defaultValues.Add(new WeightedListItem(new TimeSpan(11, 11, 11), 10));
                    break;
                // DATE leaves the time at midnight, while DATETIME below sets one.
                case "DATE":
                    defaultValues.Add(new WeightedListItem(new DateTime(1970, 1, 1), 25));
                    defaultValues.Add(new WeightedListItem(new DateTime(2007, 7, 7), 15));
                    defaultValues.Add(new WeightedListItem(new DateTime(2011, 11, 11), 10));
                    break;
                case "DATETIME":
                    defaultValues.Add(new WeightedListItem(new DateTime(1970, 1, 1, 0, 0, 1), 25));
                    defaultValues.Add(new WeightedListItem(new DateTime(2007, 7, 7, 7, 7, 7), 15));
                    defaultValues.Add(new WeightedListItem(new DateTime(2011, 11, 11, 11, 11, 11), 10));
                    break;
                // Each blob and binary type gets the three one-byte arrays from FillBinaryValues.
                case "BLOB":
                case "TINYBLOB":
                case "LONGBLOB":
                case "VARBINARY":
                case "BINARY":
                case "MEDIUMBLOB":
                    FillBinaryValues(defaultValues);
                    break;
                case "BIT":
                    // BIT adds 0 and 1 as long, weighted 25 and 10, only when the precision is
                    // known and positive. A missing or zero precision leaves the list empty.
                    if (dbColumnType.Precision.HasValue)
                    {
                        if (dbColumnType.Precision.Value > 0)
                        {
                            defaultValues.Add(new WeightedListItem(0L, 25));
                            defaultValues.Add(new WeightedListItem(1L, 10));
                        }
                    }
                    break;
                // YEAR samples are boxed as int.
                case "YEAR":
                    defaultValues.Add(new WeightedListItem(1985, 25));
                    defaultValues.Add(new WeightedListItem(1999, 15));
                    defaultValues.Add(new WeightedListItem(2005, 10));
                    break;
                // The spatial types get well-known text strings weighted 20, 15 and 10, a total of
                // 45, rather than the 25, 15 and 10 used elsewhere.
                case "LINESTRING":
                    defaultValues.Add(new WeightedListItem("LINESTRING(-1 1, 2 2, 3 3)", 20));
                    defaultValues.Add(new WeightedListItem("LINESTRING(-5 5, 6 2, 4 4)", 15));
                    defaultValues.Add(new WeightedListItem("LINESTRING(9 -3, 5 8, 1 2)", 10));
                    break;
                case "MULTILINESTRING":
                    defaultValues.Add(new WeightedListItem("MULTILINESTRING((1 1,2 2,3 3),(4 4,5 5))", 20));
                    defaultValues.Add(new WeightedListItem("MULTILINESTRING((5 5,4 4,6 6),(2 2,1 1))", 15));
                    defaultValues.Add(new WeightedListItem("MULTILINESTRING((0 0,6 6,2 2),(1 1,2 2))", 10));
                    break;
                case "POINT":
                    defaultValues.Add(new WeightedListItem("POINT(5 9)", 20));
                    defaultValues.Add(new WeightedListItem("POINT(8 3)", 15));
                    defaultValues.Add(new WeightedListItem("POINT(2 1)", 10));
                    break;
                case "MULTIPOINT":
                    defaultValues.Add(new WeightedListItem("MULTIPOINT(0 0, 15 25, 45 65)", 20));
                    defaultValues.Add(new WeightedListItem("MULTIPOINT(20 5, 10 5, 30 15)", 15));
                    defaultValues.Add(new WeightedListItem("MULTIPOINT(50 22, 35 35, 5 0)", 10));
                    break;
                case "POLYGON":
                    defaultValues.Add(new WeightedListItem("POLYGON((0 0, 10 0, 0 10, 0 0))", 20));
                    defaultValues.Add(new WeightedListItem("POLYGON((20 10, 5 10, 0 10, 20 10))", 15));
                    defaultValues.Add(new WeightedListItem("POLYGON((15 20, 0 0, 30 30, 15 20))", 10));
                    break;
                case "MULTIPOLYGON":
                    defaultValues.Add(new WeightedListItem("MULTIPOLYGON(((2 8, 3 9, 23 89, 56 34, 2 8)))", 20));
                    defaultValues.Add(new WeightedListItem("MULTIPOLYGON(((3 5, 1 1, 23 89, 10 10, 3 5)))", 15));
                    defaultValues.Add(new WeightedListItem("MULTIPOLYGON(((9 8, 42 9, 23 42, 2 8, 9 8)))", 10));
                    break;
                // Both spellings of the collection type share one sample set.
                case "GEOMETRYCOLLECTION":
                case "GEOMCOLLECTION":
                    defaultValues.Add(new WeightedListItem("GEOMETRYCOLLECTION(POINT(1 1),LINESTRING(0 0,1 1,2 2))", 20));
                    defaultValues.Add(new WeightedListItem("GEOMETRYCOLLECTION(POINT(2 2),LINESTRING(3 3,2 2,1 1))", 15));
                    defaultValues.Add(new WeightedListItem("GEOMETRYCOLLECTION(POINT(3 3),LINESTRING(4 4,5 5,6 6))", 10));
                    break;
                // A plain GEOMETRY column mixes a point, a line string and a polygon, reusing
                // strings from the cases above.
                case "GEOMETRY":
                    defaultValues.Add(new WeightedListItem("POINT(5 9)", 20));
                    defaultValues.Add(new WeightedListItem("LINESTRING(9 -3, 5 8, 1 2)", 15));
                    defaultValues.Add(new WeightedListItem("POLYGON((0 0, 10 0, 0 10, 0 0))", 10));
                    break;
                // TIMESTAMP uses DateTime samples with a time part, like DATETIME.
                case "TIMESTAMP":
                    defaultValues.Add(new WeightedListItem(new DateTime(1985, 1, 1, 0, 0, 1), 25));
                    defaultValues.Add(new WeightedListItem(new DateTime(2007, 7, 7, 7, 7, 7), 15));
                    defaultValues.Add(new WeightedListItem(new DateTime(2011, 11, 11, 11, 11, 11), 10));
                    break;
                // INET6 samples are IPv6 addresses in text form; two of them embed IPv4 notation.
                case "INET6":
                    defaultValues.Add(new WeightedListItem("2001:db8::ff00:42:8329", 25));
                    defaultValues.Add(new WeightedListItem("::ffff:192.168.0.1", 15));
                    defaultValues.Add(new WeightedListItem("::192.168.0.1", 10));
                    break;
                // UUID samples are passed as strings in the hyphenated 8-4-4-4-12 text form.
                case "UUID":
                    defaultValues.Add(new WeightedListItem("123e4567-e89b-12d3-a456-426655440000", 25));
                    defaultValues.Add(new WeightedListItem("93aac041-1a14-11ec-ab4e-f859713e4be4", 15));
                    defaultValues.Add(new WeightedListItem("ea0368d3-1a14-11ec-ab4e-f859713e4be4", 10));
                    break;
            }

            // The list is returned even when no case matched, so callers always get a non-null,
            // possibly empty sequence.
            return defaultValues;
        }

        /// <summary>
        /// Appends without clearing, so the caller's list is extended. Each sample is a
        /// single-character string, weighted 25, 15 and 10.
        /// </summary>
        protected void FillStringValues(List<WeightedListItem> values)
        {
            values.Add(new WeightedListItem("A", 25));
            values.Add(new WeightedListItem("B", 15));
            values.Add(new WeightedListItem("C", 10));
        }

        /// <summary>
        /// Appends three single-byte arrays weighted 25, 15 and 10. Each call creates new arrays,
        /// so no two lists share one.
        /// </summary>
        protected void FillBinaryValues(List<WeightedListItem> values)
        {
            values.Add(new WeightedListItem(new byte[] { 0x11 }, 25));
            values.Add(new WeightedListItem(new byte[] { 0x22 }, 15));
            values.Add(new WeightedListItem(new byte[] { 0x33 }, 10));
        }
    }
}
