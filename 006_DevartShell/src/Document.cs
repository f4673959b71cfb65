using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using Devart.ComponentModel;

namespace Devart.Shell
{
	/// <summary>
	/// The base of the shell's documents: the moniker that names it (a rename is raised as a PropertyValueChangedEventArgs
	/// of the old and new moniker), its state (new, modified, read-only), the views it registers and the controls it makes
	/// for them.
	/// </summary>
	public abstract class Document : IDocument, IDocumentPresentation, INotifyPropertyChanged, IDisposable
	{
		private readonly List<IDocumentView> views = new List<IDocumentView>();
		private string moniker;
		protected string name;
		private bool modified;
		private bool isNew = true;
		private bool readOnly;

		protected Document (IDocumentData documentData)
		{
			DocumentData = documentData;
			InitialView = documentData?.View;
		}

		public event PropertyChangedEventHandler PropertyChanged;

		public IDocumentData DocumentData { get; }

		public IDocumentWindow Window { get; set; }

		public string InitialView { get; set; }

		public virtual int ImageId { get; set; }

		public IList<IDocumentView> Views
		{
			get { return views.AsReadOnly(); }
		}

		public string Moniker
		{
			get { return moniker; }
			protected set
			{
				if (moniker == value)
					return;
				string oldValue = moniker;
				moniker = value;
				OnPropertyChanged(new PropertyValueChangedEventArgs<string>("Moniker", oldValue, value));
			}
		}

		public string Name
		{
			get { return name; }
			set
			{
				if (name == value)
					return;
				name = value;
				OnPropertyChanged("Name");
			}
		}

		public virtual bool Modified
		{
			get { return modified; }
		}

		public bool IsNew
		{
			get { return isNew; }
			set { isNew = value; }
		}

		public bool ReadOnly
		{
			get { return readOnly; }
			protected set
			{
				if (readOnly == value)
					return;
				readOnly = value;
				OnPropertyChanged("ReadOnly");
			}
		}

		protected void RegisterView (IDocumentView view)
		{
			views.Add(view);
		}

		/// <summary>
		/// Called by a derived document once it has read the file.
		/// </summary>
		public virtual void Load (string fileName)
		{
			OnPropertyChanged("Loaded");
		}

		/// <summary>
		/// Reads the file given as Load does, then takes back the document's moniker and name: the file is only read.
		/// </summary>
		public virtual void Reload (string fileName)
		{
			string keptMoniker = Moniker, keptName = Name;
			Load(fileName);
			Moniker = keptMoniker;
			Name = keptName;
		}

		public virtual void SetModified (bool value)
		{
			if (modified == value)
				return;
			modified = value;
			OnPropertyChanged("Modified");
		}

		/// <summary>
		/// The control that shows the view; the document keeps it for the view's life.
		/// </summary>
		public virtual IDocumentViewControl CreateViewControl (IDocumentView view)
		{
			return view.Control;
		}

		/// <summary>
		/// The document's window is closing.
		/// </summary>
		public virtual void OnClosing ()
		{
		}

		protected void OnPropertyChanged (string propertyName)
		{
			OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
		}

		protected virtual void OnPropertyChanged (PropertyChangedEventArgs e)
		{
			PropertyChanged?.Invoke(this, e);
		}

		/// <summary>
		/// The document is about to be saved or closed; throwing OperationCanceledException keeps it open.
		/// </summary>
		public virtual void OnSaving (ref SaveOptions saveOptions)
		{
		}

		/// <summary>
		/// The document became the active one.
		/// </summary>
		public virtual void OnActivate ()
		{
		}

		private bool notificationsSuspended;

		/// <summary>
		/// While suspended, changes made in a batch do not mark the document changed one by one; NotifyChanged marks it
		/// once afterwards.
		/// </summary>
		public void SetSuspendNotifications (bool suspend)
		{
			notificationsSuspended = suspend;
		}

		/// <summary>
		/// The document's content changed: it is marked modified (unless notifications are suspended).
		/// </summary>
		public void NotifyChanged ()
		{
			if (!notificationsSuspended)
				SetModified(true);
		}

		public void Dispose ()
		{
			Dispose(true);
			Disposed = true;
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose (bool disposing)
		{
			Window = null;
		}
		/// <summary>
		/// The form documents that pass their name and register views with their controls use (factory and data unused).
		/// </summary>
		protected Document (IDocumentData documentData, object factory, string name)
			: this(documentData)
		{
			this.name = name;
		}

		/// <summary>
		/// The file the document was read from or saved to: its moniker.
		/// </summary>
		public string FileName
		{
			get { return Moniker; }
			set { Moniker = value; }
		}

		public bool IsDisposing { get; protected set; }

		public bool Disposed { get; private set; }

		public virtual bool CanUndo
		{
			get { return false; }
		}

		public virtual bool CanRedo
		{
			get { return false; }
		}

		/// <summary>
		/// The document's window has closed.
		/// </summary>
		public virtual void OnClose ()
		{
		}

		/// <summary>
		/// Adds the file filters the document saves to and sets the default one's index.
		/// </summary>
		public virtual void GetFormatList (IList formatList, ref int defIndex)
		{
		}

		public string[] GetFormatList ()
		{
			var formats = new List<string>();
			int defIndex = -1;
			GetFormatList(formats, ref defIndex);
			return formats.ToArray();
		}

		public virtual void Save (string fileName, int formatIndex, bool saveCopy)
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// The GUID of the factory that made the document.
		/// </summary>
		public Guid EditorFactoryId { get; set; }

		/// <summary>
		/// The category of the connection the document works on (Guid.Empty for none).
		/// </summary>
		public Guid CategoryId { get; set; }
	}
}
