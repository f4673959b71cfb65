using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;

namespace Devart.Shell
{
	/// <summary>
	/// The documents the shell keeps open without a studio window: each opens through the exported factory whose
	/// [DocumentFactoryExtension] matches its moniker (the lowest Order first; "*" stands for any extension).
	/// </summary>
	internal sealed class DocumentService : AbstractDocumentService, IDocumentService
	{
		private readonly List<IDocument> documents = new List<IDocument>();
		private readonly List<DocumentFactoryFilterAttribute> filters = new List<DocumentFactoryFilterAttribute>();
		private readonly Dictionary<Guid, IDocumentFactory> factoriesById = new Dictionary<Guid, IDocumentFactory>();
		private IDocument activeDocument;
		private readonly Dictionary<string, KeyValuePair<int, IDocumentFactory>> factories = new Dictionary<string, KeyValuePair<int, IDocumentFactory>>(StringComparer.OrdinalIgnoreCase);

		public DocumentService (IEnumerable<Type> factoryTypes)
		{
			foreach (Type type in factoryTypes)
			{
				IDocumentFactory factory = (IDocumentFactory)Activator.CreateInstance(type, true);
				filters.AddRange(type.GetCustomAttributes<DocumentFactoryFilterAttribute>());
				Guid? id = type.GetCustomAttribute<DocumentFactoryAttribute>()?.Id;
				if (id.HasValue)
					factoriesById[id.Value] = factory;
				DocumentFactoryFilterAttribute filter = type.GetCustomAttributes<DocumentFactoryFilterAttribute>().FirstOrDefault();
				string own = type.GetCustomAttributes<DocumentFactoryExtensionAttribute>().OrderBy(extension => extension.Order).FirstOrDefault(extension => extension.Extension != "*")?.Extension;
				if (id.HasValue && filter != null && own != null)
					NewDocumentKinds.Add(Tuple.Create(FilterText(filter).Split('|')[0], id.Value, own));
				foreach (DocumentFactoryExtensionAttribute extension in type.GetCustomAttributes<DocumentFactoryExtensionAttribute>())
				{
					if (!factories.TryGetValue(extension.Extension, out KeyValuePair<int, IDocumentFactory> known) || extension.Order < known.Key)
						factories[extension.Extension] = new KeyValuePair<int, IDocumentFactory>(extension.Order, factory);
				}
			}
		}

		/// <summary>
		/// The kinds of document New File makes: each factory with an id, a file filter and an extension of its own, as the
		/// filter's description, the factory's id and the extension.
		/// </summary>
		public List<Tuple<string, Guid, string>> NewDocumentKinds { get; } = new List<Tuple<string, Guid, string>>();

		/// <summary>
		/// A filter text is "description|patterns", pairs of them one after another.
		/// </summary>
		private static string FilterText (DocumentFactoryFilterAttribute filter)
		{
			return Convert.ToString(filter.Resource?.GetProperty(filter.Name ?? string.Empty, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static)?.GetValue(null));
		}

		public override IEnumerable<Tuple<string, string>> GetSupportedExtensions ()
		{
			return filters.OrderBy(filter => filter.Order)
				.Select(filter => FilterText(filter).Split('|'))
				.SelectMany(parts => Enumerable.Range(0, parts.Length / 2).Select(i => Tuple.Create(parts[2 * i + 1], parts[2 * i])))
				.Distinct()
				.ToList();
		}

		public event PropertyChangedEventHandler DocumentPropertyChanged;

		public event DocumentEventHandler DocumentClosed;

		public IDocument CreateDocument (string moniker, IDocumentData documentData)
		{
			return CreateDocument(moniker, documentData, Guid.Empty);
		}

		public IDocument CreateDocument (string moniker, IDocumentData documentData, Guid factoryId)
		{
			if (!factoriesById.TryGetValue(factoryId, out IDocumentFactory chosen))
			{
				if (!factories.TryGetValue(Path.GetExtension(moniker).TrimStart('.'), out KeyValuePair<int, IDocumentFactory> factory) && !factories.TryGetValue("*", out factory))
					throw new NotSupportedException(moniker);
				chosen = factory.Value;
			}
			IDocument document = chosen.CreateDocument(moniker, documentData);
			if (document == null)
				return null;
			if (File.Exists(moniker))
				document.Load(moniker);
			if (document is INotifyPropertyChanged notifying)
				notifying.PropertyChanged += OnDocumentPropertyChanged;
			documents.Add(document);
			ActiveDocument = document;
			return document;
		}

