namespace Devart.SytaTor
{
	/// <summary>
	/// What a search looks at: object names, object definitions (DDL), or table data. The search
	/// UI's generations name the same three modes differently; those names are aliases here (the result list's
	/// generation names the search by name ObjectByDependency: its items found so are found in the name; the details
	/// pane's generation names it Inclusive, the name search going on into the definitions, and shows its items' SQL).
	/// </summary>
	public enum ObjectSearchMode
	{
		/// <summary>Object names.</summary>
		Metadata = 0,
		Database = Metadata,
		DBObjects = Metadata,
		Name = Metadata,
		ObjectName = Metadata,
		Object = Metadata,
		Programmability = Metadata,
		DdlOnly = Metadata,
		ObjectByDependency = Metadata,
		Inclusive = Metadata,

		/// <summary>Object definitions: each object's script.</summary>
		ObjectByDefinition = 1,
		Common = ObjectByDefinition,
		DataSource = ObjectByDefinition,
		Source = ObjectByDefinition,
		Text = ObjectByDefinition,
		Body = ObjectByDefinition,
		Program = ObjectByDefinition,

		/// <summary>Table and view data.</summary>
		Data = 2,
		Specific = Data,
		Simple = Data,
		DataByValue = Data,
		DataOnly = Data,
		TablesOnly = Data
	}
}
