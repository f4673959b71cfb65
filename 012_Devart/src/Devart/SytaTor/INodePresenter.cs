using System.Drawing;

namespace Devart.SytaTor
{
	/// <summary>
	/// How a kind of object shows in trees and lists (a provider registers one by the object kind's name, e.g.
	/// "DataConnectionSupport"): its image.
	/// </summary>
	public interface INodePresenter
	{
		Image GetImage(object obj);
	}
}
