using Devart.ComponentModel;
using Devart.Shell;

namespace Devart.SytaTor.ObjectExplorer.Options
{
	/// <summary>
	/// The view model of a Database Explorer option page: a provider's model adds its options to LoadFrom and SaveTo.
	/// </summary>
	public class DbExplorerOptionsViewModel : BindableBase
	{
		public virtual void LoadFrom(IOptionGroup options)
		{
		}

		public virtual void SaveTo(IOptionGroup options)
		{
		}
	}
}
