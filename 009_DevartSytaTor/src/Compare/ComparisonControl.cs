using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Xml;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Base;
using Devart.ComponentModel.Runtime;
using Devart.SytaTor.Compare.Common;
using Devart.SytaTor.Compare.MetadataProviders;
using Devart.SytaTor.Compare.UI;
using Devart.SytaTor.Controls;
using Devart.SytaTor.UI;
using Devart.SytaTor.Utils;
using Devart.SytaTor.Utils.Report;
using Devart.Shell;
using Devart.Shell.Common;
using Devart.Shell.Common.Document;
using Devart.Shell.Common.Utils;
using Devart.Shell.Controls;
using Devart.Shell.Core.Interfaces.Services.Command;
using Devart.Shell.Drawing;
using Devart.Shell.UI;
using Devart.Shell.Common.AsyncOperation;
using Devart.SytaTor.Compare.Report;
using Devart.SytaTor.Common.MySql;
using Devart.Windows.Forms.Data;
using Devart.Windows.Forms.Utils;
using Devart.Windows.Forms.XtraEditors;
using Status = Devart.Windows.Forms.Data.Status;

namespace Devart.SytaTor.Compare
{
	/// <summary>
	/// Represents a generic control for displaying data comparison and synchronization documents.
	/// </summary>
	/// <typeparam name="TComparisonObject">Generic type, which restricted with <see cref="IComparisonObject"/> interface</typeparam>
	/// <seealso cref="ToolWindowControl"/>
	/// <seealso cref="ITextSearchProvider"/>
	/// <seealso cref="Devart.Windows.Forms.Data.IEmptyViewStatusProvider"/>
	public abstract class ComparisonControl<TComparisonObject> : ToolWindowControl, ITextSearchProvider, IDocumentViewControl, IEmptyViewStatusProvider
		where TComparisonObject : class, IComparisonObject
	{

		/// <summary>
		/// The <i>Value</i> constant defines a <c>Column Name</c> used in the <see cref="DataRow"/>.
		/// </summary>
		public const string ValueAttribute = "Value";

		#region Private fields

		private bool _ignoreAllErrors;
		private bool _checkProviderConnections;
		private System.Windows.Forms.Timer _gridContentChangedTimer;
		private DToolTipController _toolTipController;
		private List<string> _selectedComparisonObjects;
		private int _splitterPosition;
		protected IComparisonProgressViewPresenter progressViewPresenter;
		private string _progressPresenterControlName;
		private DatabaseComparison _comparison;
		private DatabaseSynchronization<TComparisonObject> _synchronization;
		private DLabelControl _emptyViewLabelControl;
		/// <summary>
		/// Data table that holds the comparison results.
		/// </summary>
		protected DataTable gridContent;
		/// <summary>
		/// Filter image viewer.
		/// </summary>
		protected PictureBox pbFilter;
		/// <summary>
		/// Split control.
		/// </summary>
		protected SplitContainerControl splitContainer;
		/// <summary>
		/// Grid that displays the comparison results.
		/// </summary>
		protected CustomGridControl grid;

		/// <summary>
		/// Refresh progress indicator.
		/// </summary>
		private WaitOverlayControlHandle _waitOverlayControlHandle;
		private DetailPanel pnDetails;
		private IToolWindow _separateLayoutEditor;
		/// <summary>
		/// Editor of the object type column.
		/// </summary>
		protected RepositoryItemImageComboBox cbType;
		private bool _openWizardAfterLoad;
		private bool _isDisposingNow;
		private bool _isLoadingDocumentNow;
		private IPopupProvider _stubProvider;
		private ICommand _activeCommand;

		/// <summary>
		/// Flag that is set while the comparison properties are being changed.
		/// </summary>
		protected bool isChangingProprties;
		/// <summary>
		/// Flag that is set when the document refers to an unknown provider.
		/// </summary>
		protected bool isUnknownProvider;
		/// <summary>
		/// Set by the document when it is opened.
		/// </summary>
		protected IIssuesCache loadedDocumentIssues;
		private CheckColumnGridView _mainView;
		private readonly SourceTargetPanelSmall _sourceTargetPanel;
		private bool _connectionChanged;
		private int _updateTimerInterval;
		private IIocContainer _container;
		private ComparisonControlTopPanel<TComparisonObject> _panelTop;
		private IDocumentView documentView;
		private int _detailsRowIndex = -1;
		private readonly object _syncRoot = new object();
		private readonly IList<string> _objectTypes = new List<string>(6);
		private static readonly Status FilterEmptyViewStatus = new Status(StatusKind.Information, CompareSR.ObjectsExcludedByFilter);
		#endregion

		#region Abstract members

		/// <summary>
		/// Creates the progress view presenter for a comparison operation.
		/// </summary>
		protected abstract IComparisonProgressViewPresenter CreateProgressViewPresenter(ComparisonOperationType operationType);
		/// <summary>
		/// Creates the progress view presenter for a synchronization operation.
		/// </summary>
		protected abstract IComparisonProgressViewPresenter CreateProgressViewPresenter(SynchronizeType synchronizeType);
		/// <summary>
		/// Gets the type of the main grid view.
		/// </summary>
		protected abstract Type MainViewType { get; }
		/// <summary>
		/// Gets the type of the source/target details panel.
		/// </summary>
		protected abstract Type SourceTargetDetailPanelType { get; }
		/// <summary>
		/// Creates the popup provider.
		/// </summary>
		protected abstract IPopupProvider CreatePopupProvider();
		/// <summary>
		/// Creates the comparison.
		/// </summary>
		protected abstract IStorageComparison CreateComparison();
		/// <summary>
		/// Reads a custom tag of the document.
		/// </summary>
		protected abstract void ReadCustomTag(XmlReader reader);
		/// <summary>
		/// Creates the synchronization wizard.
		/// </summary>
		protected abstract IWizard CreateSynchronizationWizard();
		/// <summary>
		/// Changes the comparison properties.
		/// </summary>
		protected abstract void OverrideChangeProperties();
		/// <summary>
		/// Fills the results grid.
		/// </summary>
		protected abstract void FillResultsGrid();
		/// <summary>
		/// Checks whether the row can be included in the script.
		/// </summary>
		protected abstract bool IsRowCanBeIncludedInScript(DataRow row);
		/// <summary>
		/// Checks whether the row is included in the script.
		/// </summary>
		protected abstract bool IsRowIncludedInScript(DataRow row);

		#endregion

		#region Public Interface

		/// <summary>
		/// Class initialization.
		/// </summary>
		/// <param name="container">Container, in which the control is located</param>
		protected ComparisonControl(IIocContainer container)
		{
			Tracer.WriteInfoLine("ComparisonControl. Create.");
			this.Container = container;
			InitializeComponent();
			this.pnDetails.BindingContext = new System.Windows.Forms.BindingContext( );
			this.MainView = CreateMainView( );
			this._sourceTargetPanel = CreateDetailsPanel( );
			this.UpdateTimerInterval = 50;

			this.Components.Add(_gridContentChangedTimer);
			this.Components.Add(_toolTipController);

			RegisterCommandHandlers( );

			this.SetupGridContent( );

			this.FilterControl.ApplyFilter += OnApplyFilter;
			// The wizard opens after a load unless OpenWizardAfterLoad is assigned before loading.
			this._openWizardAfterLoad = true;
			ShowEmptyControl(false);
			// The initial split shows 14 grid rows above the details pane.
			splitContainer.SplitterPosition = MainView.RowHeight * 14;
			// The details pane can never shrink below the toolbar, so the collapse button stays
			// reachable.
			this.splitContainer.Panel2.MinSize = this.DetailsToolbar.Height;
			this.isChangingProprties = false;
			this.grid.EmptyViewStatusProvider = this;
		}
		/// <summary>
		/// Used for closing the document.
		/// </summary>
		public void OnDocumentClosing()
		{
			this._separateLayoutEditor?.Close();
		}
		/// <summary>
		/// Empties the results grid and shows the empty view; without keepComparison the comparison is dropped too.
		/// </summary>
		public void ClearComparison(bool keepComparison)
		{
			this.gridContent?.Clear();
			if(!keepComparison)
			{
				this.Comparison = null;
			}
			this.ShowEmptyControl(true);
		}

		#region Properties
		/// <summary>
		/// Gets the document used to save the comparison or synchronization state (for <see cref="ComparisonControl{TComparisonObject}"/> -derived class instance).
		/// </summary>
		/// <value>The document instance.</value>
		public virtual ComparisonDocument<TComparisonObject> Document
		{
			get { return DocumentView?.Document as ComparisonDocument<TComparisonObject>; }
		}
		/// <summary>
		/// Gets the current comparison instance
		/// </summary>
		/// <value>Database object comparison provider</value>
		public DatabaseComparison Comparison
		{
			get
			{
				return _comparison;
			}
			set
			{
				// The lock serializes swapping handlers with the hand-off in Dispose. Handlers are
				// removed from the old instance before the new one is hooked, so events never come
				// from two comparisons at once.
				lock(_syncRoot)
				{
					if(_comparison != null)
					{
						_comparison.Error -= OnComparisonOrSynchronizationError;
						_comparison.Done -= OnDone;
						_comparison.Failed -= OnOperationFailed;
						_comparison.Output -= OnOutput;
						_comparison.Progress -= OnProgress;
						_comparison.OperationProgress -= OnOperationProgress;
					}
					_comparison = value;
					if(_comparison != null)
					{
						_comparison.Error += OnComparisonOrSynchronizationError;
						_comparison.Done += OnDone;
						_comparison.Failed += OnOperationFailed;
						_comparison.Progress += OnProgress;
						_comparison.Output += OnOutput;
						_comparison.OperationProgress += OnOperationProgress;
						// The comparison raises events only after this point, so it stays silent
						// until a control listens.
						_comparison.RaiseEvents = true;
					}
					// This is called even when the value is null, so type lists and the top panel
					// are cleared as well.
					OnComparisonChanged();
				}
			}
		}
		/// <summary>
		/// Gets value indicating whether there is a started and not completed comparison or synchronization operation.
		/// </summary>
		/// <value><c>True</c> if there is a start and not completed (or cancelled) comparison/synchronization operation; otherwise, <c>False</c></value>
		public bool RunningOperation
		{
			get
			{
				return (this._comparison != null && this._comparison.IsRunning) ||
					(this._synchronization != null && !this._synchronization.IsDone);
			}
		}
		/// <summary>
		/// Gets the current synchronization instance.
		/// </summary>
		/// <value>The synchronization instance.</value>
		public virtual DatabaseSynchronization<TComparisonObject> Synchronization
		{
			get
			{
				return _synchronization;
			}
			set
			{
				this._synchronization = value;
				this.SynchronizationChanged?.Invoke(this, EventArgs.Empty);
			}
		}
		/// <inheritdoc />
		public override string ShortcutContext
		{
			get { return "Comparison"; }
		}
		/// <summary>
		/// Gets a value indicating whether the comparison wizard is opened after the document is loaded.
		/// Setting the property switches this behavior off.
		/// </summary>
		internal bool OpenWizardAfterLoad
		{
			get { return _openWizardAfterLoad; }
			set { _openWizardAfterLoad = false; }
		}
		/// <summary>
		/// The Grid control used to display data.
		/// </summary>
		protected CheckColumnGridView MainView
		{
			get
			{
				return _mainView;
			}
			private set
			{
				_mainView = value;
			}
		}
		/// <summary>
		/// The filter control.
		/// </summary>
		protected FilterEdit FilterControl
		{
			get { return this.PanelTop.FilterControl; }
		}
		/// <summary>
		/// The source/target details control.
		/// </summary>
		protected SourceTargetPanelSmall DetailsToolbar
		{
			get { return this._sourceTargetPanel; }
		}
		/// <summary>
		/// The panel containing details-related controls. The separate details layout
		/// is docked into this panel.
		/// </summary>
		protected Panel PanelDetails
		{
			get { return this.pnDetails; }
		}
		/// <summary>
		/// This flag is set by the wizard.
		/// </summary>
		protected bool ConnectionChanged
		{
			get { return this._connectionChanged; }
			set { this._connectionChanged = value; }
		}
		/// <summary>
		/// Interval in milliseconds of the timer used
		/// to update details.
		/// </summary>
		protected int UpdateTimerInterval
		{
			get { return this._updateTimerInterval; }
			set { this._updateTimerInterval = value; }
		}
		/// <summary>
		/// If row index or group of row index is changed then it is need to update details table.
		/// </summary>
		protected virtual bool IsNeedToUpdateDetails
		{
			get
			{
				// Group rows always count as changed, since they have no data-source row to
				// compare against _detailsRowIndex.
				return MainView.IsGroupRow(MainView.FocusedRowHandle) || _detailsRowIndex != (MainView.GetDataSourceRowIndex(MainView.FocusedRowHandle));

			}
		}
		/// <summary>
		/// Gets the popup provider.
		/// </summary>
		protected IPopupProvider PopupProvider
		{
			get { return _stubProvider ?? (_stubProvider = this.CreatePopupProvider()); }
		}
		/// <summary>
		/// Gets the IoC container in which the ComparisonControl resides.
		/// </summary>
		protected new IIocContainer Container
		{
			get { return _container; }
			private set { _container = value; }
		}
		/// <summary>
		/// Gets a value indicating whether the comparison operation is valid.
		/// </summary>
		/// <value>True if the comparison operation is valid, else - false.</value>
		internal virtual bool IsValidComparison
		{
			get
			{
				var comparison = this.Comparison;
				return comparison != null && comparison.ValidateMetadataProviders().Severity.IsOK();
			}
		}
		/// <summary>
		/// Gets a value indicating whether selected objects should be saved in the document.
		/// </summary>
		protected bool SaveSelection
		{
			get { return true; }
		}
		/// <summary>
		/// Gets a value indicating whether a comparison report can be generated.
		/// </summary>
		protected bool CanGenerateComparisonReport
		{
			get
			{
				return this.Comparison != null && this.Comparison.ReportBuilder != null &&
					!this.Comparison.IsCancelRequested && !this.Comparison.IsRunning &&
					this.grid.DataSource != null && this.Comparison.Result != null && this.Comparison.Result.ComparisonObjects.Count > 0;
			}
		}
		/// <summary>
		/// Gets a value indicating whether comparison should be refreshed after synchronization.
		/// </summary>
		protected bool NeedRefreshAfterSynchronization
		{
			get
			{
				// A refresh happens only after an error-free run. It is forced when the option is
				// off but scripts were written to a scripts folder on the receiving side, so the
				// folder's new state is re-read.
				if(Synchronization.ErrorCount == 0)
				{
					if(!(bool)Synchronization.Options.GetValue("RefreshAfterSynchronization"))
					{
						if(Synchronization.SourceToTargetDirection && Synchronization.TargetProvider.Type == StorageTypes.ScriptsFolder)
						{
							return true;
						}
						if(!Synchronization.SourceToTargetDirection && Synchronization.SourceProvider.Type == StorageTypes.ScriptsFolder)
						{
							return true;
						}
						return false;
					}
					return true;
				}
				return false;
			}
		}
		/// <summary>
		/// Gets the panel containing information about the number of compared items and the arrow button.
		/// </summary>
		protected ComparisonControlTopPanel<TComparisonObject> PanelTop
		{
			get { return _panelTop; }
			private set { _panelTop = value; }
		}
		/// <summary>
		/// Gets or sets the document view.
		/// </summary>
		/// <value>The document view.</value>
		public virtual IDocumentView DocumentView
		{
			get
			{
				return this.documentView;
			}
			set
			{
				this.documentView = value;
			}
		}
		/// <summary>
		/// Gets a value indicating whether this instance has data to serialize.
		/// </summary>
		/// <value>
		/// 	<c>true</c> if this instance has data to serialize; otherwise, <c>false</c>.
		/// </value>
		public bool HasDataToSerialize
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// Gets a value indicating whether the document is modified; setting it raises <see cref="ModifiedChanged"/>.
		/// </summary>
		public bool Modified
		{
			get
			{
				return (this.Document?.Modified ?? false);
			}
			set
			{
				OnModifiedChanged();
			}
		}
		/// <summary>
		/// Raised when Modified changes.
		/// </summary>
		public event EventHandler ModifiedChanged;
		/// <summary>
		/// Raises the Modified event.
		/// </summary>
		private void OnModifiedChanged()
		{
			this.ModifiedChanged?.Invoke(this, EventArgs.Empty);
		}
		/// <summary>
		/// Saves the comparison or synchronization state.
		/// </summary>
		/// <param name="writer">An <see cref="XmlWriter"/> instance.</param>
		/// <param name="saveCopy">Whether a copy is saved.</param>
		public void SaveToXml(XmlWriter writer, bool saveCopy = false)
		{
			// Saving needs both a comparison and a synchronization, since their warnings are saved
			// with the document.
			Comparison.SaveToXml(writer, Synchronization.Warnings);
		}
		/// <summary>
		/// Shows or hides a refresh indicator.
		/// </summary>
		/// <param name="show">If it is true then the refresh indicator is showed otherwise pops down.</param>
		private void ShowOverlayControl(bool show)
		{
			if(show)
			{
				// The overlay is shown with a 300 ms delay argument, so brief loads may never show
				// it.
				_waitOverlayControlHandle = WaitOverlayControl.Show(this, 300);
			}
			else
			{
				WaitOverlayControl.Close(ref _waitOverlayControlHandle);
			}
		}
		/// <summary>
		/// Performs the document loading from the specified XML reader.
		/// </summary>
		/// <param name="reader">An <see cref="XmlReader"/> instance.</param>
		public async void LoadFromXml(XmlReader reader)
		{
			if(isUnknownProvider)
			{
				return;
			}
			// Script folder paths of the previous comparison are carried into the deserialized
			// one, so a reload keeps the folders the user already chose.
			string sourceScriptsFolder = String.Empty;
			string destinationScriptsFolder = String.Empty;
			if(Comparison != null)
			{
				if(Comparison?.SourceProvider?.Type == StorageTypes.ScriptsFolder)
				{
					sourceScriptsFolder = ((IScriptFolderMetadataProvider)Comparison.SourceProvider).FolderPath;
				}
				if(Comparison?.TargetProvider?.Type == StorageTypes.ScriptsFolder)
				{
					destinationScriptsFolder = ((IScriptFolderMetadataProvider)Comparison.TargetProvider).FolderPath;
				}
				// Clearing the old comparison first unhooks its events, so the replaced instance
				// can no longer raise Done or Error into this control.
				Comparison = null;
			}

			this._isLoadingDocumentNow = true;

			// The new comparison is assigned through the property so its events are hooked before
			// deserialization can raise any.
			Comparison = (DatabaseComparison)CreateComparison();

			this.ShowOverlayControl(true);
			this.ShowEmptyControl(false);
			CompareSerializer serializer = _comparison.CreateSerializer();
			try
			{
				CompareSerializationSettings serializationSettings;
				try
				{
					serializationSettings = new CompareSerializationSettings(_comparison, ReadCustomTag, null, CreateConnection)
					{
						Moniker = Document.Moniker,
						SorceFolderPath = sourceScriptsFolder,
						TargetFolderPath = destinationScriptsFolder,
					};
					// The cast yields null for readers that are not XmlTextReader, and null is
					// what the serializer then receives.
					serializer.Deserialize(reader as XmlTextReader, serializationSettings);
					loadedDocumentIssues = serializationSettings.IssuesCache;
				}
				catch(XmlSerializationException exception)
				{
					// A load failure counts as an old document format only when the cause is not a
					// database error and the file's version string sorts before the serializer's
					// format version under the current culture. For example, a document version
					// "2.0" against a format "3.0" compares below zero, so a warning is shown and
					// nothing is rethrown.
					bool isOldFormat = exception.InnerException is DbException == false && !String.IsNullOrEmpty(serializer.DocumentVersion) && String.Compare(serializer.DocumentVersion, serializer.FormatVersion) < 0;
					bool rethrow = true;
					string errorMessage = String.Empty;
					// An I/O failure always rethrows with the unreadable-document message, even
					// when the version check above matched.
					if(exception.InnerException is IOException)
					{
						errorMessage = CompareSR.ComparisonDocumentCannotBeReaden;
						isOldFormat = false;
					}
					else if(exception.InnerException is XmlException || exception.InnerException is InvalidOperationException ||
						exception.InnerException is TargetInvocationException || exception.InnerException is ArgumentException ||
						exception.InnerException is KeyNotFoundException)
					{
						errorMessage = String.Format(CultureInfo.CurrentCulture, CompareSR.InvalidCompareDocumentFile, Document.FileName, exception.LineNumber);
					}
					else if(exception.InnerException is InvalidProviderException)
					{
						// An unknown provider also blocks any later load, because LoadFromXml
						// returns at once while isUnknownProvider is set, and it makes
						// ShowEmptyControl show the unknown-provider text.
						isUnknownProvider = true;
						Comparison = null;
						errorMessage = exception.InnerException.Message;
					}
					else if(exception.InnerException is ProjectNotLoadedException)
					{
						errorMessage = exception.Message;
					}
					else if(exception.InnerException is MessageException messageException)
					{
						errorMessage = messageException.Message;
						// A critical message always rethrows. A non-critical one can still be
						// downgraded to the old-format warning.
						if(messageException.IsCritical)
						{
							isOldFormat = false;
						}
					}
					// The loading flag, overlay and empty view are reset before the rethrow
					// decision, so the control leaves loading mode whether or not the exception
					// propagates.
					this._isLoadingDocumentNow = false;
					this.ShowOverlayControl(false);
					this.ShowEmptyControl(true);
					if(isOldFormat)
					{
						rethrow = false;
						ServiceManager.Messages.ShowWarning(this, CompareSR.ComparisonDocumentOldFormat);
					}
					if(rethrow)
					{
						if(!String.IsNullOrEmpty(errorMessage))
						{
							throw new MessageException(String.Format(CultureInfo.CurrentCulture, CompareSR.ComparisonLoadingFailed, errorMessage));
						}
						// These two branches are reached only when no message was set above. XML
						// or format failures get the inner message plus the file name and line
						// number, and any other failure rethrows the inner exception as is.
						if(exception.InnerException is XmlException || exception.InnerException is FormatException)
						{
							throw new MessageException(String.Concat(
								String.Format(CultureInfo.CurrentCulture, CompareSR.ComparisonLoadingFailed, exception.InnerException.Message),
								"\r\n",
								String.Format(CultureInfo.CurrentCulture, CompareSR.InvalidCompareDocumentFile, Document.FileName, exception.LineNumber)));
						}
						throw exception.InnerException;
					}
				}
			}
			finally
			{
				// The reader is closed even on failure. When the old-format warning swallowed the
				// exception, execution still goes on to open the providers below.
				reader.Close();
				this._isLoadingDocumentNow = false;
			}

			// This method is async void, so exceptions after this await, such as a
			// MessageException from LoadComparisonResult, go to the synchronization context and
			// not to the caller.
			await LoadComparisonResult();
			this.UpdateMainView();
		}
		#endregion

		#region Events

		/// <summary>
		/// Occurs when the control's document is loaded from XML.
		/// </summary>
		public event EventHandler<EventArgs<ComparisonDocument<TComparisonObject>>> DocumentLoaded;
		/// <summary>
		/// Occurs when the comparison is changed.
		/// </summary>
		public event EventHandler ComparisonChanged;
		/// <summary>
		/// Occurs when the synchronization is changed.
		/// </summary>
		public event EventHandler SynchronizationChanged;
		#endregion
		#endregion

		#region Protected Interface

		#region Methods

		/// <summary>
		/// Invokes the <see cref="DocumentLoaded"/> event.
		/// </summary>
		/// <param name="e">EventArgs containing the event data.</param>
		/// <returns>True, if event was raised, else - false.</returns>
		protected virtual bool OnDocumentLoaded(EventArgs<ComparisonDocument<TComparisonObject>> e)
		{
			if(this.DocumentLoaded != null)
			{
				this.DocumentLoaded(this, e);
				return true;
			}
			return false;
		}

		/// <summary>
		/// Opens the metadata providers of the loaded comparison.
		/// </summary>
		private async Task LoadComparisonResult()
		{
			try
			{
				// One task collects both asynchronous opens, so source and target connect in
				// parallel. Synchronous providers are opened inline on the calling thread.
				Task source = null;
				if(!this.Comparison.SourceProvider.IsOpen)
				{
					if(this.Comparison.SourceProvider is IMetadataProviderAsync sourceProvider)
					{
						source = sourceProvider.OpenAsync();
					}
					else
					{
						this.Comparison.SourceProvider.Open();
					}
				}
				if(!this.Comparison.TargetProvider.IsOpen)
				{
					if(this.Comparison.TargetProvider is IMetadataProviderAsync targetProvider)
					{
						// When both providers are asynchronous, WhenAll waits for both. When only
						// the target is, its task alone is awaited.
						source = source == null ? targetProvider.OpenAsync() : Task.WhenAll(source, targetProvider.OpenAsync());
					}
					else
					{
						this.Comparison.TargetProvider.Open();
					}
				}
				if(source != null)
				{
					await source;
				}
				this.OnComparisonLoaded();
			}
			catch(Exception e)
			{
				this.ShowEmptyControl(true);
				if(e is MessageException)
				{
					throw;
				}
			}
		}
		/// <summary>
		/// Finishes the document loading after the providers are opened.
		/// </summary>
		private void OnComparisonLoaded()
		{
			// The flag is cleared before the disposing check, so a control disposed while loading
			// is never left in loading mode.
			this._isLoadingDocumentNow = false;
			if(this._isDisposingNow)
			{
				return;
			}
			this.ShowOverlayControl(false);
			if(this._comparison.SourceProvider == null || this._comparison.TargetProvider == null)
			{
				throw new MessageException(String.Format(CultureInfo.CurrentCulture, CompareSR.InvalidCompareDocumentFileUnknown, Document.FileName));
			}
			// Under the Autotest feature, a DocumentLoaded subscriber takes over. Property checks
			// and the wizard are skipped only when someone is actually subscribed.
			if(ServiceManager.Features.IsAvailable("Autotest") && OnDocumentLoaded(new EventArgs<ComparisonDocument<TComparisonObject>>(Document)))
			{
				return;
			}
			// When either provider failed to open, the wizard is not offered and the control keeps
			// whatever view it shows now.
			if(this.Comparison.SourceProvider.IsOpen && this.Comparison.TargetProvider.IsOpen)
			{
				this.Comparison.CheckProperties();
				if(!this._openWizardAfterLoad)
				{
					return;
				}
				this.ShowEmptyControl(true);
				this.ChangeComparison();
			}
		}
		/// <summary>
		/// Updates the state and Text of the items in Main View panel
		/// like a DataSource changed.
		/// </summary>
		protected virtual void UpdateMainView()
		{
		}

		#endregion

		#region Event Handlers

		#region Command Handlers

		/// <inheritdoc />
		public override void RegisterCommandHandlers(string commandName, string commandGroup, CommandHandler invoke, CommandHandler update)
		{
			((ICommandHandlerRegistrator)PopupProvider).RegisterCommandHandlers(commandName, commandGroup, invoke, update);
		}

		/// <inheritdoc />
		public override CommandStatus UpdateCommand(ICommand command, object instance)
		{
			CommandStatus status = CommandStatus.NotSupported;
			// The reentrancy guard stops a popup provider that routes the same command back to
			// this control from recursing endlessly. A nested call for the same command skips the
			// provider and goes straight to the base.
			if(_activeCommand == null || _activeCommand != command)
			{
				_activeCommand = command;
				try
				{
					status = PopupProvider.UpdateCommand(command, instance);
				}
				finally
				{
					_activeCommand = null;
				}
			}
			// The base handler is consulted whenever the provider did not return Normal. Its
			// answer replaces the provider's, unless the base reports NotSupported, in which case
			// the provider's status is kept.
			if(status != CommandStatus.Normal)
			{
				CommandStatus old = status;
				status = base.UpdateCommand(command, instance);
				if(status == CommandStatus.NotSupported)
				{
					status = old;
				}
			}
			return status;
		}

		/// <inheritdoc />
		public override CommandStatus InvokeCommand(ICommand command, object instance)
		{
			CommandStatus status = CommandStatus.NotSupported;
			if(_activeCommand == null || _activeCommand != command)
			{
				_activeCommand = command;
				try
				{
					status = PopupProvider.InvokeCommand(command, instance);
				}
				finally
				{
					_activeCommand = null;
				}
			}
			if(status != CommandStatus.Normal)
			{
				CommandStatus old = status;
				status = base.InvokeCommand(command, instance);
				if(status == CommandStatus.NotSupported)
				{
					status = old;
				}
			}
			return status;
		}

		#endregion

		/// <inheritdoc />
		Status IEmptyViewStatusProvider.GetEmptyViewStatus(IDataView view)
		{
			// An empty view over a non-empty table means every row is hidden by the filter, so the
			// filter message is shown. With no rows at all, the provider returns null and the grid
			// shows its default.
			return ((this.grid.DataSource as DataTable)?.Rows.Count > 0) ? FilterEmptyViewStatus : null;
		}

		/// <summary>
		/// Checks whether the document can be closed.
		/// </summary>
		/// <returns><c>false</c> if the comparison wizard is open; otherwise, <c>true</c>.</returns>
		protected internal virtual bool QueryClose()
		{
			if(isChangingProprties)
			{
				ServiceManager.Messages.ShowInformation(null, String.Format(CompareSR.CantCloseWhenWizardOpen, Document?.Name));
				return false;
			}
			return true;
		}

		/// <summary>
		/// Checks whether the document can be saved.
		/// </summary>
		protected internal bool CheckSaveValidity()
		{
			if(this.Document != null)
			{
				Tracer.WriteInfoLine("{0} : (ComparisonControl): Checking document for saving.", this.Document.Name);
			}
			// Outside Visual Studio, a document without a comparison still goes through validation
			// and then fails with DocumentCannotBeSaved. Inside Visual Studio, such a document
			// quietly returns false.
			if(this._comparison != null || ServiceManager.Shell.IdeType != IdeType.VisualStudio)
			{
				if(this.IsValidComparison)
				{
					return true;
				}
				throw new MessageException(CompareSR.DocumentCannotBeSaved);
			}
			return false;
		}

		/// <summary>
		/// Opens the comparison properties for editing.
		/// </summary>
		internal void ChangeComparison()
		{
			// The flag stays set for the whole wizard, so QueryClose refuses to close the
			// document. The finally block resets it even if the wizard throws.
			this.isChangingProprties = true;
			try
			{
				this.OverrideChangeProperties();
			}
			finally
			{
				this.isChangingProprties = false;
			}
		}

		/// <summary>
		/// Shows the focused comparison object in the details.
		/// </summary>
		protected virtual void UpdateDetails()
		{
			ComparisonDocument<TComparisonObject> document = this.Document;
			if(document != null)
			{
				Tracer.WriteInfoLine("{0} (ComparisonControl): Display details data.", document.Name);
				this._detailsRowIndex = this.MainView.GetDataSourceRowIndex(this.MainView.FocusedRowHandle);
				// The index is range-checked because group rows and stale handles give negative or
				// out-of-range source indexes. In that case FocusedObject keeps its previous value
				// while _detailsRowIndex is still updated.
				if(this._detailsRowIndex >= 0 && this._detailsRowIndex < this.gridContent.Rows.Count)
				{
					document.FocusedObject = (TComparisonObject)this.gridContent.Rows[this._detailsRowIndex]["Object"];
				}
			}
		}

		/// <summary>
		/// Creates the comparison report options.
		/// </summary>
		protected virtual ComparisonReportOptionGroup CreateComaprisonReportOptions()
		{
			return new ComparisonReportOptionGroup();
		}

		/// <summary>
		/// Generates the comparison report.
		/// </summary>
		protected virtual void GenerateComparisonReport()
		{
		}

		/// <summary>
		/// Creates the report renderer.
		/// </summary>
		protected virtual IReportRenderer CreateRenderer(ComparisonReportOptionGroup options)
		{
			return null;
		}

		/// <summary>
		/// Shows or hides the progress of the current operation.
		/// </summary>
		/// <param name="show">True to show the progress.</param>
		protected virtual void ShowProgressBar(bool show)
		{
			// Order matters here: the split container hides and the progress control is added or
			// reused before the presenter receives it. On hide, the split container is brought
			// back in front of the progress control.
			this.splitContainer.Panel2.Enabled = !show;
			this.Message = null;
			this.splitContainer.Visible = !show;
			this.pbFilter.Enabled = !show;
			this.FilterControl.Visible = !show;
			this.PanelTop.SelectedObjectsVisible = !show;
			if(show)
			{
				// The progress control is created once and found again by name, so repeated
				// operations reuse one control instead of stacking new ones.
				if(this.Controls.ContainsKey(this._progressPresenterControlName))
				{
					this.progressViewPresenter.OnReady((ProgressControl)this.Controls[this._progressPresenterControlName]);
				}
				else
				{
					ProgressControl progressControl = new ProgressControl { MinTop = this.PanelTop.Height, Visible = false };
					// The type's full name becomes both the control name and the lookup key for
					// later calls.
					progressControl.Name = this._progressPresenterControlName = progressControl.GetType().FullName;
					this.SuspendLayout();
					progressControl.SuspendLayout();
					this.Controls.Add(progressControl);
					progressControl.BringToFront();
					progressControl.ResumeLayout(false);
					this.ResumeLayout(false);
					this.progressViewPresenter.OnReady(progressControl);
				}
			}
			else
			{
				this.progressViewPresenter.Hide();
			}
			this.PanelTop.Visible = true;
			// Direction changes are blocked while an operation shows progress, whatever
			// AllowSynchronize says.
			this.PanelTop.ChangeDirectionEnabled = !show && AllowSynchronize();
			if(this.splitContainer.Visible)
			{
				this.splitContainer.BringToFront();
			}
		}

		/// <summary>
		/// Fills the tool tip information.
		/// </summary>
		protected virtual void GetToolTipInfo(ToolTipControllerGetActiveObjectInfoEventArgs e)
		{
		}

		/// <summary>
		/// Creates the grid content.
		/// </summary>
		protected virtual void SetupGridContent()
		{
			this.gridContent = new DataTable { Locale = CultureInfo.InvariantCulture };
			this.cbType = new RepositoryItemImageComboBox { SmallImages = ServiceManager.Images.ImageList };
			this.Components.Add(this.cbType);
			this.grid.DataSource = this.gridContent;
		}

		#region UI

		/// <summary>
		/// Releases the unmanaged resources used by the <b>ComparisonControl</b> and
		/// optionally releases the managed resources.
		/// </summary>
		/// <param name="disposing">True to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
		protected override void Dispose(bool disposing)
		{
			if(this.Document != null)
			{
				Devart.Shell.Common.Tracer.WriteInfoLine("{0} (ComparisonControl): Dispose.", this.Document.Name);
			}
			if(disposing)
			{
				// This flag makes late callbacks such as OnComparisonLoaded and failure handlers
				// return early once disposal has begun.
				_isDisposingNow = true;
				if(_synchronization != null)
				{
					_synchronization.Done -= OnDone;
					_synchronization.Failed -= OnOperationFailed;
					_synchronization.Progress -= OnProgress;
					_synchronization.Error -= OnComparisonOrSynchronizationError;
					_synchronization.Output -= OnOutput;
					// The synchronization is unhooked before it is disposed, so a Done raised
					// during disposal cannot reach this half-disposed control.
					_synchronization.Dispose();
					_synchronization = null;
				}
				// The same lock as the Comparison setter, so disposal cannot interleave with a
				// comparison swap.
				lock(this._syncRoot)
				{
					if(_comparison != null)
					{
						this._comparison.Error -= OnComparisonOrSynchronizationError;
						this._comparison.Done -= OnDone;
						this._comparison.Failed -= OnOperationFailed;
						this._comparison.Output -= OnOutput;
						this._comparison.Progress -= OnProgress;
						// Providers are closed before the comparison is disposed, which releases
						// their connections. Either provider may already be null.
						this._comparison.SourceProvider?.Close();
						this._comparison.TargetProvider?.Close();
						this._comparison.Dispose();
						this._comparison = null;
					}
				}
				Container = null;
				UnsubscribeFromGridViewEvents();
				this.MainView.Dispose();
				// The data source is detached before the grid and table are disposed, so the grid
				// does not read a cleared table.
				this.grid.DataSource = null;
				this.grid.Dispose();
				this.gridContent.Clear();
				this.gridContent.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Occurs when the comparison is changed.
		/// </summary>
		protected virtual void OnComparisonChanged()
		{
			this.ComparisonChanged?.Invoke(this, EventArgs.Empty);
			// Type editor items and _objectTypes are rebuilt together. _objectTypes defines the
			// group order used by OnCustomColumnSort.
			this.cbType.Items.Clear();
			_objectTypes.Clear();

			this.PanelTop.Comparison = Comparison;
			if(this.Comparison == null)
			{
				return;
			}
			foreach(string objectType in Comparison.SupportedObjectTypes)
			{
				this.cbType.Items.Add(new DevExpress.XtraEditors.Controls.ImageComboBoxItem(SytaTorUtils.GetStringResourceByType(objectType, false), objectType, ServiceManager.Images.GetImageIndex(SytaTorUtils.GetImageByType(objectType), SkinColors.Window)));
				_objectTypes.Add(objectType);
			}
			this.UpdateMainView();
		}

		/// <summary>
		/// Creates connection.
		/// </summary>
		/// <param name="dataConnectionModel">The data connection model.</param>
		/// <returns>An instance of IDataConnectionSupport.</returns>
		protected virtual IDataConnectionSupport CreateConnection(IDataConnectionModel dataConnectionModel)
		{
			if(this.Document != null)
			{
				Devart.Shell.Common.Tracer.WriteInfoLine("{0} (ComparisonControl): Creating connection.", this.Document.Name);
			}
			// When the user declines the connection prompt, null comes back and is turned into
			// OperationCanceledException. Callers such as OpenEditor rely on that to abort without
			// an error.
			IDataConnection dataConnection = DataConnectionUtils.CreateDocumentConnection(dataConnectionModel, this.Document.Name, ConnectionCreationOptions.ProposeNewConnection | ConnectionCreationOptions.IgnoreUsed);
			if(dataConnection != null)
			{
				return dataConnection.ConnectionSupport;
			}
			throw new OperationCanceledException( );
		}
		/// <summary>
		/// Opens a SQL editor with generated synchronization script.
		/// </summary>
		/// <param name="synchronizeType">One of the <see cref="SynchronizeType"/> enumeration values</param>
		protected virtual void OpenEditor(SynchronizeType synchronizeType)
		{
			IOptionGroup options = this.Synchronization.Options;
			string fileName = this.Synchronization.GetSynchronizationFileName();
			// A missing synchronization file means there is nothing to open, so this returns
			// without a message.
			if(File.Exists(fileName) == false)
			{
				return;
			}

			try
			{
				ISynchronizationFileOpenStrategy openFileStrategy = Container.Resolve<ISynchronizationFileOpenFactory>().CreateFileOpenStrategy(synchronizeType);
				IDataConnectionSupport targetDataConnection;
				string schemaName;
				this.GetTargetDatabaseInfo(out targetDataConnection, out schemaName);

				// A timestamp is appended to the editor moniker only for file synchronization, and
				// defaults to on when the option is absent.
				bool appendTimestamp = synchronizeType == SynchronizeType.File && SytaTorUtils.GetOptionValue<bool>(options, "AppendTimestamp", true);
				string moniker = DocumentUtils.GenerateSqlMoniker(this.Synchronization.GetSynchronizationDefaultFileName(appendTimestamp), "Code");
				IDocument document = openFileStrategy.Open(moniker, fileName, targetDataConnection, schemaName);
				if(this.Document != null)
				{
					Devart.Shell.Common.Tracer.WriteInfoLine("{0} (ComparisonControl): Open editor.", this.Document.Name);
				}
				if(document != null)
				{
					OnAfterOpeningEditor(document);
				}
			}
			catch(OperationCanceledException)
			{
			}
		}
		/// <inheritdoc />
		protected override void OnDefaultStyleChanged(IVisualStyleService service)
		{
			base.OnDefaultStyleChanged(service);
			this.PanelTop.BackColor = service.GetColor(SkinColors.Background);
			this.DetailsToolbar.BackColor = service.GetColor(SkinColors.Background);
			this.splitContainer.ForeColor = service.GetColor(SkinColors.Text);
			this.splitContainer.BackColor = service.GetColor(SkinColors.Background);
			this.BackColor = service.GetColor(SkinColors.Window);
			this._emptyViewLabelControl.BackColor = service.GetColor(SkinColors.Window);
			this._emptyViewLabelControl.ForeColor = service.GetColor(SkinColors.WindowText);
		}
		/// <summary>
		/// Enables keyboard and mouse interaction with the main grid.
		/// </summary>
		protected void FocusMainGrid( )
		{
			if(ServiceManager.Windows.ActiveWindow == this.Document.Window)
			{
				this.grid.Focus( );
			}
		}
		/// <summary>
		/// Handler for expand details event returns false if event is not handled.
		/// </summary>
		protected virtual bool OnDetailsLayoutClick()
		{
			if(! this.Container.IsRegistered<IDockingManager>())
			{
				return false;
			}
			IDockingManager dockingManager = Container.Resolve<IDockingManager>();
			// Any earlier separate window is closed first, so the details panel has only one host.
			this._separateLayoutEditor?.Close();
			// The details panel is reparented into a docked tool window and the split shows only
			// the grid. OnSeparateLayoutEditorClosed moves the panel back.
			this._separateLayoutEditor = dockingManager.AddPanel(DockingSide.Bottom, Document.Name, this.pnDetails, new ImageDescriptor(1828));
			this._separateLayoutEditor.Closed += OnSeparateLayoutEditorClosed;

			splitContainer.PanelVisibility = SplitPanelVisibility.Panel1;
			this._separateLayoutEditor.Show();
			return true;
		}
		/// <summary>
		/// Event handler for grid on mouse double click.
		/// </summary>	
		protected virtual void OnMainViewDoubleClick()
		{
			if(this._separateLayoutEditor != null && this._separateLayoutEditor.Visible)
			{
				this._separateLayoutEditor.Show( );
			}
		}
		/// <summary>
		/// Passes the detailed progress of an operation to the progress view.
		/// </summary>
		/// <param name="sender">Comparison or Synchronization source.</param>
		/// <param name="e">Arguments.</param>
		private void ReportOperationProgress(object sender, ComparisonProgressEventArgs e)
		{
			// Detailed progress is forwarded in the standalone shell and dropped inside a hosting
			// IDE.
			if(ServiceManager.Shell.IdeType != IdeType.Standalone)
			{
				return;
			}
			this.progressViewPresenter.Progress(e);
		}

		#endregion

		/// <summary>
		/// Creates the details panel.
		/// </summary>
		/// <returns>An instance of the details panel type.</returns>
		private SourceTargetPanelSmall CreateDetailsPanel( )
		{
			// The concrete panel type comes from the subclass and must derive from
			// SourceTargetPanelSmall, or the cast throws during construction.
			SourceTargetPanelSmall sourceTargetPanel = (SourceTargetPanelSmall)Activator.CreateInstance(SourceTargetDetailPanelType);
			sourceTargetPanel.Dock = DockStyle.Top;
			sourceTargetPanel.Height = sourceTargetPanel.PreferredSize.Height;
			sourceTargetPanel.ExpandCollapseClick += ExpandCollapseClick;
			this.pnDetails.Controls.Add(sourceTargetPanel);
			return sourceTargetPanel;
		}

		/// <summary>
		/// Created a main grid view.
		/// </summary>
		/// <returns></returns>
		private CheckColumnGridView CreateMainView( )
		{
			// The subclass type must derive from CheckColumnGridView. The view is bound to the
			// grid before options are set, so the settings apply to the grid's main view.
			CheckColumnGridView mainView = (CheckColumnGridView)Activator.CreateInstance(MainViewType);
			mainView.Images = ServiceManager.Images.ImageList;
			mainView.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Default;
			mainView.GridControl = this.grid;
			this.grid.MainView = mainView;
			mainView.RowHeight = 20;
			mainView.OptionsFilter.AllowFilterEditor = false;
			mainView.OptionsCustomization.AllowGroup = false;
			mainView.OptionsCustomization.AllowFilter = false;
			mainView.OptionsMenu.EnableColumnMenu = false;
			mainView.OptionsMenu.EnableFooterMenu = false;
			mainView.OptionsMenu.EnableGroupPanelMenu = false;
			mainView.OptionsNavigation.AutoFocusNewRow = true;
			mainView.OptionsNavigation.UseTabKey = false;
			mainView.OptionsSelection.EnableAppearanceFocusedCell = false;
			mainView.OptionsView.ShowGroupPanel = false;
			mainView.OptionsView.RowAutoHeight = true;
			mainView.OptionsView.ShowIndicator = false;
			mainView.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
			mainView.OptionsCustomization.AllowColumnMoving = false;

			//register event handlers
			mainView.CustomColumnSort += MainView_CustomColumnSort;
			mainView.DoubleClick += MainView_DoubleClick;
			return mainView;
		}
		/// <summary>
		/// Restores the previously selected rows after the comparison result is displayed.
		/// </summary>
		private void DisplayComparisonResult( )
		{
			if(this._selectedComparisonObjects == null || this._selectedComparisonObjects.Count == 0)
			{
				this.MainView.FocusedRowHandle = this.MainView.GetVisibleRowHandle(1);
				this.MainView.SelectRow(this.MainView.FocusedRowHandle);
				this.MainView.TopRowIndex = 0;
			}
			else
			{
				for(var i = 0; i < this._selectedComparisonObjects.Count; i++)
				{
					string objectType = this._selectedComparisonObjects[i];
					for(var j = 0; j < this.MainView.DataRowCount; j++)
					{
						int handle = this.MainView.GetRowHandle(j);
						DataRow dataRow = this.MainView.GetDataRow(handle);
						if(dataRow != null)
						{
							IComparisonObject comparisonObject = dataRow["Object"] as IComparisonObject;
							// Rows are matched by the type-and-name key built in
							// GetUniqueComparisonObjectIdentifier, because comparison objects are
							// rebuilt on every refresh and references no longer match.
							if(comparisonObject != null && string.Equals(objectType, GetUniqueComparisonObjectIdentifier(comparisonObject), StringComparison.Ordinal))
							{
								if(handle == GridControl.InvalidRowHandle)
								{
									this.MainView.FocusedRowHandle = handle;
								}
								else
								{
									this.MainView.FocusedRowHandle = handle;
									this.MainView.SelectRow(handle);
								}
							}
						}
					}
				}
				// The saved keys are used once and cleared, so a later comparison does not restore
				// an old selection.
				this._selectedComparisonObjects.Clear( );
			}
		}
		/// <summary>
		/// Gets the unique comparison object identifier.
		/// </summary>
		/// <param name="comparisonObject">The comparison object.</param>
		/// <returns>Unique comparison object identifier.</returns>
		private static string GetUniqueComparisonObjectIdentifier(IComparisonObject comparisonObject)
		{
			// The key joins source type and name with target type and name, without separators.
			// For example, source "Table"+"dbo.A" with no target gives "Tabledbo.A", and an object
			// present on both sides gives the longer concatenation of both.
			StringBuilder sbConnectionName = new StringBuilder();
			if(comparisonObject.Source != null)
			{
				sbConnectionName.Append(((IDbObject)comparisonObject.Source).ObjectType).Append(((IDbObject)comparisonObject.Source).FullName);
			}
			if(comparisonObject.Target != null)
			{
				sbConnectionName.Append(((IDbObject)comparisonObject.Target).ObjectType).Append(((IDbObject)comparisonObject.Target).FullName);
			}
			return sbConnectionName.ToString();
		}

		/// <summary>
		/// Shows or hides the empty view.
		/// </summary>
		protected void ShowEmptyControl(bool show, bool cancelRequested = false)
		{
			if(show)
			{
				// The text depends on state: a refreshable comparison shows a restart link (one
				// wording after a cancel, another otherwise), an unknown provider names the
				// product, and anything else offers to change the comparison. The links are
				// handled in OnLabelHyperlinkClick.
				this.Message = CanRefresh() ? (cancelRequested ? CompareSR.ComparisonDocument_LinkText1 : CompareSR.ComparisonDocument_LinkText3) : (isUnknownProvider ? string.Format(CultureInfo.CurrentCulture, DbErrorsRes.DocumentUnknownProvider, ServiceManager.Shell.ProductInfo.GetString("ProductFullName")) : CompareSR.ComparisonDocument_LinkText2);
			}
			else
			{
				// Hiding only clears the message and hides the grid area. ShowProgressBar or a
				// finished comparison makes the split container visible again.
				this.Message = null;
				this.splitContainer.Visible = show;
				this.pbFilter.Enabled = show;
			}
		}
		/// <summary>
		/// Returns a number of <b>DataRow</b> in the <b>MainView</b>.
		/// </summary>
		/// <param name="handle">Handle index of first <b>DataRow</b>.</param>
		/// <param name="parentLevelCheck"><c>True</c> - if you want check index of parent records, <c>false</c> - if you want check child <b>DataRow</b>.</param>
		/// <returns>Number of <c>DataRow</c> in the <b>MainView</b>.</returns>
		private int GetRowCountInMainView(int handle, bool parentLevelCheck)
		{
			int counter = 0;
			// Group rows are counted recursively. When an expanded group's children are counted,
			// the loop index skips past them, since they also occupy visible positions. The first
			// non-group row ends the scan and returns the level's row count.
			int numberOfRows = parentLevelCheck ? this.MainView.RowCount : MainView.GetChildRowCount(handle);
			for(var counter1 = 0; counter1 < numberOfRows; counter1++)
			{
				int index = parentLevelCheck ? this.MainView.GetVisibleRowHandle(counter1) : MainView.GetChildRowHandle(handle, counter1);
				if(this.MainView.IsGroupRow(index))
				{
					int currentCounter = this.GetRowCountInMainView(index, false);
					if(this.MainView.GetRowExpanded(index))
					{
						counter1 += currentCounter;
					}
					counter += currentCounter;
				}
				else
				{
					return numberOfRows;
				}
			}
			return counter;
		}

		private void ProcessOperationFailure(object sender, AsyncExceptionEventArgs e)
		{
			// Outside Autotest, failures of a document with no window are ignored. With Autotest,
			// they are always traced and handled.
			if(ServiceManager.Features.IsAvailable("Autotest") == false)
			{
				if(this.Document?.Window == null)
				{
					return;
				}
			}
			Devart.Shell.Common.Tracer.WriteException(e.Exception);
			// A subclass can claim the exception through HandleException. Otherwise it goes to the
			// shell handler, and a synchronization failure also gets an explicit message unless
			// the control is disposing.
			if(this.HandleException(this, e.Exception)== false)
			{
				ServiceManager.HandleException(this, e.Exception);
				if(_isDisposingNow == false)
				{
					if(e.AsyncOperation == this.Synchronization)
					{
						ServiceManager.Messages.ShowError(this, CompareSR.ComparisonSyncFailed);
						Tracer.WriteErrorLine(CompareSR.ComparisonSyncFailed);
					}
				}
				if(this.Document != null)
				{
					Devart.Shell.Common.Tracer.WriteInfoLine("{0} (ComparisonControl): Comparison/Synchronization operation failed.", this.Document.Name);
				}
			}
		}
		private void UpdateStatusBar()
		{
			if(this.Comparison == null || this.Comparison.UpdateStatusBar == false)
			{
				return;
			}
			if(this.MainView.FocusedRowHandle >= 0)
			{
				// The status bar line is the visible index, shifted by the parent group handle
				// when there is one, and shown one-based.
				int lineNumber = this.MainView.GetVisibleIndex(this.MainView.FocusedRowHandle);
				int parentIndex = this.MainView.GetParentRowHandle(this.MainView.FocusedRowHandle);
				if(this.MainView.IsValidRowHandle(parentIndex))
				{
					lineNumber += parentIndex;
				}
				int columnIndex = this.MainView.Columns.IndexOf(this.MainView.FocusedColumn);
				ServiceManager.StatusBar.SetLineColumnChar(lineNumber + 1, columnIndex + 1, 0);
			}
			else
			{
				ServiceManager.StatusBar.Clear( );
				ServiceManager.StatusBar.SetText(GlossaryRes.Ready);
			}
		}
		/// <summary>
		/// Prepares and updates the control for displaying comparison or synchronization results.
		/// </summary>
		private void RefreshCompleted(object sender, EventArgs e)
		{
			if(this.IsDisposed)
			{
				return;
			}
			this.ShowProgressBar(false);
			// Providers whose connections vanished are dropped only when the
			// _checkProviderConnections flag was set, and the flag is then cleared.
			this.ResetProvidersWithoutConnections( );
			ComparisonOperation currentOperation = sender as ComparisonOperation;
			if(currentOperation != null)
			{
				if(currentOperation.OperationType == ComparisonOperationType.Describe || currentOperation.OperationType == ComparisonOperationType.Compare)
				{
					this.OnComparisonDone(currentOperation);
					// A cancelled run, a missing result or zero successful objects leave the empty
					// view instead of the grid. The synchronization branch below is then skipped.
					if(currentOperation.CancelRequested || this.Comparison.Result == null || this.Comparison.Result.SuccessfulObjectsCount == 0)
					{
						this.ShowEmptyControl(true, currentOperation.CancelRequested);
						return;
					}
				}
			}
			if(sender == Synchronization)
			{
				this.OnSynchronizationDone(sender as DatabaseSynchronization<TComparisonObject>);
			}
		}
		/// <summary>
		/// Shows the context menu for the selected comparison objects.
		/// </summary>
		/// <param name="location">Screen location of the menu.</param>
		private void ShowPopupMenu(Point location)
		{
			this.FocusMainGrid();
			int[] selectedRows = this.MainView.GetSelectedRows();
			List<IComparisonObject> comparisonObjects = new List<IComparisonObject>();
			foreach(int row in selectedRows)
			{
				DataRow dataRow = this.MainView.GetDataRow(row);
				// Only rows whose own handle is valid are collected, and only while the focused
				// row is a data row. With a group row focused, the menu receives an empty list.
				if(dataRow != null && this.MainView.IsDataRow(this.MainView.FocusedRowHandle))
				{
					comparisonObjects.Add((IComparisonObject)dataRow["Object"]);
				}
			}
			((IPopupService)ServiceManager.CommandBars).ShowPopup(location, comparisonObjects, (ICommandTarget)this._stubProvider);
		}
		/// <summary>
		/// Sets the include-in-script state for a row and for all child rows of a group row.
		/// </summary>
		private void ApplyIncludeInScriptToRow(bool include, int rowHandle)
		{
			if(this.MainView.IsDataRow(rowHandle))
			{
				DataRow dataRow = this.MainView.GetDataRow(rowHandle);
				// SetIncludeInScript changes the row, and AcceptChanges then commits the row
				// state, so toggling inclusion does not leave the DataRow marked as modified.
				this.SetIncludeInScript(rowHandle, include, false);
				dataRow.AcceptChanges();
				return;
			}
			// Group rows recurse into their children, so nested groups are applied down to every
			// data row.
			if(this.MainView.IsGroupRow(rowHandle))
			{
				int childCount = this.MainView.GetChildRowCount(rowHandle);
				for(int i = 0; i < childCount; i++)
				{
					this.ApplyIncludeInScriptToRow(include, this.MainView.GetChildRowHandle(rowHandle, i));
				}
			}
		}
		/// <summary>
		/// Resets the comparison providers whose data connections are no longer available.
		/// </summary>
		private void ResetProvidersWithoutConnections( )
		{
			if(!this._checkProviderConnections)
			{
				return;
			}
			IDataConnectionService connectionService = ServiceManager.GetService<IDataConnectionService>();
			IDatabaseMetadataProvider provider = this._comparison.SourceProvider as IDatabaseMetadataProvider;
			if(provider != null && provider.ConnectionSupport != null)
			{
				// A database provider is dropped when its connection object is gone or the
				// connection service no longer knows its model. Non-database providers are never
				// touched.
				if(provider.ConnectionSupport.DataConnection == null || connectionService.FindConnection(provider.ConnectionSupport.DataConnectionModel, null) == null)
				{
					this._comparison.SourceProvider = null;
				}
			}
			provider = this._comparison.TargetProvider as IDatabaseMetadataProvider;
			if(provider != null && provider.ConnectionSupport != null)
			{
				if(provider.ConnectionSupport.DataConnection == null || connectionService.FindConnection(provider.ConnectionSupport.DataConnectionModel, null) == null)
				{
					this._comparison.TargetProvider = null;
				}
			}
			this._checkProviderConnections = false;
		}
		/// <summary>
		/// Sets busy cursor.
		/// </summary>
		/// <param name="busy">Show busy.</param>
		private void ShowBusy(bool busy)
		{
			this.Cursor = busy ? Cursors.WaitCursor : Cursors.Default;
		}

		#endregion

		#region Private interface

		private void InitializeComponent()
		{
			this.grid = new CustomGridControl( );
			this._toolTipController = new DToolTipController(this.Components);
			this.pbFilter = new System.Windows.Forms.PictureBox();
			this.splitContainer = new DevExpress.XtraEditors.SplitContainerControl();
			this._gridContentChangedTimer = new System.Windows.Forms.Timer(this.Components);
			this._emptyViewLabelControl = new DLabelControl( );
			this.pnDetails = new ComparisonControl<TComparisonObject>.DetailPanel(this);
			this.PanelTop = new ComparisonControlTopPanel<TComparisonObject>( );
			((System.ComponentModel.ISupportInitialize)(this.grid)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pbFilter)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.splitContainer)).BeginInit();
			this.splitContainer.SuspendLayout();
			this.SuspendLayout();
			// 
			// grid
			// 
			this.grid.CurrentPageOffset = 0;
			this.grid.Dock = System.Windows.Forms.DockStyle.Fill;
			this.grid.EditImmediatelly = false;
			this.grid.Location = new System.Drawing.Point(0, 0);
			this.grid.Name = "grid";
			this.grid.PopupMenu = null;
			this.grid.Size = new System.Drawing.Size(1000, 478);
			this.grid.TabIndex = 0;
			this.grid.ToolTipController = this._toolTipController;
			this.grid.UseDisabledStatePainter = false;
			this.grid.KeyUp += new System.Windows.Forms.KeyEventHandler(this.CompareGridKeyUp);
			this.grid.MouseUp += new System.Windows.Forms.MouseEventHandler(this.CompareGridMouseUp);
			// 
			// toolTipController
			// 
			this._toolTipController.AutoPopDelay = 4000;
			this._toolTipController.GetActiveObjectInfo += new DevExpress.Utils.ToolTipControllerGetActiveObjectInfoEventHandler(this.OnToolTipControllerGetActiveObjectInfo);
			// 
			// pbFilter
			// 
			this.pbFilter.BackColor = System.Drawing.Color.Transparent;
			this.pbFilter.Enabled = false;
			this.pbFilter.Location = new System.Drawing.Point(10, 3);
			this.pbFilter.Name = "pbFilter";
			this.pbFilter.Size = new System.Drawing.Size(100, 50);
			this.pbFilter.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.pbFilter.TabIndex = 0;
			this.pbFilter.TabStop = false;
			this.pbFilter.EnabledChanged += new System.EventHandler(this.pbFilter_EnabledChanged);
			// 
			// splitContainer
			// 
			this.splitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
			this.splitContainer.Horizontal = false;
			this.splitContainer.Location = new System.Drawing.Point(0, 72);
			this.splitContainer.Name = "splitContainer";
			this.splitContainer.Padding = new System.Windows.Forms.Padding(8, 0, 8, 8);
			this.splitContainer.Panel1.Controls.Add(this.grid);
			this.splitContainer.Panel2.Controls.Add(this.pnDetails);
			this.splitContainer.Panel1.MinSize = 60;
			this.splitContainer.Panel2.MinSize = 85;
			this.splitContainer.Size = new System.Drawing.Size(1000, 728);
			this.splitContainer.SplitterPosition = 478;
			this.splitContainer.TabIndex = 1;
			// 
			// updateTimer
			// 
			this._gridContentChangedTimer.Interval = 50;
			this._gridContentChangedTimer.Tick += new System.EventHandler(this.UpdateTimer_Tick);
			// 
			// refreshLabel
			// 
			this._emptyViewLabelControl.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Horizontal;
			this._emptyViewLabelControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this._emptyViewLabelControl.Name = "refreshLabel";
			this._emptyViewLabelControl.TabIndex = 2;
			this._emptyViewLabelControl.Visible = false;
			this._emptyViewLabelControl.AllowHtmlString = true;
			this._emptyViewLabelControl.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
			this._emptyViewLabelControl.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
			this._emptyViewLabelControl.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
			this._emptyViewLabelControl.HyperlinkClick += new DevExpress.Utils.HyperlinkClickEventHandler(this.OnLabelHyperlinkClick);
			// 
			// pnTop
			// 
			this.PanelTop.Name = "pnTop";
			this.PanelTop.Dock = System.Windows.Forms.DockStyle.Top;
			this.PanelTop.Margin = new System.Windows.Forms.Padding(0);
			this.PanelTop.Size = new System.Drawing.Size(1000, 67);
			this.PanelTop.TabIndex = 3;
			this.PanelTop.Visible = false;
			this.PanelTop.ArrowButtonClick += new System.EventHandler(this.OnArrowButtonClick);
			// 
			// pnDetails
			// 
			this.pnDetails.Name = "pnDetails";
			this.pnDetails.Dock = System.Windows.Forms.DockStyle.Fill;
			// 
			// ComparisonControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.splitContainer);
			this.Controls.Add(this._emptyViewLabelControl);
			this.Controls.Add(this.PanelTop);
			this.Name = "ComparisonControl";
			this.Size = new System.Drawing.Size(1000, 800);
			this.VisibleChanged += new System.EventHandler(this.ComparisonControl_VisibleChanged);
			((System.ComponentModel.ISupportInitialize)(this.grid)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pbFilter)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.splitContainer)).EndInit();
			this.splitContainer.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Applies the filter.
		/// </summary>
		protected virtual void ApplyFilter( )
		{
			// The filter icon is enabled exactly when the view has an active filter string, and
			// its EnabledChanged handler swaps the image.
			this.pbFilter.Enabled = !string.IsNullOrEmpty(MainView.ActiveFilterString);
		}
		/// <summary>
		/// Handles filter category click.
		/// </summary>
		/// <param name="command">Filter command</param>
		protected virtual void OnFilterCategoryClick(ICommand command)
		{
			this.ApplyFilter( );
			this.Document?.SetModified(true);
		}
		/// <summary>
		/// Updates synchronize state.
		/// </summary>
		/// <param name="command">Synchronize command</param>
		protected virtual void SynchronizeUpdate(ICommand command)
		{
			command.Enabled = this.PanelTop.ChangeDirectionEnabled = AllowSynchronize();
		}
		/// <summary>
		/// Marks the document as modified when the include-in-script state of a row changes.
		/// </summary>
		/// <param name="rowHandle">RowHandle for data row.</param>
		/// <param name="include">Whether the row is included in the script.</param>
		/// <param name="force">Whether the state is set without checking the row.</param>
		protected virtual void SetIncludeInScript(int rowHandle, bool include, bool force)
		{
			ComparisonDocument<TComparisonObject> document = this.Document;
			if(document != null && !document.Modified)
			{
				document.SetModified(true);
			}
		}

