using System.Text;

namespace Devart.Shell.Common.Document
{
	/// <summary>
	/// A document whose file has a text encoding.
	/// </summary>
	public interface ISupportEncoding
	{
		Encoding Encoding { get; set; }
	}
}
