/*
 * Three fluent builders fill StringTemplate templates to produce MySQL stored-procedure scripts
 * for DELETE, INSERT and SELECT. Each constructor sets up a template group with '$' delimiters.
 * The group holds a "script" template taken from the user's procedure template, plus fixed
 * sub-templates for the procedure name, parameters, columns, values and WHERE. It also registers
 * ColumnModelAdaptor (given the name converter and "p_") so that col.Name, col.Type and
 * col.AsParameter resolve on column models. Call Table first, then Procedure and the column
 * setters, then the render method. Table creates a fresh script instance, so one builder can serve
 * many tables.
 */
using System;
using System.Collections.Generic;

namespace Devart.SytaTor.DbObjectModels.Controllers.Crud.MySql
{
    using System.Collections;
    using Antlr4.StringTemplate;
    using Antlr4.StringTemplate.Compiler;

	using Devart.SytaTor.DbObjectModels.Controllers;
    using DbObjectModels;

    /// <summary>
    /// Renders DELETE procedures. Callers pass the same primary key columns to Parameters and
    /// Where.
    /// </summary>
    internal class MySqlDeleteScriptCompiler
	{
		private readonly TemplateGroup _group;
		private Template _procedureNameTemplate;
		private Template _parameters;
		private Template _where;
		private Template _tableScriptTemplate;
		private readonly ISchemaObjectNameConverter _nameConverter;

		public MySqlDeleteScriptCompiler(DeleteOptions options, ISchemaObjectNameConverter nameConverter, ITemplateErrorProvider errorProvider = null)
		{
			// Both user templates must be non-blank. Otherwise TemplateException is thrown before
			// any group is created.
			if(string.IsNullOrWhiteSpace(options.ProcedureNameTemplate) || string.IsNullOrWhiteSpace(options.ProcedureTemplate))
				throw new TemplateException();
			_nameConverter = nameConverter;
			_group = new TemplateGroup('$', '$');
			// The adaptor is registered before any template is rendered, so every $col.…$
			// expression in the sub-templates goes through it.
			_group.RegisterModelAdaptor(typeof(IColumnModel), new ColumnModelAdaptor(nameConverter, "p_"));

			if (errorProvider != null)
				_group.Listener = errorProvider;

			// The formal arguments list the names the user template may reference. "schema" is
			// declared but not given a value by this class, so StringTemplate renders it as empty.
			_group.DefineTemplate("script", options.ProcedureTemplate, "schema", "procedure", "parameters", "table", "where");
			_group.DefineTemplate("procedure", options.ProcedureNameTemplate, "table");
			// Each column becomes "AsParameter Type". For key columns id and code there are two
			// such pairs joined by a comma and newline, and anchor indents the second line under
			// the first.
			_group.DefineTemplate("parameters", "$columns:{col|$col.AsParameter$ $col.Type$}; anchor, separator=\",\n\"$", "columns");
			// The terms "Name = AsParameter" are joined with " AND ". The wrap option allows line
			// breaks at the width passed to Render (100), and anchor aligns the wrapped lines.
			_group.DefineTemplate("where", "$columns: { col | $col.Name$ = $col.AsParameter$}; wrap, anchor, separator=\" AND \"$", "columns");
			
		}

		public MySqlDeleteScriptCompiler Table(ITableModel table)
		{
			// RawGetTemplate fetches the compiled "/script" definition and CreateStringTemplate
			// makes a new instance of it, so values added for an earlier table don't carry over.
			// The script gets the table's ValidName.
			_tableScriptTemplate = _group.CreateStringTemplate(_group.RawGetTemplate("/script"));
			_tableScriptTemplate.Add("table", table.ValidName);
			return this;
		}

		public MySqlDeleteScriptCompiler Procedure(ITableModel table)
		{
			_procedureNameTemplate = _group.CreateStringTemplate(_group.RawGetTemplate("/procedure"));
			// The name template gets the raw table Name. The rendered name is passed through the
			// converter's Validate only in ToString.
			_procedureNameTemplate.Add("table", table.Name);
			return this;		
		}

		public MySqlDeleteScriptCompiler Parameters(IEnumerable<IColumnModel> columns)
		{
			_parameters = _group.CreateStringTemplate(_group.RawGetTemplate("/parameters"));
			_parameters.Add("columns", columns);
			return this;
		}

		public MySqlDeleteScriptCompiler Where(IEnumerable<IColumnModel> columns)
		{
			_where = _group.CreateStringTemplate(_group.RawGetTemplate("/where"));
			_where.Add("columns", columns);
			return this;
		}

