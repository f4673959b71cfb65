/*
 * Registers the MySQL data generation option group under the name DataGeneration for the
 * DataGenerator feature. It adds nothing to DgOptionGroup; its attribute is its only
 * MySQL-specific part.
 */
using Devart.Common;
using Devart.Data;
using Devart.Data.MySql;
using Devart.SytaTor.DataGeneration;
using Devart.SytaTor.DataGeneration.Generators;
using Devart.SytaTor.DataGeneration.Interfaces;
using Devart.SytaTor.DataGeneration.Options;
using Devart.SytaTor.DataGeneration.Serialization;
using Devart.SytaTor.DataGeneration.GeneralGenerator;
using Devart.SytaTor.Repository;
using Devart.SytaTor.Utils;
using Devart.SytaTor.DataGeneration.MySql.Options;
using Devart.SytaTor.MySql;
using Devart.SytaTor;
using Devart.Shell;

namespace Devart.SytaTor.DataGeneration.MySql
{
    [OptionGroup(Name = "DataGeneration", Feature = "DataGenerator")]
    internal class MySqlDgOptionGroupcs : DgOptionGroup
    {
    }
}
