/*
 * Coordinates one documenter document: it builds the tree and content views, loads a model from
 * the document's connections, loads single databases on request, and generates documentation,
 * while SetState keeps the View's command flags in step with the current phase. The constructor
 * subscribes handlers on a private event aggregator and to visual style changes, and Dispose
 * removes them, waits out any busy work, then disposes the helpers it created. Members that touch
 * treePresenter or contentPresenter without a null check assume CreateViews has already run.
 * LoadModel creates the text cache and progress presenter on first use, and LoadModelAsync creates
 * the describer controller and error handler; LoadDatabaseAsync and Generate reuse all four.
 * Errors reported through the progress presenter open the shared error list window.
 */
namespace Devart.SytaTor.Documenter.Views.DocumentPresenter
{
	using DocumenterErrorProcessing;
	using Devart.ComponentModel;
	using Devart.ComponentModel.Extensions;
	using Devart.SytaTor.Documenter.Model;
	using Devart.SytaTor.Documenter.ViewModel;
	using Devart.SytaTor.Repository;
	using Devart.Shell;
	using Devart.Shell.Common;
	using Devart.Shell.Core.Utils;
	using System;
	using System.Collections.Generic;
	using System.IO;
	using System.Linq;
	using System.Reflection;
	using System.Threading.Tasks;
	using System.Windows.Forms;
	internal class DocumentPresenter : IDisposable
	{
		/// <summary>
		/// Set once and checked for null in the constructor; it supplies the container, properties,
		/// model, style options and the LBk() map used below.
		/// </summary>
		private readonly BBf document;

		/// <summary>
		/// Created in CreateViews and null before that, so SetState and Dispose check for null.
		/// </summary>
		private E6t treePresenter;

		/// <summary>
		/// Created in CreateViews; the progress presenter is built on top of it.
		/// </summary>
		private y60 contentPresenter;

		/// <summary>
		/// Created lazily by LoadModel, and only when the document has connections; IsBusy and
		/// CanGenerate treat null as idle.
		/// </summary>
		private VeF progressPresenter;

		/// <summary>
		/// Created on the first LoadModel, handed to the describer controller when that is built,
		/// and cleared during disposal.
		/// </summary>
		private ITextCache textCache;

		/// <summary>
		/// Built once in LoadModelAsync with the cache and container of that first call; later
		/// loads and generation reuse it.
		/// </summary>
		private So describerController;

		/// <summary>
		/// Resolved from the container with the document as argument; Reload and Generate reset it
		/// before their work.
		/// </summary>
		private IRepositoryErrorHandler errorHandler;

		private IEventAggregator eventAggregator;

		private ju8 view;

		/// <summary>
		/// Last value passed to SetState; LoadDatabaseAsync reads it to decide whether to return to
		/// Ready.
		/// </summary>
		private LC state;

		public DocumentPresenter(BBf document)
		{
			Devart.ComponentModel.Argument.VerifyNotNull<BBf>(document, "document");
			this.document = document;
			Integration.VisualStyle.StyleChanged += this.OnVisualStyleChanged;
			this.EventAggregator = new Devart.Shell.EventAggregator();
			// Each handler subscribed here runs on the publishing thread, and Dispose unsubscribes
			// it with the same delegate type.
			this.EventAggregator.GetEvent<sO9>().Subscribe(new Action<EventArgs<TreeNodeViewModel>>(this.OnTreeNodeChecked), ThreadOption.PublisherThread, true);
			this.EventAggregator.GetEvent<EOd>().Subscribe(new Action<EventArgs<IEnumerable<TreeNodeViewModel>>>(this.OnVirtualFolderNodesChecked), ThreadOption.PublisherThread, true);
			this.EventAggregator.GetEvent<bOT>().Subscribe(new Action<EventArgs<string>>(this.OnActiveConnection), ThreadOption.PublisherThread, true);
			this.EventAggregator.GetEvent<nOO>().Subscribe(new Action<EventArgs>(this.OnLoadingCanceled), ThreadOption.PublisherThread, true);
		}

