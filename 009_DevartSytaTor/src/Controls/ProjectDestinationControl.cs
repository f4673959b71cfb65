/*
 * Lets the user pick a project file path as a comparison destination and exposes the resolved
 * project through the bindable Project property. The Project getter loads the project lazily and
 * caches it. Every edit to the path box clears that cache and raises a property change, so the
 * next read reloads from the new path.
 */
namespace Devart.SytaTor.Controls
{
	using Devart.SytaTor.Compare;
	using Devart.SytaTor.Events.Projects;
	using Devart.SytaTor.Compare.MetadataProviders;
		using Devart.Shell;
	using DevExpress.XtraEditors;
	using DevExpress.XtraEditors.Controls;
	using System;
	using System.ComponentModel;
	using System.IO;
	using System.Linq;
	using System.Windows.Forms;

	public class ProjectDestinationControl : DestinationControl
	{
		private IContainer components = null;

		private LabelControl lbProject;

		private Devart.Windows.Forms.XtraEditors.DButtonEdit edProject;
		private TableLayoutPanel tlpLayout;

		private IDbProject _project = null;

		public ProjectDestinationControl()
		{
			this.InitializeComponent();
			this.InitLocalization();
			// Runs after InitializeComponent, because the editor and its change handler must
			// already exist.
			this.SetDefaultProject();
		}

		private void SetDefaultProject()
		{
			IDbProject firstDbProject = ServiceManager.Projects.Projects.FirstOrDefault() as IDbProject;
			if (firstDbProject != null)
			{
				this.edProject.EditValue = firstDbProject.ProjectPath;
				// Assigned after EditValue, because setting EditValue fires the change handler,
				// which clears the cache.
				this._project = firstDbProject;
			}
		}

		#region IDestination

		public override StorageTypes Type => StorageTypes.Project;

		public override bool IsBusy => false;

		public override bool IsValid => Project != null;

		public override bool CanCopy => false;

		/// <summary>
		/// A null result is not cached, so each read calls GetProject again until the path names an
		/// existing file.
		/// </summary>
		private IDbProject Project => _project ?? (_project = GetProject());

		private IDbProject GetProject()
		{
			// A missing file yields null, which makes IsValid false.
			if (!File.Exists(edProject.Text))
				return null;

			return (IDbProject)ServiceManager.Projects.CreateProject(Guid.Empty, edProject.Text, false);
		}

		#endregion

		#region IBindablePropertyProvider

		public override bool IsPropertySupported(DestinationProperty destinationProperty)
		{
			return destinationProperty == DestinationProperty.Project;
		}

		public override object GetProperty(DestinationProperty property)
		{
			switch (property)
			{
				case DestinationProperty.Project:
					return Project;

				default:
					throw new NotSupportedException();
			}
		}

		public override void SetProperty(DestinationProperty property, object value)
		{
			switch (property)
			{
				case DestinationProperty.Project:
					var project = value as IDbProject;
					if (project != null)
					{
						edProject.EditValue = project.ProjectPath;
						// Same order as in SetDefaultProject: the cache is filled only after the
						// path change has cleared it.
						_project = project;
					}
					else
					{
						// Any other value is treated as a path text. The change handler then
						// clears the cache, so the project is reloaded from this text.
						edProject.EditValue = value?.ToString();
					}
					RaiseBindablePropertyChanged(property);
					break;

				default:
					throw new NotSupportedException();
			}
		}

		public override void UpdateProperty(DestinationProperty property)
		{
		}
		#endregion

		public override bool NeedChangeProvider(IMetadataProvider provider)
		{
			// The cast is reached only when Type is Project. Projects are compared by reference,
			// so an equal but separate instance still needs a new provider.
			return provider == null || provider.Type != StorageTypes.Project ||
					((ProjectMetadataProvider)provider).Project != Project;
		}


		public override void CopyFrom(IDestination source)
		{
			SetProperty(DestinationProperty.Project, source.GetProperty(DestinationProperty.Project));
		}

		private void InitializeComponent()
		{
			this.lbProject = new LabelControl();
			this.edProject = new Devart.Windows.Forms.XtraEditors.DButtonEdit();
			this.tlpLayout = new TableLayoutPanel();
			this.tlpLayout.SuspendLayout();
			this.SuspendLayout();

			this.lbProject.Location = new System.Drawing.Point(0, 0);
			this.lbProject.Margin = new Padding(0, 0, 0, 4);
			this.lbProject.Name = "lbProject";
			this.lbProject.Size = new System.Drawing.Size(68, 13);
			this.lbProject.TabIndex = 1;
			this.lbProject.Text = "&Project Name:";

			this.edProject.Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right;
			this.edProject.Location = new System.Drawing.Point(0, 17);
			this.edProject.Margin = new Padding(0);
			this.edProject.Name = "edProject";
			this.edProject.Size = new System.Drawing.Size(367, 20);
			this.edProject.TabIndex = 2;
			this.edProject.EditValueChanged += EdProject_EditValueChanged;
			this.edProject.ButtonClick += this.edProject_ButtonClick;

			tlpLayout.ColumnCount = 1;
			tlpLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
			tlpLayout.Controls.Add(this.edProject, 0, 1);
			tlpLayout.Controls.Add(this.lbProject, 0, 0);
			tlpLayout.Dock = DockStyle.Fill;
			tlpLayout.Location = new System.Drawing.Point(0, 0);
			tlpLayout.Name = "tlpLayout";
			tlpLayout.RowCount = 3;
			tlpLayout.RowStyles.Add(new RowStyle());
			tlpLayout.RowStyles.Add(new RowStyle());
			tlpLayout.RowStyles.Add(new RowStyle());
			tlpLayout.Size = new System.Drawing.Size(367, 186);
			tlpLayout.TabIndex = 3;
			
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.Controls.Add(this.tlpLayout);
			this.Dock = System.Windows.Forms.DockStyle.Fill;
			this.Name = "ProjectDestinationControl";
			this.Padding = Devart.Windows.Forms.Paddings.DefaultPadding;
			this.Size = new System.Drawing.Size(367, 186);
			this.tlpLayout.ResumeLayout(false);
			this.tlpLayout.PerformLayout();
			this.ResumeLayout(false);
		}

		private void edProject_ButtonClick(object sender, ButtonPressedEventArgs e)
		{
			var eventArgs = new BrowseForProjectEventArgs();
			ServiceManager.Events.GetEvent<BrowseForProjectEvent>().Publish(eventArgs);
			// Handlers of the published event fill Result. Assigning it fires EditValueChanged,
			// which drops the cached project.
			this.edProject.EditValue = eventArgs.Result;
		}

		private void EdProject_EditValueChanged(object sender, EventArgs e)
		{
			this._project = null;
			this.RaiseBindablePropertyChanged(DestinationProperty.Project);
		}

		private void InitLocalization()
		{
			this.lbProject.Text = Devart.SytaTor.CompareRes.ProjectDestinationControl_lbProject_Text;
		}

		#region IEquatable<IDestination> Members

		public override bool Equals(IDestination target)
		{
			// Reference comparison: destinations match only when both resolve to the same project
			// instance, or both to null.
			return (object)this.Project == target.GetProperty(DestinationProperty.Project);
		}
		#endregion
	}
}
