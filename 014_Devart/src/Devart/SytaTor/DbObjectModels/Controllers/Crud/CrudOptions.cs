using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Devart.Shell;

namespace Devart.SytaTor.DbObjectModels.Controllers.Crud
{
	/// <summary>
	/// The CRUD options: each statement's templates and switches, kept in the group as options named
	/// "&lt;Statement&gt;.&lt;Property&gt;" (Insert.ProcedureTemplate...), and StatementUseTemplate. A provider's SetDefaults
	/// sets the default templates; they are the options' defaults. The script builders take their statement's options from
	/// the shell's container: the first group made in a shell (the one the shell registers, not its edit copies) lends them.
	/// </summary>
	public abstract class CrudOptions : OptionGroup
	{
		/// <summary>
		/// The statement that selects the database, with {0} for its name.
		/// </summary>
		public string StatementUseTemplate;

		private readonly Dictionary<string, TemplateOptions> statements;

		protected CrudOptions()
		{
			InsertOptions = new InsertOptions();
			SelectOptions = new SelectOptions();
			UpdateOptions = new UpdateOptions();
			DeleteOptions = new DeleteOptions();
			statements = new Dictionary<string, TemplateOptions>(StringComparer.Ordinal)
			{
				{ "Insert", InsertOptions },
				{ "Select", SelectOptions },
				{ "Update", UpdateOptions },
				{ "Delete", DeleteOptions },
			};
			SetDefaults();
			AddOption("StatementUseTemplate", StatementUseTemplate);
			foreach (string optionName in StatementOptionNames())
				AddOption(optionName, GetValue(optionName));
			IIocContainer container = ServiceManager.Container;
			if (container != null && !container.IsRegistered<InsertOptions>())
			{
				container.RegisterInstance(InsertOptions);
				container.RegisterInstance(SelectOptions);
				container.RegisterInstance(UpdateOptions);
				container.RegisterInstance(DeleteOptions);
			}
		}

		public InsertOptions InsertOptions { get; }

		public SelectOptions SelectOptions { get; }

		public UpdateOptions UpdateOptions { get; }

		public DeleteOptions DeleteOptions { get; }

		private IEnumerable<string> StatementOptionNames()
		{
			return statements.SelectMany(s => Properties(s.Value).Select(p => s.Key + "." + p.Name)).ToArray();
		}

		private static IEnumerable<PropertyInfo> Properties(TemplateOptions options)
		{
			return options.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public).Where(p => p.CanRead && p.CanWrite);
		}

		private bool TryGetProperty(string optionName, out TemplateOptions options, out PropertyInfo property)
		{
			options = null;
			property = null;
			int dot = optionName.IndexOf('.');
			if (dot < 0 || !statements.TryGetValue(optionName.Substring(0, dot), out options))
				return false;
			property = options.GetType().GetProperty(optionName.Substring(dot + 1), BindingFlags.Instance | BindingFlags.Public);
			return property != null && property.CanWrite;
		}

		public override object GetValue(string optionName)
		{
			if (TryGetProperty(optionName, out TemplateOptions options, out PropertyInfo property))
				return property.GetValue(options);
			return base.GetValue(optionName);
		}

		public override void SetValue(string optionName, object value)
		{
			if (TryGetProperty(optionName, out TemplateOptions options, out PropertyInfo property))
			{
				Type type = property.PropertyType;
				if (value != null && !type.IsInstanceOfType(value))
					value = type.IsEnum ? (value is string text ? Enum.Parse(type, text) : Enum.ToObject(type, value)) : Convert.ChangeType(value, type, System.Globalization.CultureInfo.InvariantCulture);
				property.SetValue(options, value);
				return;
			}
			base.SetValue(optionName, value);
		}

		/// <summary>
		/// Puts back each statement's defaults; a provider sets its default templates first.
		/// </summary>
		public override void SetDefaults()
		{
			foreach (TemplateOptions options in statements.Values)
				options.SetDefaults();
			base.SetDefaults();
		}

		public override object Clone()
		{
			CrudOptions clone = (CrudOptions)base.Clone();
			CopyTo(clone);
			return clone;
		}
	}
}
