namespace Devart.SytaTor.Documenter.Model
{
    using System;
    using Devart.SytaTor.Documenter.Interfaces;
    using SimpleFormats;
    using PageLayoutOptions;

    /// <summary>
	/// Represents options that can be used to generate a document.
	/// </summary>
	public class GenerationOptions
    {
        /// <summary>
        /// PDF options. The spreadsheet and Markdown options sit in separate fields, so switching
        /// FileFormat keeps each format's settings.
        /// </summary>
        private IGenerationFormatOptions formatOptions;
        private IGenerationFormatOptions exlOptions;
        private IGenerationFormatOptions mdOptions;
        private FileFormat fileFormat;
        private string fileName;
        private bool appendTimestamp;
        private bool openAfterGeneration;

        /// <summary>
        /// Initializes a new instance of the <see cref="GenerationOptions"/> class.
        /// </summary>
        public GenerationOptions()
        {
            exlOptions = new SimpleFormatOptions();
            mdOptions = new SimpleFormatOptions();
            formatOptions = new PdfFormatOptions();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GenerationOptions"/> class.
        /// </summary>
        /// <param name="options">The options.</param>
        public GenerationOptions(GenerationOptions options)
        {
            this.FileFormat = options.FileFormat;
            this.fileName = options.FileName;
            this.openAfterGeneration = options.OpenAfterGeneration;
            this.appendTimestamp = options.AppendTimestamp;
            // The casts expect the source to hold the concrete types that the default constructor
            // creates; any other implementation throws InvalidCastException here.
            this.exlOptions = new SimpleFormatOptions((SimpleFormatOptions)options.exlOptions);
            this.mdOptions = new SimpleFormatOptions((SimpleFormatOptions)options.mdOptions);
            this.formatOptions = new PdfFormatOptions((PdfFormatOptions)options.formatOptions);
        }

        /// <summary>
        /// Gets or sets the file format.
        /// </summary>
        /// <value>
        /// The file format.
        /// </value>
        public FileFormat FileFormat
        {
            get
            {
                return this.fileFormat;
            }
            set
            {
                this.fileFormat = value;
            }
        }

        /// <summary>
        /// Gets the format options.
        /// </summary>
        /// <value>
        /// The format options.
        /// </value>
        public IGenerationFormatOptions FormatOptions
        {
            // Returns only the options of the current format. Any FileFormat value other than Pdf,
            // Html or Markdown throws.
            get
            {
                if (this.FileFormat == FileFormat.Pdf)
                {
                    return this.formatOptions;
                }
                else if (this.FileFormat == FileFormat.Html)
                {
                    return this.exlOptions;
                }
                else if (this.FileFormat == FileFormat.Markdown)
                {
                    return this.mdOptions;
                }
                else
                {
                    throw new NotImplementedException("Unknown file format.");
                }
            }
        }

        /// <summary>
        /// Gets or sets the name of the file.
        /// </summary>
        /// <value>
        /// The name of the file.
        /// </value>
        public string FileName
        {
            get
            {
                return this.fileName;
            }
            set
            {
                this.fileName = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to timestamp the file.
        /// </summary>
        /// <value>
        /// <c>true</c> if timestamp file; otherwise, <c>false</c>.
        /// </value>
        public bool AppendTimestamp
        {
            get
            {
                return this.appendTimestamp;
            }
            set
            {
                this.appendTimestamp = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to open the file after generation.
        /// </summary>
        /// <value>
        /// <c>true</c> if open after generation; otherwise, <c>false</c>.
        /// </value>
        public bool OpenAfterGeneration
        {
            get
            {
                return this.openAfterGeneration;
            }
            set
            {
                this.openAfterGeneration = value;
            }
        }

        /// <summary>
        /// Unlike the copy constructor, this hands the target the same format option objects, so
        /// changes made through either instance affect both.
        /// </summary>
        internal void CopyTo(GenerationOptions options)
        {
            options.FileFormat = this.FileFormat;
            options.AppendTimestamp = this.AppendTimestamp;
            options.OpenAfterGeneration = this.OpenAfterGeneration;
            options.FileName = this.FileName;
            options.exlOptions = this.exlOptions;
            options.mdOptions = this.mdOptions;
            options.formatOptions = this.formatOptions;
        }

        /// <summary>
        /// Compares format, timestamp and open flags, plus the options of the current format only.
        /// FileName and the other formats' options are ignored. obj must be a GenerationOptions for
        /// the cast to succeed.
        /// </summary>
        public override bool Equals(object obj)
        {
            var that = (GenerationOptions)obj;
            return that.FileFormat == this.FileFormat &&
                that.AppendTimestamp == this.AppendTimestamp &&
                that.OpenAfterGeneration == this.OpenAfterGeneration &&
                that.FormatOptions.Equals(this.FormatOptions);
        }
    }
}
