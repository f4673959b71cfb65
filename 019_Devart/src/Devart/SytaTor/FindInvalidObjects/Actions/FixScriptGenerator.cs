using System.Collections.Generic;
using Devart.SytaTor.FindInvalidObjects.Interfaces;
using Devart.SytaTor.FindInvalidObjects.Models;
using Devart.Shell;
namespace Devart.SytaTor.FindInvalidObjects.Actions
{
	/// <summary>
	/// Incapuslates script generating.
	/// </summary>
	public static class FixScriptGenerator
	{
		/// <summary>
		/// Fix all occurencies of specified object to be valid.
		/// </summary>
		/// <param name="connectionSupport">Connection to be used.</param>
		/// <param name="invalidObjectModels">Collection of invalid objects.</param>
		public static void AlterScriptToNewDocument(IDataConnectionSupport connectionSupport, IEnumerable<InvalidObjectModel> invalidObjectModels)
		{
			// Each call resolves the generator from the container of the connection's provider, so
			// the script follows that provider's SQL dialect.
			ServiceManager.GetContainer(connectionSupport.Provider).Resolve<IFixScriptGenerator>().AlterScriptToNewDocument(connectionSupport, invalidObjectModels);
		}

		/// <summary>
		/// Drop all occurencies of specified object to be valid.
		/// </summary>
		/// <param name="connectionSupport">Connection to be used.</param>
		/// <param name="invalidObjectModels">Collection of invalid objects.</param>
		public static void DropScriptToNewDocument(IDataConnectionSupport connectionSupport, IEnumerable<InvalidObjectModel> invalidObjectModels)
		{
			// Same resolution as above. The drop script goes to a new document.
			ServiceManager.GetContainer(connectionSupport.Provider).Resolve<IFixScriptGenerator>().DropScriptToNewDocument(connectionSupport, invalidObjectModels);
		}

		/// <summary>
		/// Copy script to fix all occurencies of specified object to Clipboard.
		/// </summary>
		/// <param name="connectionSupport">Connection to be used.</param>
		/// <param name="invalidObjectModels">Collection of invalid objects.</param>
		public static void AlterScriptToClipboard(IDataConnectionSupport connectionSupport, IEnumerable<InvalidObjectModel> invalidObjectModels)
		{
			// Same resolution as above. The alter script is copied to the clipboard rather than
			// opened in a document.
			ServiceManager.GetContainer(connectionSupport.Provider).Resolve<IFixScriptGenerator>().AlterScriptToClipboard(connectionSupport, invalidObjectModels);
		}

		/// <summary>
		/// Copy script to drop all occurencies of specified object to Clipboard.
		/// </summary>
		/// <param name="connectionSupport">Connection to be used.</param>
		/// <param name="invalidObjectModels">Collection of invalid objects.</param>
		public static void DropScriptToClipboard(IDataConnectionSupport connectionSupport, IEnumerable<InvalidObjectModel> invalidObjectModels)
		{
			// Same resolution as above. The drop script is copied to the clipboard.
			ServiceManager.GetContainer(connectionSupport.Provider).Resolve<IFixScriptGenerator>().DropScriptToClipboard(connectionSupport, invalidObjectModels);
		}
	}
}
