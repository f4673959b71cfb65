namespace Devart.SytaTor.Compare
{
	/// <summary>
	/// One dependency of an object: the object it depends on.
	/// </summary>
	public class DependencyInfo
	{
		public DependencyInfo(IDbObject dependsOn)
		{
			DependsOn = dependsOn;
		}

		public IDbObject DependsOn { get; }

		/// <summary>
		/// The object that depends.
		/// </summary>
		public IDbObject DbObject { get; set; }

		public DependencyType Type { get; set; } = DependencyType.StrongReference;

		/// <summary>
		/// The part of DbObject the dependency goes through (a column, a parameter), if any.
		/// </summary>
		public IDbObject SubObject { get; set; }

		/// <summary>
		/// The part of DependsOn the dependency goes to, if any.
		/// </summary>
		public IDbObject DependsOnSubObject { get; set; }
	}
}
