using System;
using Devart.SytaTor.Documenter.Model;
using Devart.SytaTor.Utils;
using Devart.Shell;
using Devart.SytaTor.DbObjects;
using TextCaching;
using IComparisonService = Devart.SytaTor.Compare.IComparisonService;
using Devart.SytaTor.Compare;

namespace Devart.SytaTor.Documenter.ModelBuilder
{
    /// <summary>
    /// Replaces absent values with marker objects or the DEFAULT text, so property tables never
    /// receive a bare null.
    /// </summary>
    public static class NullableExtensions
    {
        public static object GetValueOrNotSupported(this Enum value)
        {
            // An Enum argument arrives boxed, so null here means no value was supplied.
            return value != null ? value : NotSupportedValue.Value;
        }

        public static object GetValueOrNotAvailable(this DateTime? value)
        {
            return !value.HasValue ? NotAvailableValue.Value : value;
        }

        public static object GetValueOrNotSupported(this DateTime? value)
        {
            return !value.HasValue ? NotSupportedValue.Value : value;
        }

        public static object GetValueOrNotAvailable(this string value)
        {
            return value != null ? value : NotAvailableValue.Value;
        }

        public static object GetNameOrNotAvailable(this IDbObjectReference value)
        {
            return value != null ? value.Name : NotAvailableValue.Value;
        }

        public static object GetValueOrNotSupported(this string value)
        {
            return value != null ? value : NotSupportedValue.Value;
        }

        public static object GetValueOrNotSupported(this bool? value)
        {
            // A set bool? boxes to a plain bool, so callers get either a bool or the
            // NotSupportedValue marker.
            return value.HasValue ? value : NotSupportedValue.Value;
        }

        public static object GetValueOrNotSupported(this int? value)
        {
            return value.HasValue ? value : NotSupportedValue.Value;
        }

        /// <summary>
        /// Returns the literal "DEFAULT" for null. The result is therefore either the value or that
        /// string.
        /// </summary>
        public static object GetValueOrDefault(this string value)
        {
            return value != null ? value : "DEFAULT";
        }

        public static object GetValueOrDefault(this bool? value)
        {
            return value.HasValue ? value : "DEFAULT";
        }

        public static object GetValueOrDefault(this int? value)
        {
            return value.HasValue ? value : "DEFAULT";
        }
    }

    /// <summary>
	/// Provides utility methods for working with model builders.
	/// </summary>
	public static class ModelBuilderUtils
    {
        /// <summary>
        /// Adds the SQL script property.
        /// </summary>
        /// <param name="cache">The cache.</param>
        /// <param name="model">The model.</param>
        /// <param name="sqlScript">The SQL script.</param>
        public static void AddSqlScriptProperty(ITextCache cache, DocModel model, string sqlScript)
        {
            // Always visible and shown as a script. The property is created before its value
            // because the cached text reference takes the property itself.
            var sqlScriptProperty = new IncludableProperty("SqlScript", null, PresentationType.Script, true, DocumenterSR.PropertyNameSqlScript);
            sqlScriptProperty.Value = new CachedTextReference(cache, sqlScriptProperty, sqlScript);

            model.AddMember(sqlScriptProperty);
        }

        /// <summary>
        /// Adds the SQL script property.
        /// </summary>
        /// <param name="container">The container.</param>
        /// <param name="connectionSupport">The connection support.</param>
        /// <param name="cache">The cache.</param>
        /// <param name="dbObjectModel">The database object model.</param>
        /// <param name="model">The model.</param>
        public static void AddSqlScriptProperty(IIocContainer container, IDataConnectionSupport connectionSupport, ITextCache cache, IDbObjectModel dbObjectModel, DocModel model)
        {
            AddSqlScriptProperty(cache, model, GetDbObjectModelDdlScript(container, connectionSupport.ServerInformation, dbObjectModel));
        }

