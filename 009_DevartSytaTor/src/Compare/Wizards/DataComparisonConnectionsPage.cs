/*
 * Provides the wizard page where the data comparison's source and target connections are chosen.
 * It reads the DataComparison from the wizard's controller. On a reload it copies each existing
 * provider's storage type, schema name and connection support into the matching side of the
 * source/target control. It builds a database metadata provider back from a side's properties.
 * Each property change refreshes the buttons and, outside loading, marks the wizard modified.
 */
using System;
using Devart.SytaTor;
using Devart.SytaTor.Compare.MetadataProviders;
using Devart.SytaTor.Controls;
using Devart.Shell;
using Devart.Shell.Common;
using Devart.Shell.Controls;
using Devart.Shell.Wizards;
using DevExpress.XtraEditors;

namespace Devart.SytaTor.Compare.Wizards
{
	public class DataComparisonConnectionsPage : ComparisonConnectionsPage
	{
		public DataComparisonConnectionsPage(IWizard wizard) : base(wizard)
		{
			Tracer.WriteInfoLine("ConnectionsPage: Create.", Array.Empty<object>());
			this.InitializeComponent();
			this.Initialize();
			DataComparison comparison = ((DataComparisonWizard)base.Wizard).Controller.DataComparison;
			// A comparison running target-to-source keeps the same control but swaps the side
			// captions.
			if (comparison != null && !comparison.SourceToTargetDirection)
			{
				this.SetTargetToSourceDirection();
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		protected override DatabaseComparison Comparison
		{
			get
			{
				return ((DataComparisonWizard)base.Wizard).Controller.DataComparison;
			}
		}

		/// <summary>
		/// A null destination gives null without reaching CreateMetadataProvider.
		/// </summary>
		public IMetadataProvider GetProvider(IDestination destination)
		{
			if (destination == null)
			{
				return null;
			}
			return this.CreateMetadataProvider(destination);
		}

		protected virtual void SetTargetToSourceDirection()
		{
			base.SourceTargetControl.SourceStorageCaption = GlossaryRes.Target;
			base.SourceTargetControl.TargetStorageCaption = GlossaryRes.Source;
		}

		protected override IMetadataProvider CreateMetadataProvider(IDestination destination)
		{
			StorageTypes type = destination.Type;
			// Only connection destinations get a provider; every other storage type yields null.
			if (type != StorageTypes.Connection)
			{
				return null;
			}
			string schemaName = (string)destination.GetProperty(DestinationProperty.SchemaName);
			IDatabaseMetadataProvider provider = MetadataProviderFactory.CreateDatabaseProvider(((DataComparisonWizard)base.Wizard).Container, (IDataConnectionSupport)destination.GetProperty(DestinationProperty.ConnectionSupport), schemaName);
			// The side takes the box's database as it is: an empty box is not filled with the connection's, so
			// CheckConnectionsValid asks for both databases.
			provider.SchemaName = schemaName;
			return provider;
		}

		protected override SourceTargetControl CreateSourceTargetControl()
		{
			return new SourceTargetControl(SupportedTypes, ((DataComparisonWizard)base.Wizard).Container, ((DataComparisonWizard)base.Wizard).Controller.AllowEditConnections, false, false);
		}

		/// <summary>
		/// State is copied into the control only on a reload with a comparison present. The storage
		/// type is set before the properties, so they land on a destination of that type.
		/// </summary>
		protected override void LoadStateInternal(bool reload)
		{
			Tracer.WriteInfoLine("ConnectionsPage: Load state, reload = {0}.", new object[]
			{
				reload
			});
			this.dataComparison = ((DataComparisonWizard)base.Wizard).Controller.DataComparison;
			if (reload && dataComparison != null)
			{
				if (dataComparison.SourceProvider != null)
				{
					base.SourceTargetControl.SourceStorageType = dataComparison.SourceProvider.Type;
					this.UpdateMetadataProvider(base.SourceTargetControl.SourceDestination, dataComparison.SourceProvider);
				}
				if (dataComparison.TargetProvider != null)
				{
					base.SourceTargetControl.TargetStorageType = dataComparison.TargetProvider.Type;
					this.UpdateMetadataProvider(base.SourceTargetControl.TargetDestination, dataComparison.TargetProvider);
				}
			}
			this.UpdateButtons();
			base.LoadStateInternal(reload);
		}

		/// <summary>
		/// Expects a database metadata provider, since only its schema name and connection support
		/// are copied.
		/// </summary>
		protected virtual void UpdateMetadataProvider(IDestination destination, IMetadataProvider provider)
		{
			IDatabaseMetadataProvider databaseMetadataProvider = provider as IDatabaseMetadataProvider;
			// The name goes first, as on the schema comparison's page.
			destination.SetProperty(DestinationProperty.SchemaName, databaseMetadataProvider.SchemaName);
			destination.SetProperty(DestinationProperty.ConnectionSupport, databaseMetadataProvider.ConnectionSupport);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			base.SourceTargetControl.SuspendLayout();
			base.SuspendLayout();
			base.SourceTargetControl.TabIndex = 0;
			base.SourceTargetControl.Location = new System.Drawing.Point(6, 15);
			base.SourceTargetControl.Size = new System.Drawing.Size(477, 184);
			base.SourceTargetControl.Name = "sourceTargetControl";
			base.SourceTargetControl.PropertyChanged += new EventHandler<PropertyChangedEventArgs<DestinationProperty>>(this.SourceTargetControl_PropertyChanged);
			base.SourceTargetControl.Dock = System.Windows.Forms.DockStyle.Fill;
			base.Controls.Add(base.SourceTargetControl);
			base.Name = "DataComparisonConnectionsPage";
			base.SourceTargetControl.ResumeLayout(false);
			base.SourceTargetControl.PerformLayout();
			base.ResumeLayout(false);
			base.PerformLayout();
		}

		private void Initialize()
		{
		}

		/// <summary>
		/// The IsLoading check keeps the property sets made by LoadStateInternal from marking the
		/// wizard modified.
		/// </summary>
		private void SourceTargetControl_PropertyChanged(object sender, EventArgs e)
		{
			this.UpdateButtons();
			if (!base.IsLoading)
			{
				((Wizard)base.Wizard).SetModified();
			}
		}

		/// <summary>
		/// Refreshed from the wizard's controller on every LoadStateInternal call.
		/// </summary>
		protected DataComparison dataComparison;

		private System.ComponentModel.IContainer components;
	}
}
