/*
 * Checks CRUD procedure templates by first flagging a blank name or body template and then
 * constructing the MySQL builder that matches the options' concrete type, so that template
 * problems reach the supplied error provider. A TemplateException during construction counts as
 * failure; errors filed under the internal template names "script" and "procedure" are then
 * relabelled with the names the user sees. Validate returns true only when neither the empty check
 * nor construction reported a failure.
 */
using System;
using System.Collections.Generic;
using Antlr4.StringTemplate;
using Antlr4.StringTemplate.Compiler;
using Devart.SytaTor;
using Devart.Shell;

namespace Devart.SytaTor.DbObjectModels.Controllers.Crud.MySql.Internal
{
    internal class TemplateValidator : ITemplateValidator
    {
        private ISchemaObjectNameConverter _schemaNameConverter;

        public TemplateValidator(IIocContainer serviceProvider)
        {
            // The converter is resolved once here and passed to every builder that Validate
            // constructs.
            _schemaNameConverter = serviceProvider.Resolve<ISchemaObjectNameConverter>();
        }

        public bool Validate(TemplateOptions options, ITemplateErrorProvider errorProvider)
        {
            // Blank-template errors are recorded first and the result is kept. Construction still
            // runs afterwards, so any other errors are collected too, and a construction that
            // succeeds returns the negation of this flag.
            bool errors = CheckEmptyErrors(options, errorProvider);
            // Each branch returns, so only the first matching options type is checked. The builder
            // is created only for what its constructor reports, and the object is then discarded.
            if (options is InsertOptions insert)
            {
                try
                {
                    new MySqlInsertScriptBuilder(insert, _schemaNameConverter, errorProvider);
                    return !errors;
                }
                catch (TemplateException)
                {
                    RenameTemplateErrors(errorProvider.Errors);
                    return false;
                }
            }

            if (options is SelectOptions select)
            {
                try
                {
                    new MySqlSelectScriptBuilder(select, _schemaNameConverter, errorProvider);
                    return !errors;
                }
                catch (TemplateException)
                {
                    RenameTemplateErrors(errorProvider.Errors);
                    return false;
                }
            }

            if (options is UpdateOptions update)
            {
                try
                {
                    // This resolves to the Internal UpdateScriptBuilder. It throws
                    // TemplateException itself when either template is blank, so blank update
                    // templates always end in false here. It also casts errorProvider to
                    // ITemplateErrorListener; a provider that lacks that interface fails with
                    // InvalidCastException, which is not caught.
                    new UpdateScriptBuilder(update, _schemaNameConverter, errorProvider);
                    return !errors;
                }
                catch (TemplateException)
                {
                    RenameTemplateErrors(errorProvider.Errors);
                    return false;
                }
            }

            if (options is DeleteOptions delete)
            {
                try
                {
                    new MySqlDeleteScriptCompiler(delete, _schemaNameConverter, errorProvider);
                    return !errors;
                }
                catch (TemplateException)
                {
                    RenameTemplateErrors(errorProvider.Errors);
                    return false;
                }
            }

            // Options of any other type get only the empty check.
            return !errors;
        }

        /// <summary>
        ///  Rename the errors for the templates of stored procedures.
        /// </summary>
        /// <param name="errors">The list of errors about compilation of templates.</param>
        private static void RenameTemplateErrors(IEnumerable<TemplateErrorInfo> errors)
        {
            foreach (var error in errors)
            {
                // The names match those the Internal update builder defines. For example, an error
                // in "script" becomes "procedure code", the same label CheckEmptyErrors uses.
                if (string.Equals(error.TemplateName, "script", StringComparison.Ordinal))
                {
                    error.TemplateName = "procedure code";
                }
                else if (string.Equals(error.TemplateName, "procedure", StringComparison.Ordinal))
                {
                    error.TemplateName = "procedure name";
                }
            }
        }

        /// <summary>
        /// Check the errors for the empty templates.
        /// </summary>
        /// <param name="options">The options for generating a stored procedures.</param>
        /// <param name="errorProvider">Handler for compilation errors.</param>
        /// <returns>true if errors exist; otherwise, false.</returns>
        private static bool CheckEmptyErrors(TemplateOptions options, ITemplateErrorProvider errorProvider)
        {
            var found = false;
            
            if (string.IsNullOrWhiteSpace(options.ProcedureNameTemplate))
            {
                errorProvider.TemplateError(new TemplateErrorInfo("procedure name", "Template cannot be empty"));
                found = true;
            }

            if (string.IsNullOrWhiteSpace(options.ProcedureTemplate))
            {
                errorProvider.TemplateError(new TemplateErrorInfo("procedure code", "Template cannot be empty"));
                found = true;
            }

            return found;
        }
    }
}
