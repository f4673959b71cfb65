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
	}
}
