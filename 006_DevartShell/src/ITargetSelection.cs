using System.Drawing;

namespace Devart.Shell
{
	/// <summary>
	/// Where a search target's selection is: its rectangle in the content and on the screen, or none.
	/// </summary>
	public interface ITargetSelection
	{
		bool IsEmpty { get; }

		Rectangle ContentRect { get; }

		Rectangle ScreenRect { get; }
	}
}
