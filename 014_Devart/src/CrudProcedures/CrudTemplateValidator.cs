/*
 * Checks user-edited CRUD procedure templates. It first reports any empty name or code template,
 * then tries to construct the builder that matches the options type. A TemplateException from that
 * construction makes validation fail, after the reported template names are mapped to user-facing
 * labels. UpdateProcedureBuilder defines all its templates in one StringTemplate group in its
 * constructor, with the error provider as listener. Its With methods create template instances,
 * and Build plugs them into the script template before rendering.
 */
using System;
using System.Collections.Generic;
using Devart.SytaTor;
using Devart.SytaTor.DbObjectModels.Controllers.Crud;
using Devart.SytaTor.Resources;
using Devart.Shell;
using Antlr4.StringTemplate;
using Antlr4.StringTemplate.Compiler;
using System.ComponentModel.Composition;

namespace CrudProcedures {
 internal class CrudTemplateValidator : ITemplateValidator {
  private ISchemaObjectNameConverter nameConverter;

  public CrudTemplateValidator(IIocContainer container) {
   nameConverter = IocContainerExtentions.Resolve<ISchemaObjectNameConverter>(container);
  }

  /// <summary>
  /// Emptiness is checked before any builder runs, so an empty template always makes the result
  /// false. Options of any type not listed below are checked only for emptiness.
  /// </summary>
  public bool Validate(TemplateOptions options, ITemplateErrorProvider errorProvider) {
   var empty = CheckEmptyTemplates(options, errorProvider);
   if(options is InsertOptions) {
    try {
     new MySqlInsertScriptBuilder(( InsertOptions ) options, nameConverter, errorProvider);
     return !empty;
    } catch(TemplateException) {
     // Only errors named "script" or "procedure" are relabelled. The empty-template entries
     // already carry user-facing names, so they pass through unchanged.
     RenameErrorTemplates(errorProvider.Errors);
     return false;
    }
   }
   if(options is SelectOptions) {
    try {
     new MySqlSelectScriptBuilder(( SelectOptions ) options, nameConverter, errorProvider);
     return !empty;
    } catch(TemplateException) {
     RenameErrorTemplates(errorProvider.Errors);
     return false;
    }
   }
   if(options is UpdateOptions) {
    try {
     new UpdateProcedureBuilder(( UpdateOptions ) options, nameConverter, errorProvider);
     return !empty;
    } catch(TemplateException) {
     RenameErrorTemplates(errorProvider.Errors);
     return false;
    }
   }
   if(options is DeleteOptions) {
    try {
     new MySqlDeleteScriptCompiler(( DeleteOptions ) options, nameConverter, errorProvider);
     return !empty;
    } catch(TemplateException) {
     RenameErrorTemplates(errorProvider.Errors);
     return false;
    }
   }
   return !empty;
  }

  /// <summary>
  /// Maps the group's internal template names to the labels CheckEmptyTemplates uses. The
  /// comparison is ordinal, so "Script" would not match.
  /// </summary>
  static void RenameErrorTemplates(IEnumerable<TemplateErrorInfo> errors) {
   foreach(var item in errors) {
    if(StringComparer.Ordinal.Equals(item.TemplateName, "script")) {
     item.TemplateName = "procedure code";
    } else if(StringComparer.Ordinal.Equals(item.TemplateName, "procedure")) {
     item.TemplateName = "procedure name";
    }
   }
  }

  /// <summary>
  /// Both templates are checked without an early return, so both errors can be reported together. A
  /// whitespace-only template counts as empty.
  /// </summary>
  static bool CheckEmptyTemplates(TemplateOptions options, ITemplateErrorProvider errorProvider) {
   var hasErrors = false;
   if(String.IsNullOrWhiteSpace(options.ProcedureNameTemplate)) {
    errorProvider.TemplateError(new TemplateErrorInfo("procedure name", "Template cannot be empty"));
    hasErrors = true;
   }
   if(String.IsNullOrWhiteSpace(options.ProcedureTemplate)) {
    errorProvider.TemplateError(new TemplateErrorInfo("procedure code", "Template cannot be empty"));
    hasErrors = true;
   }
   return hasErrors;
  }
 }

 internal class UpdateProcedureBuilder {
  private TemplateGroup group;
  private Template procedureNameTemplate;
  private Template parametersTemplate;
  private Template columnsTemplate;
  private Template assignmentsTemplate;
  private Template whereTemplate;
  private Template scriptTemplate;
  private ISchemaObjectNameConverter nameConverter;

