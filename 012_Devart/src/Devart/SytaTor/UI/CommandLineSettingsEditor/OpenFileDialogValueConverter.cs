using System;
using System.Linq.Expressions;
using Devart.SytaTor.UI.CommandLineSettingsEditor.Interfaces;

namespace Devart.SytaTor.UI.CommandLineSettingsEditor
{
	/// <summary>
	/// A file path of the parameters picked in an open dialog with the filter given.
	/// </summary>
	public class OpenFileDialogValueConverter<T> : AttributeValueConverter<T>, IAttributeDialogValueConverter where T : BaseCommandLineParameters
	{
		private readonly string filter;

		public OpenFileDialogValueConverter(Expression<Func<T, string>> property, string filter)
			: base(property)
		{
			this.filter = filter;
		}

		public bool GetDialogValue(out object newValue, CmdEditorBuilderModel model)
		{
			return CmdSettingsEditorUtils.GetOpenFileDialogValue(out newValue, GetValue(model), filter);
		}
	}
}
