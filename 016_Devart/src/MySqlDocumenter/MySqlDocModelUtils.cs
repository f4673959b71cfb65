/*
 * Adjusts the SQL script options used when documenting MySQL objects. The base defaults are
 * applied first, then the MySQL-specific flags listed here are set over them. Finally, a new
 * option group is registered with FormatDdlText and GenerateGrants both turned on.
 */
namespace MySqlDocumenter
{
    using Devart.SytaTor;
    using Devart.SytaTor.Documenter;
    using Devart.SytaTor.MySql;
    using Devart.Shell;
    using Devart.Shell.Common.OptionGroup;

    internal class MySqlDocModelUtils : DocModelUtils
    {
        public MySqlDocModelUtils(IIocContainer container)
            : base(container)
        {
        }

        public override void TuneDocModelSqlScriptOption(ISchemaComparisonOptions modelSqlScriptOption)
        {
            // Runs first so that any of these keys the base call also sets end up with the values
            // below.
            base.TuneDocModelSqlScriptOption(modelSqlScriptOption);
            modelSqlScriptOption.SetValue("UsePrecedesTrigger", true);
            modelSqlScriptOption.SetValue("IncludeUseDatabase", false);
            modelSqlScriptOption.SetValue("IgnoreDefiner", false);
            modelSqlScriptOption.SetValue("IgnoreSqlSecurity", false);
            modelSqlScriptOption.SetValue("SetDelimiter", false);
            modelSqlScriptOption.SetValue("UseDelimiter", false);
            modelSqlScriptOption.SetValue("IgnoreAvgRowLength", false);
            modelSqlScriptOption.SetValue("IgnoreAppTimeColumns", false);
            modelSqlScriptOption.SetValue("IgnoreAppTimePeriodsName", false);
            modelSqlScriptOption.SetValue("IgnoreSystemVersionColumns", false);
            // The group is built fresh on each call and registered on the passed options object.
            SimpleOptionGroup group = new SimpleOptionGroup();
            group.AddOption("FormatDdlText", true);
            group.AddOption("GenerateGrants", true);
            modelSqlScriptOption.RegisterOptionGroup(group);
        }
    }
}
