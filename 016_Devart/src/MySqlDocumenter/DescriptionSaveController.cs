/*
 * Saves a user-entered description as the comment of a MySQL object and copies it into the
 * in-memory object model. Save builds one SQL statement for the documented object and runs it
 * against the database found by walking up the model's Owner chain, then updates the model's
 * comment. Tables, procedures, functions and events get a direct ALTER ... COMMENT statement.
 * Columns and unique or primary keys get an ALTER script made by comparing the owning table with a
 * commented copy of it. Any other object type throws InvalidOperationException.
 */
using System;
using Devart.SytaTor;
using Devart.SytaTor.Compare;
using Devart.SytaTor.DbObjectModels;
using Devart.SytaTor.DbObjectModels.MySql;
using Devart.SytaTor.DbObjects;
using Devart.SytaTor.DbObjects.MySql;
using Devart.SytaTor.Documenter;
using Devart.SytaTor.MySql;
using Devart.SytaTor.Utils;
using Devart.Shell;

namespace MySqlDocumenter
{
	internal class DescriptionSaveController : IDescriptionSaveController
	{
		public void Save(IDataConnection connection, IDocModel model, string description)
		{
			// The SQL runs before the model is touched, so if the statement throws, the in-memory
			// comment keeps its old value; the database name is null when the model has no
			// Database ancestor.
			QueryHelper.ExecuteNonQuery(connection.ConnectionSupport, BuildCommentQuery(model, description, connection.ConnectionSupport.ServerInformation), GetDatabaseName(model));
			ServiceManager.GetContainer(Constants.MySqlProviderId);
			// A null property value skips the update; a stored model that does not implement
			// IDbModelComment makes the cast throw.
			IDbModelComment commentModel = (IDbModelComment)model.GetPropertyValue<IDbObjectModel>("DbObjectModel");
			if (commentModel != null)
			{
				commentModel.Comment = description;
			}
		}

		private string BuildCommentQuery(IDocModel model, string comment, IServerInformation serverInfo)
		{
			ISchemaObjectNameConverter nameConverter = ServiceManager.GetContainer(Constants.MySqlProviderId).Resolve<ISchemaObjectNameConverter>(new object[0]);
			string objectName = GetQualifiedName(model, nameConverter);
			string quotedComment = nameConverter.DoubleStringQuote(comment);
			return model.ObjectType switch
			{
				"Table" => "ALTER TABLE " + objectName + " COMMENT '" + quotedComment + "'", 
				"Procedure" => "ALTER PROCEDURE " + objectName + " COMMENT '" + quotedComment + "'", 
				"Function" => "ALTER FUNCTION " + objectName + " COMMENT '" + quotedComment + "'", 
				"Event" => "ALTER EVENT " + objectName + " COMMENT '" + quotedComment + "'", 
				"UniqueKey" => BuildAlterScript(model, comment, serverInfo), 
				"Column" => BuildAlterScript(model, comment, serverInfo), 
				"Primary" => BuildAlterScript(model, comment, serverInfo), 
				_ => throw new InvalidOperationException("Not supported the " + model.ObjectType + " type of object."), 
			};
		}

		private string BuildAlterScript(IDocModel model, string comment, IServerInformation serverInfo)
		{
			IIocContainer container = ServiceManager.GetContainer(Constants.MySqlProviderId);
			// The owner, expected to be a table, is rebuilt as a database object; the copy gets
			// the new comment, and the comparison service returns the script for the difference
			// between the commented copy and the original.
			IDbObject original = container.Resolve<IDbObjectTransformer>(new object[0]).ToDbObjectFromModel(model.Owner.GetPropertyValue<IDbObjectModel>("DbObjectModel"), serverInfo);
			IDbObject modified = original.CloneTo((IDbObject)null);
			ApplyComment(model, comment, modified);
			IComparisonService comparisonService = container.Resolve<IComparisonService>(new object[0]);
			ISchemaComparisonOptions options = comparisonService.Container.Resolve<ISchemaComparisonOptions>(new object[0]);
			return comparisonService.GetAlterScript(modified, original, (IOptionGroup)options, true, false, false);
		}

		private static void ApplyComment(IDocModel model, string comment, IDbObject dbObject)
		{
			// Assumes the owner is a table; a column or key name not found in it is left untouched
			// without error.
			IDbTable table = (IDbTable)dbObject;
			if (model.ObjectType == "Column")
			{
				DbColumn column = ((IDbColumnsContainer)table).Columns[model.Name] as DbColumn;
				if (column != null)
				{
					column.Comment = comment;
					return;
				}
			}
			if (model.ObjectType == "UniqueKey" || model.ObjectType == "Primary")
			{
				MySqlUniqueKey uniqueKey = table.Constraints[model.Name] as MySqlUniqueKey;
				if (uniqueKey != null)
				{
					uniqueKey.Comment = comment;
				}
			}
		}

		private string GetQualifiedName(IDocModel model, ISchemaObjectNameConverter nameConverter)
		{
			string databaseName = GetDatabaseName(model);
			if (string.IsNullOrEmpty(databaseName))
			{
				// With no Database ancestor the object name is used unqualified.
				return nameConverter.Validate(model.Name, (IServerInformation)null);
			}
			return nameConverter.Validate(nameConverter.Build(new string[2] { databaseName, model.Name }), (IServerInformation)null);
		}

		/// <summary>
		/// Walks Owner links upward until a Database node, e.g. Column -&gt; Table -&gt; Database
		/// returns the database's name; running past the root returns null.
		/// </summary>
		private string GetDatabaseName(IDocModel model)
		{
			if (model == null)
			{
				return null;
			}
			if (model.ObjectType == "Database")
			{
				return model.Name;
			}
			return GetDatabaseName(model.Owner);
		}
	}
}
