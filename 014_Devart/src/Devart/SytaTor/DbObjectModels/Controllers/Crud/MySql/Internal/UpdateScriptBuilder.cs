/*
 * Compiles the user's update templates into a StringTemplate group with '$' delimiters, next to
 * fixed helper templates that render column lists. The constructor defines every template. Each
 * With/Add method creates a fresh instance of one template and stores it in a field, and Build
 * plugs those instances, plus the already rendered procedure name, into the main "script"
 * template. WithTable and AddProcedureName must run before Build, because Build dereferences both
 * fields.
 */
using System;
using System.Collections.Generic;
using Antlr4.StringTemplate;
using Antlr4.StringTemplate.Compiler;
using Devart.SytaTor;

namespace Devart.SytaTor.DbObjectModels.Controllers.Crud.MySql.Internal
{
    internal class UpdateScriptBuilder
    {
        private Template _main;
        private Template _procedure;
        private Template _parameters;
        private Template _assignments;
        private Template _columns;
        private Template _where;

        private TemplateGroup _group;

        private ISchemaObjectNameConverter _schemaNameConverter;

        public UpdateScriptBuilder(UpdateOptions options, ISchemaObjectNameConverter schemaNameConverter, ITemplateErrorProvider errorProvider = null)
        {
            // Blank templates are rejected before any group work, and TemplateValidator treats the
            // exception as a validation failure.
            if (string.IsNullOrWhiteSpace(options.ProcedureNameTemplate) ||
                string.IsNullOrWhiteSpace(options.ProcedureTemplate))
            {
                throw new TemplateException();
            }

            _schemaNameConverter = schemaNameConverter;

            _group = new TemplateGroup('$', '$');
            // Property lookups such as col.Name, col.AsParameter and col.Type on IColumnModel
            // values in this group go through ColumnModelAdaptor.
            _group.RegisterModelAdaptor(typeof(IColumnModel), new ColumnModelAdaptor(schemaNameConverter, "p_"));

            if (errorProvider != null)
            {
                _group.Listener = (ITemplateErrorListener)errorProvider;
            }

            // The body template may reference all eight attributes. WithTable sets table, and
            // Build sets every other one except schema.
            _group.DefineTemplate(
                "script",
                options.ProcedureTemplate,
                new[] { "schema", "procedure", "parameters", "table", "assignments", "columns", "where", "select" });

            _group.DefineTemplate("procedure", options.ProcedureNameTemplate, new[] { "table" });
            // For columns id and name, this yields "IN <id param> <id type>," followed by the name
            // entry on the next line. The anchor option aligns wrapped lines with the first
            // element.
            _group.DefineTemplate("parameters", "$columns:{col|IN $col.AsParameter$ $col.Type$}; anchor, separator=\",\n\"$",
                new[] { "columns" });
            _group.DefineTemplate("assignments",
                "$columns:{col|$col.Name$ = $col.AsParameter$}; wrap, anchor, separator=\", \"$",
                new[] { "columns" });
            _group.DefineTemplate("columns", "$columns:{col|$col.Name$}; wrap, anchor, separator=\", \"$",
                new[] { "columns" });
            // With key columns a and b, this yields "a = <a param> AND b = <b param>". The wrap
            // option lets long lists break at the width of 100 that Build renders with.
            _group.DefineTemplate("where",
                "$columns: { col | $col.Name$ = $col.AsParameter$}; wrap, anchor, separator=\" AND \"$",
                new[] { "columns" });
        }

        public UpdateScriptBuilder WithTable(ITableModel tableModel)
        {
            // RawGetTemplate takes the fully qualified name, hence the leading slash. A new
            // instance on each call lets one builder serve several tables.
            _main = _group.CreateStringTemplate(_group.RawGetTemplate("/script"));
            // The main template gets ValidName, while the procedure name template gets Name.
            _main.Add("table", tableModel.ValidName);
            return this;
        }

        public UpdateScriptBuilder AddProcedureName(ITableModel tableModel)
        {
            _procedure = _group.CreateStringTemplate(_group.RawGetTemplate("/procedure"));
            _procedure.Add("table", tableModel.Name);
            return this;
        }

        public UpdateScriptBuilder AddParameters(IEnumerable<IColumnModel> columns)
        {
            _parameters = _group.CreateStringTemplate(_group.RawGetTemplate("/parameters"));
            _parameters.Add("columns", columns);
            return this;
        }

        public UpdateScriptBuilder AddAssignements(IEnumerable<IColumnModel> columns)
        {
            _assignments = _group.CreateStringTemplate(_group.RawGetTemplate("/assignments"));
            _assignments.Add("columns", columns);
            return this;
        }

        public UpdateScriptBuilder AddColumns(IEnumerable<IColumnModel> columns)
        {
            _columns = _group.CreateStringTemplate(_group.RawGetTemplate("/columns"));
            _columns.Add("columns", columns);
            return this;
        }

        public UpdateScriptBuilder AddWhere(IEnumerable<IColumnModel> columns)
        {
            _where = _group.CreateStringTemplate(_group.RawGetTemplate("/where"));
            _where.Add("columns", columns);
            return this;
        }

        public string Build(bool select)
        {
            _main.Add("select", select);
            // The name is rendered to text and passed through the converter here. The other parts
            // are added as template instances and are rendered inside the main template.
            _main.Add("procedure", _schemaNameConverter.Validate(_procedure.Render(), null));
            _main.Add("parameters", _parameters);
            _main.Add("assignments", _assignments);
            _main.Add("columns", _columns);
            _main.Add("where", _where);

            return _main.Render(100);
        }
    }
}