        /// <summary>
        /// Gets the database object model DDL script.
        /// </summary>
        /// <param name="container">The container.</param>
        /// <param name="serverInformation">The server information.</param>
        /// <param name="dbObjectModel">The database object model.</param>
        /// <returns>The generated DDL of the dbObjectModel.</returns>
        public static string GetDbObjectModelDdlScript(IIocContainer container, IServerInformation serverInformation, IDbObjectModel dbObjectModel)
        {
            // Rebuilds a database object from the model for the connected server, so the
            // comparison service can produce its DDL.
            var dbObject = container.Resolve<IDbObjectTransformer>().ToDbObjectFromModel(container, dbObjectModel, serverInformation);
            var ddlService = container.Resolve<IComparisonService>();
            // The options come from the comparison service's own container. They are tuned for
            // documentation output before the script is generated.
            var options = ddlService.Container.Resolve<ISchemaComparisonOptions>();
            container.Resolve<DocModelUtils>().TuneDocModelSqlScriptOption(options);

            return ddlService.GetAlterScript(dbObject, null, options, true, false,false);
        }

        /// <summary>
        /// Adds the CODE property.
        /// </summary>
        /// <param name="cache">The cache.</param>
        /// <param name="model">The model.</param>
        /// <param name="code">The code.</param>
        /// <param name="name">The name.</param>
        /// <param name="displayName">The display name.</param>
        /// <param name="visible">if set to <c>true</c> [visible].</param>
        public static void AddCodeProperty(ITextCache cache, DocModel model, string code, string name, string displayName, bool visible)
        {
            // As with the SQL script, the property must exist before its value, because the cached
            // reference is bound to it.
            var property = new IncludableProperty(name, null, PresentationType.Code, visible, displayName);
            property.Value = new CachedTextReference(cache, property, code);

            model.AddMember(property);
        }

        /// <summary>
        /// Converts value to true or false by default.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>True, False, otherwise DEFAULT.</returns>
        public static object ToTrueFalseOrDefault(string value)
        {
            // Compares against bool.ToString(), which gives "True" and "False". Only those exact
            // strings match: "True" gives true, while "true", null or "yes" give "DEFAULT".
            if (String.Equals(value, true.ToString(), StringComparison.Ordinal))
            {
                return true;
            }
            else if (String.Equals(value, false.ToString(), StringComparison.Ordinal))
            {
                return false;
            }
            else
            {
                return "DEFAULT";
            }
        }

        /// <summary>
        /// Converts value to true or false by default
        /// </summary>
        /// <param name="value">The value</param>
        /// <returns></returns>
        public static object ToTrueFalseOrDefault(bool? value)
        {
            return value.HasValue ? value : "DEFAULT";
        }

        /// <summary>
        /// Verifies the server is supported.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <param name="property">The property.</param>
        /// <returns></returns>
        public static bool IsSupportedServerProperty(BuilderContext context, string property)
        {
            // Whether a property is supported depends on the connected server's information, not
            // on the model.
            return context.ConnectionSupport.ServerInformation.IsPropertySupported(property);
        }

        /// <summary>
        /// Gets the property value.
        /// </summary>
        /// <param name="property">The property.</param>
        /// <param name="context">The context.</param>
        /// <param name="value">The value.</param>
        /// <returns></returns>
        public static object GetPropertyValue(string property, BuilderContext context, object value)
        {
            // When the server lacks the property, this returns the NotSupportedValue marker even
            // if value is set.
            if (IsSupportedServerProperty(context, property))
            {
                return value;
            }
            return NotSupportedValue.Value;
        }

        /// <summary>
        /// Puts the models of one kind under owner as the collection name (Tables, Views…), shown as displayName with the
        /// kind's image.
        /// </summary>
        public static DocModelCollection CreateDocModels(System.Collections.Generic.IEnumerable<IDocModel> models, IDocModel owner, string name, string displayName, int imageId)
        {
            DocModelCollection collection = new DocModelCollection();
            collection.Name = name;
            collection.DisplayName = displayName;
            collection.ImageId = imageId;
            collection.Owner = owner;
            collection.AddObjects(models, displayName, PresentationType.ListOfIncluded, true);
            owner.AddMember(new IncludableProperty(name, collection, PresentationType.ListOfIncluded, true, displayName));
            return collection;
        }
    }
}