		/// <summary>
		/// Handles the main grid focused row changed event.
		/// </summary>
		/// <param name="e">The event arguments.</param>
		protected virtual void OnMainViewFocusedRowChanged(FocusedRowChangedEventArgs e)
		{
			// Both branches restart the timer with UpdateTimerInterval. When no mouse button is
			// down and the focused column is editable, the timer is used. While a button is held,
			// the details update happens right away.
			if(this.MainView.FocusedColumn.OptionsColumn.AllowEdit)
			{
				RestartUpdateTimer( );
			}
			else
			{
				RestartUpdateTimer(UpdateTimerInterval);
			}
			this.UpdateStatusBar( );
		}
		/// <summary>
		/// Registers command handlers.
		/// </summary>
		protected virtual void RegisterCommandHandlers( )
		{
			this.RegisterCommandHandlers("Refresh", "DocumentCompare", RefreshInvoke, RefreshUpdate);
			this.RegisterCommandHandlers("ChangeComparison", "DocumentCompare", ChangeComparisonInvoke, ChangeComparisonUpdate);
			this.RegisterCommandHandlers("ExcludeSelected", "DocumentCompare", ExcludeSelectedInvoke, ExcludeSelectedUpdate);
			this.RegisterCommandHandlers("IncludeSelected", "DocumentCompare", IncludeSelectedInvoke, IncludeSelectedUpdate);
			this.RegisterCommandHandlers("Synchronize", "DocumentCompare", SynchronizeInvoke, SynchronizeCommandUpdate);
			this.RegisterCommandHandlers("StopComparison", "DocumentCompare", StopComparisonInvoke, StopComparisonUpdate);
			this.RegisterCommandHandlers("DetailsSeparateLayout", "DocumentCompare", ToggleDetailsLayoutInvoke, ToggleDetailsLayoutUpdate);
			this.RegisterCommandHandlers("ShowHideDetailsPanel", "DocumentCompare", ShowHideDetailsInvoke, ShowHideDetailsUpdate);
			this.RegisterCommandHandlers("GenerateComparisonReport", "DocumentCompare", this.GenerateComparisonReportInvoke, this.GenerateComparisonReportUpdate);
			// The source and target object editor commands are registered only when the
			// DbObjectEditors feature exists, and they carry update handlers only.
			if(ServiceManager.Features.IsAvailable("DbObjectEditors"))
			{
				this.RegisterCommandHandlers("ComparisonSourceObject", "DocumentCompare", null, ComparisonObjectEditorUpdate);
				this.RegisterCommandHandlers("ComparisonTargetObject", "DocumentCompare", null, ComparisonObjectEditorUpdate);
			}
		}
		/// <summary>
		/// Restarts update timer with the specified interval.
		/// </summary>
		/// <param name="interval">The interval.</param>
		protected void RestartUpdateTimer(int interval)
		{
			// Stop before Start resets the countdown, so fast focus changes collapse into one
			// details update after the last change.
			this._gridContentChangedTimer.Interval = interval;
			this._gridContentChangedTimer.Stop( );
			this._gridContentChangedTimer.Start( );
		}
		/// <summary>
		/// Restarts update timer with the default interval.
		/// </summary>
		protected void RestartUpdateTimer( )
		{
			// While a mouse button is held, for example during a drag selection, details update at
			// once instead of being delayed.
			if(Control.MouseButtons == MouseButtons.None)
			{
				RestartUpdateTimer(UpdateTimerInterval);
			}
			else
			{
				UpdateTimer_Tick(this, EventArgs.Empty);
			}
		}
		#region Update handlers
		/// <summary>
		/// Checks whether refresh is available.
		/// </summary>
		/// <returns></returns>
		protected virtual bool CanRefresh( )
		{
			// Refresh needs both providers set and valid, no comparison running, and no
			// synchronization still in its start thread.
			return ((this._comparison != null &&
				   this._comparison.SourceProvider != null &&
				   this._comparison.TargetProvider != null) &&
				   (!this._comparison.IsRunning &&
				    this._comparison.ValidateMetadataProviders().Severity.IsOK() &&
				    (this.Synchronization == null || (this.Synchronization != null && !this.Synchronization.IsInStartThread))));
		}
		/// <summary>
		/// Determines whether can start comparing operation.
		/// </summary>
		/// <returns><c>true</c> if this instance can compare; otherwise, <c>false</c>.</returns>
		protected virtual bool CanCompare( )
		{
			return true;
		}
		/// <summary>
		/// Determines whether synchronization is allowed.
		/// </summary>
		/// <returns><c>true</c> if this instance can synchronize; otherwise, <c>false</c>.</returns>
		protected virtual bool AllowSynchronize( )
		{
			// It needs a result (none before the first compare) with at least one successful
			// object, and a bound grid.
			return CanRefresh() && this.Comparison.Result != null && this.Comparison.Result.SuccessfulObjectsCount > 0 && this.grid.DataSource != null;
		}
		/// <summary>
		/// Determines whether this instance can synchronize.
		/// </summary>
		/// <returns><c>true</c> if this instance can synchronize; otherwise, <c>false</c>.</returns>
		protected virtual bool CanSynchronize( )
		{
			return true;
		}

