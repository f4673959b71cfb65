using System;
using System.Collections.Generic;
using System.Linq;
using Devart.SytaTor;
using Devart.SytaTor.DbObjectModels;
using Devart.SytaTor.FindInvalidObjects.Interfaces;
using Devart.SytaTor.FindInvalidObjects.Models;
using Devart.Shell;

namespace InvalidObjectSearchers
{
	/// <summary>
	/// Searches for invalid triggers.
	/// </summary>
	internal class TriggerSearcher : InvalidObjectSearcher
	{
		public TriggerSearcher(IIocContainer container, TextCache textCache)
			: base(container, textCache)
		{
			this.Name = FindInvalidObjectsSR.SearcherNameTrigger;
		}

		internal override IEnumerable<InvalidObjectModel> Search(IFindInvalidObjectProgress progress, string databaseName, IDbObjectModel databaseModel)
		{
			return this.SearchObjects(progress, databaseName, databaseModel, DbObjectType.Trigger, "Trigger");
		}

		protected override bool IsAllowedReference(SourceObjectModel sourceObject, IDbObjectReference reference)
		{
			if (base.IsAllowedReference(sourceObject, reference))
			{
				return true;
			}
			// A reference with exactly two candidate types, one of which is a parameter or
			// variable, is treated as a local name and accepted.
			if (Enumerable.Count<DbObjectType>(reference.ObjectType) == 2 && (reference.ObjectType.Contains(DbObjectType.Parameter) || reference.ObjectType.Contains(DbObjectType.Variable)))
			{
				return true;
			}
			// Text such as new.col in the trigger body refers to the row being changed, so it is
			// accepted, as is old.col; the check is a plain text search.
			if (sourceObject.DefinitionText.IndexOf("new." + reference.Name, StringComparison.OrdinalIgnoreCase) >= 0
				|| sourceObject.DefinitionText.IndexOf("old." + reference.Name, StringComparison.OrdinalIgnoreCase) >= 0)
			{
				return true;
			}

			return false;
		}
	}
}
