using System.Collections.ObjectModel;
using Devart.SytaTor.UI.CommandLineSettingsEditor.Interfaces;

namespace Devart.SytaTor.UI.CommandLineSettingsEditor.ViewModels
{
	/// <summary>
	/// The value of an attribute picked from a list.
	/// </summary>
	public class CmdAttributeEnumerableValueViewModel : CmdAttributeValueViewModel
	{
		public CmdAttributeEnumerableValueViewModel(CmdEditorBuilderModel model, IAttributeEnumerableValueConverter converter)
			: base(model, converter)
		{
			Source = converter.GetEnumerableSource(model);
		}

		public ObservableCollection<SourceItem> Source { get; }
	}
}
