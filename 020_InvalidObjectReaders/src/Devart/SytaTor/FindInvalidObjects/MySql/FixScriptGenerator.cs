/*
 * Builds MySQL fix scripts for invalid objects and sends them to the clipboard or to a new SQL
 * document. Both paths go through a private ScriptBuilder. The drop script gives every object a
 * comment header, its errors as comment lines and a DROP statement. The alter script does the same
 * for source objects only, then adds each definition between DELIMITER lines. It records where
 * each definition starts, and the alter-to-document path uses that line to place each error as a
 * warning.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using Devart.SytaTor.FindInvalidObjects.Interfaces;
using Devart.SytaTor.FindInvalidObjects.Models;
using Devart.SytaTor.DbObjectModels;
using Devart.SytaTor.Common.MySql;
using System.Linq;
using Devart.SytaTor;
using Devart.Shell;

using Constants = Devart.SytaTor.Constants;

namespace Devart.SytaTor.FindInvalidObjects.MySql
{
  public class FixScriptGenerator : IFixScriptGenerator
  {
    public void AlterScriptToClipboard(IDataConnectionSupport connectionSupport, IEnumerable<InvalidObjectModel> invalidObjectModel)
    {
      Clipboard.SetText(ConstructAlterStatement(invalidObjectModel, connectionSupport.ServerInformation));
    }

    /// <summary>
    /// Takes the input as an array once, so the builder, which sets each error's ScriptPosition,
    /// and the warning loop below work on the same objects. Warnings are added only if the opened
    /// document implements IErrorProvider.
    /// </summary>
    public async void AlterScriptToNewDocument(IDataConnectionSupport connectionSupport, IEnumerable<InvalidObjectModel> invalidObjectModel)
    {
      var distinctInvalidObjectModel = invalidObjectModel.ToArray();
      var docProvider = IocContainerExtentions.Resolve<IOpenDocumentProvider>(ServiceManager.GetContainer(Constants.MySqlProviderId));
      var document = await docProvider.OpenSqlDocumentAsync(ConstructAlterStatement(distinctInvalidObjectModel, connectionSupport.ServerInformation), 
        connectionSupport.DataConnectionModel, connectionSupport.Database);
      var errorProvider = document as IErrorProvider;
      if (errorProvider != null)
      {
        foreach (var item in distinctInvalidObjectModel)
        {
          // Only source objects were written with definitions, so only their errors had
          // ScriptPosition set by ConstructAlterStatement.
          if (item.DbObjectModel is ISourceObject)
          {
            foreach (var error in item.Errors)
            {
              errorProvider.AddError(ErrorCategory.Warning, error.ToString(), document.Moniker, error.ScriptPosition);
            }
          }
        }
      }
    }

    public void DropScriptToClipboard(IDataConnectionSupport connectionSupport, IEnumerable<InvalidObjectModel> invalidObjectModels)
    {
      Clipboard.SetText(ConstructDropStatement(invalidObjectModels, connectionSupport.ServerInformation));
    }

    /// <summary>
    /// Adds no warnings, unlike the alter path: the drop script holds no definitions for error
    /// positions to point into.
    /// </summary>
    public void DropScriptToNewDocument(IDataConnectionSupport connectionSupport, IEnumerable<InvalidObjectModel> invalidObjectModels)
    {
      var docProvider = IocContainerExtentions.Resolve<IOpenDocumentProvider>(ServiceManager.GetContainer(Constants.MySqlProviderId));
      docProvider.OpenSqlDocumentAsync(ConstructDropStatement(invalidObjectModels, connectionSupport.ServerInformation), 
        connectionSupport.DataConnectionModel, connectionSupport.Database);
    }

    /// <summary>
    /// Items that are not ISourceObject are skipped entirely, so a selection with none of them
    /// yields an empty string.
    /// </summary>
    private string ConstructAlterStatement(IEnumerable<InvalidObjectModel> invalidObjectModel, IServerInformation info)
    {
      var scriptBuilder = new ScriptBuilder(info);
      string previousDbName = null;

      foreach (var item in invalidObjectModel)
      {
        var model = item.DbObjectModel as ISourceObject;
        if (model != null)
        {
          // Consecutive objects are separated by a blank line; the first object gets none.
          if (!scriptBuilder.IsEmpty())
          {
            scriptBuilder.AppendBlankLine();
          }

          // Only the previous item's database is compared. Example: items in databases a, a, b, a
          // write USE a, USE b, then USE a again, so input grouped by database yields fewer USE
          // lines.
          if (!String.Equals(previousDbName, item.FullNameParts["database"]))
          {
            var nameConverter = IocContainerExtentions.Resolve<ISchemaObjectNameConverter>(ServiceManager.GetContainer(Constants.MySqlProviderId));
              previousDbName = item.FullNameParts["database"];
            scriptBuilder.AppendUseDatabase(nameConverter.Validate(previousDbName, ValidateOptions.WithBackQuotes));
          }

          scriptBuilder.AppendAlterHeader(model);
          foreach (var error in item.Errors)
          {
            scriptBuilder.AppendError(error);
          }

          // The drop precedes the definition, so the definition that follows can create the object
          // again under the same name.
          scriptBuilder.AppendDropStatement(model);
          scriptBuilder.AppendDefinition(model);

          // Runs after AppendDefinition, when LineState holds the line where the definition text
          // begins; each error's Position is shifted by it into ScriptPosition.
          foreach (var error in item.Errors)
          {
            error.ScriptPosition = error.Position.Shift(1, scriptBuilder.LineState);
          }
        }
      }

      return scriptBuilder.ToString();
    }

    /// <summary>
    /// Unlike the alter script, every item is written here, whatever its type.
    /// </summary>
    private string ConstructDropStatement(IEnumerable<InvalidObjectModel> invalidObjectModels, IServerInformation info)
    {
      var scriptBuilder = new ScriptBuilder(info);
      string previousDbName = null;

      foreach (var item in invalidObjectModels)
      {
        if (!scriptBuilder.IsEmpty())
        {
          scriptBuilder.AppendBlankLine();
        }

        if (!String.Equals(previousDbName, item.FullNameParts["database"]))
        {
          var nameConverter = IocContainerExtentions.Resolve<ISchemaObjectNameConverter>(ServiceManager.GetContainer(Constants.MySqlProviderId));
            previousDbName = item.FullNameParts["database"];
          scriptBuilder.AppendUseDatabase(nameConverter.Validate(previousDbName, ValidateOptions.WithBackQuotes));
        }

        scriptBuilder.AppendDropHeader(item.DbObjectModel);
        foreach (var error in item.Errors)
        {
          scriptBuilder.AppendError(error);
        }

        scriptBuilder.AppendDropStatement(item.DbObjectModel);
      }

      return scriptBuilder.ToString();
    }

    /// <summary>
    /// Accumulates one script and tracks line numbers for it; the scan position is kept between
    /// calls, so each instance serves exactly one script.
    /// </summary>
    private class ScriptBuilder
    {
      /// <summary>
      /// Read from the server information's "Delimiter" property; the cast throws
      /// InvalidCastException if the info object is not an IPropertyProvider.
      /// </summary>
      private readonly object _delimiter;
      /// <summary>
      /// How far ComputeCurrentLine has scanned, paired with _line, the 1-based line reached so far
      /// (0 before any scan).
      /// </summary>
      private int _indexOfCurrentSymbol;
      private int _line;
      private StringBuilder _fixScript = new StringBuilder();

      public ScriptBuilder(IServerInformation info)
      {
        this._delimiter = ((IPropertyProvider) info).GetProperty("Delimiter");
      }

      public int LineState 
      {
        get { return this._line; }
      }

      public bool IsEmpty()
      {
        return this._fixScript.Length == 0;
      }

      /// <summary>
      /// The preceding content ends mid-line, so the first break ends that line and the second
      /// leaves one blank line.
      /// </summary>
      public void AppendBlankLine()
      {
        this._fixScript.AppendLine().AppendLine();
      }

      public void AppendAlterHeader(IDbObjectModel model)
      {         
        this._fixScript.Append('-').Append('-').AppendLine()
                  .Append('-').Append('-').Append(' ').Append("Alter ").Append(model.Type.ToString()).Append(':').Append(' ').AppendLine(model.Name)
          .Append('-').Append('-').AppendLine();
      }

      /// <summary>
      /// When this follows AppendBlankLine, the extra break gives two blank lines before the USE.
      /// </summary>
      public void AppendUseDatabase(string validName)
      {
        if (!IsEmpty())
        {
          this._fixScript.AppendLine();
        }

        this._fixScript.AppendFormat("USE {0};", validName).AppendLine().AppendLine();        
      }

      public void AppendError(InvalidObjectError invalidObject)
      {
        this._fixScript.Append('-').Append('-').Append(' ').AppendLine(invalidObject.ToString());
      }

      public void AppendDropHeader(IDbObjectModel model)
      {
        this._fixScript.Append('-').Append('-').AppendLine()
                  .Append('-').Append('-').Append(' ').Append("Drop ").Append(model.Type.ToString()).Append(':').Append(' ').AppendLine(model.Name)
          .Append('-').Append('-').AppendLine();
      }

      /// <summary>
      /// A type outside the five listed gives a bare "name;" with no DROP keyword. A name that is
      /// no plain identifier (a space, a backtick, a letter outside ASCII) is quoted.
      /// </summary>
      public void AppendDropStatement(IDbObjectModel model)
      {
        // The comment block already ends with a line break, so this leaves one blank line before
        // the statement.
        this._fixScript.AppendLine();
        if (model.Type == DbObjectType.Event)
        {
          this._fixScript.Append("DROP EVENT ");
        }
        else if (model.Type == DbObjectType.Procedure)
        {
          this._fixScript.Append("DROP PROCEDURE ");
        }
        else if (model.Type == DbObjectType.Function)
        {
          this._fixScript.Append("DROP FUNCTION ");
        }
        else if (model.Type == DbObjectType.Trigger)
        {
          this._fixScript.Append("DROP TRIGGER ");
        }
        else if (model.Type == DbObjectType.View)
        {
          this._fixScript.Append("DROP VIEW ");
        }

        var nameConverter = IocContainerExtentions.Resolve<ISchemaObjectNameConverter>(ServiceManager.GetContainer(Constants.MySqlProviderId));
        this._fixScript.Append(nameConverter.Build(SchemaObjectNameFormat.Normal, ValidateOptions.ValidateSafe, model.Name)).Append(';');
      }

      public void AppendDefinition(ISourceObject model)
      {
        // The script switches to the server's delimiter before the body and back to ';' after it,
        // so semicolons inside the body do not end the statement.
        this._fixScript.AppendLine().AppendLine().AppendFormat("DELIMITER {0}", this._delimiter).AppendLine().AppendLine();

        // Counted after the DELIMITER lines and before the body, so LineState is the line on which
        // the definition's first character lands.
        ComputeCurrentLine();

        this._fixScript.Append(model.DefinitionText);

        this._fixScript.AppendLine().Append(this._delimiter).AppendLine().AppendLine().AppendFormat("DELIMITER {0}", ';');
      }

      public override string ToString()
      {
        return this._fixScript.ToString();
      }

      /// <summary>
      /// Counts line breaks from where the last scan stopped, so each call reads only new text. A
      /// "\r\n" pair counts once, as does a lone "\r" or "\n". Example: for "USE `d`;\r\n\r\n" with
      /// nothing scanned yet, _line goes from 0 to 1, then two breaks make it 3, the line after
      /// them.
      /// </summary>
      private void ComputeCurrentLine() 
      {
        if (this.IsEmpty())
        {
          this._indexOfCurrentSymbol = 0;
          this._line = 0;
          return;
        }

        // The first scan makes the numbering 1-based.
        if (this.LineState == 0)
        {
          this._line = 1;
        }

        while (this._indexOfCurrentSymbol < this._fixScript.Length)
        {
          if (this._fixScript[this._indexOfCurrentSymbol] == '\r' || this._fixScript[this._indexOfCurrentSymbol] == '\n')
          {
            if (this._fixScript[this._indexOfCurrentSymbol] == '\r' && this._indexOfCurrentSymbol + 1 < this._fixScript.Length && this._fixScript[this._indexOfCurrentSymbol + 1] == '\n')
            {
              this._indexOfCurrentSymbol++;
            }

            this._line = this.LineState + 1;
          }

          this._indexOfCurrentSymbol++;
        }
      }
    }
  }
}