		public IEventAggregator EventAggregator
		{
			get
			{
				return this.eventAggregator;
			}
			private set
			{
				this.eventAggregator = value;
			}
		}

		public IIocContainer Container
		{
			get
			{
				return this.document.vBN();
			}
		}

		public ju8 View
		{
			get
			{
				return this.view;
			}
			set
			{
				this.view = value;
			}
		}

		/// <summary>
		/// False while no progress presenter exists; otherwise the progress presenter's l7r()
		/// result, which CancelAsync polls.
		/// </summary>
		public bool IsBusy
		{
			get
			{
				return this.progressPresenter != null && this.progressPresenter.l7r();
			}
		}

		private LC CurrentState
		{
			get
			{
				return this.state;
			}
			set
			{
				this.state = value;
			}
		}

		/// <summary>
		/// Handlers are unsubscribed first so no event reaches a presenter that is being torn down.
		/// DisposeAfterCancellation is async void, so if work is still running it returns at its
		/// first await and the tree presenter is disposed before the progress and content
		/// presenters.
		/// </summary>
		public void Dispose()
		{
			this.EventAggregator.GetEvent<sO9>().Unsubscribe(new Action<EventArgs<TreeNodeViewModel>>(this.OnTreeNodeChecked));
			this.EventAggregator.GetEvent<EOd>().Unsubscribe(new Action<EventArgs<IEnumerable<TreeNodeViewModel>>>(this.OnVirtualFolderNodesChecked));
			this.EventAggregator.GetEvent<bOT>().Unsubscribe(new Action<EventArgs<string>>(this.OnActiveConnection));
			this.EventAggregator.GetEvent<nOO>().Unsubscribe(new Action<EventArgs>(this.OnLoadingCanceled));
			Integration.VisualStyle.StyleChanged -= this.OnVisualStyleChanged;
			this.DisposeAfterCancellation();
			this.treePresenter?.Dispose();
		}

		public void ClearErrors()
		{
			// Only errors filed under this document's moniker are removed; the content presenter
			// is skipped when views were never created.
			Integration.ErrorList?.RemoveErrors(this.document.Moniker);
			this.contentPresenter?.n6j();
		}

		public void Load()
		{
			// A plain load that records no initial databases and does not rename the document.
			this.LoadModel(null, false);
		}

		/// <summary>
		/// If the model is already shown, E6I() is called instead of reassigning it. A null model
		/// moves to NoConnections; a non-null one moves to Ready only when the progress presenter
		/// exists and eeA() is true, and otherwise the state is left as it is.
		/// </summary>
		public void ShowModel(DocModel value)
		{
			if (this.contentPresenter.Model == value)
			{
				this.contentPresenter.E6I();
			}
			else
			{
				this.contentPresenter.Model = value;
			}
			if (value != null)
			{
				if (this.progressPresenter != null && this.progressPresenter.eeA())
				{
					this.SetState(LC.Ready);
				}
			}
			else
			{
				this.SetState(LC.NoConnections);
			}
		}

		/// <summary>
		/// Each view gets its presenter before layout is suspended, then fills its host through
		/// fBQ().cub. The last call applies the current visual style, which needs contentPresenter,
		/// so it must come after both views exist.
		/// </summary>
		public void CreateViews()
		{
			Devart.SytaTor.Documenter.Views.TreeView treeView = new Devart.SytaTor.Documenter.Views.TreeView();
			treeView.KYy(this.treePresenter = new E6t(this.Container, treeView, this));
			treeView.SuspendLayout();
			treeView.Margin = new Padding(0);
			treeView.TabIndex = 1;
			treeView.Dock = DockStyle.Fill;
			this.document.fBQ().cub(treeView);
			treeView.ResumeLayout(false);
			NIr contentView = new NIr();
			contentView.fIe(this.contentPresenter = new y60(contentView, this.document));
			contentView.SuspendLayout();
			contentView.Margin = new Padding(0);
			contentView.TabIndex = 1;
			contentView.Dock = DockStyle.Fill;
			this.document.fBQ().cub(contentView);
			contentView.ResumeLayout(false);
			this.OnVisualStyleChanged(Integration.VisualStyle, EventArgs.Empty);
		}

