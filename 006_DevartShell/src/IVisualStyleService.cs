using System.Drawing;

namespace Devart.Shell
{
	/// <summary>
	/// The colours of the current visual style.
	/// </summary>
	public interface IVisualStyleService
	{
		Color GetColor(SkinColors skinColor);
	}
}
