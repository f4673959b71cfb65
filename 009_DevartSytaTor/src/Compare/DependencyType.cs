namespace Devart.SytaTor.Compare
{
	/// <summary>
	/// How an object depends on another.
	/// </summary>
	public enum DependencyType
	{
		StrongReference,
		WeakReference,
		SchemaBinding,
		Parameter,
		Column,
		Trigger,
		RoleMember,
		ExecutionContext,
		ObjectPrivilege,
		Authorization,
		ChangeTracking,
		EncryptionByAssymetricKey
	}
}
