/*
 * Singleton giving the schema comparison UI the same command group, context prefix and provider id
 * as the data comparison constants; the private constructor leaves the static Instance as the only
 * object.
 */
using Devart.SytaTor.Common.MySql;
using Devart.Shell;
using System;
using Devart.SytaTor.Compare.MySql;

namespace Devart.SytaTor.Compare.MySql
{
    public sealed class MySqlSchemaCompareUIConsts : CompareUIConsts
    {
        static readonly MySqlSchemaCompareUIConsts instance = new MySqlSchemaCompareUIConsts();

        private MySqlSchemaCompareUIConsts()
        {
        }

		public static MySqlSchemaCompareUIConsts Instance => instance;

		public override string CommandGroup => "MySqlDatabaseCompare";

		public override string ContextPrefix => "MySql";

		public override string ProviderId => Devart.SytaTor.Constants.MySqlProviderId;
    }
}
