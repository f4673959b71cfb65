/*
 * Wraps one repository for the list. Name reads the wrapped info's name on every call, and
 * ToString returns that same name.
 */
using Devart.ComponentModel.MVVM;

namespace Devart.SytaTor.VersionControl.ViewModels
{
	/// <summary>
	/// One repository of the repository list.
	/// </summary>
	public class RepositoryViewModel : ViewModelBase
	{
		public RepositoryViewModel(IRepositoryInfo repositoryInfo)
		{
			RepositoryInfo = repositoryInfo;
		}

		public IRepositoryInfo RepositoryInfo { get; }

		public string Name
		{
			get { return RepositoryInfo.Name; }
		}

		public override string ToString()
		{
			return Name;
		}
	}
}
