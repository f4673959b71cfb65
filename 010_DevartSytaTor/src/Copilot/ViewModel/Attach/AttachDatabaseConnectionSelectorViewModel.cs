/*
 * Builds the list of choices for attaching a database to the assistant: a prompt entry, the
 * database explorer's current connection and the open editor documents that have a database, each
 * section under a heading item. Fill rebuilds the whole list and raises a change notice for Items,
 * so the view gets a fresh list on each call. Every entry implements IAttachDatabaseItem, which
 * exposes only a name and an image. The ConnectableItem subclasses also carry the connection
 * support and database name that a selection needs. ConnectionSupport and DatabaseName are virtual
 * so DevExpress POCO generation can add change notification to them.
 */
using System.Collections.Generic;
using System.Drawing;
using Devart.ComponentModel;
using Devart.Shell;
using DevExpress.Mvvm.POCO;

namespace Devart.SytaTor.Copilot.ViewModel.Attach
{
    public class AttachDatabaseConnectionSelectorViewModel
    {
        readonly IIocContainer _container;
        /// <summary>
        /// Null until Fill runs; each Fill assigns a new list rather than clearing the old one.
        /// </summary>
        List<IAttachDatabaseItem> _items;
        IDataConnectionSupport _connectionSupport;
        string _databaseName;

        public AttachDatabaseConnectionSelectorViewModel(IIocContainer container)
        {
            _container = Argument.VerifyNotNull(container, nameof(container));
        }

        public IEnumerable<IAttachDatabaseItem> Items
        {
            get { return _items; }
        }

        public virtual IDataConnectionSupport ConnectionSupport
        {
            get { return _connectionSupport; }
            set { _connectionSupport = value; }
        }

        public virtual string DatabaseName
        {
            get { return _databaseName; }
            set { _databaseName = value; }
        }

        /// <summary>
        /// Example outside SSMS, with the explorer service registered, a current connection with a
        /// database and two matching documents: InitialItem, explorer heading, ConnectionItem,
        /// documents heading, DocumentItem, DocumentItem. In SSMS only the documents heading and
        /// its entries remain.
        /// </summary>
        public void Fill()
        {
            _items = new List<IAttachDatabaseItem>();
            if (ServiceManager.Shell.IdeType != IdeType.SSMS)
            {
                _items.Add(new InitialItem());
                this.FillConnections(_items);
            }
            this.FillDocuments(_items);

            // Items has no setter, so the view is told explicitly that the list was replaced.
            this.RaisePropertyChanged(p => p.Items);
        }

        /// <summary>
        /// Matches are gathered first so that the heading is always added, followed by either the
        /// matches or a single message item saying none were found.
        /// </summary>
        void FillDocuments(List<IAttachDatabaseItem> collection)
        {
            IWindowService windowService = ServiceManager.GetService<IWindowService>();
            List<IAttachDatabaseItem> itemsToAdd = new List<IAttachDatabaseItem>();
            // Only document windows whose document is both an IDocumentPresentation and an
            // IConnectable qualify; DocumentItem's constructor casts to both, so this filter is
            // its precondition.
            foreach (IWindow w in windowService)
            {
                IDocumentWindow documentWindow = w as IDocumentWindow;
                if (documentWindow != null)
                {
                    var doc = documentWindow.Document;
                    if (doc != null && doc is IDocumentPresentation)
                    {
                        IConnectable connectable = doc as IConnectable;
                        if (connectable != null)
                        {
                            var connSupport = connectable.ConnectionSupport;
                            // The cast expects the CanBeOpened property to come back as a boxed
                            // bool; documents without a database name are skipped.
                            if (connSupport != null && (bool)connSupport.GetProperty("CanBeOpened")
                                && !string.IsNullOrEmpty(connectable.DatabaseName))
                            {
                                itemsToAdd.Add(new DocumentItem(doc));
                            }
                        }
                    }
                }
            }

            collection.Add(new GroupName(CopilotSR.AttachDatabaseDocumentsGroup));
            if (itemsToAdd.Count > 0)
            {
                collection.AddRange(itemsToAdd);
            }
            else
            {
                collection.Add(new MessageItem(CopilotSR.AttachDatabaseNoMatchingDocuments));
            }
        }

