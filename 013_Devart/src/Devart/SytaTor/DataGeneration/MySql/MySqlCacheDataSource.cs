/*
 * A MySQL cache data source that differs from CacheDataSource only in which types count as
 * provider-specific: MySqlDateTime and MySqlDecimal.
 */
using System;
using Devart.Common;
using Devart.Data;
using Devart.Data.MySql;
using Devart.SytaTor;
using Devart.SytaTor.Data;
using Devart.SytaTor.Data.Design;
using Devart.SytaTor.DataGeneration;
using Devart.SytaTor.DataGeneration.Generators;
using Devart.SytaTor.DataGeneration.GeneralGenerator;
using Devart.SytaTor.DataGeneration.Interfaces;
using Devart.SytaTor.DataGeneration.Options;
using Devart.SytaTor.DataGeneration.Serialization;
using Devart.SytaTor.DataGeneration.Utils;
using Devart.SytaTor.DataGeneration.ViewModels;
using Devart.SytaTor.MySql;
using Devart.SytaTor.MySql.Design;
using Devart.SytaTor.Repository;
using Devart.SytaTor.Utils;
using Devart.Shell;
using System.Runtime.CompilerServices;
using Devart.SytaTor.DataGeneration.MySql.Options;
namespace Devart.SytaTor.DataGeneration.MySql
{
    public class MySqlCacheDataSource : CacheDataSource
    {
        /// <summary>
        /// This is an exact type comparison, so only these two types themselves return true.
        /// </summary>
        protected override bool IsProviderSpecificType(Type type)
        {
            return typeof(MySqlDateTime) == type || typeof(MySqlDecimal) == type;
        }
    }
}
