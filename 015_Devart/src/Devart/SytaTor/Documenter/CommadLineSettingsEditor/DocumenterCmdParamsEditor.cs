/*
 * Builds the command-line settings editor for the documenter's "document" command.
 * DocumenterCmdEditorBuilder supplies the attribute keys, their display names, their value editors
 * and their starting enabled state, and it creates the model that wraps a
 * DocumenterCommandLineParameters instance. Each converter class reads and writes one property of
 * those parameters through the model, and some of them first show a file or folder dialog.
 * DocumenterCmdEditorBuilderModel turns the set of enabled keys into an argument list and hands it
 * to DocumenterCommandLineGenerator to produce the command text. The same key strings must match
 * across the attribute list, the name, editor and enabled switches, and the model.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Devart.SytaTor.Documenter.ConsoleMode;
using Devart.SytaTor.UI.CommandLineSettingsEditor;
using Devart.SytaTor.UI.CommandLineSettingsEditor.Interfaces;
using Devart.SytaTor.UI.CommandLineSettingsEditor.ViewModels;
using Devart.Shell;
using System.Collections.ObjectModel;
using Devart.SytaTor.DataExport.ConsoleMode;

namespace Devart.SytaTor.Documenter.CommadLineSettingsEditor
{
	public class DocumenterCmdEditorBuilder : CmdEditorBuilder
	{
		public DocumenterCmdEditorBuilder(IIocContainer container, DocumenterCommandLineParameters parameters)
			: base(container, parameters)
		{
		}

		/// <summary>
		/// GetCmdText below writes its own "document" literal rather than reading this property, so
		/// changing one does not change the other.
		/// </summary>
		public override string MainAttributeName
		{
			get { return "document"; }
		}

		/// <summary>
		/// Every key here also needs a matching case in GetAttributeName and
		/// GetAttributeEnabledStatus. "breadcrumbs" has no case in GetAttributeValueViewModel, so
		/// it gets a null value editor there. The model's UpdateParams carries only its enabled
		/// state into Parameters.Breadcrumbs.
		/// </summary>
		protected override IList<CmdAttributeViewModel> BuildAttributesViewModel()
		{
			var attributes = new List<CmdAttributeViewModel>();
			attributes.Add(GetAttributeViewModel("projfile", null, false, true));
			attributes.Add(GetAttributeViewModel("connection", null, false, true));
			attributes.Add(GetAttributeViewModel("database", null, false, true));
			attributes.Add(GetAttributeViewModel("password", null, false, true));
			attributes.Add(GetAttributeViewModel("documentformat", null, false, true));
			attributes.Add(GetAttributeViewModel("outputfile", null, false, true));
			attributes.Add(GetAttributeViewModel("author", null, false, true));
			attributes.Add(GetAttributeViewModel("copyright", null, false, true));
			attributes.Add(GetAttributeViewModel("created", null, false, true));
			attributes.Add(GetAttributeViewModel("doctitle", null, false, true));
			attributes.Add(GetAttributeViewModel("doclogo", null, false, true));
			attributes.Add(GetAttributeViewModel("docdescription", null, false, true));
		    attributes.Add(GetAttributeViewModel("breadcrumbs", null, false, true));			
			return attributes;
		}

		/// <summary>
		/// Returns null for every key, so no attribute is tied to another.
		/// </summary>
		protected override AttributeDependencyChecker GetAttributeDependencyCheker(string attributeKey)
		{
			return null;
		}

		/// <summary>
		/// Returns false for every key.
		/// </summary>
		protected override bool GetAttributeInputState(string attributeKey)
		{
			return false;
		}

		/// <summary>
		/// Maps each key to a localized label. Only "password" uses the shared SR resources, and
		/// any key not listed here falls through to the base implementation.
		/// </summary>
		protected override string GetAttributeName(string attributeKey)
		{
			switch (attributeKey)
			{
				case "projfile":
					return DocumenterSR.DocumenterCmdEditor_Project;
				case "connection":
					return DocumenterSR.DocumenterCmdEditor_Connection;
				case "database":
					return DocumenterSR.DocumenterCmdEditor_Database;
				case "password":
                    return SR.Password;
				case "documentformat":
					return DocumenterSR.DocumenterCmdEditor_DocumentFormat;
				case "outputfile":
					return DocumenterSR.DocumenterCmdEditor_OutputFile;
				case "author":
					return DocumenterSR.DocumenterCmdEditor_Author;
				case "copyright":
					return DocumenterSR.DocumenterCmdEditor_Copyright;
				case "created":
					return DocumenterSR.DocumenterCmdEditor_Created;
				case "doctitle":
					return DocumenterSR.DocumenterCmdEditor_DocTitle;
				case "doclogo":
					return DocumenterSR.DocumenterCmdEditor_DocLogo;
				case "docdescription":
					return DocumenterSR.DocumenterCmdEditor_DocDescription;
				case "breadcrumbs":
					return DocumenterSR.DocumenterCmdEditor_Breadcrumbs;
			}
			return base.GetAttributeName(attributeKey);
		}

		/// <summary>
		/// Picks the editor kind per key: dialog editors for paths (project, connection, output
		/// file, logo), a list editor for the format, and plain editors for text values.
		/// "breadcrumbs" and any unlisted key get null.
		/// </summary>
		protected override CmdAttributeValueViewModel GetAttributeValueViewModel(string attributeKey)
		{
			switch (attributeKey)
			{
				case "projfile":
					return new CmdAttributeDialogValueViewModel(Model, new ProjFileKeyAttributeDialogValueConverter());
				case "connection":
					return new CmdAttributeDialogValueViewModel(Model, new ConnectionAttributeDialogValueConverter());
				case "database":
					return new CmdAttributeValueViewModel(Model, new DatabaseAttributeValueConverter());
				case "password":
					return new CmdAttributeValueViewModel(Model, new PasswordAttributeValueConverter());
				case "documentformat":
					return new CmdAttributeEnumerableValueViewModel(Model, new DocumentFormatAttributeEnumerableValueConverter());
				case "outputfile":
					return new CmdAttributeDialogValueViewModel(Model, new OutputFileAttributeDialogValueConverter());
				case "author":
					return new CmdAttributeValueViewModel(Model, new AuthorAttributeValueConverter());
				case "copyright":
					return new CmdAttributeValueViewModel(Model, new CopyrightAttributeValueConverter());
				case "created":
					return new CmdAttributeValueViewModel(Model, new CreatedAttributeValueConverter());
				case "doctitle":
					return new CmdAttributeValueViewModel(Model, new DocTitleAttributeValueConverter());
				case "doclogo":
					return new CmdAttributeDialogValueViewModel(Model, new DocLogoKeyAttributeDialogValueConverter());
				case "docdescription":
					return new CmdAttributeValueViewModel(Model, new DocDescriptionAttributeValueConverter());				
			}
			return null;
		}


		protected override void InitializeModel(BaseCommandLineParameters parameters)
		{
			// The cast throws InvalidCastException unless the base passes a
			// DocumenterCommandLineParameters.
			Model = new DocumenterCmdEditorBuilderModel(Container, (DocumenterCommandLineParameters)parameters);
		}

        /// <summary>
        /// Sets the starting enabled state from the values already in the parameters. A key is on
        /// when its value is present: Author "" gives false, and Author "X" gives true. Connection
        /// is checked only against null. documentformat and breadcrumbs always start enabled. This
        /// reads Model, so it depends on InitializeModel having run first.
        /// </summary>
        protected override bool GetAttributeEnabledStatus(string attributeKey)
        {
            DocumenterCommandLineParameters parameters = (DocumenterCommandLineParameters)Model.Parameters;
            switch (attributeKey)
            {
                case "projfile":
                    return !string.IsNullOrEmpty(parameters.ProjFile);
                case "connection":
                    return parameters.Connection != null;
                case "database":
                    return !string.IsNullOrEmpty(parameters.Databases);
                case "password":
                    return !string.IsNullOrEmpty(parameters.Password);
                case "documentformat":
                    return true;
                case "author":
                    return !string.IsNullOrEmpty(parameters.Author);
                case "copyright":
                    return !string.IsNullOrEmpty(parameters.Copyright);
                case "created":
                    return !string.IsNullOrEmpty(parameters.Created);
                case "doclogo":
                    return !string.IsNullOrEmpty(parameters.DocLogo);
                case "doctitle":
                    return !string.IsNullOrEmpty(parameters.DocTitle);
                case "docdescription":
                    return !string.IsNullOrEmpty(parameters.DocDescription);
                case "outputfile":
                    return !string.IsNullOrEmpty(parameters.OutputFile);
                case "breadcrumbs":
                    return true;
            }
            return base.GetAttributeEnabledStatus(attributeKey);
        }
	}

	public class DocumenterCmdEditorBuilderModel : CmdEditorBuilderModel
	{
		/// <summary>
		/// Created once in the constructor from the same parameters instance given to the base
		/// class.
		/// </summary>
		private readonly DocumenterCommandLineGenerator commandGenerator;

		public DocumenterCmdEditorBuilderModel(IIocContainer container, DocumenterCommandLineParameters parameters)
			: base(container, parameters)
		{
			// CreateGenerator is virtual, so an override runs here before a derived class's own
			// constructor body has run.
			commandGenerator = CreateGenerator(container, parameters);
		}

		/// <summary>
		/// Builds the argument keys, starting with "document" and followed by every enabled key in
		/// the order AttributesToEnabledStatus enumerates them. "breadcrumbs" is added even when it
		/// is off. For example, with projfile=true, author=false and breadcrumbs=false, the args
		/// are ["document", "projfile", "breadcrumbs"] and Parameters.Breadcrumbs is false.
		/// </summary>
		public override string GetCmdText()
		{
			var args = new List<string> { "document" };
			// This has to run before the generator call so the generator sees the current
			// breadcrumbs flag.
			UpdateParams();
		    args.AddRange(AttributesToEnabledStatus.Where(GetAttributesEnableStatus).Select(el => el.Key));
            return commandGenerator.GetCommandLineText(args);
		}

		public override string GetGeneratorType()
		{
			return "Documenter";
		}

		protected virtual DocumenterCommandLineGenerator CreateGenerator(IIocContainer container, DocumenterCommandLineParameters parameters)
		{
			return new DocumenterCommandLineGenerator(container, parameters);
		}

		/// <summary>
		/// The "as" cast yields null, and the assignment then throws NullReferenceException, if
		/// Parameters is not DocumenterCommandLineParameters.
		/// </summary>
		protected virtual void UpdateParams()
        {
            (Parameters as DocumenterCommandLineParameters).Breadcrumbs = AttributesToEnabledStatus["breadcrumbs"];
        }

        /// <summary>
        /// Always keeps "breadcrumbs" in the argument list, so its false state also reaches the
        /// generator through Parameters.Breadcrumbs.
        /// </summary>
        protected virtual bool GetAttributesEnableStatus(KeyValuePair<string, bool> element)
        {
            return element.Value || element.Key == "breadcrumbs";
        }
	}

	/// <summary>
	/// Edits the project file path through an open-file dialog limited to .ddoc files.
	/// </summary>
	public class ProjFileKeyAttributeDialogValueConverter : IAttributeDialogValueConverter
	{
		public bool GetDialogValue(out object newValue, CmdEditorBuilderModel model)
		{
			var parameters = (DocumenterCommandLineParameters)model.Parameters;
			// The extension already includes its dot, so the result is "(*.ddoc) | *.ddoc".
			string filter = string.Format("(*{0}) | *{0}", ".ddoc");
            // The dialog starts from the current ProjFile. Its bool result and newValue come
            // straight from the shared helper.
            return CmdSettingsEditorUtils.GetOpenFileDialogValue(out newValue, parameters.ProjFile, filter);
		}

		public object GetValueFromModel(CmdEditorBuilderModel model)
		{
			return ((DocumenterCommandLineParameters)model.Parameters).ProjFile;
		}

		/// <summary>
		/// "value as string" stores null for any value that is not a string.
		/// </summary>
		public void SetValueToModel(CmdEditorBuilderModel model, object value)
		{
			((DocumenterCommandLineParameters)model.Parameters).ProjFile = value as string;
		}
	}

    /// <summary>
    /// Edits the logo path through an open-file dialog limited to .png files, starting from the
    /// current DocLogo.
    /// </summary>
    public class DocLogoKeyAttributeDialogValueConverter : IAttributeDialogValueConverter
    {
        public bool GetDialogValue(out object newValue, CmdEditorBuilderModel model)
        {
            var parameters = (DocumenterCommandLineParameters)model.Parameters;
            var extension = "png";
            string filter = string.Format("(*.{0}) | *.{0}", extension);
            return CmdSettingsEditorUtils.GetOpenFileDialogValue(out newValue, parameters.DocLogo, filter);
        }

        public object GetValueFromModel(CmdEditorBuilderModel model)
        {
            return ((DocumenterCommandLineParameters)model.Parameters).DocLogo;
        }

        public void SetValueToModel(CmdEditorBuilderModel model, object value)
        {
            ((DocumenterCommandLineParameters)model.Parameters).DocLogo = value as string;
        }
    }

	/// <summary>
	/// Offers one list entry per FileFormat member. Each entry's Key is the enum value and its
	/// Value is the upper-cased name, so Pdf is shown as "PDF".
	/// </summary>
	public class DocumentFormatAttributeEnumerableValueConverter : IAttributeEnumerableValueConverter
	{
		public ObservableCollection<SourceItem> GetEnumerableSource(CmdEditorBuilderModel model)
		{
			ObservableCollection<SourceItem> source = new ObservableCollection<SourceItem>();
			foreach (FileFormat type in Enum.GetValues(typeof(FileFormat)))
			{
				source.Add(new SourceItem() { Key = type, Value = type.ToString().ToUpper() });
			}
			return source;
		}

		public object GetValueFromModel(CmdEditorBuilderModel model)
		{
			return ((DocumenterCommandLineParameters)model.Parameters).DocumentFormat;
		}

		/// <summary>
		/// Expects the Key of an entry from GetEnumerableSource, because the unboxing cast throws
		/// on other types.
		/// </summary>
		public void SetValueToModel(CmdEditorBuilderModel model, object value)
		{
			((DocumenterCommandLineParameters)model.Parameters).DocumentFormat = (FileFormat)value;
		}
	}

	/// <summary>
	/// Chooses the dialog for the output path from the current DocumentFormat.
	/// </summary>
	public class OutputFileAttributeDialogValueConverter : IAttributeDialogValueConverter
	{
		public bool GetDialogValue(out object newValue, CmdEditorBuilderModel model)
		{
			var parameters = (DocumenterCommandLineParameters)model.Parameters;
			// Pdf output is picked as a single .pdf file, and every other format falls through to
			// a folder browser. Changing the format later does not adjust an OutputFile value that
			// is already stored.
			if (parameters.DocumentFormat == FileFormat.Pdf)
			{
				var extension = "pdf";
				string filter = string.Format("(*.{0}) | *.{0}", extension);
				return CmdSettingsEditorUtils.GetOpenFileDialogValue(out newValue, parameters.OutputFile, filter);
			}

			return CmdSettingsEditorUtils.GetFolderBrowserDialogValue(out newValue, parameters.OutputFile);
		}

		public object GetValueFromModel(CmdEditorBuilderModel model)
		{
			return ((DocumenterCommandLineParameters)model.Parameters).OutputFile;
		}

		public void SetValueToModel(CmdEditorBuilderModel model, object value)
		{
			((DocumenterCommandLineParameters)model.Parameters).OutputFile = value as string;
		}
	}
}