		public StyleInfo[] GetStyles()
		{
			// One StyleInfo is returned per file in the Html//Styles//Bootstrap folder next to the
			// executing assembly; Directory.GetFiles throws if that folder is missing.
			return (from f in Directory.GetFiles(Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "Html//Styles//Bootstrap"))
					select new StyleInfo(f)).ToArray<StyleInfo>();
		}

		/// <summary>
		/// Loads one database model through xP, using the progress that geo(model) creates before
		/// the try block, so the finally block can still read its cancellation token. Older errors
		/// for this database name are removed first, and the error handler and the LBk() map are
		/// shared with the full model load.
		/// </summary>
		public async Task LoadDatabaseAsync(DocModel model)
		{
			Tracer.WriteInfoLine("LoadDatabase started");
			if (model == null)
			{
				Tracer.WriteErrorLine("Model is null");
			}
			this.RemoveDatabaseErrors(model.Name);
			Devart.SytaTor.Repository.IProgress progress = this.progressPresenter.geo(model);
			bool completed = false;
			try
			{
				try
				{
					this.SetState(LC.LoadingDatabase);
					Tracer.WriteErrorLine("Model Name: " + model.Name);
					Tracer.WriteErrorLine("Model Type: " + model.ObjectType);
					await this.describerController.xP(new IDocModel[]
					{
						model
					}, this.document.LBk(), progress, this.errorHandler);
					// If xP returns normally after a cancel request, this throws, so completed
					// stays false and no error-list exception follows.
					progress.CancellationToken.ThrowIfCancellationRequested();
					completed = true;
				}
				catch (Exception)
				{
					if (this.progressPresenter == null)
					{
						Tracer.WriteErrorLine("ProgressPresenter is null");
					}
					if (this.describerController == null)
					{
						Tracer.WriteErrorLine("DescriberController is null");
					}
					if (this.document == null)
					{
						Tracer.WriteErrorLine("Document is null");
					}
					// The null checks above only add trace lines; the original exception is
					// rethrown unchanged.
					throw;
				}
			}
			finally
			{
				if (this.progressPresenter != null)
				{
					// If errors were recorded for this model and it was not cancelled, the error
					// list is shown. OperationCanceledException is thrown only after the progress
					// and state are updated, and only when no other exception is in flight.
					bool hasErrors = !progress.CancellationToken.IsCancellationRequested && this.progressPresenter.zex(model);
					if (hasErrors)
					{
						this.ShowErrorList();
					}
					// aeE(model) runs on both success and failure, before the state check below.
					this.progressPresenter.aeE(model);
					if (this.progressPresenter.eeA() && this.CurrentState == LC.LoadingDatabase)
					{
						this.SetState(LC.Ready);
					}
					if (hasErrors && completed)
					{
						throw new OperationCanceledException();
					}
				}
			}
		}

		/// <summary>
		/// Clears this document's errors, creates the controller (wiring OBp to OnDescriberError)
		/// and error handler on first use, then loads the whole model with one progress per
		/// connection through h5. The document and cache arguments matter only for that first
		/// creation.
		/// </summary>
		public async Task<DocModel> LoadModelAsync(BBf document, ITextCache cache)
		{
			Integration.ErrorList.RemoveErrors(document.Moniker);
			if (this.describerController == null)
			{
				this.describerController = new So(document.vBN(), cache);
				this.describerController.OBp += new EventHandler<EventArgs<Exception>>(this.OnDescriberError);
			}
			if (this.errorHandler == null)
			{
				this.errorHandler = document.vBN().Resolve<IRepositoryErrorHandler>(new object[]
				{
					document
				});
			}
			DocModel model;
			try
			{
				model = await this.describerController.h5(this.CreateConnectionProgresses(), document.LBk(), this.errorHandler);
			}
			finally
			{
				// This runs whether h5 succeeded or threw, and an exception still propagates after
				// it: reported errors open the error list, otherwise yeP() is called.
				if (this.progressPresenter != null)
				{
					if (this.progressPresenter.zex(null))
					{
						this.ShowErrorList();
					}
					else
					{
						this.progressPresenter.yeP();
					}
				}
			}
			return model;
		}

