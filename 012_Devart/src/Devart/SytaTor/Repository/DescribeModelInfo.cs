namespace Devart.SytaTor.Repository
{
	/// <summary>
	/// What a describe knows of the model it fills beyond the model itself: its properties by key.
	/// </summary>
	public class DescribeModelInfo
	{
		public PropertyBag Properties { get; } = new PropertyBag();
	}
}
