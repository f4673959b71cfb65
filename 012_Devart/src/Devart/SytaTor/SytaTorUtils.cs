using Devart.Shell;

namespace Devart.SytaTor
{
	/// <summary>
	/// Helpers shared by the product's features.
	/// </summary>
	public static class SytaTorUtils
	{
		/// <summary>
		/// The image of an object type. Images are numbered resources the program does not hold: every
		/// type shows the blank placeholder, 0.
		/// </summary>
		public static int GetImageByType(string objectType)
		{
			return 0;
		}

		/// <summary>
		/// A new connection of the provider from the connection string, made by the connection service (connections have
		/// no category or name of their own here: it is named after its server identity).
		/// </summary>
		public static IDataConnection CreateConnection(string providerId, System.Guid categoryId, string documentName, string connectionString, string connectionName, ConnectionCreationOptions options)
		{
			return ServiceManager.GetService<IDataConnectionService>().CreateConnection(providerId, connectionString);
		}

		/// <summary>
		/// The option's value in the group; defaultValue when the group is missing, lacks the option or holds no T.
		/// </summary>
		public static T GetOptionValue<T>(IOptionGroup options, string optionName, T defaultValue)
		{
			if (options == null || !options.IsOptionSupported(optionName))
				return defaultValue;
			return options.GetValue(optionName) is T value ? value : defaultValue;
		}

		/// <summary>
		/// The display text of an object type, its name split into words (StoredProcedure: "Stored procedure"), plural when asked.
		/// </summary>
		public static string GetStringResourceByType(string objectType, bool plural)
		{
			if (string.IsNullOrEmpty(objectType))
				return objectType;
			string text = objectType.Substring(0, 1) + System.Text.RegularExpressions.Regex.Replace(objectType.Substring(1), "(?<=[a-z])([A-Z])", m => " " + m.Value.ToLowerInvariant());
			if (!plural)
				return text;
			if (text.EndsWith("x") || text.EndsWith("s") || text.EndsWith("ch"))
				return text + "es";
			if (text.EndsWith("y") && !"aeiou".Contains(text[text.Length - 2].ToString()))
				return text.Substring(0, text.Length - 1) + "ies";
			return text + "s";
		}

		/// <summary>
		/// The image of a folder of objects of a type (e.g. "TableFolder"): the blank placeholder, as for single objects.
		/// </summary>
		public static int GetImageByTypeCollection(string folderType)
		{
			return 0;
		}

		/// <summary>
		/// The shortcut text of a command on a shortcut page; the shell registers no keyboard shortcuts, so it is empty.
		/// </summary>
		public static string GetShortcut(string shortcutPage, Devart.Shell.Core.Interfaces.Services.Command.ICommand command)
		{
			return string.Empty;
		}

		/// <summary>
		/// The folder a feature writes its output to by default: the feature's folder under the product's in the user's
		/// documents.
		/// </summary>
		public static string GetFeatureDefaultPath(string featureName)
		{
			string product = ServiceManager.Shell?.ProductInfo?.GetString(ProductInfoString.ProductName);
			string documents = System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments);
			return System.IO.Path.Combine(string.IsNullOrEmpty(product) ? documents : System.IO.Path.Combine(documents, product), featureName);
		}

		/// <summary>
		/// Whether objects of the type are kept as their source text (views, routines, triggers,
		/// events), not built from a model as tables are.
		/// </summary>
		public static bool IsSourceObject(string objectType)
		{
			switch (objectType)
			{
				case "View":
				case "Procedure":
				case "Function":
				case "Trigger":
				case "Event":
					return true;
				default:
					return false;
			}
		}
	}
}
