/*
 * Reads the documenter's command-line options into private fields and then runs a documentation
 * job from them. ReadOption runs once per option, stores each value it recognises and passes other
 * names to the base provider. CheckForRequiredOptions and BeforeDoWork reject a run that has
 * neither a project file nor a connection. DoWorkInternal then drives a DocumenterRunner in a
 * fixed order: load the project, load the connection, choose the databases, copy the stored
 * options onto the runner's generation options and cover page, and generate, turning each failure
 * into an exit code. Runner output goes through LoggedOutput, which also writes messages and
 * errors to this provider's log.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Globalization;
using System.IO;
using Devart.SytaTor.Documenter.Model;
using Devart.Shell;
using Devart.Shell.Core.CommandLine;
using Devart.SytaTor.Utils.ConsoleMode;
using DocumenterConsole;

namespace Devart.SytaTor.Documenter.ConsoleMode
{
    /// <summary>
    /// Command line provider for the documenter.
    /// </summary>
    public abstract class CommandLineProvider : ConnectableCommandLineProvider
    {
        /// <summary>
        /// Path of a project file; when it is set, DoWorkInternal loads it before any connection,
        /// and the file must exist.
        /// </summary>
        private string projectFile;
        /// <summary>
        /// Raw /database value: empty, a comma-separated list of names, or the exact text
        /// ALLDATABASES. When left empty, it is filled from the connection's current database.
        /// </summary>
        private string databaseString;
        /// <summary>
        /// Stays Html unless /documentformat names Pdf or Markdown.
        /// </summary>
        private FileFormat fileFormat = FileFormat.Html;
        private string author;
        private string copyright;
        /// <summary>
        /// Kept as text and applied as the cover page's date format string, not parsed as a date.
        /// </summary>
        private string created;
        private string docTitle;
        private string docDescription;
        private string docLogoFile;
        private string outputFile;
        /// <summary>
        /// False unless /breadcrumbs gives a value that ConvertToBool reads as true; it is always
        /// copied to the cover page.
        /// </summary>
        private bool breadcrumbsEnabled;

        /// <summary>
        /// Initializes a new instance of the <see cref="CommandLineProvider"/> class.
        /// </summary>
        /// <param name="provider">The provider id (Constants.MySqlProviderId).</param>
        public CommandLineProvider(string provider)
            : base(provider)
        {
        }

        #region methods

        /// <summary>
        /// Возвращает описание параметров для данного аргумента
        /// </summary>
        /// <remarks>
        /// Возвращает описание опций (команд и параметров) для данного аргумента, если это необходимо для вывода хелпа
        /// </remarks>
        public override IDictionary<string, string> GetArgumentsDescription()
        {
            // Only one argument, document, is described for help output.
            return new Dictionary<string, string>
                       {
                           {
                               "document",
                               DocumenterSR.DocumenterArgumentCommandLineParameterDescription
                               }
                       };
        }

        /// <summary>
        /// Возвращает описание опции по переданному аргументу (с переводом)
        /// </summary>
        /// <remarks>
        /// Возвращает описание опций (команд и параметров) для данного аргумента, если это необходимо для вывода хелпа
        /// </remarks>
        public override System.Collections.Generic.IDictionary<string, string> GetOptionsDescription(string argument, CommandLineOutputFormatType formatType)
        {
            // Starts from the base descriptions so the connection options inherited from the base
            // stay listed.
            IDictionary<string, string> result = base.GetOptionsDescription(argument, formatType);

            // IDictionary.Add throws if the base has already described a key, so each of these
            // names must differ from the base provider's options.
            result.Add("projfile", DocumenterSR.ProjfileCommandLineParameterDescription);
            result.Add("database", DocumenterSR.DatabaseCommandLineParameterDescription);
            result.Add("documentformat", DocumenterSR.DocumentFormatCommandLineParameterDescription);
            result.Add("author", DocumenterSR.AuthorCommandLineParameterDescription);
            result.Add("copyright", DocumenterSR.CopyrightCommandLineParameterDescription);
            result.Add("created", DocumenterSR.CreatedCommandLineParameterDescription);
            result.Add("doclogo", DocumenterSR.DocLogoCommandLineParameterDescription);
            result.Add("doctitle", DocumenterSR.DocTitleCommandLineParameterDescription);
            result.Add("docdescription", DocumenterSR.DocDescriptionCommandLineParameterDescription);
            result.Add("breadcrumbs", DocumenterSR.BreadcrumbsCommandLineParameterDescription);
            result.Add("outputfile", DocumenterSR.OutpuFileCommandLineParameterDescription);
            return result;
        }

        /// <summary>
        /// Part of the "right" template method, reading input options
        /// </summary>
        /// <param name="argument">Argument written in the command line.</param>
        /// <param name="option">Option to process.</param>
        public override void ReadOption(string argument, ICommandLineOption option)
        {
            // Lowercased with the invariant culture so that /ProjFile and /projfile reach the same
            // case below; the name is checked against the argument before any value is stored.
            string optionName = option.Name.ToLowerInvariant();
            ValidateOption(argument, optionName);

            switch (optionName)
            {
                case "outputfile":
                    outputFile = option.Value;
                    break;
                case "projfile":
                    projectFile = option.Value;
                    break;
                case "database":
                    databaseString = option.Value;
                    break;
                case "documentformat":
                    // Values are compared without regard to case against the enum names, so pdf,
                    // PDF and Pdf all select Pdf; any other value throws exit code 15 with the
                    // unknown-switch message.
                    if (string.Compare(option.Value.ToLower(), FileFormat.Pdf.ToString().ToLower()) == 0)
                    {
                        fileFormat = FileFormat.Pdf;
                    }
                    else if (string.Compare(option.Value.ToLower(), FileFormat.Html.ToString().ToLower()) == 0)
                    {
                        fileFormat = FileFormat.Html;
                    }
                    else if (string.Compare(option.Value.ToLower(), FileFormat.Markdown.ToString().ToLower()) == 0)
                    {
                        fileFormat = FileFormat.Markdown;
                    }
                    else
                    {
                        throw new CommandLineException(15, string.Format(CultureInfo.CurrentCulture, ErrorsRes.CmdLineUnknownSwitch, option.Name));
                    }
                    break;
                case "author":
                    this.author = option.Value;
                    break;
                case "copyright":
                    this.copyright = option.Value;
                    break;
                case "created":
                    this.created = option.Value;
                    break;
                case "doclogo":
                    docLogoFile = option.Value;
                    break;
                case "doctitle":
                    this.docTitle = option.Value;
                    break;
                case "docdescription":
                    this.docDescription = option.Value;
                    break;
                case "breadcrumbs":
                    // ConvertToBool returns null for text it cannot read as a boolean, and that is
                    // reported as exit code 15 rather than leaving the flag unchanged.
                    bool? breadcrumbsEnabledValue = ConvertToBool(option.Value);
                    if (!breadcrumbsEnabledValue.HasValue)
                    {
                        throw new CommandLineException(15, string.Format(CultureInfo.CurrentCulture,
                                                                         ErrorsRes.CmdLineUnknownSwitch,
                                                                         option.Name));
                    }

                    breadcrumbsEnabled = breadcrumbsEnabledValue.Value;
                    break;
                default:
                    // Names not handled here, such as the connection options, are read by the base
                    // provider.
                    base.ReadOption(argument, option);
                    break;
            }
        }

        /// <summary>
        /// Prepares the source and target <see cref="T:DbConnectionStringBuilder"/> objects.
        /// </summary>
        /// <remarks>
        /// By default this method throws exceptions if cannot prepare any of the 2 objects.
        /// </remarks>
        protected override void PrepareConnections()
        {
            if (string.IsNullOrEmpty(ConnectionString) && !string.IsNullOrEmpty("projfile"))
            {
                return;
            }

            base.PrepareConnections();
        }

        /// <devdoc>
        /// Method is invoked to check whether all required options exist.
        /// Returns option name if it is required but not found or null otherwise.
        /// </devdoc>
        protected override string CheckForRequiredOptions(string argument)
        {
            // Any one of a connection string, a project connection string or a project file
            // satisfies the check; with none of them, connection is reported as the missing
            // option.
            if (string.IsNullOrEmpty(ConnectionString) && string.IsNullOrEmpty(ProjectConnectionString) && string.IsNullOrEmpty(projectFile))
            {
                return "connection";
            }

            return null;
        }

        /// <summary>
        /// Is method before initial input options reading. If return true, the options into base input reaging process will
        /// not reading.
        /// </summary>
        /// <param name="commandLine">Command line object.</param>
        protected override void BeforeDoWork(ICommandLine commandLine)
        {
            base.BeforeDoWork(commandLine);

            // Stricter than CheckForRequiredOptions: a project connection string alone does not
            // count. A run needs a project file or a connection string, otherwise exit code 12
            // names both connection and projfile.
            if (string.IsNullOrEmpty(projectFile) && string.IsNullOrEmpty(ConnectionString))
            {
                throw new CommandLineException(12,
                    string.Format(DocumenterSR.CommandLineCheckOptionsErrorMessageTemplate, "connection", "projfile"));
            }
        }

        /// <devdoc>
        /// Method makes work according with argument and options. Is fundamental function of command line.
        /// </devdoc>
        protected override int DoWorkInternal(ICommandLine commandLine)
        {
            // LoggedOutput lets the runner report through this provider's output and its log.
            DocumenterRunner worker = new DocumenterRunner(this.ProviderId, new LoggedOutput(this));

            if (!string.IsNullOrEmpty(projectFile))
            {
                // A missing project file is thrown as exit code 105, while a CommandLineException
                // raised inside LoadProject is written as an error and its own exit code is
                // returned.
                if (!File.Exists(projectFile))
                    throw new CommandLineException(105, string.Format(ErrorsRes.FileNotExists, projectFile));

                try
                {
                    worker.LoadProject(projectFile);
                }
                catch (CommandLineException ex)
                {
                    Output.WriteError(ex.Message);
                    return ex.ExitCode;
                }
            }

            if (!string.IsNullOrEmpty(ConnectionString))
            {
                try
                {
                    // Loaded after the project, so a connection string given together with a
                    // project file is applied second; a DbException while connecting is written
                    // out and ends the run with exit code 40.
                    worker.LoadConnection(ConnectionString);
                }
                catch (DbException exception)
                {
                    Output.WriteError(exception.Message);
                    return 40;
                }

                // With no /database option, the database the connection points at is used, so a
                // run with only a connection documents just that database.
                if (string.IsNullOrEmpty(databaseString))
                {
                    databaseString = worker.GetDatabase();
                }
            }

            // When no database is known at all, as with a project file and no /database, null is
            // passed to the runner.
            if (string.IsNullOrEmpty(databaseString))
            {
                worker.DescribeDatabases(null);
            }
            else
            {
                // Each name is trimmed, so "db1, db2" yields db1 and db2.
                string[] targetDatabases = Array.ConvertAll(databaseString.Split(','), name => name.Trim());
                // The whole raw value must equal ALLDATABASES exactly, case and spacing included;
                // that case passes an empty array instead of the split list.
                if (string.Equals(databaseString, "ALLDATABASES", StringComparison.Ordinal))
                {
                    worker.DescribeDatabases(new string[0]);
                }
                else
                {
                    worker.DescribeDatabases(targetDatabases);
                }
            }

            var targetDatabaseItems = worker.GetSelectedModels();
            // If nothing is selected after the describe step, the run ends with exit code 108.
            if (targetDatabaseItems == null || targetDatabaseItems.Length == 0)
            {
                throw new CommandLineException(108, ConsoleSR.ErrorCodesNoObject);
            }

            // Options are applied only after the models are selected, so they overwrite the
            // defaults the runner built for the cover page.
            InitializeOptions(worker.GetGenerationOptions(), worker.GetCoverPageModel(), targetDatabaseItems);

            try
            {
                worker.GenerateDocument();
            }                
            catch (AggregateException targetInvocationException)
            {
                // A DocumenterException wrapped in an AggregateException maps to exit code 2; any
                // other aggregated failure propagates.
                if (targetInvocationException.InnerException is DocumenterException)
                {
                    return 2;
                }
                throw;
            }
            return 0;
        }

        /// <summary>
        /// Copies the stored options onto the runner's objects. FileName and FileFormat are always
        /// assigned, even when the output file is null. The text fields replace cover page values
        /// only when non-empty, so omitted options keep the model's defaults. The breadcrumbs flag
        /// is always set from the parsed value.
        /// </summary>
        protected virtual void InitializeOptions(GenerationOptions generationOptions, GenerationModel generationModel, DocModel[] targetDatabases)
        {
            generationOptions.FileName = outputFile;
            generationOptions.FileFormat = fileFormat;
            if (!string.IsNullOrEmpty(author)) generationModel.Author = author;
            if (!string.IsNullOrEmpty(docTitle)) generationModel.Title = docTitle;
            if (!string.IsNullOrEmpty(docDescription)) generationModel.Description = docDescription;
            if (!string.IsNullOrEmpty(copyright)) generationModel.Copyright = copyright;
            if (!string.IsNullOrEmpty(created)) generationModel.CreatedDateFormat = created;
            if (!string.IsNullOrEmpty(docLogoFile)) generationModel.TitleImage = docLogoFile;
            generationModel.EnableBreadcrumbs = breadcrumbsEnabled;
        }

        /// <devdoc>
        /// Changes Included prop of docmodel collection recurcively.
        /// </devdoc>
        protected void SetIncludableRecurcive(DocModel docModel, string memberName, bool include)
        {
            // Sets Included on the member with this name when the model has one; the cast throws
            // InvalidCastException if that member is not IIncludable.
            IProperty memberProperty = docModel.GetMember(memberName);
            if (memberProperty != null)
            {
                ((IIncludable)memberProperty).Included = include;
            }

            // A collection passes the same change to every item, so a member name applied at the
            // top reaches each object below it.
            DocModelCollection collectionobject = docModel as DocModelCollection;
            if (collectionobject != null)
            {
                foreach (var docModelItem in collectionobject)
                {
                    this.SetIncludableRecurcive((DocModel)docModelItem, memberName, include);
                }
            }

            // Member values that are themselves models are walked too, so nested collections and
            // objects are covered at any depth.
            foreach (var docModelMemberItem in docModel.Members)
            {
                DocModel modelObject = docModelMemberItem.Value as DocModel;

                if (modelObject != null)
                {
                    this.SetIncludableRecurcive(modelObject, memberName, include);
                }
            }
        }

        #endregion

        /// <summary>
        /// The run's output; its messages and errors are also added to the /log file.
        /// </summary>
        private class LoggedOutput : IOutput
        {
            /// <summary>
            /// Every call is forwarded to this provider's Output; only WriteMessage and WriteError
            /// also go to the log, so plain text and progress are not logged.
            /// </summary>
            private readonly CommandLineProvider provider;

            public LoggedOutput(CommandLineProvider provider)
            {
                this.provider = provider;
            }

            public void Write(string text)
            {
                provider.Output.Write(text);
            }

            public void WriteMessage(string message)
            {
                provider.Output.WriteMessage(message);
                // Logged after the console write, so the log gets the same text the user saw.
                provider.WriteLogMessage(message);
            }

            public void WriteProgress(string message, string name)
            {
                provider.Output.WriteProgress(message, name);
            }

            public void WriteError(string message)
            {
                provider.Output.WriteError(message);
                provider.WriteLogMessage(message);
            }
        }
    }
}
