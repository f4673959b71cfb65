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
	}
}
