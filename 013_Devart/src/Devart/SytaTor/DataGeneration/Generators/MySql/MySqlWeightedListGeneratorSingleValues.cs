/*
 * A MySQL weighted-list generator built on WeightedListGeneratorSingleValues that adds only
 * metadata. That metadata is MySqlWeightedListGeneratorSingleValuesOptions for its settings, the
 * shared WeightedListView with MySqlWeightedListOptionsViewModel, '.*' table and column patterns
 * at priority 0, and the broadest column type list of the MySQL generators here. Construction just
 * hands the options to the base class.
 */
using System;
using Devart.SytaTor.DataGeneration;
using Devart.SytaTor.DataGeneration.Exceptions;
using Devart.SytaTor.DataGeneration.Generators;
using Devart.SytaTor.DataGeneration.GeneralGenerator;
using Devart.SytaTor.DataGeneration.Interfaces;
using Devart.SytaTor.DataGeneration.Options;
using Devart.SytaTor.DataGeneration.Views;
using Devart.SytaTor.Repository;
using Devart.SytaTor.DataGeneration.MySql;
using Devart.SytaTor.DataGeneration.MySql.Options;
using System.Runtime.InteropServices;

namespace Devart.SytaTor.DataGeneration.Generators.MySql
{

    // This type list is a superset of the regex-values generator's list. Beyond those types it
    // adds numeric, unumeric, timestamp, year, bit, bool, INET6, UUID and the geometry family,
    // including both geometrycollection and geomcollection. INET6 and UUID are the only entries
    // written in upper case; every other entry is lower case.
    [Guid("0a3ca9a4-2c1e-4a5a-b343-7b14d8e2431d")]
    [DgMatchPattern(Table = ".*", Column = ".*", Priority = 0)]
    [DgOptionsType(typeof(MySqlWeightedListGeneratorSingleValuesOptions))]
    [DgGeneratedType("numeric")]
    [DgGeneratedType("geometry")]
    [DgGeneratedType("point")]
    [DgGeneratedType("polygon")]
    [DgGeneratedType("multipoint")]
    [DgGeneratedType("geometrycollection")]
    [DgGeneratedType("geomcollection")]
    [DgGeneratedType("multipolygon")]
    [DgGeneratedType("multilinestring")]
    [DgGeneratedType("linestring")]
    [DgGeneratedType("bit")]
    [DgGeneratedType("bool")]
    [DgGeneratedType("INET6")]
    [DgGeneratedType("UUID")]
    [DgGeneratedType("year")]
    [DgGeneratedType("bigint")]
    [DgGeneratedType("ubigint")]
    [DgGeneratedType("usmallint")]
    [DgGeneratedType("utinyint")]
    [DgGeneratedType("decimal")]
    [DgGeneratedType("udecimal")]
    [DgGeneratedType("float")]
    [DgGeneratedType("udouble")]
    [DgGeneratedType("double")]
    [DgGeneratedType("ufloat")]
    [DgGeneratedType("int")]
    [DgGeneratedType("mediumint")]
    [DgGeneratedType("umediumint")]
    [DgGeneratedType("unumeric")]
    [DgGeneratedType("smallint")]
    [DgGeneratedType("tinyint")]
    [DgGeneratedType("uint")]
    [DgGeneratedType("timestamp")]
    [DgGeneratedType("date")]
    [DgGeneratedType("datetime")]
    [DgGeneratedType("time")]
    [DgGeneratedType("varchar")]
    [DgGeneratedType("longblob")]
    [DgGeneratedType("mediumblob")]
    [DgGeneratedType("tinyblob")]
    [DgGeneratedType("blob")]
    [DgGeneratedType("varbinary")]
    [DgGeneratedType("binary")]
    [DgGeneratedType("char")]
    [DgGeneratedType("mediumtext")]
    [DgGeneratedType("text")]
    [DgGeneratedType("longtext")]
    [DgGeneratedType("tinytext")]
    [DgOptionView(typeof(WeightedListView), ViewModelType = typeof(MySqlWeightedListOptionsViewModel))]
    public class MySqlWeightedListGeneratorSingleValues : WeightedListGeneratorSingleValues
    {
        // The constructor keeps no state and adds nothing to base construction.
        public MySqlWeightedListGeneratorSingleValues(IGeneratorOptions options) : base(options)
        {
        }
    }
}