		public void ChooseConnections(BBf value)
		{
			// A null value or this document proceeds; a call meant for another document is
			// ignored.
			if ((value != null) && (value != this.document))
			{
				return;
			}
			o4J chooser = o4J.nyG(this.document.vBN(), this.document.Properties?.Connections);
			dIL dialog = new dIL(chooser, this.document);
			// Any dialog result except Cancel accepts the selection.
			if (dialog.ShowDialog(Integration.MainWindow) != DialogResult.Cancel)
			{
				IEnumerable<IDataConnection> enumerable = chooser.p4z();
				// A document without properties gets the chosen connections with no generation
				// options and, if any connection was chosen, a name built from them; an existing
				// document keeps its options from yjL().
				if (this.document.Properties == null)
				{
					this.SetConnections(enumerable, null);
					if (enumerable.Any<IDataConnection>())
					{
						this.document.FBH(this.CreateDocumentName(enumerable));
					}
				}
				else
				{
					this.SetConnections(chooser.p4z(), this.document.Properties.yjL());
				}
			}
			if ((this.document.Properties != null) && (this.document.Properties.Connections.Length != 0))
			{
				this.SetState(LC.Ready);
				return;
			}
			this.SetState(LC.NoConnections);
		}

		/// <summary>
		/// Cancels running work first, waiting up to about ten seconds, then disables the tree,
		/// calls V6u() on the content presenter, resets errors and reloads; a new document is
		/// renamed from its connections. Being async void, it cannot be awaited by callers.
		/// </summary>
		public async void Reload()
		{
			if (this.IsBusy)
			{
				await this.CancelAsync(true);
			}
			this.treePresenter.T8u(false);
			this.contentPresenter.V6u();
			this.errorHandler?.Reset();
			this.LoadModel(null, this.document.IsNew);
		}

		/// <summary>
		/// Like Reload, but it keeps the content and error state, passes the initial databases on
		/// to the tree, and always renames.
		/// </summary>
		public async void LoadDatabases(string[] initialDatabases = null)
		{
			if (this.IsBusy)
			{
				await this.CancelAsync(true);
			}
			this.treePresenter.T8u(false);
			this.LoadModel(initialDatabases, true);
		}

		/// <summary>
		/// Stores the style in the KBw() options, marks the document modified and refreshes the
		/// content through E6I().
		/// </summary>
		public void ApplyStyle(StyleInfo style)
		{
			this.document.KBw().Style = style;
			this.document.SetModified(true);
			this.contentPresenter.E6I();
		}

		public async void Generate()
		{
			// The state changes before the dialog opens, so commands stay disabled while it is
			// shown; any result other than OK returns to Ready.
			this.SetState(LC.Generating);
			KjN generationParamsForm = new KjN();
			generationParamsForm.zjg(new qYs(this.document));
			if (generationParamsForm.ShowDialog() != DialogResult.OK)
			{
				this.SetState(LC.Ready);
				return;
			}
			Jl9 writer = new Jl9(this.Container);
			// When Sjv().oYw() is true the document is marked modified, so the chosen options are
			// treated as a change to save.
			if (generationParamsForm.Sjv().oYw())
			{
				this.document.SetModified(true);
			}
			this.errorHandler?.Reset();
			try
			{
				try
				{
					// FlQ writes the databases selected for documentation and rlh then uses the
					// whole model and the generation options; both share one progress object whose
					// Fe5 call receives OpenAfterGeneration.
					IEnumerable<IDocModel> databasesForDocumentation = this.Container.Resolve<DocModelUtils>(new object[0]).GetDatabasesForDocumentation(this.document.Model, true);
					Devart.SytaTor.Repository.IProgress progress = this.progressPresenter.Fe5(databasesForDocumentation, this.document.Properties.yjL().OpenAfterGeneration);
					await writer.FlQ(databasesForDocumentation, this.describerController, this.document.LBk(), progress, this.errorHandler);
					await writer.rlh(this.document.Model, this.document.Properties.yjL(), progress);
				}
				catch (RepositoryException ex)
				{
					// A cancellation can arrive wrapped in a RepositoryException, so both paths
					// move the view to Canceling. Other failures go to the global exception handler.
					if (ex.InnerException is OperationCanceledException)
					{
						this.SetState(LC.Canceling);
					}
					else
					{
						ServiceManager.HandleException(this, ex);
					}
				}
				catch (OperationCanceledException)
				{
					this.SetState(LC.Canceling);
				}
			}
			finally
			{
				// The error list opens on reported errors, and beJ() runs whether generation
				// succeeded, failed or was cancelled.
				if (this.progressPresenter != null)
				{
					if (this.progressPresenter.zex(null))
					{
						this.ShowErrorList();
					}
					this.progressPresenter.beJ();
				}
			}
		}

