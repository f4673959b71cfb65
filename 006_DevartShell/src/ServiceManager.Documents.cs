namespace Devart.Shell
{
	public static partial class ServiceManager
	{
		/// <summary>
		/// Whether the shell has the service: asking leaves an unregistered service unmade.
		/// </summary>
		public static bool IsServiceLoaded<T> () where T : class
		{
			return container.IsRegistered<T>();
		}

		/// <summary>
		/// The studio's text editors; null where the running shell has none (the command line).
		/// </summary>
		public static ITextEditorService TextEditors
		{
			get { return TryGetService<ITextEditorService>(); }
		}
	}
}
