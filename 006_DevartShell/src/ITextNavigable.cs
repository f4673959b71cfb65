namespace Devart.Shell
{
	/// <summary>
	/// A list that goes to places in text; IsZeroBased tells whether its lines and columns count from 0.
	/// </summary>
	public interface ITextNavigable
	{
		bool IsZeroBased { get; }
	}
}