		/// <summary>
		/// Assigns CurrentState before the switch, so an unknown value is stored before
		/// NotSupportedException is thrown. View must be set before any call. Ready makes suO
		/// follow CanGenerate and juQ true only when l7r() is false; LoadingDatabase keeps the tree
		/// enabled and juQ true while Rug and huT are off.
		/// </summary>
		public void SetState(LC state)
		{
			this.CurrentState = state;
			switch (state)
			{
				case LC.Ready:
					this.View.suO(this.CanGenerate());
					this.View.Rug(true);
					this.View.huT(true);
					this.View.juQ(this.progressPresenter != null && !this.progressPresenter.l7r());
					if (this.treePresenter != null)
					{
						this.treePresenter.T8u(true);
						return;
					}
					break;
				case LC.Canceling:
					this.View.suO(false);
					this.View.Rug(false);
					this.View.huT(false);
					this.View.juQ(false);
					if (this.treePresenter != null)
					{
						this.treePresenter.T8u(false);
					}
					if (this.treePresenter != null)
					{
						this.contentPresenter.V6u();
						return;
					}
					break;
				case LC.Loading:
				case LC.Generating:
					this.View.suO(false);
					this.View.Rug(false);
					this.View.huT(false);
					this.View.juQ(false);
					if (this.treePresenter != null)
					{
						this.treePresenter.T8u(false);
						return;
					}
					break;
				case LC.LoadingDatabase:
					this.View.suO(this.CanGenerate());
					this.View.Rug(false);
					this.View.huT(false);
					this.View.juQ(true);
					if (this.treePresenter != null)
					{
						this.treePresenter.T8u(true);
						return;
					}
					break;
				case LC.NoConnections:
					this.View.suO(false);
					this.View.Rug(false);
					this.View.huT(true);
					this.View.juQ(false);
					if (this.treePresenter != null)
					{
						this.treePresenter.T8u(false);
						return;
					}
					break;
				default:
					throw new NotSupportedException("Unknown state.");
			}
		}

		/// <summary>
		/// Only the two default styles are swapped: a dark theme with a default style gets "Default
		/// Dark", a light theme with a dark style gets "Default", and any other pairing is left
		/// alone. The choice goes through View.quM and is then applied from View.yuw(), which also
		/// marks the document modified.
		/// </summary>
		public void UpdateStyle(IVisualStyleService visualStyle)
		{
			if (this.document.KBw() != null)
			{
				if (visualStyle.IsDark)
				{
					if (this.document.KBw().Style.IsDefault)
					{
						this.View.quM(new StyleInfo("Default Dark"));
						this.ApplyStyle(this.View.yuw());
						return;
					}
				}
				else if (this.document.KBw().Style.IsDark)
				{
					this.View.quM(new StyleInfo("Default"));
					this.ApplyStyle(this.View.yuw());
				}
			}
		}

		internal void Save()
		{
			// Publishes on this presenter's own aggregator; none of the handlers subscribed in the
			// constructor listens to this event.
			this.EventAggregator.GetEvent<yOl>().Publish(EventArgs.Empty);
		}

