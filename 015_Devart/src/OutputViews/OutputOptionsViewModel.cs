/*
 * Holds the output folder for folder-based formats and writes it into the shared GenerationOptions
 * on apply. The constructor derives the initial folder either from the stored file name or from a
 * default location named after the project file. It also wraps the same options in a
 * GeneralOptionsViewModel for the timestamp and open flags.
 */
using System;
using System.IO;
using DataGenerator;
using Devart.SytaTor;
using Devart.SytaTor.Documenter;
using Devart.SytaTor.Documenter.Model;
using Devart.Shell.Common;
using Devart.Shell.Common.Utils;
using DocumenterOptions;
using Devart.ComponentModel.MVVM;

namespace OutputViews
{
    class OutputOptionsViewModel : ViewModelBase
    {
        protected GenerationOptions options;
        private string _directory;
        private GeneralOptionsViewModel _commonOptions;

        public OutputOptionsViewModel(DataGeneratorDocument documenter,  GenerationOptions options)
        {
            this.options = options;
            SetGeneralOptions(new GeneralOptionsViewModel(options));

            // Default folder: the Documenter feature path plus the project file name without its
            // extension, so "Project1" for a project saved as "Project1" with any extension.
            string docDir = Path.Combine(SytaTorUtils.GetFeatureDefaultPath("Documenter"), Path.GetFileNameWithoutExtension(documenter.FileName));

            if (string.IsNullOrEmpty(options.FileName) || !CheckDirectory(options.FileName))
            {
                Directory = docDir;
            }
            else
            {
                // For HTML the stored file name already is the folder. Other formats store a file,
                // so "C:\Out\report.pdf" becomes the folder "C:\Out\report".
                if (options.FileFormat == FileFormat.Html)
                {
                    Directory = options.FileName;
                }
                else
                {
                    var directory = Path.GetDirectoryName(options.FileName);
                    Directory = Path.Combine(directory, Path.GetFileNameWithoutExtension(options.FileName));
                }
            }
        }

        public GeneralOptionsViewModel GetGeneralOptions()
        {
            return _commonOptions;
        }

        private void SetGeneralOptions(GeneralOptionsViewModel value)
        {
            _commonOptions = value;
        }

        public string Directory
        {
            get { return _directory; }
            set
            {
                if (_directory != value)
                {
                    _directory = value;
                    OnPropertyChanged("Directory");
                }
            }
        }
        
        #region Methods

        public virtual void ApplyOptions()
        {
            // Trimmed so stray spaces typed around the folder don't reach the file name. Derived
            // classes change the format after this call returns.
            options.FileName = _directory.Trim();
            options.FileFormat = FileFormat.Html;
            GetGeneralOptions().NotifyChanges();
        }

        /// <summary>
        /// Accepts only a valid path that has a directory part. "report.pdf" alone yields an empty
        /// directory name, so the constructor falls back to the default folder. The directory part
        /// is taken from options.FileName, which is the same value the constructor passes in.
        /// </summary>
        private bool CheckDirectory(string path)
        {
            if (!FileUtils.IsFileOrFolderPathValid(path))
                return false;

            return !string.IsNullOrEmpty(Path.GetDirectoryName(options.FileName));
        }
        
        #endregion Methods
    }
}
