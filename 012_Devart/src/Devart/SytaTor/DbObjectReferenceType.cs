namespace Devart.SytaTor
{
	/// <summary>
	/// How a reference ties a model to another object.
	/// </summary>
	public enum DbObjectReferenceType
	{
		None,
		Normal,
		Unknown,
		Unresolved,
		Reference,
		Definition,
		Defined,
		Default,
		Store,
		Object,
		Uid,
		SimpleReferenced,
		BasedOn,
		ColumnReference,
		ForeignKeyReferencingColumn,
		PackageBodyPackage,
		User,
		UserRoleAssociation,
		RoleRoleGrantee,
		DefaultRole,
		DefaultRoleAssociation,
		GranteeOrGrantorExchangePermissionRelation
	}
}