		#endregion
		/// <summary>
		/// Processes the exceptions.
		/// </summary>
		protected virtual bool HandleException(object sender, Exception ex)
		{
			return false;
		}

		/// <summary>
		/// Synchronizes this instance.
		/// </summary>
		protected virtual void DoSynchronize(bool runInMainThread)
		{
			if(this.Document != null)
			{
				Devart.Shell.Common.Tracer.WriteInfoLine("{0} (ComparisonControl): Synchronize.", this.Document.Name);
			}
			var syncType = (SynchronizeType)Synchronization.Options.GetValue("SynchronizeType");

			// Handlers are attached on every run and removed in OnDone when the synchronization
			// finishes, so they are not added twice across runs. OperationProgress is hooked only
			// when detailed progress is supported, and OnDone unhooks it under the same condition.
			this._synchronization.Done += OnDone;
			this._synchronization.Failed += OnOperationFailed;
			this._synchronization.Progress += OnProgress;
			this._synchronization.Output += OnOutput;
			if(this._synchronization.SupportsDetailedProgress)
			{
				this._synchronization.OperationProgress += OnOperationProgress;
			}
			this._synchronization.Error += OnComparisonOrSynchronizationError;
			// The ignore-all choice from the error dialog is reset for each operation.
			this._ignoreAllErrors = false;
			progressViewPresenter = this.CreateProgressViewPresenter(syncType);
			this.ShowProgressBar(true);
			// Invoke runs the synchronization synchronously on the caller's thread, while Start
			// runs it in the background.
			if(runInMainThread)
			{
				this.Synchronization.Invoke( );
			}
			else
			{
				this.Synchronization.Start(false);
			}
		}

