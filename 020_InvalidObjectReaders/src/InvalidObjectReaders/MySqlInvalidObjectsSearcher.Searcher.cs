/*
 * Base class for the per-kind searchers. It walks every member of one object type in the database
 * model and collects the unresolved references that MatchesReference does not excuse. It then
 * yields one InvalidObjectModel for each object with at least one such error. Results are produced
 * lazily, so the work and the cancellation checks happen while the caller enumerates. Derived
 * classes set SearcherName and may extend MatchesReference.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Devart.SytaTor;
using Devart.SytaTor.Repository;
using Devart.SytaTor.DbObjectModels.MySql;
using Devart.SytaTor.DbObjectModels;
using Devart.SytaTor.FindInvalidObjects.Interfaces;
using Devart.SytaTor.FindInvalidObjects.Models;
using Devart.SytaTor.FindInvalidObjects;
using Devart.Shell;
using System.Threading;
using Devart.SytaTor.ScriptSupport;

namespace InvalidObjectReaders
{
  internal abstract class Searcher
  {
    /// <summary>
    /// Passed to every InvalidObjectModel this searcher creates.
    /// </summary>
    protected readonly TextCache textCache;
    public string SearcherName { get; protected set; }
    protected IIocContainer Container { get; private set; }

    public Searcher(IIocContainer container, TextCache textCache)
    {
      Container = container;
      this.textCache = textCache;
    }

    internal abstract IEnumerable<InvalidObjectModel> SearchObjects(IFindInvalidObjectProgress progress, string databaseName, IDbObjectModel databaseObjectModel);

    protected virtual bool MatchesReference(SourceObjectModel sourceObjectModel, IDbObjectReference reference)
    {
      // Column and alias references are always excused.
      if (reference.ObjectType.Contains(DbObjectType.Column) || reference.ObjectType.Contains(DbObjectType.Alias))
        return true;

      // A reference with several candidate types is excused unless any candidate is a function,
      // procedure, table or foreign key. For example, Variable plus Parameter is skipped, while
      // Variable plus Table falls through to the next check.
      if (reference.ObjectType.Count() > 1 && !reference.ObjectType.Contains(DbObjectType.Function) &&
        !reference.ObjectType.Contains(DbObjectType.Procedure) && !reference.ObjectType.Contains(DbObjectType.Table) &&
        !reference.ObjectType.Contains(DbObjectType.ForeignKey))
      {
        return true;
      }

      // Last, the reference is excused if its name followed directly by a colon appears anywhere
      // in the definition, ignoring case.
      if (sourceObjectModel.DefinitionText.IndexOf(reference.Name + ":", StringComparison.OrdinalIgnoreCase) >= 0)
        return true;

      return false;
    }

    protected IEnumerable<InvalidObjectModel> CreateInvalidObjectsEnumerable(IFindInvalidObjectProgress progress, string databaseName, IDbObjectModel databaseObjectModel, DbObjectType objectType, string objectTypeName)
    {
      // One list is reused for each object in turn: it is filled, copied into the model when
      // non-empty, and then cleared.
      var invalidErrors = new List<InvalidObjectError>();

      foreach (SourceObjectModel objectModel in databaseObjectModel.Members.GetMembersOfType(objectType))
      {
        progress.CancellationToken.ThrowIfCancellationRequested();

        // Only references that are still unresolved and bound to no object are considered.
        foreach (var reference in objectModel.References.Where(r => r.ReferenceType == DbObjectReferenceType.Unresolved && r.Object == null))
        {
          progress.CancellationToken.ThrowIfCancellationRequested();

          if (MatchesReference(objectModel, reference)) continue;
          // Position falls back to an empty span when the location carries none.
          var invalidObject = new InvalidObjectError
          {
            Message = string.Format(FindInvalidObjectsSR.SearcherMessageObjectAbsent, reference.Name),
            BrokenObjectName = reference.Name,
            Position = (reference.Location as ScriptLocation).Span ?? TextSpan.Empty,
          };
          invalidObject.BrokenObjectNameParts.Add("database", databaseName);
          invalidObject.BrokenObjectNameParts.Add("name", objectModel.Name);
          invalidErrors.Add(invalidObject);
        }

        if (invalidErrors.Count > 0)
        {
          // CreateInvalidObjectModel copies the list, so clearing it after the yield leaves the
          // returned model's errors intact and stops errors carrying over to the next object.
          yield return CreateInvalidObjectModel(databaseName, objectModel.Name, objectTypeName, objectModel.DefinitionText, invalidErrors, objectModel);
          invalidErrors.Clear();
        }
      }
    }

    protected InvalidObjectModel CreateInvalidObjectModel(
       string databaseName, string objectName, string objectTypeName, string textScript,
       List<InvalidObjectError> invalidErrors, IDbObjectModel objectModel)
    {
      // Id is always 0 here, and the full name parts hold the database name and the object name.
      return new InvalidObjectModel(textCache)
      {
        Id = 0,
        FullName = objectName,
        Type = objectTypeName,
        DbObjectModel = objectModel,
        Errors = new List<InvalidObjectError>(invalidErrors),
        SourceText = textScript,
        FullNameParts = { {"database", databaseName}, {"object", objectName} }
      };
    }
  }
}
