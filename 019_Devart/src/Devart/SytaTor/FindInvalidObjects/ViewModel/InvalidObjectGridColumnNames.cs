/*
 * Holds string constants for the invalid-objects grid. One class gives the column field names and
 * the other gives the resource keys for their captions. The two classes share the Type, Database,
 * Name and InvalidReason members.
 */
using System;

namespace Devart.SytaTor.FindInvalidObjects.ViewModel
{
	/// <summary>
	/// Grid column view names
	/// </summary>
	public class InvalidObjectGridColumnNames
	{
		/// <summary>
		/// Has no counterpart among the resource names.
		/// </summary>
		public const string Checked = "Checked";
		public const string Type = "Type";
		public const string Database = "Database";
		public const string Name = "Name";
		public const string InvalidReason = "InvalidReason";
	}

	/// <summary>
	/// Grid column resource names
	/// </summary>
	public class InvalidObjectGridColumnResourceName
	{
		public const string Type = "InvalidObjectsColumnType";
		public const string Database = "InvalidObjectsColumnDatabase";
		public const string Name = "InvalidObjectsColumnName";
		public const string InvalidReason = "InvalidObjectsColumnInvalidReason";
	}
}
