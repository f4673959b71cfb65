using System;
using System.Runtime.CompilerServices;
using System.Collections;
using System.Collections.Generic;
using Devart.Shell;

using Devart.SytaTor;
using Devart.SytaTor.VersionControl;
using Devart.SytaTor.SourceControl;
using Devart.Shell.Common.Document;

namespace SourceControlActions
{
#if false // z7N stands twice: Devart.SytaTor.SourceControl.DatabaseToVersionControlLink is the copy built
	/// <summary>
	/// A link between one database on a connection and a repository. Each new instance gets a fresh
	/// Id and starts with the Dedicated workflow.
	/// </summary>
	internal class z7N : global::Devart.SytaTor.SourceControl.IDatabaseToVersionControlLink, IAboutInfo
	{
		private IDataConnectionModel connectionModel;
		
		private string database;
		
		private IRepositoryInfo repositoryInfo;
		
		private global::Devart.SytaTor.SourceControl.DatabaseDevelopmentModelType workflowType;
		
		private global::System.Collections.Generic.IList<string> linkedData;

		private IDataConnectionSupport connectionSupport;

		public z7N()
		{
			linkedData = new global::System.Collections.Generic.List<string>();
			Id = global::System.Guid.NewGuid();
			WorkflowType = global::Devart.SytaTor.SourceControl.DatabaseDevelopmentModelType.Dedicated;
		}

		public global::System.Guid Id
		{
			get
			{
				return id;
			}
			set
			{
				id = value;
			}
		}

		/// <summary>
		/// Replacing the connection model drops the cached connection support, so the next z7W call
		/// resolves it again for the new model.
		/// </summary>
		public void o7H(IDataConnectionModel model)
		{
			ConnectionModel = model;
			connectionSupport = null;
		}

		/// <summary>
		/// Throws when no connection model is set. An existing open connection matching on
		/// "Database" is reused first; otherwise a new support is resolved from the provider's
		/// container. Open is called on every call, cached or not.
		/// </summary>
		public global::Devart.SytaTor.IDataConnectionSupport z7W()
		{
			Devart.ComponentModel.Argument.VerifyNotNull<IDataConnectionModel>(ConnectionModel, "ConnectionModel");
			if (connectionSupport == null)
			{
				connectionSupport = ServiceManager.GetService<IDataConnectionService>().FindConnection(ConnectionModel, new string[]
				{
					"Database"
				})?.ConnectionSupport ?? ServiceManager.GetContainer(ConnectionModel.Provider).Resolve<global::Devart.SytaTor.IDataConnectionSupport>(new object[]
				{
					ConnectionModel
				});
			}
			connectionSupport.Open();
			return connectionSupport;
		}

		public IDataConnectionModel ConnectionModel
		{
			get
			{
				return connectionModel;
			}
			private set
			{
				connectionModel = value;
			}
		}

		public string Database
		{
			get
			{
				return database;
			}
			set
			{
				database = value;
			}
		}

		public IRepositoryInfo RepositoryInfo
		{
			get
			{
				return repositoryInfo;
			}
			set
			{
				repositoryInfo = value;
			}
		}

		public global::Devart.SytaTor.SourceControl.DatabaseDevelopmentModelType WorkflowType
		{
			get
			{
				return workflowType;
			}
			set
			{
				workflowType = value;
			}
		}

		/// <summary>
		/// Throws NullReferenceException when RepositoryInfo is not set.
		/// </summary>
		public string SourceFolderPath
		{
			get
			{
				return RepositoryInfo.LocalFolder;
			}
		}

		public global::System.Collections.Generic.IList<string> LinkedData
		{
			get
			{
				return linkedData;
			}
			set
			{
				linkedData = value;
			}
		}

		/// <summary>
		/// Needs ConnectionModel set, because its provider is used to resolve the comparer that
		/// produces the server name.
		/// </summary>
		public string GetAboutInfo()
		{
			return string.Format("Server name: '{0}', Database: '{1}', WorkflowType: '{2}', Provider: '{3}', ID: '{4}'", new object[]
			{
				ServiceManager.GetContainer(ConnectionModel.Provider).Resolve<global::Devart.SytaTor.IConnectionModelComparer>(global::System.Array.Empty<object>()).GetServerIdentity(ConnectionModel, null),
				Database,
				WorkflowType,
				ConnectionModel.Provider,
				Id
			});
		}

