using System.Collections;

namespace Devart.Shell.Core.Interfaces.Services.Command
{
	/// <summary>
	/// What a list command's load action fills in: the items the list offers.
	/// </summary>
	public interface IListCommandLoadParams
	{
		IList Items { get; set; }
	}
}