		public override string ToString()
		{
			// The procedure name is rendered to a string and validated first. Parameters and WHERE
			// are added as template instances, so they render inside the script using its line
			// width of 100.
			_tableScriptTemplate.Add("procedure", _nameConverter.Validate(_procedureNameTemplate.Render(), null));
			_tableScriptTemplate.Add("parameters", _parameters);
			_tableScriptTemplate.Add("where", _where);
			return _tableScriptTemplate.Render(100);
		}
	}

	/// <summary>
	/// Renders INSERT procedures. Its parameters carry the IN keyword, and its WHERE clause locates
	/// the inserted row either by LAST_INSERT_ID() or by the passed parameters.
	/// </summary>
	internal class MySqlInsertScriptBuilder
	{
		private readonly TemplateGroup _group;
		private Template _procedureNameTemplate;
		private Template _parameters;
		private Template _columns;
		private Template _values;
		private Template _where;
		private Template _tableScriptTemplate;
		private readonly ISchemaObjectNameConverter _nameConverter;

		public MySqlInsertScriptBuilder(InsertOptions options, ISchemaObjectNameConverter nameConverter, ITemplateErrorProvider errorProvider = null)
		{
			if(string.IsNullOrWhiteSpace(options.ProcedureNameTemplate) || string.IsNullOrWhiteSpace(options.ProcedureTemplate))
				throw new TemplateException();
			_nameConverter = nameConverter;
			_group = new TemplateGroup('$', '$');

			if (errorProvider != null)
				_group.Listener = errorProvider;

            // The adaptor is registered after the listener, but still before any template is
            // defined or rendered.
            _group.RegisterModelAdaptor(typeof(IColumnModel), new ColumnModelAdaptor(nameConverter, "p_"));
			_group.DefineTemplate("script", options.ProcedureTemplate, "schema", "procedure", "parameters", "table", "columns", "values", "where", "select");
			_group.DefineTemplate("procedure", options.ProcedureNameTemplate, "table");
            _group.DefineTemplate("parameters", "$columns:{col|IN $col.AsParameter$ $col.Type$}; anchor, separator=\",\n\"$", "columns");
			_group.DefineTemplate("values", "$columns:{col|$col.AsParameter$}; wrap, anchor, separator=\", \"$", "columns");
			_group.DefineTemplate("columns", "$columns:{col|$col.Name$}; wrap, anchor, separator=\", \"$", "columns");
            // With identity true and column id, the result is "id = LAST_INSERT_ID()". With
            // identity false and columns a and b, the result is "a = <a's parameter> AND b = <b's
            // parameter>".
            _group.DefineTemplate("where", "$if(identity)$$columns: { col | $col.Name$ = LAST_INSERT_ID()}; wrap, anchor, separator=\" AND \"$$else$$columns: { col | $col.Name$ = $col.AsParameter$}; wrap, anchor, separator=\" AND \"$$endif$", 
                "columns", "identity");
		}

		public MySqlInsertScriptBuilder Table(ITableModel table)
		{
            _tableScriptTemplate = _group.CreateStringTemplate(_group.RawGetTemplate("/script"));
			_tableScriptTemplate.Add("table", table.ValidName);
			return this;
		}

		public MySqlInsertScriptBuilder Procedure(ITableModel table)
		{
			_procedureNameTemplate = _group.CreateStringTemplate(_group.RawGetTemplate("/procedure"));
			_procedureNameTemplate.Add("table", table.Name);
			return this;		
		}

		public MySqlInsertScriptBuilder Parameters(IEnumerable<IColumnModel> columns)
		{
			_parameters = _group.CreateStringTemplate(_group.RawGetTemplate("/parameters"));
			_parameters.Add("columns", columns);
			return this;
		}

		public MySqlInsertScriptBuilder Columns(IEnumerable<IColumnModel> columns)
		{
			_columns = _group.CreateStringTemplate(_group.RawGetTemplate("/columns"));
			_columns.Add("columns", columns);
			return this;
		}

		public MySqlInsertScriptBuilder Values(IEnumerable<IColumnModel> columns)
		{
			_values = _group.CreateStringTemplate(_group.RawGetTemplate("/values"));
			_values.Add("columns", columns);
			return this;
		}

        public MySqlInsertScriptBuilder Where(IEnumerable<IColumnModel> columns, bool identity)
        {
            _where = _group.CreateStringTemplate(_group.RawGetTemplate("/where"));
            // The $if(identity)$ branch in the WHERE template reads this flag.
            _where.Add("identity", identity);
            _where.Add("columns", columns);
            return this;
        }

