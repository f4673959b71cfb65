namespace Devart.SytaTor.Controls
{
	/// <summary>
	/// The range of a step's progress bar and its position in it.
	/// </summary>
	public struct ProgressRange
	{
		public int Minimum;

		public int Maximum;

		public int Position;
	}
}
