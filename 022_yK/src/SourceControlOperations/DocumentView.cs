namespace SourceControlOperations
{
	using Devart.Shell;
	using Devart.Shell.Controls;
	using Devart.Shell.Core.Interfaces.Services.Command;
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Drawing;
	using System.Linq;
	using System.Windows.Forms;
	using System.Xml;
	using DevExpress.XtraEditors;
	using DevExpress.XtraEditors.Controls;
	using Devart.Shell.UI.XtraBars;
	using DevExpress.XtraBars;
	using Devart.SytaTor.Controls;
	using Devart.SytaTor.SourceControl.Views;
	using Devart.Windows.Forms.XtraEditors;

	internal class DocumentView : ToolWindowControl, IDocumentViewControl, IDisposable
	{
		// Fields
		private IRefreshableView currentView;
		private SourceControlDocumentController model;
		private Font largeFont;
		private bool handleOk;
		private IDocumentView documentView;
		private IContainer components;
		private Timer tmDelay;
		private PanelControl pnHost;
		private DocumentTopPanel pnTopPanel;
		private BitmapBarManager commandManager1;
		private BarDockControl barDockControl1;
		private BarDockControl barDockControl2;
		private BarDockControl barDockControl3;
		private BarDockControl barDockControl4;
		private BorderControl borderTop;
		private BorderControl border;
		private ProgressControl progressControl;

		// Nested Types
		private class ViewInfo
		{
			private string name;
			private Type type;
			private Control control;

			public string Name
			{
				get { return this.name; }
				set { this.name = value; }
			}

			public Type Type
			{
				get { return this.type; }
				set { this.type = value; }
			}

			public Control Control
			{
				get { return this.control; }
				set { this.control = value; }
			}
		}

		/// <summary>
		/// Initialize
		/// </summary>
		/// <param name="documentView">The document item.</param>
		public DocumentView(IDocumentView documentView)
		{
			this.documentView = documentView;
			InitializeComponent();
			largeFont = new Font(VisualStyleConstants.FontUI.FontFamily, 12f);
		}

		private List<ViewInfo> views = new List<ViewInfo>(6);

		public event EventHandler ModifiedChanged;

		/// <summary>The document view.</summary>
		internal IDocumentView ParentView
		{
			get { return documentView; }
		}

		/// <summary>Does document have data to serialize?</summary>
		public bool HasDataToSerialize
		{
			get { return false; }
		}

		/// <summary>Modified status of the document</summary>
		public bool Modified
		{
			get { return false; }
			set { }
		}

		public void LoadFromXml(XmlReader reader)
		{
		}

		public void SaveToXml(XmlWriter writer, bool saveData = false)
		{
		}

		/// <summary>
		/// Returns the shortcut context of the current view when it provides one.
		/// </summary>
		public override string ShortcutContext
		{
			get
			{
				if (this.CurrentView is IShortcutContextProvider)
				{
					return ((IShortcutContextProvider)this.CurrentView).ShortcutContext;
				}
				return base.ShortcutContext;
			}
		}

		// Methods
		/// <summary>
		/// Forwards the command to the current view when it is a command target.
		/// </summary>
		/// <param name="command">The command to invoke.</param>
		/// <param name="parameter">The parameter data.</param>
		/// <returns>The command status.</returns>
		public override CommandStatus InvokeCommand(ICommand command, object parameter)
		{
			if (this.CurrentView is ICommandTarget)
			{
				return ((ICommandTarget)this.CurrentView).InvokeCommand(command, parameter);
			}
			return base.InvokeCommand(command, parameter);
		}

		/// <summary>
		/// Forwards the command status request to the current view when it is a command target.
		/// </summary>
		/// <param name="command">The command.</param>
		/// <param name="parameter">The parameter data.</param>
		/// <returns>The command status.</returns>
		public override CommandStatus UpdateCommand(ICommand command, object parameter)
		{
			if (this.CurrentView is ICommandTarget)
			{
				return ((ICommandTarget)this.CurrentView).UpdateCommand(command, parameter);
			}
			return base.UpdateCommand(command, parameter);
		}

		public SourceControlDocumentController Model
		{
			get
			{
				return this.model;
			}
			set
			{
				this.model = value;
				if (this.views.Count > 0)
				{
					// Switches to the first registered view, so at least one AddView call must
					// come before assigning the model for a view to appear.
					this.CurrentView = (IRefreshableView)this.GetView(this.views[0].Type);
				}
			}
		}

		/// <summary>Dispose resources</summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>Raise the ModifiedChanged event.</summary>
		private void OnModifiedChanged()
		{
			EventHandler handler = this.ModifiedChanged;
			if (handler != null)
			{
				handler(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Returns the view of the specified type, creating it on first use.
		/// </summary>
		/// <param name="type">The type of the view.</param>
		/// <returns>The view control.</returns>
		public Control GetView(Type type)
		{
			// First throws when no view of the type was registered, so the null check below never
			// runs; register every type with AddView before asking for it.
			ViewInfo info = this.views.First(v => v.Type == type);
			if (info == null)
			{
				return null;
			}
			if (info.Control == null)
			{
				// Views are created lazily, once per type, and each view type needs a constructor
				// that takes the model.
				Control view = (Control)Activator.CreateInstance(info.Type, this.Model);
				((IRefreshableView)view).OnDefaultStyleChanged(ServiceManager.VisualStyle);
				view.Dock = DockStyle.Fill;
				info.Control = view;
			}
			return info.Control;
		}

		/// <summary>
		/// Registers a view type
		/// </summary>
		/// <param name="name">The name of the view.</param>
		/// <param name="imageIndex">The image index on the top panel.</param>
		/// <param name="type">The type of the view</param>
		public void AddView(string name, int imageIndex, Type type)
		{
			ViewInfo info = new ViewInfo();
			info.Name = name;
			info.Type = type;
			this.views.Add(info);
		}

		public ProgressControl Progress
		{
			get { return this.progressControl; }
		}

		/// <summary>Current view</summary>
		public IRefreshableView CurrentView
		{
			get
			{
				return this.currentView;
			}
			set
			{
				this.currentView = value;
				this.pnHost.SuspendLayout();
				// A view is added to the host on every switch and never removed; showing an
				// existing view is done by bringing it to the front.
				Control view = (Control)value;
				this.pnHost.Controls.Add(view);
				view.BringToFront();
				// Layout is suspended around the add so the new docked view is laid out once
				// instead of per change.
				this.pnHost.ResumeLayout(true);
			}
		}

		/// <summary>Document top panel</summary>
		public DocumentTopPanel TopPanel
		{
			get { return this.pnTopPanel; }
		}

		/// <summary>Starts waiting and shows the progress after a delay.</summary>
		/// <param name="handleOk">Whether the OK button of the progress is handled.</param>
		public void StartWaiting(bool handleOk)
		{
			// Stored so a later OK click on the progress knows whether to notify the model.
			this.handleOk = handleOk;
			// The progress appears only when the wait lasts longer than the timer interval (500
			// ms), so short operations show no overlay.
			this.tmDelay.Start();
			this.TopPanel.BeginWait();
		}

		public void RefreshView()
		{
			if (this.currentView == null)
			{
				return;
			}
			this.currentView.DoRefresh();
		}

		/// <summary>Ends waiting and shows the host panel again</summary>
		public void StopWaiting()
		{
			// Stopping the timer here keeps a pending tick from showing the progress after the
			// wait has ended.
			this.tmDelay.Enabled = false;
			this.TopPanel.EndWait();
			this.progressControl.Visible = false;
			this.pnHost.Visible = true;
		}

		protected override void OnDefaultStyleChanged(IVisualStyleService visualStyle)
		{
			// Only views already created are in the host, so views made later get the style on
			// creation in GetView.
			foreach (object control in this.pnHost.Controls)
			{
				(control as IRefreshableView)?.OnDefaultStyleChanged(visualStyle);
			}
			this.Model?.UpdateImages();
		}

		private void progressControl_OkClick(object sender, EventArgs e)
		{
			if (this.handleOk)
			{
				this.model.EndOperation();
			}
		}

		private void pnTopPanel_SettingsClick(object sender, EventArgs e)
		{
			this.Model.ShowOptions();
		}

		private void tmDelay_Tick(object sender, EventArgs e)
		{
			var pnHost = this.pnHost;
			// The timer is one-shot: it disables itself so the overlay is swapped in only once per
			// wait.
			this.tmDelay.Enabled = false;
			pnHost.Visible = false;
			this.progressControl.Visible = true;
		}

		private void pnTopPanel_RefreshClick(object sender, EventArgs e)
		{
			this.Model.Refresh();
		}

		private void viewButton_Click(object sender, EventArgs e)
		{
			var button = (TransparentButton)sender;
			this.CurrentView = (IRefreshableView)this.GetView(((ViewInfo)button.Tag).Type);
		}

		private void DocumentView_SizeChanged(object sender, EventArgs e)
		{
			var progControl = this.progressControl;
			if (progControl != null)
			{
				// Centers the overlay in its parent, for example a 395x252 overlay in a 1158x901
				// parent lands at left 381, top 324.
				progControl.Top = (progControl.Parent.Height - progControl.Height) / 2;
				progControl.Left = (progControl.Parent.Width - progControl.Width) / 2;
			}
		}

		/// <summary>
		/// Controls added later dock first, so the bar docks, top border, top panel and separator
		/// take their edges before the host fills what remains.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new Container();
			this.tmDelay = new System.Windows.Forms.Timer(this.components);
			this.pnHost = new PanelControl();
			this.pnTopPanel = new DocumentTopPanel();
			this.commandManager1 = new BitmapBarManager(this.components);
			this.barDockControl1 = new BarDockControl();
			this.barDockControl2 = new BarDockControl();
			this.barDockControl3 = new BarDockControl();
			this.barDockControl4 = new BarDockControl();
			this.borderTop = new BorderControl();
			this.border = new BorderControl();
			this.progressControl = new ProgressControl();
			((System.ComponentModel.ISupportInitialize)(this.pnHost)).BeginInit();
			((ISupportInitialize)(this.commandManager1)).BeginInit();
			this.SuspendLayout();
			// 
			// tmDelay
			// 
			this.tmDelay.Interval = 500;
			this.tmDelay.Tick += new EventHandler(this.tmDelay_Tick);
			// 
			// pnHost
			// 
			this.pnHost.BorderStyle = BorderStyles.NoBorder;
			this.pnHost.Dock = DockStyle.Fill;
			this.pnHost.Location = new Point(0, 62);
			this.pnHost.Name = "pnHost";
			this.pnHost.Size = new Size(1158, 839);
			this.pnHost.TabIndex = 15;
			// 
			// pnTopPanel
			// 
			this.pnTopPanel.CategoryImage = null;
			this.pnTopPanel.Dock = DockStyle.Top;
			this.pnTopPanel.Font = new Font("Tahoma", 8.25f);
			this.pnTopPanel.Location = new Point(0, 1);
			this.pnTopPanel.Name = "pnTopPanel";
			this.pnTopPanel.Size = new Size(1158, 60);
			this.pnTopPanel.SourceImage = null;
			this.pnTopPanel.SourceLine1 = "";
			this.pnTopPanel.SourceLine2 = "";
			this.pnTopPanel.SourceSuperTip = null;
			this.pnTopPanel.TabIndex = 16;
			this.pnTopPanel.TargetImage = null;
			this.pnTopPanel.TargetLine1 = "";
			this.pnTopPanel.TargetLine2 = "";
			this.pnTopPanel.TargetSuperTip = null;
			this.pnTopPanel.RefreshClick += new EventHandler(this.pnTopPanel_RefreshClick);
			this.pnTopPanel.SettingsClick += new EventHandler(this.pnTopPanel_SettingsClick);
			// 
			// commandManager1
			// 
			this.commandManager1.DockControls.Add(this.barDockControl1);
			this.commandManager1.DockControls.Add(this.barDockControl2);
			this.commandManager1.DockControls.Add(this.barDockControl3);
			this.commandManager1.DockControls.Add(this.barDockControl4);
			this.commandManager1.Form = this;
			this.commandManager1.MaxItemId = 1;
			// 
			// barDockControl1
			// 
			this.barDockControl1.CausesValidation = false;
			this.barDockControl1.Dock = DockStyle.Top;
			this.barDockControl1.Location = new Point(0, 0);
			this.barDockControl1.Size = new Size(1158, 0);
			// 
			// barDockControl2
			// 
			this.barDockControl2.CausesValidation = false;
			this.barDockControl2.Dock = DockStyle.Bottom;
			this.barDockControl2.Location = new Point(0, 901);
			this.barDockControl2.Size = new Size(1158, 0);
			// 
			// barDockControl3
			// 
			this.barDockControl3.CausesValidation = false;
			this.barDockControl3.Dock = DockStyle.Left;
			this.barDockControl3.Location = new Point(0, 0);
			this.barDockControl3.Size = new Size(0, 901);
			// 
			// barDockControl4
			// 
			this.barDockControl4.CausesValidation = false;
			this.barDockControl4.Dock = DockStyle.Right;
			this.barDockControl4.Location = new Point(1158, 0);
			this.barDockControl4.Size = new Size(0, 901);
			// 
			// borderTop
			// 
			this.borderTop.Dock = DockStyle.Top;
			this.borderTop.Location = new Point(0, 0);
			this.borderTop.Margin = new Padding(0);
			this.borderTop.Name = "borderTop";
			this.borderTop.Size = new Size(1158, 1);
			this.borderTop.TabIndex = 13;
			// 
			// border
			// 
			this.border.Dock = DockStyle.Top;
			this.border.Location = new Point(0, 61);
			this.border.Name = "border";
			this.border.Size = new Size(1158, 1);
			this.border.TabIndex = 10;
			// 
			// progressControl
			// 
			this.progressControl.Location = new Point(282, 216);
			this.progressControl.Name = "progressControl";
			this.progressControl.Size = new Size(395, 252);
			this.progressControl.ShowOverallProgress = true;
			this.progressControl.TabIndex = 21;
			this.progressControl.OkClick += new EventHandler(this.progressControl_OkClick);
			this.progressControl.Visible = false;
			// 
			// DocumentView
			// 
			this.AutoScaleDimensions = new SizeF(6f, 13f);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.Controls.Add(this.progressControl);
			this.Controls.Add(this.pnHost);
			this.Controls.Add(this.border);
			this.Controls.Add(this.pnTopPanel);
			this.Controls.Add(this.borderTop);
			this.Controls.Add(this.barDockControl3);
			this.Controls.Add(this.barDockControl4);
			this.Controls.Add(this.barDockControl2);
			this.Controls.Add(this.barDockControl1);
			this.DoubleBuffered = true;
			this.Name = "DocumentView";
			this.Size = new Size(1158, 901);
			this.SizeChanged += new EventHandler(this.DocumentView_SizeChanged);
			((ISupportInitialize)(this.pnHost)).EndInit();
			((ISupportInitialize)(this.commandManager1)).EndInit();
			this.ResumeLayout(false);
		}
	}
}