		private global::System.Guid id;
	}
#endif
	
	/// <summary>
	/// Document that shows the pending changes for one link. It reports errors to the shell error
	/// list and refreshes itself when its own link changes.
	/// </summary>
	internal class SourceControlDocument : Document, global::Devart.Shell.IErrorProvider, global::Devart.Shell.Core.Interfaces.Services.Command.ICommandTarget, global::Devart.Shell.IShortcutContextProvider, global::Devart.Shell.IAboutInfo, global::Devart.Shell.IDocument
	{
		private readonly global::SourceControlOperations.LinkWizardModel model;

		private readonly global::SourceControlOperations.DocumentView viewControl;

		private readonly global::Devart.Shell.SubscriptionToken linkChangedToken;

		private IIocContainer container;

		private bool disposed;

		public SourceControlDocument(string moniker, IDocumentData documentData) : base(documentData)
		{
			base.Moniker = moniker;
			model = new global::SourceControlOperations.LinkWizardModel();
			DocumentView documentView = new DocumentView(this, "Design", global::Devart.Shell.GlossaryRes.Design, "SourceControl", "SourceControl", -1);
			viewControl = new global::SourceControlOperations.DocumentView(documentView);
			documentView.Control = viewControl;
			documentView.Visible = true;
			base.RegisterView(documentView);
			base.ImageId = 2713;
			// The predicate passes only events for this document's link, and the handler runs on
			// the UI thread. Dispose unsubscribes with this token.
			linkChangedToken = ServiceManager.Events.GetEvent<LinkChangedEvent>().Subscribe(new Action<global::Devart.Shell.EventArgs<global::Devart.SytaTor.SourceControl.IDatabaseToVersionControlLink>>(OnLinkChanged), global::Devart.Shell.ThreadOption.UIThread, false, new Predicate<global::Devart.Shell.EventArgs<global::Devart.SytaTor.SourceControl.IDatabaseToVersionControlLink>>(IsOwnLink));
		}

		public IIocContainer GetIocContainer()
		{
			return container;
		}

		private void SetContainer(IIocContainer value)
		{
			container = value;
		}

		public global::SourceControlOperations.LinkWizardModel GetModel()
		{
			return model;
		}

		private global::SourceControlOperations.ActivityView ActivityView
		{
			get
			{
				return (global::SourceControlOperations.ActivityView)viewControl.GetView(typeof(global::SourceControlOperations.ActivityView));
			}
		}

		public string ShortcutContext
		{
			get
			{
				return viewControl.ShortcutContext;
			}
		}

		private bool IsDisposed()
		{
			return disposed;
		}

		private void SetDisposed(bool value)
		{
			disposed = value;
		}

		public override void OnClosing()
		{
			base.OnClosing();
			ServiceManager.ErrorList.RemoveErrors(this);
		}


		/// <summary>
		/// Assigning the same link again is a no-op, so the view is not rebuilt. The link must be a
		/// DatabaseToVersionControlLink, or the cast throws.
		/// </summary>
		public void SetLink(global::Devart.SytaTor.SourceControl.IDatabaseToVersionControlLink link)
		{
			if (model.Link == link)
			{
				return;
			}
			DatabaseToVersionControlLink linkImpl = (DatabaseToVersionControlLink)link;
			// The container is set from the link's provider before the view is rebuilt.
			SetContainer(ServiceManager.GetContainer(link.ConnectionModel.Provider));
			model.Link = linkImpl;
			model.Options = ((SourceControlService)ServiceManager.Container.Resolve<global::Devart.SytaTor.SourceControl.ISourceControlService>(global::System.Array.Empty<object>())).GetLinkOptions(link);
			viewControl.Model = new global::SourceControlOperations.SourceControlDocumentController(this, viewControl);
			// Opens the connection so its server identity is available for the document category.
			IDataConnectionSupport idataConnectionSupport = linkImpl.GetDataConnectionSupport();
			CategoryId = CategoryHelper.Instances[link.ConnectionModel.Provider].GetCategoryId(idataConnectionSupport.ServerIdentity, link.Database, false);
		}