		/// <summary>
		/// The last document opened unless another is set; null once it closes. A document made active is told so.
		/// </summary>
		public IDocument ActiveDocument
		{
			get { return activeDocument; }
			set
			{
				activeDocument = value;
				(value as Document)?.OnActivate();
			}
		}

		public IDocument FindDocument (string moniker)
		{
			return documents.FirstOrDefault(document => string.Equals(document.Moniker, moniker, StringComparison.OrdinalIgnoreCase));
		}

		/// <summary>
		/// Closes the documents with their windows; with Ask, each may refuse (OnSaving) and a modified one asks to be saved
		/// first: Cancel, or a save not done, keeps it and those after it open.
		/// </summary>
		public void CloseDocuments (IEnumerable<IDocument> closing, SaveOptions options)
		{
			foreach (IDocument document in closing.ToList())
			{
				if (!documents.Contains(document))
					continue;
				if (options == SaveOptions.Ask && !AskToSave(document))
					return;
				documents.Remove(document);
				if (ActiveDocument == document)
					ActiveDocument = null;
				(document as Document)?.OnClosing();
				if (document is INotifyPropertyChanged notifying)
					notifying.PropertyChanged -= OnDocumentPropertyChanged;
				DocumentClosed?.Invoke(document);
				// The document's window goes with it (and the view controls it holds, which the document leaves to it).
				IWindow window = (document as Document)?.Window;
				(document as IDisposable)?.Dispose();
				window?.Close();
			}
		}

		/// <summary>
		/// Whether the closing document may go: its OnSaving lets it, and a modified one is saved (Yes; a new one as the user
		/// names it) or its changes are left (No).
		/// </summary>
		private bool AskToSave (IDocument document)
		{
			SaveOptions options = SaveOptions.Ask;
			try
			{
				(document as Document)?.OnSaving(ref options);
			}
			catch (OperationCanceledException)
			{
				return false;
			}
			if (!document.Modified)
				return true;
			int answer = ServiceManager.Messages.ShowMessage(ServiceManager.Windows?.DialogOwner, "Save changes to " + document.Name + "?", null, new[] { GlossaryRes.YesButton, GlossaryRes.NoButton, GlossaryRes.CancelButton }, 0, 2, MessageIcon.Question);
			return answer == 1 || answer == 0 && this.SaveDocument(document, document.IsNew || !Path.IsPathRooted(document.Moniker) ? SaveOptions.SaveAs : SaveOptions.Overrite, null);
		}

		private void OnDocumentPropertyChanged (object sender, PropertyChangedEventArgs e)
		{
			DocumentPropertyChanged?.Invoke(sender, e);
		}

		public IEnumerator<IDocument> GetEnumerator ()
		{
			return documents.ToList().GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator ()
		{
			return GetEnumerator();
		}

		public event DocumentEventHandler DocumentSaved;

		internal void RaiseDocumentSaved (IDocument document)
		{
			DocumentSaved?.Invoke(document);
		}

		private readonly List<KeyValuePair<DocumentFileVerifierAttribute, Type>> verifiers = new List<KeyValuePair<DocumentFileVerifierAttribute, Type>>();

		/// <summary>
		/// Also the file verifiers given (IDocumentFileVerifier types marked with the extensions they check).
		/// </summary>
		public DocumentService (IEnumerable<Type> factoryTypes, IEnumerable<Type> verifierTypes)
			: this(factoryTypes)
		{
			foreach (Type type in verifierTypes)
			{
				foreach (DocumentFileVerifierAttribute attribute in type.GetCustomAttributes<DocumentFileVerifierAttribute>())
					verifiers.Add(new KeyValuePair<DocumentFileVerifierAttribute, Type>(attribute, type));
			}
		}

		public bool Verify (string filePath)
		{
			string extension = Path.GetExtension(filePath).TrimStart('.');
			return verifiers.Where(verifier => string.Equals(verifier.Key.Extension, extension, StringComparison.OrdinalIgnoreCase))
				.OrderByDescending(verifier => verifier.Key.Priority)
				.All(verifier => ((IDocumentFileVerifier)Activator.CreateInstance(verifier.Value, true)).Verify(filePath));
		}
	}
}