		/// <summary>
		/// Pairs each connection with the progress at the same index from Cen; with three
		/// connections, the array holds three SBe entries in connection order.
		/// </summary>
		private SBe[] CreateConnectionProgresses()
		{
			IDataConnection[] connections = this.document.Properties.Connections;
			Devart.SytaTor.Repository.IProgress[] progresses = this.progressPresenter.Cen(connections);
			SBe[] array = new SBe[connections.Length];
			for (int i = 0; i < array.Length; i++)
			{
				array[i] = new SBe(connections[i], progresses[i]);
			}
			return array;
		}

		/// <summary>
		/// Requests cancellation through reR(), then polls IsBusy every 500 ms. The post-increment
		/// allows at most 20 delays, about ten seconds, before it returns even if still busy. Work
		/// that ends after 1.2 s passes three delays and exits at the check at 1.5 s.
		/// </summary>
		private async Task CancelAsync(bool updateState = true)
		{
			if (updateState)
			{
				this.SetState(LC.Canceling);
			}
			this.progressPresenter?.reR();
			int attempts = 0;
			while (this.IsBusy && attempts++ < 20)
			{
				await Task.Delay(500);
			}
		}

		/// <summary>
		/// Waits without changing the state, then disposes the progress and content presenters and
		/// clears the cache, skipping any that were never created.
		/// </summary>
		private async void DisposeAfterCancellation()
		{
			if (this.IsBusy)
			{
				await this.CancelAsync(false);
			}
			Tracer.WriteInfoLine("DisposeAfterCancellation");
			this.progressPresenter?.Dispose();
			this.contentPresenter?.Dispose();
			this.textCache?.Clear();
		}

		/// <summary>
		/// A null node is ignored. When Se1 accepts the node's model, ie3 handles it and the
		/// content view is left unchanged; otherwise WeS() runs and the content view shows that
		/// model.
		/// </summary>
		private void OnTreeNodeChecked(EventArgs<TreeNodeViewModel> eventArgs)
		{
			TreeNodeViewModel value = eventArgs.Value;
			if (value == null)
			{
				return;
			}
			DocModel docModel = value.DocModel;
			if (this.progressPresenter.Se1(docModel))
			{
				this.progressPresenter.ie3(docModel);
				return;
			}
			this.progressPresenter.WeS();
			this.contentPresenter.Model = docModel;
		}

		/// <summary>
		/// The first node is treated as the root. Each node's Checked is synced from CheckState, so
		/// Indeterminate counts as checked. The root's key and the keys Xq1.Iq3 returns for it are
		/// removed from LBk(), then the root is added back as true only when fully Checked, and in
		/// that case every database node below it is added as true as well. For example, an
		/// Indeterminate root is added as false and no database keys are added.
		/// </summary>
		private void OnVirtualFolderNodesChecked(EventArgs<IEnumerable<TreeNodeViewModel>> eventArgs)
		{
			TreeNodeViewModel treeNodeViewModel = eventArgs.Value.FirstOrDefault<TreeNodeViewModel>();
			if (treeNodeViewModel == null)
			{
				return;
			}
			foreach (TreeNodeViewModel treeNodeViewModel2 in eventArgs.Value)
			{
				treeNodeViewModel2.Checked = (treeNodeViewModel2.CheckState != CheckState.Unchecked);
			}
			this.document.LBk().Remove(treeNodeViewModel.Uid);
			foreach (string item in Xq1.Iq3(this.document.LBk(), treeNodeViewModel.Uid))
			{
				this.document.LBk().Remove(item);
			}
			bool flag = treeNodeViewModel.CheckState == CheckState.Checked;
			this.document.LBk().Add(treeNodeViewModel.Uid, flag);
			if (flag)
			{
				foreach (TreeNodeViewModel current in GetDatabaseNodes(treeNodeViewModel))
				{
					this.document.LBk().Add(current.Uid, flag);
				}
			}
			this.document.SetModified(true);
			if (this.progressPresenter != null && this.progressPresenter.eeA())
			{
				this.SetState(LC.Ready);
			}
		}

