/*
 * Holds the state of a PDF export dialog. The constructor picks an initial file name without
 * extension, taken either from the saved generation options or from a default under the Documenter
 * feature folder. Apply writes the PDF format and the ".pdf" name back into the options and
 * notifies the general options view model. ExportCommand opens a page setup dialog that reads and
 * writes the font scale, paper kind and orientation held in the PDF format options.
 */
using System;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Input;
using DevExpress.XtraEditors;
using DevExpress.XtraPrinting;
using DataGenerator;
using Devart.SytaTor;
using Devart.SytaTor.Documenter;
using Devart.SytaTor.Documenter.Model;
using Devart.Shell;
using Devart.Shell.Common;
using Devart.Shell.Common.Utils;
using DocumenterOptions;
using Devart.ComponentModel.MVVM;

internal class PdfExportViewModel : ViewModelBase
{
    public PdfExportViewModel(DataGeneratorDocument document, GenerationOptions options)
    {
        this.options = options;

        Generator = new GeneralOptionsViewModel(options);

        var defaultPath = Path.Combine(SytaTorUtils.GetFeatureDefaultPath("Documenter"), Path.GetFileNameWithoutExtension(document.FileName));
        defaultFileName = defaultPath;

        // An empty or invalid saved name falls back to the default. A saved PDF name loses its
        // extension: "C:\out\report.pdf" becomes "C:\out\report".
        if (string.IsNullOrEmpty(options.FileName) || !FileUtils.IsFileOrFolderPathValid(options.FileName))
        {
            FileName = defaultFileName;
        }
        else if (options.FileFormat == FileFormat.Pdf)
        {
            FileName = Path.Combine(Path.GetDirectoryName(options.FileName), Path.GetFileNameWithoutExtension(options.FileName));
        }
        else if (options.FileName.StartsWith(defaultPath))
        {
            // A saved path under the default folder is reset to the default name for this
            // document.
            FileName = defaultFileName;
        }
        else
        {
            // Otherwise the saved name is treated as a folder: "D:\docs" with document
            // "sales.dgen" gives "D:\docs\sales".
            FileName = Path.Combine(options.FileName, Path.GetFileNameWithoutExtension(document.FileName));
        }

        ExportCommand = new PageSetupCommand(options);
    }

    public GeneralOptionsViewModel Generator { get; private set; }

    public string FileName
    {
        get
        {
            return fileName;
        }

        set
        {
            // PropertyChanged is raised only when the value actually changes.
            if (fileName != value)
            {
                fileName = value;
                OnPropertyChanged("FileName");
            }
        }
    }

    public ICommand ExportCommand { get; private set; }

    public void Apply()
    {
        options.FileFormat = FileFormat.Pdf;
        // The name is kept without its extension (the overwrite check adds ".pdf" too): "report"
        // becomes "report.pdf", and a name with dots ("root@127.0.0.1:3306") keeps them.
        string name = fileName.Trim();
        options.FileName = name.EndsWith(".pdf", StringComparison.OrdinalIgnoreCase) ? name : name + ".pdf";
        // This runs after both option values are set, so the notification sees the new format and
        // name.
        Generator.NotifyChanges();
    }

    private GenerationOptions options;

    private string defaultFileName;

    private string fileName;

    private class PageSetupCommand : ICommand
    {
        public PageSetupCommand(GenerationOptions options)
        {
            this.options = options;
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            // The cast throws InvalidCastException unless FormatOptions holds PdfFormatOptions.
            var pdfOptions = (PageLayoutOptions.PdfFormatOptions)options.FormatOptions;

            var form = new PageSetupForm();
            form.SetFontScale(pdfOptions.GetFontScale());

            // The shared default page settings are cloned, so setting the paper size and
            // orientation here leaves them unchanged.
            var pageSettings = (PageSettings)PageSettingsHelper.DefaultPageSettings.Clone();
            var paperSize = pageSettings.PrinterSettings.PaperSizes.Cast<PaperSize>().FirstOrDefault(p => p.Kind == pdfOptions.GetPaperKind());

            // If the printer has no paper size of the stored kind, the clone keeps its default
            // paper size.
            if (paperSize != null)
            {
                pageSettings.PaperSize = paperSize;
            }

            pageSettings.Landscape = pdfOptions.GetLandscape();
            form.SetPageSettings(pageSettings);
            var result = form.ShowDialog(ServiceManager.Windows.DialogOwner);

            // On Cancel or any other result, the options stay unchanged.
            if (result == DialogResult.OK)
            {
                pdfOptions.SetFontScale(form.GetFontScale());
                pdfOptions.SetPageSettings(form.GetPaperKind(), form.IsLandscape());
            }
        }

        private GenerationOptions options;
    }
}
