/*
 * Hosts two DestinationChooseControl panels side by side, one in the Source role and one in the
 * Target role, above a row of buttons that swap the panels or copy one side's settings to the
 * other. The constructor builds the buttons and layout, fills in localized text, and creates both
 * panels through the overridable CreateDestinationControl. It attaches event handlers only after
 * that. A property change in either panel flows through OnDestinationControlPropertyChanged, which
 * keeps the two sides consistent, refreshes the buttons and re-raises PropertyChanged. Database
 * panels also report connection edits to OnConnectionPropertyChanged, which clears a duplicate
 * database choice on a shared connection.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using DevExpress.Utils;
using DevExpress.XtraEditors;

using Devart.ComponentModel.Runtime;
using Devart.SytaTor;
using Devart.SytaTor.DbObjects;
using Devart.SytaTor.UI;
using Devart.SytaTor.Utils;
using Devart.Shell;
using Devart.Shell.Controls;
using Devart.Windows.Forms;
using Devart.SytaTor.Compare;

namespace Devart.SytaTor.Controls {
	public class SourceTargetControl : ScalableControl {

        private IContainer components = null;
		protected DestinationChooseControl sourceControl;
		protected DestinationChooseControl targetControl;
        protected SimpleButton btSwapDestinations;
		protected SimpleButton btCopySourceToTarget, btCopyTargetToSource;
        protected TableLayoutPanel tlpLayout;
        protected TableLayoutPanel tlpButtons;

		public event EventHandler<PropertyChangedEventArgs<DestinationProperty>> PropertyChanged = null;
        public event EventHandler SwapClicked = null;

        /// <summary>
        /// Flags set of storage kinds both panels may offer; it is tested bitwise, for example for
        /// Backup in OnDestinationControlPropertyChanged.
        /// </summary>
        protected StorageTypes supportedTypes;
        /// <summary>
        /// These three permission flags reach the panels only in InitControls, during construction.
        /// </summary>
        protected bool allowChangeDatabase = false;
        protected bool allowEditConnections = true;
        protected bool allowCreateDatabase = true;

        private readonly IIocContainer container;
		

        /// <summary>
        /// Creates no child controls, so the panels, buttons and components container all stay
        /// null; every member except Dispose assumes they exist.
        /// </summary>
        public SourceTargetControl() {
        }


        /// <summary>
        /// Defaults to editable connections, allowed database creation and no database change.
        /// </summary>
        public SourceTargetControl(StorageTypes types, IIocContainer container)
			: this(types, container, true, true, false) {
		}

		public SourceTargetControl(StorageTypes types, IIocContainer container, bool allowEditConnections, bool allowCreateDatabase, bool allowChangeDatabase = false) {
            this.container = container;
            this.allowEditConnections = allowEditConnections;
            this.allowChangeDatabase = allowChangeDatabase;
            this.allowCreateDatabase = allowCreateDatabase;
            supportedTypes = types;
			// InitializeComponent must run first, because InitializeStrings and InitControls use
			// the buttons and tlpLayout it creates.
			InitializeComponent();
            InitializeStrings();
            InitControls();
			
			// All three buttons draw their images from the one shared service image list.
			btSwapDestinations.ImageList = btCopySourceToTarget.ImageList
										 = btCopyTargetToSource.ImageList
										 = ServiceManager.Images.ImageList;
			btSwapDestinations.ImageIndex = ServiceManager.Images.GetImageIndex(819);
			btCopySourceToTarget.ImageIndex = ServiceManager.Images.GetImageIndex(53);
			btCopyTargetToSource.ImageIndex = ServiceManager.Images.GetImageIndex(52);

			// Handlers are attached after InitControls, so any change raised while the panels get
			// their initial storage type and caption does not reach
			// OnDestinationControlPropertyChanged.
			SubscribeEvents(true);

			// The swap button starts disabled and UpdateCommands folds its state into both copy
			// buttons. All three therefore stay disabled until the first handled property change
			// enables swap.
			UpdateCommands();
		}

		/// <summary>
		/// The source is checked first, so when both sides are invalid only the source error is
		/// returned.
		/// </summary>
		public IResult Validity {
			get {
				if (!sourceControl.CurrentDestination.IsValid) {
					return ValidationResult.CreateError(CompareSR.ComparisonSourceInvalid);
				}

				if (!targetControl.CurrentDestination.IsValid) {
					return ValidationResult.CreateError(CompareSR.ComparisonTargetInvalid);
				}

				return ValidationResult.OKResult;
			}
		}


		public StorageTypes SourceStorageType {
            get => sourceControl.StorageType;
            set => sourceControl.StorageType = value;
        }

		public StorageTypes TargetStorageType {
			get => targetControl.StorageType;
			set => targetControl.StorageType = value;
		}

		public string SourceStorageCaption {
			get => sourceControl.Caption;
			set => sourceControl.Caption = value;
		}

		public string TargetStorageCaption {
			get => targetControl.Caption;
			set => targetControl.Caption = value;
		}


		public IDestination SourceDestination => sourceControl.CurrentDestination;

		public IDestination TargetDestination => targetControl.CurrentDestination;


		/// <summary>
		/// Setting this after construction changes only the field; the panels took their value in
		/// InitControls.
		/// </summary>
		public bool AllowEditConnections {
			protected get => allowEditConnections;
			set => allowEditConnections = value;
		}


		/// <summary>
		/// Set to true by a swap and by every forwarded property change; nothing in this class sets
		/// it back to false.
		/// </summary>
		public virtual bool MappingChanged { get; set; } = false;
        
        protected IIocContainer Container => container;


        /// <summary>
        /// Called twice from InitControls inside this class's constructor. An override therefore
        /// runs before a derived class's constructor body and sees only field initializers.
        /// </summary>
        protected virtual DestinationChooseControl CreateDestinationControl() {
            return new DestinationChooseControl(Container); 
        }


		/// <summary>
		/// Event handlers are detached after the container's components are disposed (a control made
		/// without its panels has none).
		/// </summary>
		protected override void Dispose(bool disposing) {
			if (disposing) {
				if (components != null) {
					components.Dispose();
                }

                if (sourceControl != null) {
                    SubscribeEvents(false);
                }
			}

			base.Dispose(disposing);
		}
		

		/// <summary>
		/// Sender is whichever panel changed, so the locals source and target mean the changed
		/// panel and the other panel, not the Source and Target roles. The method returns before
		/// any syncing, button refresh or re-raise if either panel has no storage type.
		/// </summary>
		protected virtual void OnDestinationControlPropertyChanged(object sender, PropertyChangedEventArgs<DestinationProperty> e) {
            DestinationChooseControl source = (DestinationChooseControl)sender;
			DestinationChooseControl target = (source == sourceControl) ? targetControl : sourceControl;

            if (source.StorageType == StorageTypes.None || target.StorageType == StorageTypes.None) {
                return;
            }

            IDestination sourceDestination = source.CurrentDestination;
            IDestination targetDestination = target.CurrentDestination;
            IDataConnectionSupport sourceDataConnectionSupport = null;
            IDataConnectionSupport targetDataConnectionSupport = null;
            if (sourceControl.CurrentDestination.Type == StorageTypes.Database) {
                sourceDataConnectionSupport = (IDataConnectionSupport)sourceControl.CurrentDestination.GetProperty(DestinationProperty.Database);
            }
            if (targetControl.CurrentDestination.Type == StorageTypes.Database) {
                targetDataConnectionSupport = (IDataConnectionSupport)targetControl.CurrentDestination.GetProperty(DestinationProperty.Database);
            }
            // When both sides are databases on the same connection, the other panel refreshes the
            // property that just changed, so the two panels track each other.
            if (sourceDataConnectionSupport != null && targetDataConnectionSupport != null && sourceDataConnectionSupport.IsSameConnection(targetDataConnectionSupport)) {
                if (sender == sourceControl) {
                    targetControl.CurrentDestination.UpdateProperty(e.PropertyId);
                } else {
                    sourceControl.CurrentDestination.UpdateProperty(e.PropertyId);
                }
            }

            // A provider or collation change makes every Datasource-type panel, the sender
            // included, refresh that property.
            if (e.PropertyId == DestinationProperty.DbCollation || e.PropertyId == DestinationProperty.Provider) {
                if (SourceStorageType == StorageTypes.Datasource || SourceStorageType == StorageTypes.DatasourceObject) {
                    sourceControl.CurrentDestination.UpdateProperty(e.PropertyId);
                }

                if (TargetStorageType == StorageTypes.Datasource || TargetStorageType == StorageTypes.DatasourceObject) {
                    targetControl.CurrentDestination.UpdateProperty(e.PropertyId);
                }
            }

			if (e.PropertyId == DestinationProperty.StorageType) {
                // The changed panel pulls its provider, connection and collation from the other
                // panel's destination.
                CopyProviderSettings(sourceDestination, targetDestination);
                // The checkbox shows only on a datasource side that faces a database, project or
                // snapshot. With source Datasource and target Database, for example, it shows on
                // the source panel but not on the target.
                if (source.DestinationType != DestinationType.None &&sourceDestination.IsPropertySupported(DestinationProperty.Options)
                ) {
                    sourceDestination.SetProperty(DestinationProperty.ShowServerOptionsCheckBox, 
                                                 (sourceDestination.Type == StorageTypes.Datasource
                                                  || sourceDestination.Type == StorageTypes.DatasourceObject)
                                                 && (targetDestination.Type == StorageTypes.Database
                                                    || targetDestination.Type == StorageTypes.Project
                                                    || targetDestination.Type == StorageTypes.Snapshot));
                    sourceDestination.SetProperty(DestinationProperty.OptionsMessage,
                                                 (source.DestinationType == DestinationType.Source ? CompareSR.UseTargetDatabaseProperties : CompareSR.UseSourceDatabaseProperties));
                }
                if (target.DestinationType != DestinationType.None && targetDestination.IsPropertySupported(DestinationProperty.Options)) {
                    targetDestination.SetProperty(DestinationProperty.ShowServerOptionsCheckBox,
                                                 (targetDestination.Type == StorageTypes.Datasource
                                                  || targetDestination.Type == StorageTypes.DatasourceObject)
                                                 && (sourceDestination.Type == StorageTypes.Database
                                                    || sourceDestination.Type == StorageTypes.Project
                                                    || sourceDestination.Type == StorageTypes.Snapshot));
                    targetDestination.SetProperty(DestinationProperty.OptionsMessage,
                                                 (target.DestinationType == DestinationType.Source ? CompareSR.UseTargetDatabaseProperties : CompareSR.UseSourceDatabaseProperties));
                }
            }

			// Keeps Backup from being picked on both sides. While one panel is Backup the other
			// loses that option, and it gets the option back once the first panel changes away
			// from Backup.
			if (e.PropertyId == DestinationProperty.StorageType && (supportedTypes & StorageTypes.Backup) == StorageTypes.Backup) {
				if (SourceStorageType == StorageTypes.Backup) {
					targetControl.RemoveStorageType(StorageTypes.Backup);
				} else {
					targetControl.AddStorageType(StorageTypes.Backup);
				}

				if (TargetStorageType == StorageTypes.Backup) {
					sourceControl.RemoveStorageType(StorageTypes.Backup);
				} else {
					sourceControl.AddStorageType(StorageTypes.Backup);
				}
			}

			// This must come before UpdateCommands, which reads the Enabled value set here.
			btSwapDestinations.Enabled = (!sourceControl.CurrentDestination.IsBusy && !targetControl.CurrentDestination.IsBusy);

			UpdateCommands();

			RaisePropertyChanged(e);
		}

        /// <summary>
        /// Writes into source, reading from target. A datasource facing a database takes the
        /// target's connection, or its server version as provider when source has no Database
        /// property. It then takes the collation of the target's named database and returns. It
        /// stops early when there is no connection, no database name or no matching database
        /// object.
        /// </summary>
        private static void CopyProviderSettings(IDestination source, IDestination target) {
            if ((source.Type == StorageTypes.DatasourceObject || source.Type == StorageTypes.Datasource) && target.Type == StorageTypes.Database) {
                var connectionSupport = (target.GetProperty(DestinationProperty.Database) as IDataConnectionSupport);
                if (connectionSupport == null) {
                    return;
                }
                if (source.IsPropertySupported(DestinationProperty.Database)) {
                    source.SetProperty(DestinationProperty.Database, connectionSupport);
                }
                else {
                    source.SetProperty(DestinationProperty.Provider, connectionSupport.ServerInformation.ServerVersion);
                }
                string dbName = (string)target.GetProperty(DestinationProperty.DbName);
                if (string.IsNullOrEmpty(dbName)) {
                    return;
                }
                // Resolves the database object by name through the object cache of the
                // connection's provider container, to read its collation.
                var dbDatabase = (DbDatabase)ServiceManager.GetContainer(connectionSupport.Provider).Resolve<IDbObjectCache>().GetManager(connectionSupport).CreateObjectByType(dbName, true, true, false, "Database");
                if (dbDatabase == null) 
                    return;
                source.SetProperty(DestinationProperty.DbCollation, dbDatabase.CollationName);
                return;
            }
            // Any other pairing in which both sides support Provider copies the provider and
            // collation as they are.
            if (target.IsPropertySupported(DestinationProperty.Provider) && source.IsPropertySupported(DestinationProperty.Provider)) {
                source.SetProperty(DestinationProperty.Provider, target.GetProperty(DestinationProperty.Provider));
                source.SetProperty(DestinationProperty.DbCollation, target.GetProperty(DestinationProperty.DbCollation));
            }
        }

        /// <summary>
        /// A copy button is enabled only when its side can copy and swap is enabled, which means
        /// neither side is busy.
        /// </summary>
        private void UpdateCommands() {
			btCopySourceToTarget.Enabled = (sourceControl.CurrentDestination.CanCopy && btSwapDestinations.Enabled);
			btCopyTargetToSource.Enabled = (targetControl.CurrentDestination.CanCopy && btSwapDestinations.Enabled);
		}
		

        /// <summary>
        /// Sender is a destination, not a panel, and sourceDestination is the other panel's
        /// destination. If both are databases on the same connection and name the same database,
        /// the other side's DbName is cleared. For example, with source on database A, setting
        /// target to A leaves source with no database.
        /// </summary>
        protected virtual void OnConnectionPropertyChanged(object sender) {
            IDestination sourceDestination = (sender == sourceControl.CurrentDestination ? targetControl : sourceControl).CurrentDestination;
            IDestination targetDestination = (IDestination)sender;
            if (sourceDestination.Type == StorageTypes.Database && targetDestination.Type == StorageTypes.Database) {
                var sourceDataConnectionSupport = (IDataConnectionSupport)sourceDestination.GetProperty(DestinationProperty.Database);
                var targetDataConnectionSupport = (IDataConnectionSupport)targetDestination.GetProperty(DestinationProperty.Database);
                if (sourceDataConnectionSupport.IsSameConnection(targetDataConnectionSupport)) {
                    string sourceDatabaseName = null;
                    string targetDatabaseName = null;
                    if (sourceDestination.IsPropertySupported(DestinationProperty.DbName)) {
                        sourceDatabaseName = (string)sourceDestination.GetProperty(DestinationProperty.DbName);
                    }

                    if (targetDestination.IsPropertySupported(DestinationProperty.DbName)) {
                        targetDatabaseName = (string)targetDestination.GetProperty(DestinationProperty.DbName);
                    }
                    
                    if (!string.IsNullOrEmpty(sourceDatabaseName) && !string.IsNullOrEmpty(targetDatabaseName) && sourceDatabaseName == targetDatabaseName) {
                        sourceDestination.SetProperty(DestinationProperty.DbName, null);
                    }
                }
            }
        }


		/// <summary>
		/// It marks the mapping changed and raises SwapClicked directly, without PropertyChanged.
		/// The swap button's own Enabled state is left as it was.
		/// </summary>
		protected virtual void OnSwapClick() {
			DestinationChooseControl.SwapDestinations(sourceControl, targetControl);

			MappingChanged = true;

			UpdateCommands();

			SwapClicked?.Invoke(this, EventArgs.Empty);
        }


		/// <summary>
		/// Both panels share one PropertyChanged handler and are told apart by sender. The database
		/// handlers hook whichever destination is current at the time of the call.
		/// </summary>
		protected void SubscribeEvents(bool subscribe) {
            if (subscribe) {

                sourceControl.PropertyChanged += sourceControl_PropertyChanged;
                var sourceDatabaseControl = sourceControl.CurrentDestination as DestinationDatabaseControl;
                if (sourceDatabaseControl != null) {
                    sourceDatabaseControl.BindablePropertyChanged += new EventHandler<PropertyChangedEventArgs<DestinationProperty>>(DestinationDatabaseControl_BindablePropertyChanged);
                }
                

                targetControl.PropertyChanged += sourceControl_PropertyChanged;
                var targetDatabaseControl = targetControl.CurrentDestination as DestinationDatabaseControl;
                if (targetDatabaseControl != null) {
                    targetDatabaseControl.BindablePropertyChanged += new EventHandler<PropertyChangedEventArgs<DestinationProperty>>(targetDatabaseControl_BindablePropertyChanged);
                }
            } else {
                sourceControl.PropertyChanged -= sourceControl_PropertyChanged;
                targetControl.PropertyChanged -= sourceControl_PropertyChanged;
			}
		}


        /// <summary>
        /// Every forwarded change also marks the mapping as changed, before listeners run.
        /// </summary>
        private void RaisePropertyChanged(PropertyChangedEventArgs<DestinationProperty> e) {
			MappingChanged = true;

			PropertyChanged?.Invoke(this, e);
		}


		/// <summary>
		/// Lays out two 50% columns for the panels above a full-width button row, whose middle
		/// column autosizes around the swap button. The button texts and tooltips set here are
		/// replaced by InitializeStrings.
		/// </summary>
		protected void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            this.btSwapDestinations = new DevExpress.XtraEditors.SimpleButton();
            this.btCopySourceToTarget = new DevExpress.XtraEditors.SimpleButton();
            this.btCopyTargetToSource = new DevExpress.XtraEditors.SimpleButton();
            this.tlpLayout = new System.Windows.Forms.TableLayoutPanel();
            this.tlpButtons = new System.Windows.Forms.TableLayoutPanel();
            this.tlpLayout.SuspendLayout();
            this.tlpButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // btSwapDestinations
            // 
            this.btSwapDestinations.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.btSwapDestinations.Enabled = false;
            this.btSwapDestinations.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
            this.btSwapDestinations.Location = new System.Drawing.Point(164, 0);
            this.btSwapDestinations.Margin = new System.Windows.Forms.Padding(8, 0, 8, 0);
            this.btSwapDestinations.Name = "btSwapDestinations";
            this.btSwapDestinations.Size = new System.Drawing.Size(60, 24);
            this.btSwapDestinations.TabIndex = 2;
            this.btSwapDestinations.ToolTip = "Swap Source and Target settings";
            this.btSwapDestinations.Click += new System.EventHandler(this.btSwapDestinations_Click);
            // 
            // btCopySourceToTarget
            // 
            this.btCopySourceToTarget.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.btCopySourceToTarget.Enabled = false;
            this.btCopySourceToTarget.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleRight;
            this.btCopySourceToTarget.Location = new System.Drawing.Point(96, 0);
            this.btCopySourceToTarget.Margin = new System.Windows.Forms.Padding(0);
            this.btCopySourceToTarget.Name = "btCopySourceToTarget";
            this.btCopySourceToTarget.Size = new System.Drawing.Size(60, 24);
            this.btCopySourceToTarget.TabIndex = 1;
            this.btCopySourceToTarget.Text = "C&opy";
            this.btCopySourceToTarget.ToolTip = "Copy Source settings to Target";
            this.btCopySourceToTarget.Click += new System.EventHandler(this.btCopy_Click);
            // 
            // btCopyTargetToSource
            // 
            this.btCopyTargetToSource.Enabled = false;
            this.btCopyTargetToSource.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleLeft;
            this.btCopyTargetToSource.Location = new System.Drawing.Point(198, 0);
            this.btCopyTargetToSource.Margin = new System.Windows.Forms.Padding(0);
            this.btCopyTargetToSource.Name = "btCopyTargetToSource";
            this.btCopyTargetToSource.Size = new System.Drawing.Size(60, 24);
            this.btCopyTargetToSource.TabIndex = 4;
            this.btCopyTargetToSource.Text = "Cop&y";
            this.btCopyTargetToSource.ToolTip = "Copy Target settings to Source";
            this.btCopyTargetToSource.Click += new System.EventHandler(this.btCopy_Click);
            // 
            // tlpLayout
            // 
            this.tlpLayout.ColumnCount = 2;
            this.tlpLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tlpLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tlpLayout.Controls.Add(this.tlpButtons, 0, 1);
            this.tlpLayout.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpLayout.Location = new System.Drawing.Point(0, 0);
            this.tlpLayout.Margin = new System.Windows.Forms.Padding(0);
            this.tlpLayout.Name = "tlpLayout";
            this.tlpLayout.Padding = new System.Windows.Forms.Padding(8);
            this.tlpLayout.RowCount = 2;
            this.tlpLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpLayout.Size = new System.Drawing.Size(370, 260);
            this.tlpLayout.TabIndex = 5;
            // 
            // tlpButtons
            // 
            this.tlpButtons.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpButtons.AutoSize = true;
            this.tlpButtons.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tlpButtons.ColumnCount = 3;
            this.tlpLayout.SetColumnSpan(this.tlpButtons, 2);
            this.tlpButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tlpButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tlpButtons.Controls.Add(this.btCopySourceToTarget, 0, 0);
            this.tlpButtons.Controls.Add(this.btCopyTargetToSource, 2, 0);
            this.tlpButtons.Controls.Add(this.btSwapDestinations, 1, 0);
            this.tlpButtons.Location = new System.Drawing.Point(8, 228);
            this.tlpButtons.Margin = new System.Windows.Forms.Padding(0, 8, 0, 0);
            this.tlpButtons.Name = "tlpButtons";
            this.tlpButtons.RowCount = 1;
            this.tlpButtons.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpButtons.Size = new System.Drawing.Size(354, 24);
            this.tlpButtons.TabIndex = 7;
            // 
            // SourceTargetControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tlpLayout);
            this.Name = "SourceTargetControl";
            this.Size = new System.Drawing.Size(370, 260);
            this.tlpLayout.ResumeLayout(false);
            this.tlpLayout.PerformLayout();
            this.tlpButtons.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// The panels get their Source and Target roles and permission flags before placement into
        /// column 0 and column 1. SupportedTypes is assigned before the initial Database storage
        /// type.
        /// </summary>
        private void InitControls(){
            this.sourceControl = this.CreateDestinationControl();
            this.targetControl = this.CreateDestinationControl();
            this.sourceControl.SuspendLayout();
            this.targetControl.SuspendLayout();
            this.tlpLayout.SuspendLayout();
            this.SuspendLayout();
            this.sourceControl.AllowCreateDatabase = this.allowCreateDatabase;
            this.sourceControl.AllowEditConnections = this.allowEditConnections;
            this.sourceControl.AllowChangeDatabase = this.allowChangeDatabase;
            this.sourceControl.DestinationType = DestinationType.Source;
            this.sourceControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.sourceControl.Margin = new System.Windows.Forms.Padding(0, 0, 4, 0);
            this.sourceControl.Name = "sourceControl";
            this.sourceControl.TabIndex = 0;
            this.targetControl.AllowCreateDatabase = this.allowCreateDatabase;
            this.targetControl.AllowEditConnections = this.allowEditConnections;
            this.targetControl.AllowChangeDatabase = this.allowChangeDatabase;
            this.targetControl.DestinationType = DestinationType.Target;
            this.targetControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.targetControl.Margin = new System.Windows.Forms.Padding(4, 0, 0, 0);
            this.targetControl.Name = "targetControl";
            this.targetControl.TabIndex = 1;
            this.tlpLayout.Controls.Add(this.sourceControl, 0, 0);
            this.tlpLayout.Controls.Add(this.targetControl, 1, 0);
            this.sourceControl.ResumeLayout(false);
            this.targetControl.ResumeLayout(false);
            this.tlpLayout.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

            this.sourceControl.SupportedTypes = this.supportedTypes;
            this.targetControl.SupportedTypes = this.supportedTypes;
            this.sourceControl.StorageType = StorageTypes.Database;
            this.targetControl.StorageType = StorageTypes.Database;
            this.sourceControl.Caption = GlossaryRes.Source;
            this.targetControl.Caption = GlossaryRes.Target;
        }

		/// <summary>
		/// Replaces the literal button texts and tooltips with localized resource strings.
		/// </summary>
		protected void InitializeStrings() {
			btCopyTargetToSource.Text = CompareRes.SourceTargetControl_btCopyTargetToSource_Text;
			btCopySourceToTarget.Text = CompareRes.SourceTargetControl_btCopySourceToTarget_Text;

			btSwapDestinations.ToolTip = CompareRes.SourceTargetControl_btSwapDestinations_ToolTip;
			btCopySourceToTarget.ToolTip = CompareRes.SourceTargetControl_btCopySourceToTarget_ToolTip;
			btCopyTargetToSource.ToolTip = CompareRes.SourceTargetControl_btCopyTargetToSource_ToolTip;
		}


		#region Events

		private void sourceControl_PropertyChanged(object sender, PropertyChangedEventArgs<DestinationProperty> e) {
			OnDestinationControlPropertyChanged(sender, e);
        }


        private void btSwapDestinations_Click(object sender, EventArgs e) {
			OnSwapClick();
        }


		/// <summary>
		/// One handler serves both copy buttons, and the sender picks the copy direction.
		/// </summary>
		private void btCopy_Click(object sender, EventArgs e) {
			if (sender == btCopySourceToTarget) {
				sourceControl.CopyDestinationTo(targetControl);
			} else {
				targetControl.CopyDestinationTo(sourceControl);
			}
		}

        #endregion

        
        /// <summary>
        /// Both database handlers ignore the event args and pass on only the sender destination.
        /// </summary>
        private void DestinationDatabaseControl_BindablePropertyChanged(object sender, PropertyChangedEventArgs<DestinationProperty> e) {
            OnConnectionPropertyChanged(sender);
        }

        private void targetDatabaseControl_BindablePropertyChanged(object sender, PropertyChangedEventArgs<DestinationProperty> e) {
            OnConnectionPropertyChanged(sender);
        }
    }
}