        void FillConnections(List<IAttachDatabaseItem> collection)
        {
            // Without a registered explorer service the explorer section is left out entirely,
            // heading included.
            if (_container.IsRegistered<IExplorerService>())
            {
                collection.Add(new GroupName(CopilotSR.AttachDatabaseDatabaseExplorerGroup));
                IExplorerService explorerService = _container.Resolve<IExplorerService>();
                IDataConnection connection = explorerService.CurrentConnection;
                // ConnectionItem reads ConnectionSupport.Database, so it is built only once both
                // are known to be non-null and the name is non-empty.
                if (connection != null && connection.ConnectionSupport != null
                    && !string.IsNullOrEmpty(connection.ConnectionSupport.Database))
                {
                    collection.Add(new ConnectionItem(connection));
                }
                else
                {
                    collection.Add(new MessageItem(CopilotSR.AttachDatabaseNoMatchingConnections));
                }
            }
        }

        #region Nested classes

        /// <summary>
        /// Leading entry outside SSMS; it has a fixed caption and image and no connection.
        /// </summary>
        internal class InitialItem : IAttachDatabaseItem
        {
            public string Name
            {
                get { return CopilotSR.AttachDatabaseSelectConnection; }
            }

            public Image Image
            {
                get { return ServiceManager.Images.GetImage(900); }
            }
        }
        /// <summary>
        /// Base for selectable entries; the connection support and database are fixed at
        /// construction.
        /// </summary>
        internal abstract class ConnectableItem : IAttachDatabaseItem
        {
            readonly string _name;
            readonly Image _image;
            readonly IDataConnectionSupport _connectionSupport;
            readonly string _database;
            public ConnectableItem(Image image, string name, IDataConnectionSupport connectionSupport, string database)
            {
                _name = name;
                _image = image;
                _connectionSupport = connectionSupport;
                _database = database;
            }

            public string Name
            {
                get { return _name; }
            }

            public Image Image
            {
                get { return _image; }
            }

            public IDataConnectionSupport ConnectionSupport
            {
                get { return _connectionSupport; }
            }

            public string Database
            {
                get { return _database; }
            }
        }
        /// <summary>
        /// Section heading; only the name is set, and the image field keeps its default.
        /// </summary>
        internal class GroupName : IAttachDatabaseItem
        {
            readonly string _name;
            readonly Image _image;
            public GroupName(string name)
            {
                _name = name;
            }

            public string Name
            {
                get { return _name; }
            }

            public Image Image
            {
                get { return _image; }
            }
        }
        internal class DocumentItem : ConnectableItem
        {
            /// <summary>
            /// Name, image, connection support and database all come from the one document, read
            /// through its presentation and connectable interfaces.
            /// </summary>
            public DocumentItem(IDocument doc)
                : base(ServiceManager.Images.GetImage(((IDocumentPresentation)doc).ImageId), doc.Name, ((IConnectable)doc).ConnectionSupport, ((IConnectable)doc).DatabaseName)
            { }
        }
        internal class ConnectionItem : ConnectableItem
        {
            public ConnectionItem(IDataConnection connection)
                : base(ServiceManager.Images.GetImage(1006), connection.Name, connection.ConnectionSupport, connection.ConnectionSupport.Database)
            { }
        }
        /// <summary>
        /// Shown in place of entries when a section has none; like GroupName, it sets only its
        /// text.
        /// </summary>
        internal class MessageItem : IAttachDatabaseItem
        {
            readonly string _name;
            readonly Image _image;
            public MessageItem(string name)
            {
                _name = name;
            }

            public string Name
            {
                get { return _name; }
            }

            public Image Image
            {
                get { return _image; }
            }
        }

        public interface IAttachDatabaseItem
        {
            string Name { get; }
            Image Image { get; }
        }

        #endregion
    }
}
