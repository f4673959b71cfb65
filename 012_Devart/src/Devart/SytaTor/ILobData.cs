using System.Text;

namespace Devart.SytaTor
{
	/// <summary>
	/// A large value (text or binary) as the data viewer shows it: filled from a cell's content.
	/// </summary>
	public interface ILobData
	{
		bool Binary { get; }

		bool IsTextStream { get; set; }

		Encoding Encoding { get; set; }

		object Value { get; }

		void Initialize(object content);
	}
}
