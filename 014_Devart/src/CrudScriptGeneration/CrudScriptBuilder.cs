/*
 * Builds the text of a CRUD stored-procedure script from user-supplied StringTemplate text. The
 * constructor sets up a template group with '$' delimiters: an outer script template and a
 * procedure-name template, both taken from the settings, plus three fixed sub-templates for the
 * parameter list, the column list and the WHERE clause. Each With method creates a new instance of
 * one template, fills it and returns the builder for chaining. ToString nests those instances into
 * the script and renders it, so WithScriptTable and WithProcedureTable must run first.
 */
using System.Collections.Generic;

namespace CrudScriptGeneration
{
    using global::Antlr4.StringTemplate;
using global::Antlr4.StringTemplate.Compiler;
    using Devart.SytaTor;

using global::Devart.SytaTor.DbObjectModels.Controllers.Crud;

internal class CrudScriptBuilder
    {
        private TemplateGroup templates;
        private Template ProcedureName;
        private Template Parameters;
        private Template Columns;
        private Template Where;
        private Template Template;
        private ISchemaObjectNameConverter Converter;

        public CrudScriptBuilder(SelectOptions settings, ISchemaObjectNameConverter converter, ITemplateErrorProvider errorProvider = null)
        {
            // Both template texts are required, and blank or whitespace-only text stops
            // construction before any group exists.
            if (string.IsNullOrWhiteSpace(settings.ProcedureNameTemplate) || string.IsNullOrWhiteSpace(settings.ProcedureTemplate))
            {
                throw new TemplateException();
            }

            Converter = converter;
            templates = new TemplateGroup('$', '$');
            // Column models reach the templates through this adaptor, which supplies the Name,
            // Type and AsParameter properties the sub-templates read.
            templates.RegisterModelAdaptor(typeof(IColumnModel), new ColumnModelAdaptor(converter, "p_"));
            if (errorProvider != null) templates.Listener = errorProvider;
            templates.DefineTemplate("script", settings.ProcedureTemplate, "schema", "procedure", "parameters", "table", "columns", "where");
            templates.DefineTemplate("procedure", settings.ProcedureNameTemplate, "table");
            // Each column renders as "IN param type", joined by a comma and a newline.
            templates.DefineTemplate("parameters", "$columns:{col|IN $col.AsParameter$ $col.Type$}; anchor, separator=\",\n\"$", "columns");
            templates.DefineTemplate("columns", "$columns:{col|$col.Name$}; wrap, anchor, separator=\", \"$", "columns");
            // If alldata is true, each condition also passes when its parameter is NULL, so a null
            // parameter does not filter on that column.
            templates.DefineTemplate("where", "$if(alldata)$$columns: { col | ($col.Name$ = $col.AsParameter$ OR $col.AsParameter$ IS NULL)}; wrap, anchor, separator =\" AND \"$ $else$$columns: { col | $col.Name$ = $col.AsParameter$}; wrap, anchor, separator=\" AND \"$ $endif$", "alldata", "columns");
        }

        public CrudScriptBuilder WithScriptTable(ITableModel model)
        {
            // A new instance on each call means that calling the method again replaces the earlier
            // attributes instead of adding to them.
            Template = templates.CreateStringTemplate(templates.RawGetTemplate("/script"));
            Template.Add("table", model.ModelName.ValidName);
            return this;
        }

        public CrudScriptBuilder WithProcedureTable(ITableModel model)
        {
            ProcedureName = templates.CreateStringTemplate(templates.RawGetTemplate("/procedure"));
            ProcedureName.Add("table", model.Name);
            return this;
        }

        public CrudScriptBuilder WithParameters(IEnumerable<IColumnModel> columns)
        {
            Parameters = templates.CreateStringTemplate(templates.RawGetTemplate("/parameters"));
            Parameters.Add("columns", columns);
            return this;
        }

        public CrudScriptBuilder WithColumns(IEnumerable<IColumnModel> columns)
        {
            Columns = templates.CreateStringTemplate(templates.RawGetTemplate("/columns"));
            Columns.Add("columns", columns);
            return this;
        }

        public CrudScriptBuilder WithWhere(IEnumerable<IColumnModel> columns, bool allData)
        {
            Where = templates.CreateStringTemplate(templates.RawGetTemplate("/where"));
            Where.Add("columns", columns);
            Where.Add("alldata", allData);
            return this;
        }

        public override string ToString()
        {
            // Only the procedure name is rendered early and checked by the converter; the other
            // parts are nested as templates.
            Template.Add("procedure", Converter.Validate(ProcedureName.Render()));
            Template.Add("parameters", Parameters);
            Template.Add("columns", Columns);
            Template.Add("where", Where);
            // 100 is the line width at which the wrap options break lists.
            return Template.Render(100);
        }
    }
}
