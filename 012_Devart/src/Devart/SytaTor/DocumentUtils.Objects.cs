using System;
using Devart.Shell;
using Devart.Shell.Common.Document;

namespace Devart.SytaTor
{
	/// <summary>
	/// Opens database objects in the studio's editors (partial: each part adds what its callers name).
	/// </summary>
	public static partial class DocumentUtils
	{
		/// <summary>
		/// Opens the object's editor on its "Code" view; the document shown, or null where the program has no editors.
		/// owner is the window that asks (null for the main window).
		/// </summary>
		public static IDocument EditObject(object owner, IDbObject dbObject, bool readOnly)
		{
			return Open(dbObject.GetObjectId(), "Code");
		}

		/// <summary>
		/// Opens the table's data as the query returns it.
		/// </summary>
		public static IDocument RetrieveData(IDbObject dbObject, string query)
		{
			return Open(dbObject.GetObjectId() + "?" + query, "Data");
		}

		private static IDocument Open(string moniker, string view)
		{
			IUIShell shell = ServiceManager.UIShell;
			IDocumentWindow window = shell?.OpenEditor(moniker, Guid.Empty, new DocumentData { View = view }, true);
			return window?.Document;
		}
	}
}
