/*
 * Shows a group box where the user picks a storage type from an image combo box and edits the
 * destination for that type in a control hosted below it. Setting StorageType hides the previous
 * destination control and shows the one for the new type. Each type's control is created on first
 * use and then cached. The new control's BindablePropertyChanged is forwarded through this
 * control's PropertyChanged event, and the combo selection is synced. The combo's
 * SelectedIndexChanged sets StorageType, and UpdateType sets the combo's selection back, so
 * m_changingType blocks the nested call. Internal static helpers clone, copy and swap destinations
 * between two instances.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using Devart.SytaTor.Compare;
using Devart.Shell;
using Devart.Shell.Controls;
using Devart.Windows.Forms;
using Devart.Windows.Forms.XtraEditors;
using ServiceManager = Devart.Shell.ServiceManager;

namespace Devart.SytaTor.Controls
{
    public class DestinationChooseControl : ScalableControl
    {
        #region Private fields
        /// <summary>
        /// Cache holding one destination control per storage type. A control is created the first
        /// time its type is selected and is kept for the life of this control. The entry for
        /// StorageType is what CurrentDestination returns.
        /// </summary>
        private readonly Dictionary<StorageTypes, DestinationControl> m_destinationControls = new Dictionary<StorageTypes, DestinationControl>();
        private readonly GroupControl m_mainControl;
        private readonly DLabelControl m_lbType;
        private readonly DImageComboBoxEdit m_cbType;
        private readonly DPanel m_pnDestinationHost;
        private readonly DLabelControl m_lblWarring;
        private readonly ImageCollection m_typesImageCollection;
        /// <summary>
        /// True while the StorageType setter runs. It makes the setter ignore the nested call that
        /// arrives through the combo box when UpdateType changes SelectedIndex.
        /// </summary>
        private bool m_changingType;
        /// <summary>
        /// Combination of supported storage types. StorageTypeItem.Count reads how many it holds,
        /// and GetLocalizedItems expands it into combo items.
        /// </summary>
        private StorageTypes m_supportedType;
        private StorageTypes m_storageType;
        private DestinationType m_destinationType;
        private readonly IIocContainer m_container;
        private bool m_allowEditConnections;
        private bool m_allowChangeDatabase;
        private bool m_allowCreateDatabase;
        /// <summary>
        /// Backing delegate for the PropertyChanged event. It is raised by OnPropertyChanged when
        /// the type changes and by currentDestination_PropertyChanged when the shown destination
        /// reports a change.
        /// </summary>
        private EventHandler<Devart.SytaTor.PropertyChangedEventArgs<DestinationProperty>> m_propertyChanged;

        #endregion Private fields

        #region Constructor & destructor

        public DestinationChooseControl(IIocContainer container)
        {
            m_container = container;
            Dock = DockStyle.Fill;
            AutoSize = true;
            Margin = Padding.Empty;
            Name = nameof(DestinationChooseControl);

            // Four rows from top to bottom: type label, type combo, destination host panel (takes
            // the remaining height) and the warning label.
            DTableLayoutPanel tlpMain = new DTableLayoutPanel
                {
                    Padding = Paddings.DefaultPadding,
                    Name = "tlpMain",
                    ColumnCount = 1,
                    RowCount = 4
                };
            tlpMain.SuspendLayout();

            tlpMain.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f));
            tlpMain.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            tlpMain.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            tlpMain.RowStyles.Add(new RowStyle(SizeType.Percent, 100f));
            tlpMain.RowStyles.Add(new RowStyle());

            m_lbType = new DLabelControl
                {
                    Name = "lbType",
                    Text = SytaTor.CompareRes.DestinationChooseControl_lbType_Text
                };
            tlpMain.Controls.Add(m_lbType, 0, 0);

            m_cbType = new DImageComboBoxEdit
                {
                    Name = "cbType",
                    Dock = DockStyle.Fill
                };

            m_typesImageCollection = new ImageCollection
                {
                    ImageSize = ServiceManager.Images.ImageSize
                };
            m_cbType.Properties.SmallImages = m_typesImageCollection;
            // User selections go through the StorageType setter, so picking an item builds or
            // shows the matching destination control.
            m_cbType.SelectedIndexChanged += cbType_SelectedIndexChanged;

            tlpMain.Controls.Add(m_cbType, 0, 1);

            m_pnDestinationHost = new DPanel
                {
                    Name = "pnDestinationHost"
                };

            tlpMain.Controls.Add(m_pnDestinationHost, 0, 2);

            m_lblWarring = new DLabelControl
                {
                    AutoSizeMode = LabelAutoSizeMode.Vertical,
                    Dock = DockStyle.Bottom,
                    Name = "lbWarning",
                    Visible = false
                };
            m_lblWarring.Appearance.Image = ServiceManager.Images.GetImage(21);

            tlpMain.Controls.Add(m_lblWarring, 0, 3);

            m_mainControl = new GroupControl
                {
                    Dock = DockStyle.Fill,
                    AutoSize = true,
                    Name = "gbGroupBox"
                };
            m_mainControl.Controls.Add(tlpMain);

            tlpMain.ResumeLayout();
            Controls.Add(m_mainControl);
            // AllowCreateDatabase keeps its default of false. StorageType stays None, so no
            // destination control exists until a type is set.
            AllowChangeDatabase = true;
            AllowEditConnections = true;
            DestinationType = DestinationType.None;
        }

        /// <summary>
        /// The image collection is not part of Controls, so it must be disposed here explicitly.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                m_typesImageCollection.Dispose();
            }

            base.Dispose(disposing);
        }

        #endregion Constructor & destructor

        #region Public members

        public DestinationType DestinationType
        {
            get { return m_destinationType; }
            set
            {
                m_destinationType = value;
            }
        }

        protected IIocContainer Container
        {
            get { return m_container; }
        }

        public string Caption
        {
            get { return m_mainControl.Text; }
            set { m_mainControl.Text = value; }
        }

        /// <summary>
        /// The getter is protected. Like the other Allow flags, it is read only in
        /// CreateDestinationControl when a Database control is first built, so a control already in
        /// the cache keeps the value it was created with.
        /// </summary>
        public bool AllowEditConnections
        {
            protected get { return m_allowEditConnections; }
            set { m_allowEditConnections = value; }
        }

        public bool AllowChangeDatabase
        {
            get { return m_allowChangeDatabase; }
            set { m_allowChangeDatabase = value; }
        }

        public bool AllowCreateDatabase
        {
            get { return m_allowCreateDatabase; }
            set { m_allowCreateDatabase = value; }
        }

        public StorageTypes SupportedTypes
        {
            get
            {
                return m_supportedType;
            }
            set
            {
                // The label and combo are shown only for more than one supported type. With a
                // single type, the user has no choice to make, so the combo stays hidden and
                // unfilled here.
                if (m_supportedType != value)
                {
                    m_supportedType = value;

                    m_lbType.Visible = m_cbType.Visible = StorageTypeItem.Count(m_supportedType) > 1;
                    if (m_lbType.Visible)
                    {
                        // Appends one item and one keyed image per supported type; existing combo
                        // items are not cleared first.
                        AddStorageTypes(m_supportedType);
                    }
                }
            }
        }

        public StorageTypes StorageType
        {
            get
            {
                return m_storageType;
            }

            set
            {
                // Re-entry from cbType_SelectedIndexChanged, triggered by UpdateType below, ends
                // here without doing anything.
                if (!m_changingType)
                {
                    m_pnDestinationHost.SuspendLayout();

                    // Null-conditional because no destination exists while no control is cached
                    // for the current type.
                    CurrentDestination?.UpdateProperty(DestinationProperty.Type);

                    m_changingType = true;
                    StorageTypes prevTypes = m_storageType;
                    DestinationControl prevControl = null;
                    // With a previous type of None, no control is shown, so there is nothing to
                    // hide or unsubscribe.
                    if (prevTypes != StorageTypes.None)
                    {
                        prevControl = (DestinationControl)CurrentDestination;
                        prevControl.Visible = false;
                        prevControl.BindablePropertyChanged -= currentDestination_PropertyChanged;
                    }

                    // TryGetValue overwrites prevControl, which from here on holds the control for
                    // the new type: the cached one, or a new one that is parented in the host
                    // panel and cached. Setting the same type again hides and unsubscribes the
                    // control, then shows and resubscribes it.
                    if (!m_destinationControls.TryGetValue(value, out prevControl))
                    {
                        prevControl = CreateDestinationControl(value);
                        m_pnDestinationHost.Controls.Add(prevControl);
                        m_destinationControls.Add(value, prevControl);
                    }
                    // Assigned only after the lookup. From now on CurrentDestination returns the
                    // new control.
                    m_storageType = value;

                    prevControl.Visible = true;
                    prevControl.BindablePropertyChanged += new EventHandler<Devart.SytaTor.PropertyChangedEventArgs<DestinationProperty>>(currentDestination_PropertyChanged);

                    // Selects the matching combo item (adding it if absent) while m_changingType
                    // is still true, then raises PropertyChanged for Type.
                    UpdateType();
                    m_changingType = false;

                    m_pnDestinationHost.ResumeLayout();
                }
            }
        }

        /// <summary>
        /// The warning label is hidden whenever the text is null or empty.
        /// </summary>
        public string WarningText
        {
            get { return m_lblWarring.Text; }
            set
            {
                m_lblWarring.Visible = !string.IsNullOrEmpty(value);
                m_lblWarring.Text = value;
            }
        }

        /// <summary>
        /// Returns null when no control has been cached for the current StorageType, for example
        /// before any type has been set.
        /// </summary>
        public IDestination CurrentDestination
        {
            get
            {
                DestinationControl current;
                m_destinationControls.TryGetValue(StorageType, out current);
                return current;
            }
        }

        /// <summary>
        /// Returns the index of the item for the type. If the item exists, nothing changes.
        /// Otherwise the list is rebuilt from the union of the listed types plus the new one. For
        /// example, with items Database and Snapshot, adding ScriptsFolder rebuilds from
        /// Database|Snapshot|ScriptsFolder and returns the index where ScriptsFolder lands. If
        /// GetLocalizedItems yields no item of that type, 0 is returned.
        /// </summary>
        public int AddStorageType(StorageTypes type)
        {
            if (m_cbType == null)
            {
                return -1;
            }
            StorageTypes added = StorageTypes.None;
            for (int i = 0; i < m_cbType.Properties.Items.Count; i++)
            {
                StorageTypes t = ((StorageTypeItem)((ImageComboBoxItem)m_cbType.Properties.Items[i]).Value).StorageType;
                if (t == type)
                {
                    return i;
                }
                added = added | t;
            }
            added |= type;

            int selIndex = 0;
            ImageCollection images = (ImageCollection)m_cbType.Properties.SmallImages;
            m_cbType.Properties.Items.Clear();
            foreach (StorageTypeItem item in StorageTypeItem.GetLocalizedItems(added))
            {
                // The image is found by the type's name, the key under which AddStorageTypes
                // registered it.
                m_cbType.Properties.Items.Add(new ImageComboBoxItem(item, images.Images.Keys.IndexOf(item.StorageType.ToString())));
                if (item.StorageType == type)
                {
                    selIndex = m_cbType.Properties.Items.Count - 1;
                }
            }
            return selIndex;
        }

        /// <summary>
        /// Removes only the first matching item, and does nothing if none matches. The cached
        /// destination control and the current StorageType are left as they are.
        /// </summary>
        public void RemoveStorageType(StorageTypes type)
        {
            if (m_cbType == null)
            {
                return;
            }
            for (int i = 0; i < m_cbType.Properties.Items.Count; i++)
            {
                StorageTypes t = ((StorageTypeItem)((ImageComboBoxItem)m_cbType.Properties.Items[i]).Value).StorageType;
                if (t == type)
                {
                    m_cbType.Properties.Items.RemoveAt(i);
                    return;
                }
            }
        }
        #endregion

        #region Internals

        internal static void SwapDestinations(DestinationChooseControl source, DestinationChooseControl target)
        {
            // Both sides are cloned before either is changed, because setting StorageType and
            // calling CopyFrom alter the live controls the values are read from.
            if (!source.EqualDestination(target))
            {
                IDestination sourceValue = CloneDestination(source);
                IDestination targetValue = CloneDestination(target);
                
                // Types are switched first so that each CurrentDestination is a control of the
                // swapped type before the values are copied into it.
                source.StorageType = targetValue.Type;
                target.StorageType = sourceValue.Type;
                source.CurrentDestination.CopyFrom(targetValue);
                target.CurrentDestination.CopyFrom(sourceValue);
            }
        }

        /// <summary>
        /// The clone is a new control built by CreateDestinationControl. It is never added to the
        /// host panel or the cache, and serves only as a snapshot of the current values.
        /// </summary>
        internal static IDestination CloneDestination(DestinationChooseControl control)
        {
            DestinationControl dest = control.CreateDestinationControl(control.StorageType);
            dest.CopyFrom(control.CurrentDestination);
            return dest;            
        }

        /// <summary>
        /// One-way copy: the target is switched to this type (creating its control if needed), then
        /// receives this destination's values. Nothing happens when the two are already equal.
        /// </summary>
        internal void CopyDestinationTo(DestinationChooseControl target)
        {
            if (!EqualDestination(target))
            {
                target.StorageType = StorageType;
                target.CurrentDestination.CopyFrom(CurrentDestination);
            }
        }

        /// <summary>
        /// Equal when the types match and the current destination's Equals accepts the other
        /// control's destination.
        /// </summary>
        internal bool EqualDestination(DestinationChooseControl destination)
        {
            return StorageType == destination.StorageType &&
                   CurrentDestination.Equals(destination.CurrentDestination);
        }
        #endregion Internals

        #region Locals

        /// <summary>
        /// Protected virtual, so a derived control can supply its own snapshot control.
        /// </summary>
        protected virtual SnapshotDestinationControl CreateSnapshotDestinationControl()
        {
            return new SnapshotDestinationControl(Container);
        }

        protected virtual IDatabaseDestinationPresenter CreateDatabaseDestinationPresenter()
        {
            return Container.Resolve<IDatabaseDestinationPresenter>();
        }

        /// <summary>
        /// Maps each storage type to a new destination control. Only the Database control receives
        /// the presenter and the three Allow flags, as they are at creation time. Any other value,
        /// including None or a combination of flags, reaches the default branch and throws
        /// NotImplementedException.
        /// </summary>
        protected virtual DestinationControl CreateDestinationControl(StorageTypes type)
        {
            switch (type)
            {
                case StorageTypes.Database:
                    {
                        return new DestinationDatabaseControl
                        {
                            DestinationPresenter = CreateDatabaseDestinationPresenter(),
                            AllowChangeDatabase = AllowChangeDatabase,
                            AllowEditConnections = AllowEditConnections,
                            AllowCreateDatabase = AllowCreateDatabase
                        };
                    }
                case StorageTypes.DBProject:
                    {
                        return new ProjectDestinationControl();
                    }
                case StorageTypes.Snapshot:
                    {
                        return CreateSnapshotDestinationControl();
                    }
                case StorageTypes.ScriptsFolder:
                    {
                        return Container.Resolve<ScriptsFolderDestinationControl>();
                    }
                case StorageTypes.SourceControl:
                    {
                        return Container.Resolve<SourceControlDestinationControl>();
                    }
                case StorageTypes.VersionedSnapshot:
                    {
                        return Container.Resolve<VersionedSnapshotDestinationControl>();
                    }
                default:
                    throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Raises PropertyChanged with this control as the sender.
        /// </summary>
        protected void OnPropertyChanged(DestinationProperty e)
        {
            if (m_propertyChanged != null)
            {
                m_propertyChanged(this, new Devart.SytaTor.PropertyChangedEventArgs<DestinationProperty>(e));
            }
        }

        /// <summary>
        /// Setting SelectedIndex fires SelectedIndexChanged, which lands in the StorageType setter
        /// while m_changingType is set and is ignored. If the type has no item yet, AddStorageType
        /// rebuilds the list and supplies the index.
        /// </summary>
        private void UpdateType()
        {
            if (m_cbType == null)
            {
                return;
            }
            bool isExists = false;
            for (int i = 0; i < m_cbType.Properties.Items.Count; i++)
            {
                if (((StorageTypeItem)((ImageComboBoxItem)m_cbType.Properties.Items[i]).Value).StorageType == m_storageType)
                {
                    m_cbType.SelectedIndex = i;
                    isExists = true;
                    break;
                }
            }
            if (!isExists)
            {
                m_cbType.SelectedIndex = AddStorageType(m_storageType);
            }
            OnPropertyChanged(DestinationProperty.Type);
        }

        /// <summary>
        /// Forwards the shown destination's event args unchanged but with this control as the
        /// sender. Only the visible control is subscribed, by the StorageType setter.
        /// </summary>
        private void currentDestination_PropertyChanged(object sender, Devart.SytaTor.PropertyChangedEventArgs<DestinationProperty> e)
        {
            if (m_propertyChanged != null)
            {
                m_propertyChanged(this, e);
            }
        }

        private void AddStorageTypes(StorageTypes supportedTypes)
        {

            StorageTypeItem[] items = StorageTypeItem.GetLocalizedItems(supportedTypes);
            for (int i = 0; i < items.Length; i++)
            {
                StorageTypeItem item = items[i];
                // The image key is the type's name, which is how AddStorageType finds the image
                // index when it rebuilds the list.
                m_typesImageCollection.AddImage(item.TypeImage, item.StorageType.ToString());
                // The loop position serves as the image index, pairing each item with the image
                // added in the same iteration, as long as the collection held no images before the
                // call.
                m_cbType.Properties.Items.Add(new ImageComboBoxItem(item, i));
            }
        }

        #endregion

        #region Event handlers

        private void cbType_SelectedIndexChanged(object sender, EventArgs e)
        {
            ImageComboBoxItem comboItem = (ImageComboBoxItem)m_cbType.SelectedItem;
            StorageType = ((StorageTypeItem)comboItem.Value).StorageType;
        }

        /// <summary>
        /// Explicit accessors combine and remove handlers on m_propertyChanged, the same delegate
        /// that OnPropertyChanged and the forwarding handler invoke.
        /// </summary>
        public event EventHandler<PropertyChangedEventArgs<DestinationProperty>> PropertyChanged
        {
            add { m_propertyChanged = (EventHandler<PropertyChangedEventArgs<DestinationProperty>>)Delegate.Combine(m_propertyChanged, value); }
            remove { m_propertyChanged = (EventHandler<PropertyChangedEventArgs<DestinationProperty>>)Delegate.Remove(m_propertyChanged, value); }
        }

        #endregion
    }
}