		/// <summary>
		/// Refreshes current comparison.
		/// </summary>
		protected new virtual void Refresh( )
		{
			if(this.Document != null)
			{
				Devart.Shell.Common.Tracer.WriteInfoLine("{0} (ComparisonControl): Refresh.", this.Document.Name);
			}
			// Invalid properties send the user to the wizard instead of refreshing. The current
			// selection is saved before the grid is cleared, so DisplayComparisonResult can
			// restore it.
			if(this.Comparison.CheckProperties())
			{
				this.SaveSelectionStatesOfComparisonObjects( );
				ComparisonStart(true);
			}
			else
			{
				ChangeComparison();
			}
		}
		/// <summary>
		/// Updates the grouping.
		/// </summary>
		protected virtual void UpdateGrouping( )
		{
			MainView.ExpandAllGroups( );
		}
		/// <summary>
		/// Saves the selection states of comparison objects.
		/// </summary>
		protected virtual void SaveSelectionStatesOfComparisonObjects( )
		{
			if(this.SaveSelection)
			{
				if(this._selectedComparisonObjects == null)
				{
					this._selectedComparisonObjects = new List<string>();
				}
				else
				{
					this._selectedComparisonObjects.Clear();
				}
				foreach(int row in this.MainView.GetSelectedRows())
				{
					if(this.MainView.IsDataRow(row))
					{
						IComparisonObject comparisonObject = this.MainView.GetDataRow(row)["Object"] as IComparisonObject;
						if(comparisonObject != null)
						{
							this._selectedComparisonObjects.Add(GetUniqueComparisonObjectIdentifier(comparisonObject));
						}
					}
				}
			}
		}
		/// <summary>
		/// Called when the synchronization is done.
		/// </summary>
		/// <param name="syncOperation">The synchronize operation.</param>
		protected virtual void OnSynchronizationDone(DatabaseSynchronization<TComparisonObject> syncOperation)
		{
			SynchronizeType syncType = (SynchronizeType)Synchronization.Options.GetValue("SynchronizeType");
			try
			{
				// Follow-up actions run only for a completed, uncancelled synchronization.
				// Database synchronization may start a new comparison, and scripts-folder targets
				// may open the folder.
				if(this.Synchronization.CancelRequested == false && syncOperation.HasCompleted)
				{
					switch(syncType)
					{
						case SynchronizeType.Database:
							if(this.NeedRefreshAfterSynchronization)
							{
								// As Refresh does, so what the user left out stays out.
								this.SaveSelectionStatesOfComparisonObjects( );
								ComparisonStart(true);
							}
							IMetadataProvider metadataProvider =
								syncOperation.SourceToTargetDirection ? syncOperation.TargetProvider : syncOperation.SourceProvider;
							if(metadataProvider.Type == StorageTypes.ScriptsFolder && this.Synchronization.Options.GetValue<bool>("OpenScriptsFolder"))
							{
								Process.Start(((IScriptFolderMetadataProvider)metadataProvider).FolderPath);
							}
							break;
						case SynchronizeType.File:
							if(this.Synchronization.Options.GetValue<bool>("OpenScriptInEditor"))
							{
								OpenEditor(syncType);
							}
							break;
						case SynchronizeType.Editor:
							// Editor synchronization always opens the script, while file
							// synchronization does so only when OpenScriptInEditor is set.
							OpenEditor(syncType);
							break;
					}
				}
			}
			catch(MessageException exception)
			{
				// The message is reported here and then turned into a cancellation, so callers see
				// an abort and not a second error.
				ServiceManager.HandleException(this, exception);
				throw new OperationCanceledException( );
			}
		}
		/// <summary>
		/// Occurs when the comparison is done.
		/// </summary>
		/// <param name="comparisonOperation">The comparison operation.</param>
		protected virtual void OnComparisonDone(ComparisonOperation comparisonOperation)
		{
			// The report is finished before the cancel check, so even a cancelled run closes its
			// builder.
			this._comparison.ReportBuilder?.FinishBuild();
			this.ShowBusy(false);
			if(comparisonOperation.HasCompleted == false || comparisonOperation.CancelRequested)
			{
				return;
			}
			// Grid events are unhooked while the grid is refilled, so rebuilding rows does not
			// fire selection, focus and details handlers for every row. They are rehooked before
			// the explicit selection-changed call below.
			this.UnsubscribeFromGridViewEvents( );
			if(this.Document != null)
			{
				Devart.Shell.Common.Tracer.WriteInfoLine("{0} (ComparisonControl): Fill results grid.", this.Document.Name);
			}
			this.FillResultsGrid();
			this.UpdateGrouping();
			this.ApplyFilter();
			this.MainView.ClearSelection();
			//set focus to main grid view
			this.FocusMainGrid();
			this.DisplayComparisonResult();
			this.SubscribeToGridViewEvents( );
			// Called directly once, so the document's selected objects match the restored
			// selection without waiting for a user event.
			this.MainView_SelectionChanged(this, new SelectionChangedEventArgs());
			this.OnResize(EventArgs.Empty);
			this.MainView.BestFitColumns();
			// The 50 ms restart populates the details pane for the restored focus after the grid
			// has settled.
			this.RestartUpdateTimer(50);
		}
		/// <summary>
		/// Handle for main grid selection change event.
		/// </summary>
		/// <param name="e">The event argument.</param>
		protected virtual void OnMainViewSelectionChanged(SelectionChangedEventArgs e)
		{
		}

