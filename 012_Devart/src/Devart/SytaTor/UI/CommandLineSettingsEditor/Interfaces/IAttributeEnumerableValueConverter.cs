using System.Collections.ObjectModel;
using Devart.SytaTor.UI.CommandLineSettingsEditor.ViewModels;

namespace Devart.SytaTor.UI.CommandLineSettingsEditor.Interfaces
{
	/// <summary>
	/// An attribute whose value is one of a list.
	/// </summary>
	public interface IAttributeEnumerableValueConverter : IAttributeValueConverter
	{
		ObservableCollection<SourceItem> GetEnumerableSource(CmdEditorBuilderModel model);
	}
}