  public UpdateProcedureBuilder(UpdateOptions options, ISchemaObjectNameConverter converter, ITemplateErrorProvider errorProvider = null) {
   // Throwing here lets Validate treat an empty template the same way as a template that fails to
   // compile.
   if(String.IsNullOrWhiteSpace(options.ProcedureNameTemplate) || String.IsNullOrWhiteSpace(options.ProcedureTemplate)) {
    throw new TemplateException();
   }
   this.nameConverter = converter;
   // The '$' delimiters match the $...$ expressions in the built-in templates below.
   group = new TemplateGroup('$', '$');
   // The col.Name, col.AsParameter and col.Type lookups in the templates below are resolved
   // through this adaptor, built with "p_".
   group.RegisterModelAdaptor(typeof(IColumnModel), new ColumnModelAdaptor(converter, "p_"));
   if(errorProvider != null) {
    // With the listener set, compile and render errors from this group reach the provider instead
    // of the default handler.
    group.Listener = errorProvider;
   }
   group.DefineTemplate("script", options.ProcedureTemplate, "schema", "procedure", "parameters", "table", "assignments", "columns", "where", "select");
   group.DefineTemplate("procedure", options.ProcedureNameTemplate, "table");
   group.DefineTemplate("parameters", "$columns:{col|IN $col.AsParameter$ $col.Type$}; anchor, separator=\",\n\"$", "columns");
   group.DefineTemplate("assignments", "$columns:{col|$col.Name$ = $col.AsParameter$}; wrap, anchor, separator=\", \"$", "columns");
   group.DefineTemplate("columns", "$columns:{col|$col.Name$}; wrap, anchor, separator=\", \"$", "columns");
   // For columns a and b, this renders "a = <a parameter> AND b = <b parameter>".
   group.DefineTemplate("where", "$columns: { col | $col.Name$ = $col.AsParameter$}; wrap, anchor, separator=\" AND \"$", "columns");
  }

  public UpdateProcedureBuilder WithScriptTable(ITableModel table) {
   // A fresh instance on each call means repeated calls do not add a second value to "table".
   scriptTemplate = group.CreateStringTemplate(group.RawGetTemplate("/script"));
   // The script receives ValidName, while the name template receives the raw Name. Build later
   // passes the rendered name through nameConverter.Validate.
   scriptTemplate.Add("table", table.ValidName);
   return this;
  }

  public UpdateProcedureBuilder WithProcedureName(ITableModel table) {
   procedureNameTemplate = group.CreateStringTemplate(group.RawGetTemplate("/procedure"));
   procedureNameTemplate.Add("table", table.Name);
   return this;
  }

  public UpdateProcedureBuilder WithParameters(IEnumerable<IColumnModel> columns) {
   parametersTemplate = group.CreateStringTemplate(group.RawGetTemplate("/parameters"));
   parametersTemplate.Add("columns", columns);
   return this;
  }

  public UpdateProcedureBuilder WithAssignments(IEnumerable<IColumnModel> columns) {
   assignmentsTemplate = group.CreateStringTemplate(group.RawGetTemplate("/assignments"));
   assignmentsTemplate.Add("columns", columns);
   return this;
  }

  public UpdateProcedureBuilder WithColumns(IEnumerable<IColumnModel> columns) {
   columnsTemplate = group.CreateStringTemplate(group.RawGetTemplate("/columns"));
   columnsTemplate.Add("columns", columns);
   return this;
  }

  public UpdateProcedureBuilder WithWhere(IEnumerable<IColumnModel> columns) {
   whereTemplate = group.CreateStringTemplate(group.RawGetTemplate("/where"));
   whereTemplate.Add("columns", columns);
   return this;
  }

  /// <summary>
  /// Every With method must run first, because Build uses each template field, and a missing one
  /// would throw.
  /// </summary>
  public string Build(bool select) {
   scriptTemplate.Add("select", select);
   scriptTemplate.Add("procedure", nameConverter.Validate(procedureNameTemplate.Render(), null));
   scriptTemplate.Add("parameters", parametersTemplate);
   scriptTemplate.Add("assignments", assignmentsTemplate);
   scriptTemplate.Add("columns", columnsTemplate);
   scriptTemplate.Add("where", whereTemplate);
   // The value 100 is the line width, so output wraps at the wrap points marked in assignments,
   // columns and where.
   return scriptTemplate.Render(100);
  }
 }
}