		private void UnsubscribeFromGridViewEvents()
		{
			this.MainView.RowCountChanged -= MainView_RowCountChanged;
			this.MainView.FocusedColumnChanged -= MainView_FocusedColumnChanged;
			this.MainView.SelectionChanged -= MainView_SelectionChanged;
			this.MainView.FocusedRowChanged -= MainView_FocusedRowChanged;
			this.MainView.FocusedColumnChanged -= MainView_FocusedColumnChanged;
			this.MainView.InvalidRowException -= MainView_InvalidRowException;
		}

		private void SubscribeToGridViewEvents()
		{
			this.MainView.RowCountChanged += MainView_RowCountChanged;
			this.MainView.FocusedColumnChanged += MainView_FocusedColumnChanged;
			this.MainView.SelectionChanged += MainView_SelectionChanged;
			this.MainView.FocusedRowChanged += MainView_FocusedRowChanged;
			this.MainView.FocusedColumnChanged += MainView_FocusedColumnChanged;
			this.MainView.InvalidRowException += MainView_InvalidRowException;
		}

		/// <summary>
		/// Handles the main grid focused column changed event.
		/// </summary>
		protected virtual void OnMainViewFocusedColumnChanged(object sender, FocusedColumnChangedEventArgs e)
		{
			this.UpdateStatusBar();
		}

