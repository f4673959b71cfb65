namespace Devart.SytaTor.Repository
{
	/// <summary>
	/// The describe the readers of one context take part in.
	/// </summary>
	public class DescribeInfo
	{
		public DescribeModelInfo Model { get; } = new DescribeModelInfo();
	}
}
