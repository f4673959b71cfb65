using System.ComponentModel;

namespace Devart.SytaTor.Controls
{
	/// <summary>
	/// What a ProgressControl shows (its title and its steps, TaskViewModel rows) and what its buttons do.
	/// </summary>
	public interface IProgressControlPresenter
	{
		string Title { get; }

		IBindingList DataSource { get; }

		void Cancel();

		void Hide();

		void Skip();
	}
}