		/// <summary>
		/// Called after the generated script is opened in an editor.
		/// </summary>
		/// <param name="document">The opened document.</param>
		protected virtual void OnAfterOpeningEditor(IDocument document)
		{
			if(document == null)
			{
				return;
			}
			this.OutputMessageInternal(null, OutputMessageType.Message, CompareSR.GeneratedScriptOpenedIn + " " + document.Name, false);
		}

		/// <summary>
		/// Sorts the object type groups in the order of the supported object types.
		/// </summary>
		protected virtual void OnCustomColumnSort(CustomColumnSortEventArgs e)
		{
			if(e.Column.FieldName == "ObjectType" && e.Column.GroupIndex > -1)
			{
				IList<string> objectTypes = this._objectTypes;
				// Groups are ordered by position in the supported object types. A type missing
				// from that list has index -1 and sorts first.
				e.Result = objectTypes.IndexOf((string)e.Value1).CompareTo(objectTypes.IndexOf((string)e.Value2));
				e.Handled = true;
			}
		}

		/// <summary>
		/// Navigates to the specified error.
		/// </summary>
		internal void NavigateToError(IError error)
		{
			if(this.Document != null && error != null)
			{
				Tracer.WriteInfoLine("{0} (ComparisonControl): Navigating to error.", this.Document.Name);
			}
			// Like CanNavigateToError, the type is checked with 'as', so other errors fall
			// through to file navigation.
			IComparisonObject comparisonObject = (error as ComparisonError)?.ComparisonObject;
			if(comparisonObject != null)
			{
				for(int i = 0; i < this.gridContent.Rows.Count; i++)
				{
					if(this.gridContent.Rows[i]["Object"] == comparisonObject)
					{
						int rowHandle = this.MainView.GetRowHandle(i);
						// An object filtered out of the view has no valid handle, so navigation
						// stops silently.
						if(!this.MainView.IsValidRowHandle(rowHandle))
						{
							return;
						}
						this.MainView.ClearSelection();
						this.MainView.MakeRowVisible(rowHandle, true);
						this.MainView.SelectRow(rowHandle);
						this.MainView.FocusedRowHandle = rowHandle;
						this.UpdateDetails();
						return;
					}
				}
				return;
			}
			if(!error.Span.IsEmpty)
			{
				IDocumentWindow window = ServiceManager.UIShell.OpenEditor(error.Moniker, Guid.Empty, new DocumentData { View = "Code" }, true);
				// Opening that resolves to a comparison document, or fails to open, counts as a
				// navigation failure.
				if(window == null || window.Document is IComparisonDocument)
				{
					throw new MessageException(SR.ErrorNavigationFailedExists);
				}
				window.Show();
				IErrorProvider errorProvider = window.Document as IErrorProvider;
				if(errorProvider != null && this.CanNavigateToError(error))
				{
					errorProvider.NavigateToError(error);
				}
			}
		}

