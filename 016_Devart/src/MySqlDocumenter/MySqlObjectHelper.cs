/*
 * Fetches the DDL text of a MySQL object by running the matching SHOW CREATE statement and reading
 * one named column of its result. GetDefinition picks the statement and column from the object
 * type. ExecuteShowCreate runs the statement against the given database and returns the value from
 * the first row.
 */
using System;
using System.Data;
using System.Globalization;
using Devart.SytaTor;
using Devart.SytaTor.Common.MySql;
using Devart.SytaTor.Utils;
using Devart.ComponentModel;

namespace MySqlDocumenter
{
	static class MySqlObjectHelper
	{
		/// <summary>
		/// objectName is inserted into the statement verbatim, so any quoting or qualification must
		/// already be part of it. A type with no branch leaves query null, which
		/// Argument.VerifyNotNull checks with a message naming the type and object.
		/// </summary>
		public static string GetDefinition(IDataConnectionSupport connection, DbObjectType objectType, string database, string objectName)
		{
			string query = null;
			string columnName = null;

			if (objectType == DbObjectType.Table)
			{
				query = string.Format(CultureInfo.InvariantCulture, "SHOW CREATE TABLE {0}", objectName);
				columnName = "Create Table";
			}
			else if (objectType == DbObjectType.View)
			{
				query = string.Format(CultureInfo.InvariantCulture, "SHOW CREATE VIEW {0}", objectName);
				columnName = "Create View";
			}
			else if (objectType == DbObjectType.Function)
			{
				// For functions, procedures and packages, sql_quote_show_create is saved in
				// @smode, switched off for the SHOW CREATE, and then restored. The definition
				// therefore comes back without identifier quoting, and the session keeps its
				// previous mode.
				query = string.Format(CultureInfo.InvariantCulture, @"
SET @smode = (SELECT @@sql_quote_show_create);
SET SESSION sql_quote_show_create=false;
SHOW CREATE FUNCTION {0};
SET SESSION sql_quote_show_create=@smode;", objectName);
				columnName = "Create Function";
			}
			else if (objectType == DbObjectType.Procedure)
			{
				query = string.Format(CultureInfo.InvariantCulture, @"
SET @smode = (SELECT @@sql_quote_show_create);
SET SESSION sql_quote_show_create=false;
SHOW CREATE PROCEDURE {0};
SET SESSION sql_quote_show_create=@smode;", objectName);
				columnName = "Create Procedure";
			}
			else if (objectType == DbObjectType.Package)
			{
				query = string.Format(CultureInfo.InvariantCulture, @"
SET @smode = (SELECT @@sql_quote_show_create);
SET SESSION sql_quote_show_create=false;
SHOW CREATE PACKAGE {0};
SET SESSION sql_quote_show_create=@smode;", objectName);
				columnName = "Create Package";
			}
			else if (objectType == DbObjectType.PackageBody)
			{
				query = string.Format(CultureInfo.InvariantCulture, @"
SET @smode = (SELECT @@sql_quote_show_create);
SET SESSION sql_quote_show_create=false;
SHOW CREATE PACKAGE BODY {0};
SET SESSION sql_quote_show_create=@smode;", objectName);
				columnName = "Create Package Body";
			}
			else if (objectType == DbObjectType.Trigger)
			{
				query = string.Format(CultureInfo.InvariantCulture, @"SHOW CREATE TRIGGER {0};", objectName);
				// Triggers return their body in the SQL Original Statement column rather than in a
				// Create column.
				columnName = "SQL Original Statement";
			}
			else if (objectType == DbObjectType.Event)
			{
				query = string.Format(CultureInfo.InvariantCulture, "SHOW CREATE EVENT {0}", objectName);
				columnName = "Create Event";
			}
			else if (objectType == DbObjectType.Sequence)
			{
				query = string.Format(CultureInfo.InvariantCulture, "SHOW CREATE SEQUENCE {0}", objectName);
				// Sequences are read from the Create Table column.
				columnName = "Create Table";
			}

			Argument.VerifyNotNull(query, string.Format("Could not found the show create query for the {0} {1}.", objectType.ToString(), objectName));

			string definition = ExecuteShowCreate(connection, database, query, columnName);

			Argument.VerifyNotNull(definition, string.Format("Could not get the definition text for the {0} {1} in the {2}.", objectType.ToString(), objectName, database));
			return definition;
		}

		static private string ExecuteShowCreate(IDataConnectionSupport connection, string database, string query, string columnName)
		{
			string definition = null;
			// Only the first row the reader yields is used; if there is no row, definition stays
			// null and GetDefinition reports it.
			QueryHelper.ExecuteReader(connection, query, null, showCreateReader =>
			{
				if (showCreateReader.Read())
				{
					definition = showCreateReader.GetString(showCreateReader.GetOrdinal(columnName));
				}
			}, database);
			if (definition != null)
			{
				// Replacing with null removes every NUL character from the text.
				definition = definition.Replace("\0", null);
			}
			return definition;
		}
	}
}