		public override void Load(string fileName)
		{
			base.Load(fileName);
		}

		public void SetMoniker(string moniker)
		{
			base.Moniker = moniker;
		}

		public override IDocumentViewControl CreateViewControl(IDocumentView view)
		{
			return viewControl;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// The view's content is disposed before it is detached, and the event unsubscribe
				// runs only on an explicit dispose.
				if (viewControl.Model != null)
				{
					viewControl.Model.Dispose();
					viewControl.Model = null;
				}
				ServiceManager.Events.GetEvent<LinkChangedEvent>().Unsubscribe(linkChangedToken);
			}
			base.Dispose(disposing);
			// Set after base disposal, so any later AddError call returns null instead of touching
			// disposed views.
			SetDisposed(true);
		}

		public IError AddError(ErrorCategory category, string description, string location, object data)
		{
			if (IsDisposed())
			{
				return null;
			}
			IError result;
			// Without a location the error is only listed. With one, it also goes to the activity
			// view and may carry a text fragment.
			if (string.IsNullOrEmpty(location))
			{
				result = new global::Devart.Shell.Error(this, category, description, base.Moniker, (data as TextSpan?) ?? TextSpan.Empty);
			}
			else
			{
				string fragment = null;
				TextSpan? span = null;
				(string, TextSpan)? tuple = data as (string, TextSpan)?;
				if (tuple != null)
				{
					(string, TextSpan) value = tuple.GetValueOrDefault();
					fragment = value.Item1;
					span = value.Item2;
				}
				span = (span ?? ((data as TextSpan?) ?? TextSpan.Empty));
				ErrorItem error = new ErrorItem(this, category, description, base.Moniker, location, span.Value, fragment);
				ActivityView.GetModel().AddProblem(error);
				result = error;
			}
			ServiceManager.ErrorList.Add(result);
			global::System.ComponentModel.ISynchronizeInvoke synchronizeInvoke = ServiceManager.SyncInvoke;
			Action showErrorList = delegate
			{
				ServiceManager.ErrorList.Window.Show();
			};
			// The error list window must be shown on the UI thread. From a worker thread the call
			// is marshalled, and EndInvoke blocks until it has run.
			if (synchronizeInvoke.InvokeRequired)
			{
				IAsyncResult asyncResult = synchronizeInvoke.BeginInvoke(showErrorList, null);
				synchronizeInvoke.EndInvoke(asyncResult);
			}
			else
			{
				showErrorList();
			}
			return result;
		}

		public bool CanNavigate(IError error)
		{
			ErrorItem sourceError = error as ErrorItem;
			// Errors whose location is "stored:fragment" have no file to open, so navigation is
			// refused for them.
			return sourceError != null && !string.IsNullOrEmpty(sourceError.Location) && sourceError.Location != "stored:fragment";
		}

		public void NavigateToError(IError error)
		{
			ErrorItem sourceError = error as ErrorItem;
			if (sourceError != null && !string.IsNullOrEmpty(sourceError.Location))
			{
				IDocumentWindow documentWindow = ServiceManager.UIShell.OpenEditor(sourceError.Location, error.EditorFactoryId, new DocumentData
				{
					View = "Code"
				}, true);
				if (documentWindow != null)
				{
					documentWindow.Show();
					IErrorProvider errorProvider = documentWindow.Document as IErrorProvider;
					if (errorProvider != null)
					{
						errorProvider.NavigateToError(new global::Devart.Shell.Error(this, error.Category, error.Description, sourceError.Location, error.Span));
					}
				}
			}
		}

		public void OnRemoveError(IError error)
		{
		}

		public global::Devart.Shell.Core.Interfaces.Services.Command.CommandStatus UpdateCommand(global::Devart.Shell.Core.Interfaces.Services.Command.ICommand command, object parameter)
		{
			string name = command.Name;
			// These five commands need a link. Without one they report NotSupported instead of
			// reaching the activity view.
			if (name == "Refresh" || name == "CommitChanges" || name == "GetLatestChanges" || name == "ObjectCommitChanges" || name == "ObjectGetLatestChanges")
			{
				if (GetModel().Link != null)
				{
					return this.ActivityView.UpdateCommand(command, parameter);
				}
				return global::Devart.Shell.Core.Interfaces.Services.Command.CommandStatus.NotSupported;
			}
			else
			{
				var target = viewControl.CurrentView as global::Devart.Shell.Core.Interfaces.Services.Command.ICommandTarget;
				if (target != null)
					return target.UpdateCommand(command, parameter);
				
				return global::Devart.Shell.Core.Interfaces.Services.Command.CommandStatus.NotSupported;
			}
		}

