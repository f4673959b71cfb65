namespace Devart.SytaTor.Compare.Wizards
{
	/// <summary>
	/// What the objects mapping dialog opens for: the choice the wizard offers, a new pair, the objects mapped to a
	/// table, a manual mapping, the custom queries, a data comparison's mapping.
	/// </summary>
	public enum ShowObjectMappingFormMode
	{
		ShowWizardChoice,
		Add,
		CreateNewMap,
		ShowTableMappedObjects,
		ManuallyMap,
		EditCustomQueries,
		DataCompare
	}
}
