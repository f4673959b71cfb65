using System;
using System.Linq.Expressions;
using Devart.SytaTor.UI.CommandLineSettingsEditor.Interfaces;

namespace Devart.SytaTor.UI.CommandLineSettingsEditor
{
	/// <summary>
	/// A folder path of the parameters picked in a folder browser.
	/// </summary>
	public class BrowseFolderDialogValueConverter<T> : AttributeValueConverter<T>, IAttributeDialogValueConverter where T : BaseCommandLineParameters
	{
		public BrowseFolderDialogValueConverter(Expression<Func<T, string>> property)
			: base(property)
		{
		}

		public bool GetDialogValue(out object newValue, CmdEditorBuilderModel model)
		{
			return CmdSettingsEditorUtils.GetFolderBrowserDialogValue(out newValue, GetValue(model));
		}
	}
}