		private static IEnumerable<TreeNodeViewModel> GetDatabaseNodes(TreeNodeViewModel root)
		{
			// Handles three root shapes: the "Servers" list walks servers, their database lists
			// and their databases; a "Server" walks its database lists; a database list yields its
			// own children. Any other root yields nothing. Names are matched with
			// object.ReferenceEquals against the literals.
			if (object.ReferenceEquals(root.DocModel.ObjectType, "List") && object.ReferenceEquals(root.DocModel.Name, "Servers"))
			{
				foreach (TreeNodeViewModel server in root.Nodes)
				{
					foreach (TreeNodeViewModel list in server.Nodes)
					{
						if (IsDatabaseList(list))
						{
							foreach (TreeNodeViewModel database in list.Nodes)
							{
								yield return database;
							}
						}
					}
				}
			}
			else if (object.ReferenceEquals(root.DocModel.ObjectType, "Server"))
			{
				foreach (TreeNodeViewModel list in root.Nodes)
				{
					if (IsDatabaseList(list))
					{
						foreach (TreeNodeViewModel database in list.Nodes)
						{
							yield return database;
						}
					}
				}
			}
			else if (IsDatabaseList(root))
			{
				foreach (TreeNodeViewModel database in root.Nodes)
				{
					yield return database;
				}
			}
		}

		private static bool IsDatabaseList(TreeNodeViewModel node)
		{
			// A node is a database list when its type is "List" and its name is "Databases",
			// "UserDatabases" or "SystemDatabases".
			return object.ReferenceEquals(node.DocModel.ObjectType, "List") && (object.ReferenceEquals(node.DocModel.Name, "Databases") || object.ReferenceEquals(node.DocModel.Name, "UserDatabases") || object.ReferenceEquals(node.DocModel.Name, "SystemDatabases"));
		}

		private bool CanGenerate()
		{
			// False with no progress presenter, no model, or while l7r() is true; otherwise true
			// when at least one entry in the model's "Servers" member, cast to IIncludable, is
			// Included.
			if (this.progressPresenter == null || this.document.Model == null || this.progressPresenter.l7r())
			{
				return false;
			}
			return this.document.Model.GetMemberValue<IEnumerable<IDocModel>>("Servers").Any((IDocModel s) => ((IIncludable)s).Included);
		}

		private void SetConnections(IEnumerable<IDataConnection> connections, GenerationOptions options = null)
		{
			// Replaces the properties with a new Ujc built from these connections and options,
			// then reloads.
			this.document.Properties = new Ujc(connections, options);
			this.Reload();
		}

		private void OnActiveConnection(EventArgs<string> eventArgs)
		{
			this.treePresenter.A6R(eventArgs.Value);
		}

		private void OnVisualStyleChanged(object sender, EventArgs e)
		{
			// The sender must be an IVisualStyleService; CreateViews calls this directly with
			// Integration.VisualStyle.
			IVisualStyleService visualStyle = (IVisualStyleService)sender;
			this.contentPresenter.P64(visualStyle);
			this.UpdateStyle(visualStyle);
		}

