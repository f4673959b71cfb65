using System;
using System.ComponentModel;
using Devart.SytaTor.DataGeneration;
using Devart.SytaTor.DataGeneration.Interfaces;
using Devart.SytaTor.DataGeneration.Views;
using Devart.SytaTor.DbObjects;

namespace Devart.SytaTor.DataGeneration.MySql.Views
{
	/// <summary>
	/// Property editor for generation column with MySqlGeometry type
	/// </summary>
	public class MySqlGeometryGeneratorView : Devart.Shell.Controls.ScalableControl, IGeneratorOptionsView
	{

		MySqlPointGeneratorView pointView;
		MySqlLineStringGeneratorView linestringView;
		MySqlPolygonGeneratorView polygonView;
		MySqlMultiPointGeneratorView multipointView;
		MySqlMultiLineStringGeneratorView multilineView;
		MySqlMultiPolygonGeneratorView multipolygonView;

		GeneratorOptionsViewModel viewModel;

		private System.ComponentModel.IContainer components = null;

		public MySqlGeometryGeneratorView()
			: base()
		{
			InitializeComponent();
		}

		#region IGeneratorOptionsView

		public GeneratorOptionsViewModel ViewModel
		{
			set => viewModel = value; get => viewModel;
		}

		public void OnReady()
		{
			var vm = (MySqlGeometryGeneratorViewModel)this.ViewModel;

			if (xtraTabControl.TabPages.Count == 0)
			{
				this.SuspendLayout();
				xtraTabControl.SuspendLayout();

				var pointPage = (DevExpress.XtraTab.XtraTabPage)xtraTabControl.TabPages.Add("Point");
				pointPage.SuspendLayout();
				pointPage.Padding = new System.Windows.Forms.Padding(8);
				pointView = new MySqlPointGeneratorView();
				pointView.SuspendLayout();
				pointView.Dock = System.Windows.Forms.DockStyle.Fill;
				pointView.Margin = new System.Windows.Forms.Padding(0);
				pointPage.Controls.Add(pointView);

				var linestringPage = (DevExpress.XtraTab.XtraTabPage)xtraTabControl.TabPages.Add("Linestring");
				linestringPage.SuspendLayout();
				linestringPage.Padding = new System.Windows.Forms.Padding(8);
				linestringView = new MySqlLineStringGeneratorView();
				linestringView.SuspendLayout();
				linestringView.Dock = System.Windows.Forms.DockStyle.Fill;
				linestringView.Margin = new System.Windows.Forms.Padding(0);
				linestringPage.Controls.Add(linestringView);

				var polygonPage = (DevExpress.XtraTab.XtraTabPage)xtraTabControl.TabPages.Add("Polygon");
				polygonPage.SuspendLayout();
				polygonPage.Padding = new System.Windows.Forms.Padding(8);
				polygonView = new MySqlPolygonGeneratorView();
				polygonView.SuspendLayout();
				polygonView.Dock = System.Windows.Forms.DockStyle.Fill;
				polygonView.Margin = new System.Windows.Forms.Padding(0);
				polygonPage.Controls.Add(polygonView);

				var multipointPage = (DevExpress.XtraTab.XtraTabPage)xtraTabControl.TabPages.Add("MultiPoint");
				multipointPage.SuspendLayout();
				multipointPage.Padding = new System.Windows.Forms.Padding(8);
				multipointView = new MySqlMultiPointGeneratorView();
				multipointView.SuspendLayout();
				multipointView.Dock = System.Windows.Forms.DockStyle.Fill;
				multipointView.Margin = new System.Windows.Forms.Padding(0);
				multipointPage.Controls.Add(multipointView);

				var multilinePage = (DevExpress.XtraTab.XtraTabPage)xtraTabControl.TabPages.Add("MultiLinestring");
				multilinePage.SuspendLayout();
				multilinePage.Padding = new System.Windows.Forms.Padding(8);
				multilineView = new MySqlMultiLineStringGeneratorView();
				multilineView.SuspendLayout();
				multilineView.Dock = System.Windows.Forms.DockStyle.Fill;
				multilineView.Margin = new System.Windows.Forms.Padding(0);
				multilinePage.Controls.Add(multilineView);

				var multipolygonPage = (DevExpress.XtraTab.XtraTabPage)xtraTabControl.TabPages.Add("MultiPolygon");
				multipolygonPage.SuspendLayout();
				multipolygonPage.Padding = new System.Windows.Forms.Padding(8);
				multipolygonView = new MySqlMultiPolygonGeneratorView();
				multipolygonView.SuspendLayout();
				multipolygonView.Dock = System.Windows.Forms.DockStyle.Fill;
				multipolygonView.Margin = new System.Windows.Forms.Padding(0);
				multipolygonPage.Controls.Add(multipolygonView);

				foreach (var control in xtraTabControl.TabPages)
				{
					var containerControl = (System.Windows.Forms.Control)control;
					containerControl.Controls[0].ResumeLayout();
					containerControl.ResumeLayout();
				}

				xtraTabControl.ResumeLayout();
				this.ResumeLayout(true);
			}

			this.pointView.ViewModel = vm.PointGeneratorViewModel;
			this.pointView.OnReady();

			this.linestringView.ViewModel = vm.LineStringGeneratorViewModel;
			this.linestringView.OnReady();

			this.polygonView.ViewModel = vm.PolygonGeneratorViewModel;
			this.polygonView.OnReady();

			this.multipointView.ViewModel = vm.MultiPointGeneratorViewModel;
			this.multipointView.OnReady();

			this.multilineView.ViewModel = vm.MultiLineStringGeneratorViewModel;
			this.multilineView.OnReady();

			this.multipolygonView.ViewModel = vm.MultiPolygonGeneratorViewModel;
			this.multipolygonView.OnReady();

			this.xtraTabControl.SelectedTabPageIndex = 0;
		}

		#endregion // IGeneratorOptionsView

		#region IDisposable

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#endregion // IDisposable

		#region Component Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.xtraTabControl = new DevExpress.XtraTab.XtraTabControl();
			((System.ComponentModel.ISupportInitialize)(this.xtraTabControl)).BeginInit();
			this.SuspendLayout();
			// 
			// xtraTabControl
			// 
			this.xtraTabControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.xtraTabControl.Location = new System.Drawing.Point(0, 0);
			this.xtraTabControl.Margin = new System.Windows.Forms.Padding(0);
			this.xtraTabControl.Name = "xtraTabControl";
			this.xtraTabControl.Size = new System.Drawing.Size(561, 299);
			this.xtraTabControl.TabIndex = 0;
			// 
			// MySqlGeometryGeneratorView
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.xtraTabControl);
			this.Name = "MySqlGeometryGeneratorView";
			this.Size = new System.Drawing.Size(561, 299);
			((System.ComponentModel.ISupportInitialize)(this.xtraTabControl)).EndInit();
			this.ResumeLayout(false);

		}
		private DevExpress.XtraTab.XtraTabControl xtraTabControl;

		#endregion Component Designer generated code
	}
}
