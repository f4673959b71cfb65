/*
 * Dialog for choosing a paper kind, an orientation and a font scale. The caller loads it with
 * SetPageSettings and SetFontScale, shows it modally, and on OK reads the choices back through
 * GetPaperKind, IsLandscape and GetFontScale. The paper list holds only the keys of
 * PdfFormatOptions.PaperSizesMm, and every path that could leave no valid paper falls back to A4.
 */
using System;
using System.Drawing.Printing;
using System.Linq;
using System.Windows.Forms;
using Devart.Shell.Controls;
using PageLayoutOptions;

namespace DocumenterOptions
{
    /// <summary>
    /// The page setup of the PDF documentation: the paper (one of the kinds PdfFormatOptions knows the size of), its
    /// orientation and the scale of the fonts in percent.
    /// </summary>
    class PageSetupForm : SizeableDialog
    {
        private readonly ComboBox cbPaper = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Dock = DockStyle.Fill };
        private readonly RadioButton rbPortrait = new RadioButton { Text = "Portrait", AutoSize = true, Checked = true };
        private readonly RadioButton rbLandscape = new RadioButton { Text = "Landscape", AutoSize = true };
        /// <summary>
        /// The font scale runs from 10 to 400 percent; with no decimal places set, the value is a
        /// whole number.
        /// </summary>
        private readonly NumericUpDown nudFontScale = new NumericUpDown { Minimum = 10, Maximum = 400, Value = 100 };

        public PageSetupForm()
        {
            Text = "Page Setup";
            ClientSize = new System.Drawing.Size(320, 150);
            // The keys are added as boxed PaperKind values, so SelectedItem can be set with a
            // PaperKind and unboxed again by GetPaperKind.
            cbPaper.Items.AddRange(PdfFormatOptions.PaperSizesMm.Keys.Cast<object>().ToArray());
            TableLayoutPanel layout = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, Padding = new Padding(8) };
            layout.ColumnStyles.Add(new ColumnStyle());
            layout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            layout.Controls.Add(new Label { Text = "Paper:", AutoSize = true, Anchor = AnchorStyles.Left }, 0, 0);
            layout.Controls.Add(cbPaper, 1, 0);
            FlowLayoutPanel orientation = new FlowLayoutPanel { AutoSize = true };
            orientation.Controls.AddRange(new Control[] { rbPortrait, rbLandscape });
            layout.Controls.Add(new Label { Text = "Orientation:", AutoSize = true, Anchor = AnchorStyles.Left }, 0, 1);
            layout.Controls.Add(orientation, 1, 1);
            layout.Controls.Add(new Label { Text = "Font scale (%):", AutoSize = true, Anchor = AnchorStyles.Left }, 0, 2);
            layout.Controls.Add(nudFontScale, 1, 2);
            // Right-to-left flow places the first added button, Cancel, at the far right, with OK
            // to its left.
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true };
            Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
            buttons.Controls.AddRange(new Control[] { cancel, ok });
            Controls.Add(layout);
            Controls.Add(buttons);
            // Enter and Escape press OK and Cancel, whose DialogResult values close the modal
            // dialog with that result.
            AcceptButton = ok;
            CancelButton = cancel;
        }

        public int GetFontScale()
        {
            return (int)nudFontScale.Value;
        }

        public void SetFontScale(int value)
        {
            // NumericUpDown throws when given a value outside Minimum to Maximum, so the value is
            // clamped first: 5 becomes 10 and 500 becomes 400.
            nudFontScale.Value = Math.Max(nudFontScale.Minimum, Math.Min(nudFontScale.Maximum, value));
        }

        /// <summary>
        /// Shows the paper and orientation of the settings; a paper kind not offered leaves A4.
        /// </summary>
        public void SetPageSettings(PageSettings pageSettings)
        {
            // Reading PaperSize can throw InvalidPrinterException when the settings refer to no
            // valid printer; the kind then stays A4.
            PaperKind kind = PaperKind.A4;
            try
            {
                kind = pageSettings.PaperSize.Kind;
            }
            catch (InvalidPrinterException)
            {
            }
            cbPaper.SelectedItem = PdfFormatOptions.PaperSizesMm.ContainsKey(kind) ? kind : PaperKind.A4;
            // Both buttons are set explicitly, so the choice matches the settings whatever was
            // checked before.
            rbLandscape.Checked = pageSettings.Landscape;
            rbPortrait.Checked = !pageSettings.Landscape;
        }

        public PaperKind GetPaperKind()
        {
            return cbPaper.SelectedItem is PaperKind kind ? kind : PaperKind.A4;
        }

        public bool IsLandscape()
        {
            return rbLandscape.Checked;
        }
    }
}
