/*
 * Builds a serializable snapshot of documenter settings. The parameterless constructor fills only
 * the descriptive fields from a new GenerationModel. The internal constructor also records each
 * data connection as a server entry and copies the file name, format, open and timestamp flags and
 * format options from the generation options. Servers names each list element Server, so the
 * layout is aimed at XML serialization. Every constructor, accessor and method is marked
 * NoInlining, so the JIT keeps each one as a separate call.
 */
using System;
using System.Collections.Generic;
using Devart.SytaTor.Documenter.Interfaces;

namespace Devart.SytaTor.Documenter.Serialization
{
    [Serializable]
    public class SettingsSerializationModel
    {
        /// <summary>
        /// Leaves Servers null and the file settings at their defaults; only the GenerationModel
        /// fields get values.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public SettingsSerializationModel()
        {
            this.InitFromGenerationModel(new GenerationModel());
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal SettingsSerializationModel(DocumenterProperties properties, GenerationModel generationModel)
        {
            // Connections are copied in the order the properties list them, each wrapped in its
            // own ConnectionSerializationModel.
            this.Servers = new List<ConnectionSerializationModel>();

            foreach (IDataConnection connection in properties.Connections)
            {
                this.Servers.Add(new ConnectionSerializationModel(connection));
            }

            InitFromGenerationModel(generationModel);

            this.FileName = properties.GetGenerationOptions().FileName;
            this.FileFormat = properties.GetGenerationOptions().FileFormat;
            this.OpenAfterGeneration = properties.GetGenerationOptions().OpenAfterGeneration;
            this.AppendTimestamp = properties.GetGenerationOptions().AppendTimestamp;

            // This must come after the FileFormat assignment because the converter branches on
            // this.FileFormat; if it ran earlier it would see the default format.
            this.FormatOptions = this.CreateFormatOptionsSerializationModel(properties.GetGenerationOptions().FormatOptions);
        }

        /// <summary>
        /// Receives GenerationModel.Author. XML serialization uses the property name for the
        /// element, so renaming this property changes the stored format.
        /// </summary>
        public string Autor { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]get; [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]set; }

        public string Copyright { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]get; [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]set; }

        public string CreatedDateFormat { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]get; [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]set; }

        public string Description { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]get; [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]set; }

        public bool EnableBreadcrumbs { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]get; [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]set; }

        public string Header { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]get; [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]set; }

        public string Title { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]get; [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]set; }

        public string TitleImage { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]get; [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]set; }

        public string Style { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]get; [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]set; }

        public string FileName { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]get; [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]set; }

        public FileFormat FileFormat { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]get; [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]set; }

        /// <summary>
        /// Typed as object so it can hold a model for any format; it is null for every format
        /// except PDF.
        /// </summary>
        public object FormatOptions { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]get; [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]set; }

        public bool OpenAfterGeneration { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]get; [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]set; }

        public bool AppendTimestamp { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]get; [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]set; }

        /// <summary>
        /// Each connection is written as a Server element inside the list.
        /// </summary>
        [System.Xml.Serialization.XmlArrayItem("Server")]
        public List<ConnectionSerializationModel> Servers { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]get; [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]set; }

        /// <summary>
        /// Copies the nine descriptive fields and leaves the file and server settings to the
        /// constructors.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void InitFromGenerationModel(GenerationModel generationModel)
        {
            this.Autor = generationModel.Author;
            this.Copyright = generationModel.Copyright;
            this.CreatedDateFormat = generationModel.CreatedDateFormat;
            this.Description = generationModel.Description;
            this.EnableBreadcrumbs = generationModel.EnableBreadcrumbs;
            this.Header = generationModel.Header;
            this.Title = generationModel.Title;
            this.TitleImage = generationModel.TitleImage;
            this.Style = generationModel.Style;
        }

        /// <summary>
        /// Chooses by this.FileFormat, not by the runtime type of optionGroup. For PDF the group
        /// must be a PdfFormatOptions, because the direct cast throws otherwise.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object CreateFormatOptionsSerializationModel(IGenerationFormatOptions optionGroup)
        {
            if (this.FileFormat == FileFormat.Pdf)
            {
                return new PdfOptionsSerializationModel((PageLayoutOptions.PdfFormatOptions)optionGroup);
            }

            // Formats other than PDF store no options model.
            return null;
        }
    }
}
