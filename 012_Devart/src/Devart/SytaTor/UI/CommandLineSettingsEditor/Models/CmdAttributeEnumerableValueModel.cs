using System.Collections.ObjectModel;
using System.Linq;
using Devart.SytaTor.UI.CommandLineSettingsEditor.Interfaces;
using Devart.SytaTor.UI.CommandLineSettingsEditor.ViewModels;

namespace Devart.SytaTor.UI.CommandLineSettingsEditor.Models
{
	/// <summary>
	/// The value of an attribute picked from a list; the converter takes the item picked.
	/// </summary>
	public class CmdAttributeEnumerableValueModel : CmdAttributeValueModel
	{
		public CmdAttributeEnumerableValueModel(CmdEditorBuilderModel model, IAttributeEnumerableValueConverter converter)
			: base(model, converter)
		{
			Source = converter.GetEnumerableSource(model);
		}

		public ObservableCollection<SourceItem> Source { get; }

		public SourceItem SelectedItem
		{
			get { return Source.FirstOrDefault(item => Equals(item.Key, Value)); }
			set { Converter.SetValueToModel(Model, value); }
		}
	}
}