		/// <summary>
		/// Checks whether the specified error can be navigated to.
		/// </summary>
		internal bool CanNavigateToError(IError error)
		{
			IComparisonObject comparisonObject = (error as ComparisonError)?.ComparisonObject;
			if(comparisonObject != null)
			{
				if(!this._isDisposingNow)
				{
					for(int i = 0; i < this.gridContent.Rows.Count; i++)
					{
						if(this.gridContent.Rows[i]["Object"] == comparisonObject)
						{
							return this.MainView.IsValidRowHandle(this.MainView.GetRowHandle(i));
						}
					}
				}
			}
			else
			{
				// Errors not tied to a comparison object can be navigated only when their file
				// exists on disk.
				return File.Exists(error.Location);
			}
			return false;
		}

		/// <summary>
		/// Starts the comparison.
		/// </summary>
		/// <param name="needDescribe">Whether the objects are described before comparing.</param>
		/// <returns><c>true</c> if the comparison was started.</returns>
		internal virtual bool ComparisonStart(bool needDescribe)
		{
			if(this.Document != null)
			{
				Tracer.WriteInfoLine("{0} (ComparisonControl): Starting comparison...", this.Document.Name);
			}
			// Starting while running is a programming error and throws. Commands are expected to
			// be disabled through CanRefresh.
			if(this._comparison.IsRunning)
			{
				if(this.Document != null)
				{
					Tracer.WriteErrorLine("{0} (ComparisonControl):Comparison is already running", this.Document.Name);
				}
				throw new InvalidOperationException();
			}
			this._detailsRowIndex = -1;
			if(this.Comparison.StatusBarProvider == null)
			{
				this.Comparison.StatusBarProvider = new ComparisonStatusBarProvider();
			}
			this.PanelTop.Comparison = this.Comparison;
			// BeginUpdate and EndUpdate wrap the clear and ungroup, so the grid redraws once, and
			// EndUpdate runs even if clearing throws.
			this.MainView.BeginUpdate();
			try
			{
				this.gridContent.Clear();
				this.MainView.ClearGrouping();
			}
			finally
			{
				this.MainView.EndUpdate();
			}
			// The document's entries are removed from the error list only when the mapper will
			// reset mappings.
			if(this.Comparison.Mapper.ResetMapType != ResetMapType.None)
			{
				ServiceManager.ErrorList.RemoveErrors(this.Document.Moniker);
			}
			if(this.CanCompare())
			{
				((IDisposable)this.Comparison.ReportBuilder)?.Dispose();
				this.Comparison.ReportBuilder = new ReportBuilder();
				// Describe re-reads object metadata before comparing, while Compare reuses what is
				// already described.
				ComparisonOperationType operationType = needDescribe ? ComparisonOperationType.Describe : ComparisonOperationType.Compare;
				this.progressViewPresenter = this.CreateProgressViewPresenter(operationType);
				this.ShowProgressBar(true);
				this._ignoreAllErrors = false;
				this.ConnectionChanged = false;
				this._comparison.Moniker = this.Document.Moniker;
				this._comparison.Start(operationType, false);
				return true;
			}
			if(this.Document != null)
			{
				Tracer.WriteInfoLine("{0} (ComparisonControl): Comparison was not started.", this.Document.Name);
			}
			return false;
		}

		/// <inheritdoc />
		public virtual int ItemCount
		{
			get { return this.SearchTarget?.ItemCount ?? 0; }
		}

		/// <inheritdoc />
		public virtual ITextSearchProvider NextTarget
		{
			get { return null; }
		}

		/// <inheritdoc />
		public virtual ITextSearchProvider SearchTarget
		{
			get
			{
				ITextSearchProvider provider = this.ActiveControl as ITextSearchProvider;
				// Search goes to whichever child control is active when it supports text search,
				// and otherwise to the grid.
				return provider ?? this.grid;
			}
		}

		/// <summary>
		/// Gets or sets the message displayed instead of the results.
		/// </summary>
		protected string Message
		{
			get
			{
				return this._emptyViewLabelControl.Text;
			}
			set
			{
				this._emptyViewLabelControl.Text = value;
				// An empty or null message hides the label. A visible label is brought in front of
				// the grid.
				this._emptyViewLabelControl.Visible = !string.IsNullOrEmpty(value);
				if(this._emptyViewLabelControl.Visible)
				{
					this._emptyViewLabelControl.BringToFront();
				}
			}
		}

		/// <summary>
		/// Writes a message of a comparison or synchronization operation to the output.
		/// </summary>
		protected void OutputMessageInternal(object sender, OutputMessageType messageType, string message, bool isGroupMessage)
		{
			// Group messages go out as they are, while other messages get the document name as a
			// prefix.
			message = !isGroupMessage && this.Document != null ? string.Format("{0}: {1}", this.Document.Name, message) : message;
			switch(messageType)
			{
				case OutputMessageType.BeginGroup:
					ServiceManager.Output.BeginGroup("General", message, false);
					QueryHelper.OutputTextToSqlLog(messageType, message, false, null);
					break;
				case OutputMessageType.EndGroup:
					// At the end of a file synchronization group, the target file is logged. When
					// no name is set yet, new documents get a generated name in the documents
					// directory, and saved documents reuse their own path with an .sql extension.
					if(!(sender is IStorageComparison) && this._synchronization != null && this._synchronization.Options.GetValue<SynchronizeType>("SynchronizeType") == SynchronizeType.File)
					{
						string fileName = this._synchronization.GetSynchronizationFileName();
						if(string.IsNullOrEmpty(fileName))
						{
							fileName = this.Document.IsNew
								? CompareUtils.GenerateSynchronizationFileName(Path.GetFileNameWithoutExtension(this.Document.Name), RegUtils.GetApplicationDocumentsDirectory(true))
								: Path.ChangeExtension(this.Document.FileName, ".sql");
						}
						string text = this.Document.Name + ": " + CompareSR.SyncToTheFile + " " + fileName;
						ServiceManager.Output.OutputString("General", text, false);
					}
					ServiceManager.Output.EndGroup("General", message, false);
					QueryHelper.OutputTextToSqlLog(messageType, message, false, null);
					break;
				default:
					ServiceManager.Output.OutputString("General", message, false);
					break;
			}
		}

		/// <summary>
		/// Includes the selected rows in the script or excludes them from it.
		/// </summary>
		/// <param name="include">True to include the rows.</param>
		protected void ApplyIncludeInScript(bool include)
		{
			// Change notifications and sorting are suspended for the batch, so each row toggle
			// does not re-sort or notify. One NotifyChanged is sent afterwards.
			this.Document.SetSuspendNotifications(true);
			this.MainView.BeginSort();
			try
			{
				List<int> dataRows = new List<int>();
				List<int> groupRows = new List<int>();
				foreach(int row in this.MainView.GetSelectedRows())
				{
					if(this.MainView.IsDataRow(row))
					{
						dataRows.Add(row);
					}
					else if(this.MainView.IsGroupRow(row))
					{
						groupRows.Add(row);
					}
				}
				// Group rows are applied before individually selected data rows, so an explicitly
				// selected data row gets the last word.
				foreach(int row in groupRows)
				{
					this.ApplyIncludeInScriptToRow(include, row);
				}
				foreach(int row in dataRows)
				{
					this.ApplyIncludeInScriptToRow(include, row);
				}
			}
			finally
			{
				this.MainView.EndSort();
				this.Document.SetSuspendNotifications(false);
			}
			this.Document.NotifyChanged();
		}

		/// <summary>
		/// Handles the filter change.
		/// </summary>
		protected virtual void OnFilterChanged(object sender, EventArgs e)
		{
			this.ApplyFilter();
			// The filter set up for a document being read is no change of the user's.
			if(!this._isLoadingDocumentNow)
			{
				this.Document.SetModified(true);
			}
		}

		/// <summary>
		/// Expands or collapses the details panel.
		/// </summary>
		protected virtual void OnExpandCollapseDetails()
		{
			if(this.DetailsToolbar.Collapsed)
			{
				this.ExpandDetails();
				return;
			}
			this.CollapseDetails();
		}

		private void GetTargetDatabaseInfo(out IDataConnectionSupport connectionSupport, out string schemaName)
		{
			connectionSupport = null;
			schemaName = null;
			// The receiving provider depends on direction. Only a live database provider, or a
			// snapshot whose server matches an open connection by name or server identity
			// (ignoring case), yields a connection. Otherwise both outputs stay null.
			IMetadataProvider provider = this.Comparison.SourceToTargetDirection ? this.Comparison.TargetProvider : this.Comparison.SourceProvider;
			IDatabaseMetadataProvider databaseProvider = provider as IDatabaseMetadataProvider;
			if(databaseProvider != null && databaseProvider.Type == StorageTypes.Database)
			{
				connectionSupport = databaseProvider.ConnectionSupport;
				schemaName = databaseProvider.SchemaName;
				return;
			}
			SnapshotMetadataProvider snapshotProvider = provider as SnapshotMetadataProvider;
			if(snapshotProvider != null)
			{
				IDataConnection connection = ServiceManager.GetService<IDataConnectionService>().GetConnections().FirstOrDefault(c =>
					string.Compare(c.Name, snapshotProvider.SnapshotInfo.ServerName, StringComparison.OrdinalIgnoreCase) == 0 ||
					string.Compare(c.ConnectionSupport.ServerIdentity, snapshotProvider.SnapshotInfo.ServerName, StringComparison.OrdinalIgnoreCase) == 0);
				if(connection != null)
				{
					connectionSupport = connection.ConnectionSupport;
					schemaName = snapshotProvider.SchemaName;
				}
			}
		}

		private void OnApplyFilter(object sender, ApplyFilterEventArgs e)
		{
			this.ApplyFilter();
			// The filter control shows the filtered and total row counts from the data controller.
			e.TotalCount = this.MainView.DataController.ListSourceRowCount;
			e.FilteredCount = this.MainView.DataRowCount;
		}

		private void OnArrowButtonClick(object sender, EventArgs e)
		{
			// The arrow button runs the same path as the Synchronize command, without a command
			// object.
			CommandStatus status = CommandStatus.Handled;
			this.SynchronizeInvoke(null, ref status, null);
		}

		private void OnToolTipControllerGetActiveObjectInfo(object sender, ToolTipControllerGetActiveObjectInfoEventArgs e)
		{
			this.GetToolTipInfo(e);
		}

		private void MainView_CustomColumnSort(object sender, CustomColumnSortEventArgs e)
		{
			this.OnCustomColumnSort(e);
		}

		private void MainView_DoubleClick(object sender, EventArgs e)
		{
			this.OnMainViewDoubleClick();
		}

		private void OnLabelHyperlinkClick(object sender, HyperlinkClickEventArgs e)
		{
			if(e.MouseArgs.Button == MouseButtons.Left)
			{
				// Link targets may arrive quoted, so quotes are trimmed before matching "restart"
				// and "change".
				switch(e.Link.Trim('"'))
				{
					case "restart":
						this.Refresh();
						break;
					case "change":
						this.ChangeComparison();
						break;
				}
			}
		}

		private void ComparisonControl_VisibleChanged(object sender, EventArgs e)
		{
			this.OnResize(null);
		}

		private void MainView_RowCountChanged(object sender, EventArgs e)
		{
			// Row count changes on an empty or unbound grid are ignored. Otherwise details update
			// at once, without the timer delay.
			if(this.MainView.DataSource == null || this.gridContent.Rows.Count == 0)
			{
				return;
			}
			this.UpdateTimer_Tick(this._gridContentChangedTimer, EventArgs.Empty);
		}

		private void MainView_FocusedColumnChanged(object sender, FocusedColumnChangedEventArgs e)
		{
			this.OnMainViewFocusedColumnChanged(sender, e);
		}

		private void UpdateTimer_Tick(object sender, EventArgs e)
		{
			// The timer is one-shot: each tick stops it before the details are updated.
			this._gridContentChangedTimer.Stop();
			this.UpdateDetails();
		}

		private void OnDone(object sender, EventArgs e)
		{
			// Synchronization handlers are removed on completion because DoSynchronize adds them
			// again on every run. Comparison handlers stay, since the Comparison setter owns them.
			if(sender == this._synchronization)
			{
				this._synchronization.Done -= OnDone;
				this._synchronization.Failed -= OnOperationFailed;
				this._synchronization.Progress -= OnProgress;
				this._synchronization.Output -= OnOutput;
				if(this._synchronization.SupportsDetailedProgress)
				{
					this._synchronization.OperationProgress -= OnOperationProgress;
				}
				this._synchronization.Error -= OnComparisonOrSynchronizationError;
			}
			this.RefreshCompleted(sender, e);
		}

