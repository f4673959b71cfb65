namespace Devart.SytaTor.DeclarationRepository
{
	public enum ReferenceState
	{
		NotResolved,
		Resolved
	}
}
