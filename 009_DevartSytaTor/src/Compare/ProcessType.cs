namespace Devart.SytaTor.Compare
{
	/// <summary>
	/// The step an export is at: reading its source's objects, or writing them.
	/// </summary>
	public enum ProcessType
	{
		None,
		CreatingSnapshot,
		SavingSnapshot,
	}
}
