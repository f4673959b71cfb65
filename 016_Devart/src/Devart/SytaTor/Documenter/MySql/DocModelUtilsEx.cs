using Devart.SytaTor;
using Devart.SytaTor.Compare;
using Devart.SytaTor.Documenter;
using Devart.Shell;
using Devart.Shell.Common.OptionGroup;

namespace Devart.SytaTor.Documenter.MySql
{
	internal class DocModelUtilsEx : DocModelUtils
	{
		#region Constructors

		public DocModelUtilsEx(IIocContainer sharedContainer)
			: base(sharedContainer)
		{
		}

		#endregion

		#region Overrides

		public override void TuneDocModelSqlScriptOption(ISchemaComparisonOptions options)
		{
			// Base options are set first so the values below override them.
			base.TuneDocModelSqlScriptOption(options);
			options.SetValue("UsePrecedesTrigger", true);
			options.SetValue("IncludeUseDatabase", false);
			options.SetValue("IgnoreDefiner", false);
			options.SetValue("IgnoreSqlSecurity", false);
			// Delimiter statements are turned off together, so the script holds no DELIMITER
			// lines.
			options.SetValue("SetDelimiter", false);
			options.SetValue("UseDelimiter", false);
			options.SetValue("IgnoreAvgRowLength", false);
			options.SetValue("IgnoreAppTimeColumns", false);
			options.SetValue("IgnoreAppTimePeriodsName", false);
			options.SetValue("IgnoreSystemVersionColumns", false);

			// Documenter produces DDL script of DB, which is mostly used for export with documentation purposes, so it is reasonable to generate formatted script
			// Specify GenerateGrants = true to generate export of database/table/table-related objects grants
			SimpleOptionGroup group = new SimpleOptionGroup();
			group.AddOption("FormatDdlText", true);
			group.AddOption("GenerateGrants", true);
			// The extra options are registered as a group on top of the existing option set.
			options.RegisterOptionGroup(group);
		}

		#endregion

	}
}