		/// <summary>
		/// Async void, so callers carry on after its first await. Operation cancellations are
		/// swallowed here, and other exceptions escape the method.
		/// </summary>
		private async void LoadModel(string[] initialDatabases = null, bool setDocumentMoniker = false)
		{
			this.SetState(LC.Loading);
			try
			{
				try
				{
					if (this.textCache == null)
					{
						this.textCache = new Devart.SytaTor.TextCache(ServiceManager.Shell.ProductInfo);
					}
					// When there are no connections, loading stops here. The finally block still
					// sets the state.
					if (this.document.Properties == null || this.document.Properties.Connections.Length == 0)
					{
						return;
					}
					if (this.progressPresenter == null)
					{
						this.progressPresenter = new VeF(this.contentPresenter, this.EventAggregator);
					}
					this.document.Model = await this.LoadModelAsync(this.document, this.textCache);
					this.UpdateStyle(Integration.VisualStyle);
					this.View.quM(this.document.KBw().Style);
					// Finds the "Servers" member and casts its value; the code that follows uses
					// it without a null check.
					DocModelCollection servers = (DocModelCollection)this.document.Model.Members?.FirstOrDefault((IProperty p) => p.Name == "Servers")?.Value;
					if (string.IsNullOrEmpty(this.document.KBw().Title))
					{
						// An empty title defaults to the first server's name, or to an empty
						// string when there is none.
						this.document.KBw().Title = (servers?.Objects?.FirstOrDefault<IDocModel>()?.Name ?? string.Empty);
					}
					if (servers.Objects.Count<IDocModel>() > 0)
					{
						this.treePresenter.a6F(this.document.Model, this.document.Properties.Connections, initialDatabases);
						if (initialDatabases != null)
						{
							// With initial databases given, every node from w61() is recorded in
							// LBk() under its uid with its checked state.
							foreach (TreeNodeViewModel treeNodeViewModel in this.treePresenter.w61())
							{
								this.document.LBk().Add(UidHelper.CreateUid(treeNodeViewModel.DocModel), treeNodeViewModel.Checked);
							}
						}
					}
				}
				catch (OperationCanceledException)
				{
				}
			}
			finally
			{
				// Ready only when the tree presenter exists, T8j() is true and a model was loaded;
				// every other outcome, including the early return with no connections, ends in
				// NoConnections.
				this.SetState((this.treePresenter != null && this.treePresenter.T8j() && this.document.Model != null) ? LC.Ready : LC.NoConnections);
				if (setDocumentMoniker && this.document.Properties != null && this.document.Properties.Connections.Any<IDataConnection>())
				{
					this.document.FBH(this.CreateDocumentName(this.document.Properties.Connections));
				}
			}
		}

		private void OnLoadingCanceled(EventArgs eventArgs)
		{
			// A null result from q8r() moves the view to NoConnections through ShowModel.
			this.ShowModel(this.treePresenter.q8r());
		}

		private string CreateDocumentName(IEnumerable<IDataConnection> connections)
		{
			// Other open documents of the same type, excluding this one, are passed by file name
			// without extension to CreateNextName together with up to five connection names, and
			// ".ddoc" is appended.
			IEnumerable<IDocument> documents = ServiceManager.Documents.Where(this.IsOtherDocument);
			string names = connections.JoinNames("{0}", (IDataConnection connection) => connection.Name, 5);
			return DocumentNameGenerator.CreateNextName<IDocument>(names, documents, (IDocument doc) => Path.GetFileNameWithoutExtension(doc.Moniker)) + ".ddoc";
		}

		private void OnDescriberError(object source, EventArgs<Exception> errorEventArgs)
		{
			// Every error is traced. Message exceptions are added to the error list tagged with
			// this document and its moniker, so ClearErrors and LoadModelAsync can remove them;
			// all others go to the global handler.
			Tracer.WriteException(errorEventArgs.Value);
			if (ServiceManager.GetService<IErrorReportService>().IsMessageException(source, errorEventArgs.Value))
			{
				Integration.ErrorList.Add(new apc(ErrorCategory.Error, errorEventArgs.Value)
				{
					ErrorProvider = this.document,
					Moniker = this.document.Moniker
				});
				return;
			}
			ServiceManager.HandleException(source, errorEventArgs.Value);
		}

		private void RemoveDatabaseErrors(string databaseName)
		{
			// Removes only apc errors whose ppi() is a DocumenterException naming exactly this
			// database (ordinal, case-sensitive); errors for other databases stay.
			Integration.ErrorList.RemoveErrors((IError error) => error is apc documenterError && documenterError.ppi() is DocumenterException documenterException && string.Equals(databaseName, documenterException.DatabaseName, StringComparison.Ordinal));
		}

		private void ShowErrorList()
		{
			// Does nothing when the error list has no window or the integration is unloading.
			if (Integration.ErrorList.Window != null && !Integration.IsUnloading)
			{
				Integration.ErrorList.Window.Show();
			}
		}

		private bool IsOtherDocument(IDocument doc)
		{
			return doc != this.document && doc is BBf;
		}
	}
}
