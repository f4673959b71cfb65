/*
 * Supplies the concrete searchers, one each for procedures, functions, triggers, events and views.
 * Each one sets its display name and passes its object type and type label to the shared
 * enumeration in Searcher. The procedure, function and trigger searchers widen MatchesReference,
 * so that more unresolved references count as expected and are left out of the report. A true
 * result from MatchesReference means the reference is skipped rather than reported.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Devart.SytaTor;
using Devart.SytaTor.DbObjectModels.MySql;
using Devart.SytaTor.DbObjectModels;
using Devart.SytaTor.FindInvalidObjects.Interfaces;
using Devart.SytaTor.FindInvalidObjects.Models;
using Devart.SytaTor.FindInvalidObjects;
using Devart.SytaTor.ScriptSupport;
using Devart.Shell;
using System.Collections;

namespace InvalidObjectReaders
{
  internal class ProcedureSearcher : Searcher
  {
    public ProcedureSearcher(IIocContainer container, TextCache textCache)
          : base(container, textCache)
    {
      SearcherName = FindInvalidObjectsSR.SearcherNameProcedure;
    }

    internal override IEnumerable<InvalidObjectModel> SearchObjects(IFindInvalidObjectProgress progress, string databaseName, IDbObjectModel databaseObjectModel)
    {
      // The string label becomes the Type shown on every invalid object this searcher reports.
      return CreateInvalidObjectsEnumerable(progress, databaseName, databaseObjectModel, DbObjectType.Procedure, "Procedure");
    }

    protected override bool MatchesReference(SourceObjectModel sourceObjectModel, IDbObjectReference reference)
    {
      if (base.MatchesReference(sourceObjectModel, reference))
        return true;

      // Besides the base rules, a reference is excused when its name equals one of the routine's
      // parameter names, ignoring case. For example, a reference to p_id inside a procedure
      // declared with parameter P_ID is not reported.
      if (sourceObjectModel.Members.GetMembersOfType(DbObjectType.Parameter)
          .Cast<MySqlParameterModel>()
          .Any(p => String.Compare(p.Name, reference.Name, StringComparison.OrdinalIgnoreCase) == 0))
        return true;

      return false;
    }
  }

  internal class FunctionSearch : Searcher
  {
    public FunctionSearch(IIocContainer container, TextCache textCache)
          : base(container, textCache)
    {
      SearcherName = FindInvalidObjectsSR.SearcherNameFunction;
    }

    internal override IEnumerable<InvalidObjectModel> SearchObjects(IFindInvalidObjectProgress progress, string databaseName, IDbObjectModel databaseObjectModel)
    {
      return CreateInvalidObjectsEnumerable(progress, databaseName, databaseObjectModel, DbObjectType.Function, "Function");
    }

    protected override bool MatchesReference(SourceObjectModel sourceObjectModel, IDbObjectReference reference)
    {
      if(base.MatchesReference(sourceObjectModel, reference))
        return true;

      // Applies the same parameter-name rule as procedures, here to the function's own parameters.
      if (sourceObjectModel.Members.GetMembersOfType(DbObjectType.Parameter)
          .Cast<MySqlParameterModel>()
          .Any(p => String.Compare(p.Name, reference.Name, StringComparison.OrdinalIgnoreCase) == 0))
        return true;    

      return false;
    }
  }

  internal class TriggerSearcher : Searcher
  {
    public TriggerSearcher(IIocContainer container, TextCache textCache)
          : base(container, textCache)
    {
      SearcherName = FindInvalidObjectsSR.SearcherNameTrigger;
    }

    internal override IEnumerable<InvalidObjectModel> SearchObjects(IFindInvalidObjectProgress progress, string databaseName, IDbObjectModel databaseObjectModel)
    {
      return CreateInvalidObjectsEnumerable(progress, databaseName, databaseObjectModel, DbObjectType.Trigger, "Trigger");
    }

    protected override bool MatchesReference(SourceObjectModel sourceObjectModel, IDbObjectReference reference)
    {
      if (base.MatchesReference(sourceObjectModel, reference))
        return true;

      // References with exactly two candidate types, one of them Parameter or Variable, are
      // excused. This check alone does not excuse a reference with one or three candidate types.
      if (reference.ObjectType.Count() == 2)
      {
        if (reference.ObjectType.Contains(DbObjectType.Parameter) ||
             reference.ObjectType.Contains(DbObjectType.Variable))
        {
          return true;
        }
      }

      // Names written as new.x or old.x anywhere in the trigger text are skipped. The test is a
      // case-insensitive substring search, so for a reference named total the text NEW.total_sum
      // also matches.
      if (sourceObjectModel.DefinitionText.IndexOf("new." + reference.Name, StringComparison.OrdinalIgnoreCase) >= 0
        || sourceObjectModel.DefinitionText.IndexOf("old." + reference.Name, StringComparison.OrdinalIgnoreCase) >= 0)
        return true;

      return false;
    }
  }

  internal class EventSearcher : Searcher
  {
    public EventSearcher(IIocContainer container, TextCache textCache)
          : base(container, textCache)
    {
      SearcherName = FindInvalidObjectsSR.SearcherNameEvent;
    }

    /// <summary>
    /// Events rely only on the base matching rules.
    /// </summary>
    internal override IEnumerable<InvalidObjectModel> SearchObjects(IFindInvalidObjectProgress progress, string databaseName, IDbObjectModel databaseObjectModel)
    {
      return CreateInvalidObjectsEnumerable(progress, databaseName, databaseObjectModel, DbObjectType.Event, "Event");
    }
  }

  internal class ViewSearcher : Searcher
  {
    public ViewSearcher(IIocContainer container, TextCache textCache)
          : base(container, textCache)
    {
      SearcherName = FindInvalidObjectsSR.SearcherNameView;
    }

    /// <summary>
    /// Views, like events, rely only on the base matching rules.
    /// </summary>
    internal override IEnumerable<InvalidObjectModel> SearchObjects(IFindInvalidObjectProgress progress, string databaseName, IDbObjectModel databaseObjectModel)
    {
      return CreateInvalidObjectsEnumerable(progress, databaseName, databaseObjectModel, DbObjectType.View, "View");
    }
  }
}
