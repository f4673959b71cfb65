/*
 * Builds the folder options panel for a format written to a folder. The folder box is bound to the
 * Directory of an OutputOptionsViewModel given through Options, and the two check boxes are bound
 * to the object the model's GetGeneralOptions returns. The browse button opens a folder dialog at
 * the current text and writes the chosen path back into the model.
 */
using System.Windows.Forms;
using Devart.Shell.Controls;

namespace OutputViews
{
    /// <summary>
    /// Options of a format written to a folder (HTML, Markdown): the folder, picked by hand or with the browse
    /// button, and the general flags, bound to the format's view model.
    /// </summary>
    internal class FormatOptionsPanel : ScalableControl
    {
        private readonly TextBox txtFolder = new TextBox { Dock = DockStyle.Fill };
        private readonly Button btnBrowse = new Button { Text = "...", Width = 24 };
        private readonly CheckBox chkAppendTimestamp = new CheckBox { Text = "Append timestamp to the folder name", AutoSize = true };
        private readonly CheckBox chkOpen = new CheckBox { Text = "Open documentation after generation", AutoSize = true };
        private OutputOptionsViewModel options;

        public FormatOptionsPanel()
        {
            // The middle column takes all spare width, so the folder box stretches; the check
            // boxes span all three columns on rows of their own.
            TableLayoutPanel layout = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 3, AutoSize = true };
            layout.ColumnStyles.Add(new ColumnStyle());
            layout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            layout.ColumnStyles.Add(new ColumnStyle());
            layout.Controls.Add(new Label { Text = "Folder:", AutoSize = true, Anchor = AnchorStyles.Left }, 0, 0);
            layout.Controls.Add(txtFolder, 1, 0);
            layout.Controls.Add(btnBrowse, 2, 0);
            layout.Controls.Add(chkAppendTimestamp, 0, 1);
            layout.SetColumnSpan(chkAppendTimestamp, 3);
            layout.Controls.Add(chkOpen, 0, 2);
            layout.SetColumnSpan(chkOpen, 3);
            Controls.Add(layout);
            btnBrowse.Click += (sender, e) => BrowseFolder();
        }

        public OutputOptionsViewModel Options
        {
            get { return options; }
            set
            {
                options = value;
                // Bindings to the previous model are removed first, so reassigning, or setting
                // null, leaves no control bound to the old model.
                txtFolder.DataBindings.Clear();
                chkAppendTimestamp.DataBindings.Clear();
                chkOpen.DataBindings.Clear();
                if (options == null)
                    return;
                // OnPropertyChanged pushes each keystroke or click into the model immediately
                // instead of on validation.
                txtFolder.DataBindings.Add("Text", options, "Directory", false, DataSourceUpdateMode.OnPropertyChanged);
                chkAppendTimestamp.DataBindings.Add("Checked", options.GetGeneralOptions(), "AppendTimestamp", false, DataSourceUpdateMode.OnPropertyChanged);
                chkOpen.DataBindings.Add("Checked", options.GetGeneralOptions(), "OpenAfterGeneration", false, DataSourceUpdateMode.OnPropertyChanged);
            }
        }

        private void BrowseFolder()
        {
            // The dialog opens at the folder typed in the box; on Cancel the model is left
            // unchanged.
            using (FolderBrowserDialog dialog = new FolderBrowserDialog { SelectedPath = txtFolder.Text })
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    options.Directory = dialog.SelectedPath;
            }
        }
    }
}