		public global::Devart.Shell.Core.Interfaces.Services.Command.CommandStatus InvokeCommand(global::Devart.Shell.Core.Interfaces.Services.Command.ICommand command, object parameter)
		{
			string name = command.Name;
			if (name == "Refresh" || name == "CommitChanges" || name == "GetLatestChanges" || name == "ObjectCommitChanges" || name == "ObjectGetLatestChanges")
			{
				// Switches to the activity view first, so the active target that handles the
				// command is that view.
				viewControl.CurrentView = this.ActivityView;
			}
			var target = viewControl.CurrentView as global::Devart.Shell.Core.Interfaces.Services.Command.ICommandTarget;
			if (target != null)
				return target.InvokeCommand(command, parameter);
			
			return global::Devart.Shell.Core.Interfaces.Services.Command.CommandStatus.NotSupported;
		}

		public string GetAboutInfo()
		{
			if (GetModel() != null)
			{
				if (GetModel().Link != null)
				{
					return string.Format(global::System.Globalization.CultureInfo.InvariantCulture, "{0}\r\n{1}\r\n{2}", new object[]
					{
						GetModel().Link.GetDataConnectionSupport().GetConnectionAboutInfo(),
						GetModel().Link.ToString(),
						GetModel().Link.RepositoryInfo.ToString()
					});
				}
				return "SourceControl Link is not set.";
			}
			else
			{
				return "SourceControl Model is not set.";
			}
		}

		private void OnLinkChanged(global::Devart.Shell.EventArgs<global::Devart.SytaTor.SourceControl.IDatabaseToVersionControlLink> args)
		{
			// The header shows the link's repository too: the controller's Refresh fills it again with the list.
			viewControl.Model.Refresh();
		}

		private bool IsOwnLink(global::Devart.Shell.EventArgs<global::Devart.SytaTor.SourceControl.IDatabaseToVersionControlLink> args)
		{
			return args.Value == model.Link;
		}
	}

