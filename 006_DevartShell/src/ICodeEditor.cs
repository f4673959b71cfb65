namespace Devart.Shell
{
	/// <summary>
	/// The code editor of a document: a text editor whose EditorSource is what supplies its text to the language services;
	/// its options are properties by name, and it runs the handlers registered with it for the commands it gets.
	/// </summary>
	public interface ICodeEditor : ITextEditor, IPropertyProvider, Core.Interfaces.Services.Command.ICommandHandlerRegistrator
	{
		bool ReadOnly { get; set; }

		object EditorSource { get; set; }

		/// <summary>
		/// Sets one of the editor's options by name (the one method of both ITextEditor and IPropertyProvider).
		/// </summary>
		new void SetProperty(string name, object value);

		/// <summary>
		/// The editor painted its text.
		/// </summary>
		event System.EventHandler<TextPaintEventArgs> TextPainted;
	}
}