		private void OnOperationFailed(object sender, AsyncExceptionEventArgs e)
		{
			this.ProcessOperationFailure(sender, e);
		}

		private void OnComparisonOrSynchronizationError(object sender, ComparisonErrorEventArgs e)
		{
			// The progress view is paused while the error dialog is open. The returned flag
			// remembers "ignore all" for the rest of the operation.
			this.progressViewPresenter.Pause();
			this._ignoreAllErrors = CompareUtils.ProcessError(e, this, this.Document, this._ignoreAllErrors);
			this.progressViewPresenter.Resume();
		}

		private void OnOutput(object sender, OutputMessageEventArgs e)
		{
			this.OutputMessageInternal(sender, e.MessageType, e.Message, e.IsGroupMessage);
		}

		private void OnProgress(object sender, ProgressEventArgs e)
		{
			this.progressViewPresenter.Progress(e);
		}

		private void OnOperationProgress(object sender, ComparisonProgressEventArgs e)
		{
			this.ReportOperationProgress(sender, e);
		}

		private void ChangeComparisonUpdate(ICommand command, ref CommandStatus status, object instance)
		{
			if(this.isUnknownProvider)
			{
				command.Enabled = false;
				return;
			}
			// With no comparison, changing it is always allowed, since that is how a comparison
			// gets created.
			if(this._comparison == null)
			{
				command.Enabled = true;
				return;
			}
			command.Enabled = !this._comparison.IsRunning && !this._isLoadingDocumentNow;
			if(command.Enabled && this._synchronization != null)
			{
				command.Enabled = !this._synchronization.IsInStartThread;
			}
		}

		private void ChangeComparisonInvoke(ICommand command, ref CommandStatus status, object instance)
		{
			this.ChangeComparison();
		}

		private void RefreshInvoke(ICommand command, ref CommandStatus status, object instance)
		{
			this.Refresh();
		}

		private void SynchronizeInvoke(ICommand command, ref CommandStatus status, object instance)
		{
			if(this._comparison.IsRunning)
			{
				throw new InvalidOperationException();
			}
			if(this.CanSynchronize())
			{
				this.DoSynchronize(false);
			}
		}

		private void StopComparisonInvoke(ICommand command, ref CommandStatus status, object instance)
		{
			this.progressViewPresenter.Cancel();
		}

		private void ExcludeSelectedInvoke(ICommand command, ref CommandStatus status, object instance)
		{
			this.ApplyIncludeInScript(false);
		}

		private void IncludeSelectedInvoke(ICommand command, ref CommandStatus status, object instance)
		{
			this.ApplyIncludeInScript(true);
		}

		/// <summary>
		/// Checks whether the selected rows contain rows whose include-in-script state equals the specified one.
		/// </summary>
		private bool CanChangeIncludeInScript(bool included)
		{
			// Only the last data row decides the result, except that any row that cannot be
			// included disables the command at once. In groups, the first matching child ends the
			// child scan.
			bool result = false;
			foreach(int row in this.MainView.GetSelectedRows())
			{
				if(this.MainView.IsDataRow(row))
				{
					DataRow dataRow = this.MainView.GetDataRow(row);
					if(!this.IsRowCanBeIncludedInScript(dataRow))
					{
						result = false;
						break;
					}
					result = this.IsRowIncludedInScript(dataRow) == included;
				}
				else if(this.MainView.IsGroupRow(row))
				{
					int childCount = this.MainView.GetChildRowCount(row);
					for(int i = 0; i < childCount; i++)
					{
						DataRow childRow = this.MainView.GetDataRow(this.MainView.GetChildRowHandle(row, i));
						if(!this.IsRowCanBeIncludedInScript(childRow))
						{
							result = false;
						}
						else
						{
							result |= this.IsRowIncludedInScript(childRow) == included;
							if(result)
							{
								break;
							}
						}
					}
				}
			}
			return result;
		}

		private void IncludeSelectedUpdate(ICommand command, ref CommandStatus status, object instance)
		{
			// Include is enabled when some selected row is currently excluded, and Exclude when
			// some is included.
			command.Enabled = this.CanChangeIncludeInScript(false);
		}

		private void ExcludeSelectedUpdate(ICommand command, ref CommandStatus status, object instance)
		{
			command.Enabled = this.CanChangeIncludeInScript(true);
		}

		private void RefreshUpdate(ICommand command, ref CommandStatus status, object instance)
		{
			command.Enabled = this.CanRefresh();
		}

		private void StopComparisonUpdate(ICommand command, ref CommandStatus status, object instance)
		{
			// Stop is offered only while an operation is running and not already cancelling.
			command.Enabled = (this._comparison != null && this._comparison.IsRunning && !this._comparison.IsCancelRequested) ||
				(this._synchronization != null && this._synchronization.IsInStartThread && !this._synchronization.CancelRequested);
		}

		private void SynchronizeCommandUpdate(ICommand command, ref CommandStatus status, object instance)
		{
			this.SynchronizeUpdate(command);
		}

		private void ToggleDetailsLayoutUpdate(ICommand command, ref CommandStatus status, object instance)
		{
			bool available;
			if(this._separateLayoutEditor != null)
			{
				SplitContainerControl container = this.splitContainer;
				// While the details are in a separate window, the toggle is available only when
				// the panel is back in the split container.
				available = container != null && container.Panel2.Controls.Contains(this.PanelDetails);
			}
			else
			{
				available = true;
			}
			command.Visible = available;
			command.Enabled = available;
		}

		private void ToggleDetailsLayoutInvoke(ICommand command, ref CommandStatus status, object instance)
		{
			this.OnDetailsLayoutClick();
		}

		private void OnSeparateLayoutEditorClosed(object sender, EventArgs e)
		{
			// The details panel is moved back into the split container and both panels are shown
			// again.
			this.PanelDetails.Parent = this.splitContainer.Panel2;
			this.splitContainer.PanelVisibility = SplitPanelVisibility.Both;
			this.DetailsToolbar.UpdateLayoutButton(true);
			this._separateLayoutEditor = null;
		}

		private void CompareGridMouseUp(object sender, MouseEventArgs e)
		{
			if(e.Button == MouseButtons.Left || e.Button == MouseButtons.Right)
			{
				// A mouse release flushes a pending details update right away instead of waiting
				// for the timer.
				if(this._gridContentChangedTimer.Enabled)
				{
					this.UpdateTimer_Tick(this._gridContentChangedTimer, EventArgs.Empty);
				}
				if(e.Button == MouseButtons.Right && this.grid.CanShowMenu)
				{
					this.ShowPopupMenu(System.Windows.Forms.Cursor.Position);
				}
			}
		}

		private void CompareGridKeyUp(object sender, KeyEventArgs e)
		{
			if(e.KeyCode == Keys.Apps)
			{
				int offset = 0;
				if(this.MainView.FocusedColumn != null)
				{
					// The menu for the Apps key is placed at the left edge of the focused column,
					// at the sum of the widths of the visible columns before it.
					for(int i = 0; i < this.MainView.FocusedColumn.VisibleIndex; i++)
					{
						offset += this.MainView.GetVisibleColumn(i).VisibleWidth;
					}
				}
				this.ShowPopupMenu(this.grid.PointToScreen(new Point(offset, 0)));
			}
		}

		private void MainView_FocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
		{
			this.OnMainViewFocusedRowChanged(e);
		}

		private void MainView_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			int focusedIndex = this.MainView.GetDataSourceRowIndex(this.MainView.FocusedRowHandle);
			// Selected objects are rebuilt from scratch. With no focused data row, the list stays
			// empty.
			this.Document.SelectedObjects?.Clear();
			if(focusedIndex >= 0)
			{
				int[] selectedRows = this.MainView.GetSelectedRows();
				if(this.Document.SelectedObjects == null)
				{
					this.Document.SelectedObjects = new List<IComparisonObject>();
				}
				for(int i = 0; i < selectedRows.Length; i++)
				{
					if(!this.MainView.IsGroupRow(selectedRows[i]))
					{
						this.Document.SelectedObjects.Add((TComparisonObject)this.gridContent.Rows[this.MainView.GetDataSourceRowIndex(selectedRows[i])]["Object"]);
					}
				}
			}
			this.OnMainViewSelectionChanged(e);
		}

		private void MainView_InvalidRowException(object sender, InvalidRowExceptionEventArgs e)
		{
			if(e.Exception != null)
			{
				// Invalid row exceptions are routed to the shell handler and ignored by the grid,
				// so no grid dialog appears.
				e.ExceptionMode = DevExpress.XtraEditors.Controls.ExceptionMode.Ignore;
				ServiceManager.HandleException(this, e.Exception);
			}
		}

		private void GenerateComparisonReportUpdate(ICommand command, ref CommandStatus status, object instance)
		{
			command.Visible = true;
			command.Enabled = this.CanGenerateComparisonReport;
		}

		private void GenerateComparisonReportInvoke(ICommand command, ref CommandStatus status, object instance)
		{
			this.GenerateComparisonReport();
		}

		private void pbFilter_EnabledChanged(object sender, EventArgs e)
		{
			this.pbFilter.Image = this.pbFilter.Enabled ? ServiceManager.Images.GetImage(1700) : UiUtils.DisableImage(ServiceManager.Images.GetImage(1700));
		}

		private void ComparisonObjectEditorUpdate(ICommand command, ref CommandStatus status, object instance)
		{
			bool isSource = command.Name == "ComparisonSourceObject";
			IMetadataProvider provider = isSource ? this.Comparison.SourceProvider : this.Comparison.TargetProvider;
			List<IComparisonObject> comparisonObjects = instance as List<IComparisonObject>;
			if(comparisonObjects != null && comparisonObjects.Count == 1)
			{
				IDbObject dbObject = (IDbObject)(isSource ? comparisonObjects[0].Source : comparisonObjects[0].Target);
				// The editor commands are shown only for one selected object that has no file
				// location, has a popup provider for its type and a connection, and does not come
				// from source control.
				if(dbObject != null && dbObject.Location == null)
				{
					command.Visible = command.Enabled = provider != null &&
						((IPopupService)ServiceManager.CommandBars).GetPopupProvider(dbObject.GetType()) != null &&
						((IConnectionProvider)dbObject).ConnectionSupport != null &&
						provider.Type != StorageTypes.SourceControl;
				}
			}
		}

		private void ExpandCollapseClick(object sender, HandledEventArgs e)
		{
			this.OnExpandCollapseDetails();
			e.Handled = true;
		}

		private void CollapseDetails()
		{
			this.DetailsToolbar.Collapsed = true;
			// The expanded splitter position is remembered before collapsing, so ExpandDetails can
			// restore it.
			this._splitterPosition = this.splitContainer.SplitterPosition;
			// Fixing panel 2 at the toolbar height keeps the collapsed details at that height
			// while the control resizes.
			this.splitContainer.FixedPanel = SplitFixedPanel.Panel2;
			this.splitContainer.SplitterPosition = this.DetailsToolbar.Height;
			this.splitContainer.IsSplitterFixed = true;
		}

		private void ExpandDetails()
		{
			this.DetailsToolbar.Collapsed = false;
			this.splitContainer.IsSplitterFixed = false;
			this.splitContainer.FixedPanel = SplitFixedPanel.Panel1;
			this.splitContainer.SplitterPosition = this._splitterPosition;
		}

		private void ShowHideDetailsUpdate(ICommand command, ref CommandStatus status, object instance)
		{
			command.Visible = command.Enabled = true;
		}

		private void ShowHideDetailsInvoke(ICommand command, ref CommandStatus status, object instance)
		{
			this.OnExpandCollapseDetails();
		}

		#endregion

		#endregion

		/// <summary>
		/// Panel that holds the details controls and can be docked as a separate tool window.
		/// </summary>
		private class DetailPanel : Panel, ICommandTarget, IShortcutContextProvider, IToolWindowControl, IUIContextProvider
		{
			private readonly ICommandTarget _commandTarget;
			private IToolWindow _window;

			/// <summary>
			/// Commands and the shortcut context are forwarded to the owning control, so the
			/// details panel behaves the same when docked as a separate tool window.
			/// </summary>
			public DetailPanel(ICommandTarget commandTarget)
			{
				_commandTarget = commandTarget;
			}

			public IToolWindow Window
			{
				get { return _window; }
				set { _window = value; }
			}

			public Size FloatingSize
			{
				get { return new Size(640, 480); }
			}

			public IEnumerable<string> Contexts
			{
				get { return null; }
			}

			public event EventHandler FloatingSizeChanged
			{
				add { }
				remove { }
			}

			public string ShortcutContext
			{
				// The owner must also implement IShortcutContextProvider, or this cast throws.
				get { return ((IShortcutContextProvider)_commandTarget).ShortcutContext; }
			}

			public CommandStatus InvokeCommand(ICommand command, object instance)
			{
				return _commandTarget.InvokeCommand(command, instance);
			}

			public CommandStatus UpdateCommand(ICommand command, object instance)
			{
				return _commandTarget.UpdateCommand(command, instance);
			}
		}
	}
}
