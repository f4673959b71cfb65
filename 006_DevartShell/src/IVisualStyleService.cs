using System.Drawing;

namespace Devart.Shell
{
	/// <summary>
	/// The colours of the current visual style.
	/// </summary>
	public interface IVisualStyleService
	{
		Color GetColor(SkinColors skinColor);

		VisualStyle Style { get; }

		/// <summary>
		/// The style draws light text on a dark background.
		/// </summary>
		bool IsDark { get; }

		/// <summary>
		/// Style changed; the sender is the service.
		/// </summary>
		event System.EventHandler StyleChanged;
	}
}
