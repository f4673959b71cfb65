/*
 * Singleton supplying the MySQL command group, context prefix and provider id to the data
 * comparison UI; the private constructor leaves Instance as the only object.
 */
using Devart.SytaTor.Common.MySql;
using Devart.Shell;
using System;

namespace Devart.SytaTor.Compare.MySql
{
	public sealed class MySqlDataCompareUIConsts : CompareUIConsts
	{
		static readonly MySqlDataCompareUIConsts instance = new MySqlDataCompareUIConsts();

		private MySqlDataCompareUIConsts()
		{
		}

		public static MySqlDataCompareUIConsts Instance => instance;

		public override string CommandGroup => "MySqlDatabaseCompare";

		public override string ContextPrefix => "MySql";

		public override string ProviderId => Devart.SytaTor.Constants.MySqlProviderId;
	}
}