		public string BuildScript(bool @select)
		{
			_tableScriptTemplate.Add("select", @select);
			_tableScriptTemplate.Add("procedure", _nameConverter.Validate(_procedureNameTemplate.Render(), null));
			_tableScriptTemplate.Add("parameters", _parameters);
			_tableScriptTemplate.Add("columns", _columns);
			_tableScriptTemplate.Add("values", _values);
			_tableScriptTemplate.Add("where", _where);
			return _tableScriptTemplate.Render(100);
		}
	}

	/// <summary>
	/// Renders SELECT procedures. It passes IN parameters for the filter columns, a column list,
	/// and a WHERE clause that can treat NULL parameters as wildcards.
	/// </summary>
	internal class MySqlSelectScriptBuilder
	{
		private readonly TemplateGroup _group;
		private Template _procedureNameTemplate;
		private Template _parameters;
		private Template _columns;
		private Template _where;
		private Template _tableScriptTemplate;
		private readonly ISchemaObjectNameConverter _nameConverter;

		public MySqlSelectScriptBuilder(SelectOptions options, ISchemaObjectNameConverter nameConverter, ITemplateErrorProvider errorProvider = null)
		{
			if(string.IsNullOrWhiteSpace(options.ProcedureNameTemplate) || string.IsNullOrWhiteSpace(options.ProcedureTemplate))
				throw new TemplateException();
			_nameConverter = nameConverter;
			_group = new TemplateGroup('$', '$');
            _group.RegisterModelAdaptor(typeof(IColumnModel), new ColumnModelAdaptor(nameConverter, "p_"));

			if (errorProvider != null)
				_group.Listener = errorProvider;

			_group.DefineTemplate("script", options.ProcedureTemplate, "schema", "procedure", "parameters", "table", "columns", "where");
			_group.DefineTemplate("procedure", options.ProcedureNameTemplate, "table");
            _group.DefineTemplate("parameters", "$columns:{col|IN $col.AsParameter$ $col.Type$}; anchor, separator=\",\n\"$", "columns");
			_group.DefineTemplate("columns", "$columns:{col|$col.Name$}; wrap, anchor, separator=\", \"$", "columns");
            // When alldata is set, each term becomes "(Name = param OR param IS NULL)", so passing
            // NULL drops that filter. For example, with keys id and code, a NULL code returns rows
            // with any code for the given id.
            _group.DefineTemplate("where", "$if(alldata)$$columns: { col | ($col.Name$ = $col.AsParameter$ OR $col.AsParameter$ IS NULL)}; wrap, anchor, separator =\" AND \"$ $else$$columns: { col | $col.Name$ = $col.AsParameter$}; wrap, anchor, separator=\" AND \"$ $endif$",
                "alldata", "columns");
		}

		public MySqlSelectScriptBuilder Table(ITableModel table)
		{
			_tableScriptTemplate = _group.CreateStringTemplate(_group.RawGetTemplate("/script"));
			_tableScriptTemplate.Add("table", table.ValidName);
			return this;
		}

		public MySqlSelectScriptBuilder Procedure(ITableModel table)
		{
			_procedureNameTemplate = _group.CreateStringTemplate(_group.RawGetTemplate("/procedure"));
			_procedureNameTemplate.Add("table", table.Name);
			return this;		
		}

		public MySqlSelectScriptBuilder Parameters(IEnumerable<IColumnModel> columns)
		{
			_parameters = _group.CreateStringTemplate(_group.RawGetTemplate("/parameters"));
			_parameters.Add("columns", columns);
			return this;
		}

		public MySqlSelectScriptBuilder Columns(IEnumerable<IColumnModel> columns)
		{
			_columns = _group.CreateStringTemplate(_group.RawGetTemplate("/columns"));
			_columns.Add("columns", columns);
			return this;
		}

		public MySqlSelectScriptBuilder Where(IEnumerable<IColumnModel> columns, bool alldata)
		{
			_where = _group.CreateStringTemplate(_group.RawGetTemplate("/where"));
			_where.Add("columns", columns);
		    // The $if(alldata)$ branch reads this flag, so the flag is added together with the
		    // columns.
		    _where.Add("alldata", alldata);
            return this;
		}

		public override string ToString()
		{
			// As with DELETE, the name is validated after rendering, and the sub-templates are
			// nested unrendered.
			_tableScriptTemplate.Add("procedure", _nameConverter.Validate(_procedureNameTemplate.Render(), null));
			_tableScriptTemplate.Add("parameters", _parameters);
			_tableScriptTemplate.Add("columns", _columns);
			_tableScriptTemplate.Add("where", _where);
			return _tableScriptTemplate.Render(100);
		}
	}
}
