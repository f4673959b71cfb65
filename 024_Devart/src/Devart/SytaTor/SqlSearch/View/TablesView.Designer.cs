namespace Devart.SytaTor.SqlSearch.View
{
	partial class TablesView
	{
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (this.components != null))
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		private void InitializeComponent()
		{
			this.tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
			this.tlObjectTypeView = new SqlSearchControls.FilteredTree();
			this.tlpFooter = new System.Windows.Forms.TableLayoutPanel();
			this.btOk = new DevExpress.XtraEditors.SimpleButton();
			this.btCancel = new DevExpress.XtraEditors.SimpleButton();
			this.tableLayoutPanel.SuspendLayout();
			this.tlpFooter.SuspendLayout();
			this.SuspendLayout();
			// 
			// tableLayoutPanel
			// 
			this.tableLayoutPanel.AutoSize = true;
			this.tableLayoutPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.tableLayoutPanel.ColumnCount = 1;
			this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanel.Controls.Add(this.tlObjectTypeView, 0, 0);
			this.tableLayoutPanel.Controls.Add(this.tlpFooter, 0, 1);
			this.tableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tableLayoutPanel.Location = new System.Drawing.Point(0, 0);
			this.tableLayoutPanel.Margin = new System.Windows.Forms.Padding(0);
			this.tableLayoutPanel.Name = "tableLayoutPanel";
			this.tableLayoutPanel.RowCount = 2;
			this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
			this.tableLayoutPanel.Size = new System.Drawing.Size(315, 310);
			this.tableLayoutPanel.TabIndex = 0;
			// 
			// tlObjectTypeView
			// 
			this.tlObjectTypeView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.tableLayoutPanel.SetColumnSpan(this.tlObjectTypeView, 3);
			this.tlObjectTypeView.Location = new System.Drawing.Point(8, 8);
			this.tlObjectTypeView.Margin = new System.Windows.Forms.Padding(8);
			this.tlObjectTypeView.Name = "tlObjectTypeView";
			this.tlObjectTypeView.Size = new System.Drawing.Size(299, 270);
			this.tlObjectTypeView.TabIndex = 0;
			// 
			// tlpFooter
			// 
			this.tlpFooter.AutoSize = true;
			this.tlpFooter.ColumnCount = 3;
			this.tlpFooter.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tlpFooter.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tlpFooter.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tlpFooter.Controls.Add(this.btOk, 0, 0);
			this.tlpFooter.Controls.Add(this.btCancel, 2, 0);
			this.tlpFooter.Dock = System.Windows.Forms.DockStyle.Right;
			this.tlpFooter.Location = new System.Drawing.Point(145, 286);
			this.tlpFooter.Margin = new System.Windows.Forms.Padding(0);
			this.tlpFooter.Name = "tlpFooter";
			this.tlpFooter.RowCount = 1;
			this.tlpFooter.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tlpFooter.Size = new System.Drawing.Size(170, 24);
			this.tlpFooter.TabIndex = 5;
			// 
			// btOk
			// 
			this.btOk.Location = new System.Drawing.Point(8, 0);
			this.btOk.Margin = new System.Windows.Forms.Padding(8, 0, 4, 0);
			this.btOk.Name = "btOk";
			this.btOk.Size = new System.Drawing.Size(75, 24);
			this.btOk.TabIndex = 3;
			this.btOk.Text = "OK";
			this.btOk.Click += new System.EventHandler(this.btOk_Click);
			// 
			// btCancel
			// 
			this.btCancel.Location = new System.Drawing.Point(87, 0);
			this.btCancel.Margin = new System.Windows.Forms.Padding(0, 0, 8, 0);
			this.btCancel.Name = "btCancel";
			this.btCancel.Size = new System.Drawing.Size(75, 24);
			this.btCancel.TabIndex = 4;
			this.btCancel.Text = "Cancel";
			this.btCancel.Click += new System.EventHandler(this.btCancel_Click);
			// 
			// TablesView
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.tableLayoutPanel);
			this.Name = "TablesView";
			this.Size = new System.Drawing.Size(315, 310);
			this.tableLayoutPanel.ResumeLayout(false);
			this.tableLayoutPanel.PerformLayout();
			this.tlpFooter.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel;
		private SqlSearchControls.FilteredTree tlObjectTypeView;
		private DevExpress.XtraEditors.SimpleButton btOk;
		private DevExpress.XtraEditors.SimpleButton btCancel;
		private System.Windows.Forms.TableLayoutPanel tlpFooter;
	}
}
