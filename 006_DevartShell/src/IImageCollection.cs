using System.Drawing;

namespace Devart.Shell
{
	/// <summary>
	/// A list of pictures, as a control's image list takes them.
	/// </summary>
	public interface IImageCollection
	{
		/// <summary>
		/// The pictures, for a control's image list.
		/// </summary>
		object Images { get; }

		int Count { get; }

		Image this[int index] { get; }
	}
}
