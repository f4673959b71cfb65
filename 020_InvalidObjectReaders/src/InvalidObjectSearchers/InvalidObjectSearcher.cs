/*
 * Finds database objects whose definitions refer to names that do not resolve, and packages each
 * such object with its errors. A concrete searcher's Search passes one object type and its label
 * to SearchObjects. SearchObjects walks the members of that type and keeps references of kind
 * Reference whose Object is null. It asks the virtual IsAllowedReference whether each one may be
 * skipped. Each object left with at least one such reference becomes one InvalidObjectModel from
 * CreateInvalidObjectModel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Devart.SytaTor;
using Devart.SytaTor.DbObjectModels;
using Devart.SytaTor.FindInvalidObjects.Interfaces;
using Devart.SytaTor.FindInvalidObjects.Models;
using Devart.SytaTor.Repository;
using Devart.Shell;

namespace InvalidObjectSearchers
{
	/// <summary>
	/// Base class for searchers of objects that reference absent objects.
	/// </summary>
	internal abstract class InvalidObjectSearcher
	{
		protected readonly TextCache textCache;

		public InvalidObjectSearcher(IIocContainer container, TextCache textCache)
		{
			this.Container = container;
			this.textCache = textCache;
		}

		/// <summary>
		/// Gets the display name of the searcher.
		/// </summary>
		public string Name { get; protected set; }

		protected IIocContainer Container { get; private set; }

		internal abstract IEnumerable<InvalidObjectModel> Search(IFindInvalidObjectProgress progress, string databaseName, IDbObjectModel databaseModel);

		/// <summary>
		/// Returns true when an unresolved reference must not be reported as an error.
		/// </summary>
		protected virtual bool IsAllowedReference(SourceObjectModel sourceObject, IDbObjectReference reference)
		{
			// Column and alias references are never reported, whatever other types they may also
			// carry.
			if (reference.ObjectType.Contains(DbObjectType.Column) || reference.ObjectType.Contains(DbObjectType.Alias))
			{
				return true;
			}
			// A reference with several candidate types is skipped unless one of them is a
			// function, procedure, table or foreign key; for example {Variable, Parameter} passes
			// here, while {Table, View} goes on to the text test below.
			if (Enumerable.Count<DbObjectType>(reference.ObjectType) > 1 && !reference.ObjectType.Contains(DbObjectType.Function) && !reference.ObjectType.Contains(DbObjectType.Procedure) && !reference.ObjectType.Contains(DbObjectType.Table) && !reference.ObjectType.Contains(DbObjectType.ForeignKey))
			{
				return true;
			}
			// As a last test, the name followed by a colon anywhere in the definition, ignoring
			// case, makes the reference allowed: a reference loop1 passes if LOOP1: appears in the
			// text.
			return sourceObject.DefinitionText.IndexOf(reference.Name + ":", StringComparison.OrdinalIgnoreCase) >= 0;
		}

		protected IEnumerable<InvalidObjectModel> SearchObjects(IFindInvalidObjectProgress progress, string databaseName, IDbObjectModel databaseObjectModel, DbObjectType objectType, string objectTypeName)
		{
			// One list is reused for every object: the inner loop fills it, the model gets a copy,
			// and it is cleared before the next object.
			List<InvalidObjectError> errors = new List<InvalidObjectError>();
			foreach (SourceObjectModel sourceObject in databaseObjectModel.Members.GetMembersOfType(objectType).Cast<SourceObjectModel>())
			{
				// The method runs lazily through yield, so cancellation is only checked while a
				// caller enumerates, and it throws out of that enumeration rather than ending it
				// quietly.
				progress.CancellationToken.ThrowIfCancellationRequested();
				foreach (IDbObjectReference reference in sourceObject.References.Where(r => r.ReferenceType == DbObjectReferenceType.Reference && r.Object == null))
				{
					progress.CancellationToken.ThrowIfCancellationRequested();
					if (!this.IsAllowedReference(sourceObject, reference))
					{
						InvalidObjectError error = new InvalidObjectError();
						error.Message = string.Format(FindInvalidObjectsSR.SearcherMessageObjectAbsent, reference.Name);
						error.BrokenObjectName = reference.Name;
						error.Position = (reference.Location as ScriptLocation).Span ?? TextSpan.Empty;
						error.BrokenObjectNameParts.Add("database", databaseName);
						error.BrokenObjectNameParts.Add("name", sourceObject.Name);
						errors.Add(error);
					}
				}

				if (errors.Count > 0)
				{
					yield return this.CreateInvalidObjectModel(databaseName, sourceObject.Name, objectTypeName, sourceObject.DefinitionText, errors, sourceObject);
					errors.Clear();
				}
			}
		}

		protected InvalidObjectModel CreateInvalidObjectModel(string databaseName, string objectName, string objectTypeName, string sourceText, List<InvalidObjectError> errors, IDbObjectModel dbObjectModel)
		{
			// Errors is copied because SearchObjects clears its list right after yielding; sharing
			// that list would empty the model's errors.
			return new InvalidObjectModel(this.textCache)
			{
				Id = 0,
				FullName = objectName,
				Type = objectTypeName,
				DbObjectModel = dbObjectModel,
				Errors = new List<InvalidObjectError>(errors),
				SourceText = sourceText,
				FullNameParts =
				{
					{ "database", databaseName },
					{ "object", objectName }
				}
			};
		}
	}
}
