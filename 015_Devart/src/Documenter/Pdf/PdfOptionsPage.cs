/*
 * Builds the PDF options panel and binds its file box and two check boxes to a PdfExportViewModel
 * given through Options. The file name lives on the model itself, while the two flags live on the
 * model's Generator object. The browse button writes the chosen path back into the model, and the
 * page setup button runs the model's ExportCommand.
 */
using System.IO;
using System.Windows.Forms;
using Devart.Shell.Controls;

namespace Documenter.Pdf
{
    /// <summary>
    /// Options of the PDF format: the file, picked by hand or with the browse button, the page setup and the general
    /// flags, bound to the PDF view model.
    /// </summary>
    internal class PdfOptionsPage : ScalableControl
    {
        private readonly TextBox txtFile = new TextBox { Dock = DockStyle.Fill };
        private readonly Button btnBrowse = new Button { Text = "...", Width = 24 };
        private readonly Button btnPageSetup = new Button { Text = "Page Setup...", AutoSize = true };
        private readonly CheckBox chkAppendTimestamp = new CheckBox { Text = "Append timestamp to the file name", AutoSize = true };
        private readonly CheckBox chkOpen = new CheckBox { Text = "Open documentation after generation", AutoSize = true };
        private PdfExportViewModel options;

        public PdfOptionsPage()
        {
            // Column 1 takes all spare width (100 percent), so the file box stretches. The label
            // and browse columns keep the default ColumnStyle and size to their content. The check
            // boxes and the page setup button each sit on a row of their own, spanning all three
            // columns.
            TableLayoutPanel layout = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 3, AutoSize = true };
            layout.ColumnStyles.Add(new ColumnStyle());
            layout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            layout.ColumnStyles.Add(new ColumnStyle());
            layout.Controls.Add(new Label { Text = "File name:", AutoSize = true, Anchor = AnchorStyles.Left }, 0, 0);
            layout.Controls.Add(txtFile, 1, 0);
            layout.Controls.Add(btnBrowse, 2, 0);
            layout.Controls.Add(chkAppendTimestamp, 0, 1);
            layout.SetColumnSpan(chkAppendTimestamp, 3);
            layout.Controls.Add(chkOpen, 0, 2);
            layout.SetColumnSpan(chkOpen, 3);
            layout.Controls.Add(btnPageSetup, 0, 3);
            layout.SetColumnSpan(btnPageSetup, 3);
            Controls.Add(layout);
            btnBrowse.Click += (sender, e) => BrowseFile();
            // The model is read when the button is clicked, not here, so the command comes from
            // whatever Options holds at that moment.
            btnPageSetup.Click += (sender, e) => options.ExportCommand.Execute(null);
        }

        public PdfExportViewModel Options
        {
            get { return options; }
            set
            {
                options = value;
                // Old bindings are cleared before anything else, so assigning a new model, or
                // null, leaves no control still bound to the previous one.
                txtFile.DataBindings.Clear();
                chkAppendTimestamp.DataBindings.Clear();
                chkOpen.DataBindings.Clear();
                if (options == null)
                    return;
                // OnPropertyChanged writes each keystroke or click into the model at once rather
                // than when the control is validated.
                txtFile.DataBindings.Add("Text", options, "FileName", false, DataSourceUpdateMode.OnPropertyChanged);
                chkAppendTimestamp.DataBindings.Add("Checked", options.Generator, "AppendTimestamp", false, DataSourceUpdateMode.OnPropertyChanged);
                chkOpen.DataBindings.Add("Checked", options.Generator, "OpenAfterGeneration", false, DataSourceUpdateMode.OnPropertyChanged);
            }
        }

        /// <summary>
        /// The file is kept without its extension; Apply adds ".pdf".
        /// </summary>
        private void BrowseFile()
        {
            using (SaveFileDialog dialog = new SaveFileDialog { Filter = "(*.pdf) | *.pdf", FileName = txtFile.Text })
            {
                // On OK, a choice of C:\Docs\report.pdf is stored as C:\Docs\report; on Cancel the
                // model keeps its current name.
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    options.FileName = Path.Combine(Path.GetDirectoryName(dialog.FileName), Path.GetFileNameWithoutExtension(dialog.FileName));
            }
        }
    }
}
