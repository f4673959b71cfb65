using System.Threading.Tasks;

namespace Devart.SytaTor
{
	/// <summary>
	/// Shows the object a navigation path leads to.
	/// </summary>
	public interface INavigable
	{
		Task<NavigationResult> Navigate(NavigationPath path, object context);
	}
}