#if SOURCE_CONTROL_SETTINGS_PAGES // the option page and user settings wait for the Options dialog's pages and the user-settings framework (IUserSettings), defined nowhere
	/// <summary>
	/// Options page for the "SourceControl" group. Editing happens on a group copy that is either
	/// committed or discarded.
	/// </summary>
	[global::Devart.SytaTor.SourceControlOptionPageCategoryAttribute()]
	[global::Devart.Shell.OptionPageAttribute(Id = "SourceControlGeneralPage", Name = "General", Resource = typeof (global::Devart.Shell.GlossaryRes), Category = "SourceControl", Feature = "SourceControl")]
	internal class JFk : global::Devart.Shell.Controls.BaseOptionsControl
	{
		public JFk()
		{
			InitializeComponent();
			LocalizeComponent();
			optionsControl.Padding = new global::System.Windows.Forms.Padding(0);
		}

		public override string HelpKeyword
		{
			get
			{
				return HmN.emY;
			}
		}

		public override void LoadToControls()
		{
			base.LoadToControls();
			// Starts an edit session. ApplyChanges or DiscardChanges must close it with
			// FinishEditGroup.
			global::Devart.Shell.IOptionGroup groupWithChanges = ServiceManager.Options.StartEditGroup("SourceControl");
			optionsControl.LoadOptionsGroup(groupWithChanges, null, null);
		}

		public override void ApplyChanges()
		{
			base.ApplyChanges();
			ServiceManager.Options.FinishEditGroup("SourceControl", true);
		}

		public override void DiscardChanges()
		{
			base.DiscardChanges();
			ServiceManager.Options.FinishEditGroup("SourceControl", false);
		}

		private void InitializeComponent()
		{
			this.optionsControl = new global::Devart.Shell.Controls.OptionsEditControl();
			this.lbCaption = new global::DevExpress.XtraEditors.LabelControl();
			this.SuspendLayout();
			this.optionsControl.Dock = global::System.Windows.Forms.DockStyle.Fill;
			this.optionsControl.EnableDefaultButtons = false;
			this.optionsControl.HideSingleCategory = true;
			this.optionsControl.Location = new global::System.Drawing.Point(0, 0);
			this.optionsControl.Margin = new global::System.Windows.Forms.Padding(0);
			this.optionsControl.Name = "optionsControl";
			this.optionsControl.OptionsId = null;
			this.optionsControl.VisibleButtons = (global::Devart.Shell.Controls.OptionsEditControl.DefaultButtons)0;
			this.optionsControl.ShowDescription = true;
			this.optionsControl.Size = new global::System.Drawing.Size(408, 292);
			this.optionsControl.TabIndex = 5;
			this.optionsControl.VisibleButtons = (global::Devart.Shell.Controls.OptionsEditControl.DefaultButtons)0;
			this.lbCaption.Location = new global::System.Drawing.Point(0, 4);
			this.lbCaption.Name = "lbCaption";
			this.lbCaption.Size = new global::System.Drawing.Size(151, 13);
			this.lbCaption.TabIndex = 4;
			this.lbCaption.Text = "Default Source Control options:";
			this.Controls.Add(this.lbCaption);
			this.Controls.Add(this.optionsControl);
			this.Name = "SourceControlOptionsPage";
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private void LocalizeComponent()
		{
			this.lbCaption.Text = global::Devart.SytaTor.SourceControlRes.SourceControlOptionsPage_lbCaption_Text;
		}

		private global::Devart.Shell.Controls.OptionsEditControl optionsControl;

		private global::DevExpress.XtraEditors.LabelControl lbCaption;
	}

	/// <summary>
	/// Handles export, import and reset of the source-control user settings.
	/// </summary>
	[global::Devart.Shell.OptionsUserSettingsCategoryAttribute()]
	[global::Devart.Shell.UserSettingsOptionAttribute("SourceControl", Category = "Options", Name = "UserSettings_SourceControlCaption", Description = "UserSettings_SourceControlDescription", Order = 120, Resource = typeof (global::Devart.SytaTor.SourceControlSR))]
	[global::Devart.Shell.UserSettingsProviderAttribute(Feature = "SourceControl")]
	internal class qFp : IUserSettings
	{
		public void ExportSettings(string groupName, global::System.Xml.XmlTextWriter writer)
		{
			((IUserSettings)ServiceManager.GetService<IOptionService>()).ExportSettings(groupName, writer);
		}

		public void ImportSettings(string groupName, global::System.Xml.XmlTextReader reader)
		{
			global::Devart.SytaTor.SourceControl.GlobalSourceControlOptions globalSourceControlOptions = (global::Devart.SytaTor.SourceControl.GlobalSourceControlOptions)ServiceManager.GetService<IOptionService>().GetOptionGroup(groupName);
			globalSourceControlOptions.Load(reader);
			// An imported folder that cannot be created falls back to the default value for that
			// option.
			if (!this.TryCreateDirectory(globalSourceControlOptions.LinkFolderRoot))
			{
				globalSourceControlOptions.LinkFolderRoot = (string)globalSourceControlOptions.GetDefaultValue("LinkFolderRoot");
			}
			if (!this.TryCreateDirectory(globalSourceControlOptions.SourceFolderRoot))
			{
				globalSourceControlOptions.SourceFolderRoot = (string)globalSourceControlOptions.GetDefaultValue("SourceFolderRoot");
			}
		}

		public void ResetSettings(string groupName)
		{
			((IUserSettings)ServiceManager.GetService<IOptionService>()).ResetSettings(groupName);
		}

		/// <summary>
		/// Returns false on any failure, such as an invalid path, missing rights or a null path. It
		/// never throws.
		/// </summary>
		private bool TryCreateDirectory(string path)
		{
			try
			{
				global::System.IO.Directory.CreateDirectory(path);
				return true;
			}
			catch
			{
			}
			return false;
		}
	}
#endif
}
