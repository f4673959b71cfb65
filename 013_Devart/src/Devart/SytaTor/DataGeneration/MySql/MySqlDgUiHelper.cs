/*
 * Supplies MySQL wording and small formatting rules to the data generation UI through IDgUiHelper.
 * Most properties return resource strings, empty strings are reported as supported, and the
 * destination server name is simply the connection name.
 */
using Devart.SytaTor.DataGeneration.Generators;
using Devart.SytaTor.DataGeneration.Interfaces;
using Devart.SytaTor.MySql;
using Devart.Shell;
namespace Devart.SytaTor.DataGeneration.MySql
{
	internal sealed class MySqlDgUiHelper : IDgUiHelper
	{
		public string TooltipProviderDatabase
		{
			get
			{
				return CompareSR.TooltipProviderDatabase;
			}
		}
		public string OptionsPageDescription
		{
			get
			{
				return MySqlDataGeneratorSR.WizardPageOptionsDescription;
			}
		}
		public string DescribeDatabaseText
		{
			get
			{
				return DataGeneratorSR.ProgressTitleDescribeDatabase;
			}
		}
		public string ArrowButtonHint
		{
			get
			{
				return DataGeneratorSR.ArrowButtonHint;
			}
		}
		public bool IsEmptyStringSupported
		{
			get
			{
				return true;
			}
		}
		public string GetDestinationServerName(IDataConnection connection)
		{
			return connection.Name;
		}
		public string SqlQueryWelcomeMessage
		{
			get
			{
				return MySqlDataGeneratorSR.SqlQueryWelcomeMessage;
			}
		}
		public string DatabaseNameToString(DgDatabaseName dbName)
		{
			// A null database name is shown as "N/A" instead of being passed to the string
			// conversion.
			if (dbName == null)
			{
				return "N/A";
			}
			return (string) dbName;
		}

		public string GetDgCategoryDescription(GeneratorCategory category)
		{
			// Reads the DgCategoryDescriptionAttribute on the enum field named by
			// category.ToString(). A value that is not a single named field makes GetField return
			// null, and a field without the attribute fails on the [0] index.
			var attr = (DgCategoryDescriptionAttribute)category.GetType().GetField(category.ToString()).GetCustomAttributes(typeof(DgCategoryDescriptionAttribute), false)[0];
			return new StringResourceAttribute(attr.ResourceSource, attr.ResourceName).GetValue();
		}
	}
}
