/*
 * Persists a description edited in the documenter as a MySQL object comment, then copies it into
 * the in-memory model. Save builds the statement through CreateCommandText, which emits an ALTER
 * ... COMMENT for tables, procedures, functions and events. For a column, it instead takes an
 * alter script obtained by comparing the column's owner object with a copy carrying the new
 * comment. The database used to qualify names and to run the statement is found by walking the
 * model's Owner chain up to the Database model.
 */
using System;
using Devart.SytaTor;
using Devart.SytaTor.Common.MySql;
using Devart.SytaTor.Compare;
using Devart.SytaTor.DbObjectModels.MySql;
using Devart.SytaTor.Documenter;
using Devart.SytaTor.DbObjects;
using Devart.Shell;
using Devart.SytaTor.Utils;

namespace Devart.SytaTor.Documenter.MySql {
	internal class SaveController : IDescriptionSaveController
	{
		public void Save(IDataConnection connection, IDocModel model, string description)
		{
			// The statement runs before the model is touched, so an unsupported type or a failing
			// query throws and leaves the model's comment unchanged.
			QueryHelper.ExecuteNonQuery(connection.ConnectionSupport, CreateCommandText(model, description, connection.ConnectionSupport.ServerInformation), GetDatabaseName(model));
			IIocContainer container = ServiceManager.GetContainer(Constants.MySqlProviderId);
			// The explicit cast lets null through to the check below, but a model object that does
			// not implement IDbModelComment throws InvalidCastException.
			IDbModelComment value = (IDbModelComment)model.GetPropertyValue<IDbObjectModel>("DbObjectModel");

			if (value != null) {
				value.Comment = description;
			}
		}

		private string CreateCommandText(IDocModel model, string text, IServerInformation connection)
		{
			ISchemaObjectNameConverter service = ServiceManager.GetContainer(Constants.MySqlProviderId).Resolve<ISchemaObjectNameConverter>();
			string text2 = GetFullModelName(model, service);
			string text3 = service.DoubleStringQuote(text);

			switch (model.ObjectType) {
				case "Table":
					// Example: a table orders under database shop gets a name built from shop and
					// orders, giving ALTER TABLE followed by that name and COMMENT with the quoted
					// text.
					return string.Format("ALTER TABLE {0} COMMENT '{1}'", (object)text2, (object)text3);
				case "Procedure":
					return string.Format("ALTER PROCEDURE {0} COMMENT '{1}'", (object)text2, (object)text3);
				case "Function":
					return string.Format("ALTER FUNCTION {0} COMMENT '{1}'", (object)text2, (object)text3);
				case "Event":
					return string.Format("ALTER EVENT {0} COMMENT '{1}'", (object)text2, (object)text3);
				case "Column":
					// Columns get the raw text, because their script is generated from object
					// models rather than from a string template.
					return CreateAlterScript(model, text, connection);
				default:
					// Other types, including views and triggers, throw here before any query is
					// sent.
					throw new InvalidOperationException("Not supported the " + model.ObjectType + " type of object.");
			}
		}

		private string CreateAlterScript(IDocModel model, string text, IServerInformation connection)
		{
			IIocContainer container = ServiceManager.GetContainer(Constants.MySqlProviderId);
			IDbObject value = container.Resolve<IDbObjectTransformer>().ToDbObjectFromModel(model.Owner.GetPropertyValue<IDbObjectModel>("DbObjectModel"), connection);
			// The clone receives the new comment while the original keeps the current state, so
			// comparing the two yields a script whose only difference is that column's comment.
			IDbObject dbObject = value.CloneTo(null);
			((DbColumn)((IDbColumnsContainer)dbObject).Columns[model.Name]).Comment = text;
			IComparisonService service = container.Resolve<IComparisonService>();
			ISchemaComparisonOptions service2 = service.Container.Resolve<ISchemaComparisonOptions>();
			return service.GetAlterScript(dbObject, value, service2, true, false, false);
		}

		private string GetFullModelName(IDocModel model, ISchemaObjectNameConverter converter)
		{
			string text = GetDatabaseName(model);
			if (string.IsNullOrEmpty(text)) {
				return converter.Validate(model.Name, null);
			}
			return converter.Validate(converter.Build(new string[2] {
				text,
				model.Name
			}), null);
		}

		/// <summary>
		/// Recurses up Owner until a Database model is found. For column id in table orders in
		/// database shop it returns shop. Without a Database ancestor it returns null, and
		/// GetFullModelName then uses the bare name.
		/// </summary>
		private string GetDatabaseName(IDocModel model)
		{
			if (model == null) {
				return null;
			}
			if (model.ObjectType == "Database") {
				return model.Name;
			}
			return GetDatabaseName(model.Owner);
		}
	}
}
