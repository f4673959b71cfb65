/*
 * Concrete searchers that each bind SearchObjects to one object type and the label reported for
 * it: functions, events, views and procedures. The function and procedure searchers widen the base
 * allowance, so a reference naming one of the routine's own parameters is not reported. The event
 * and view searchers keep the base rules unchanged. A marker attribute with two public flags is
 * declared alongside them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Devart.SytaTor;
using Devart.SytaTor.DbObjectModels;
using Devart.SytaTor.DbObjectModels.MySql;
using Devart.SytaTor.FindInvalidObjects.Interfaces;
using Devart.SytaTor.FindInvalidObjects.Models;
using Devart.Shell;

namespace InvalidObjectSearchers
{
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Constructor | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Event | AttributeTargets.Interface | AttributeTargets.Delegate)]
	[System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
	internal sealed class MarkerAttribute : Attribute
	{
		public bool Exclude;

		public bool ApplyToMembers;

		public MarkerAttribute()
		{
		}
	}

	/// <summary>
	/// Searches for invalid functions.
	/// </summary>
	internal class FunctionSearcher : InvalidObjectSearcher
	{
		public FunctionSearcher(IIocContainer container, TextCache textCache)
			: base(container, textCache)
		{
			// Name is the display name taken from the resource strings, while the label passed to
			// SearchObjects below is a fixed string.
			this.Name = FindInvalidObjectsSR.SearcherNameFunction;
		}

		internal override IEnumerable<InvalidObjectModel> Search(IFindInvalidObjectProgress progress, string databaseName, IDbObjectModel databaseModel)
		{
			return this.SearchObjects(progress, databaseName, databaseModel, DbObjectType.Function, "Function");
		}

		protected override bool IsAllowedReference(SourceObjectModel sourceObject, IDbObjectReference reference)
		{
			// The base rules run first, so only a reference they would report reaches the
			// parameter check.
			if (base.IsAllowedReference(sourceObject, reference))
			{
				return true;
			}
			// Parameter members must be MySqlParameterModel, because Cast throws on any other
			// type; names are compared ignoring case, so an unresolved P_ID is allowed in a
			// function that declares p_id.
			if (sourceObject.Members.GetMembersOfType(DbObjectType.Parameter).Cast<MySqlParameterModel>().Any(delegate(MySqlParameterModel parameter)
				{
					return string.Compare(parameter.Name, reference.Name, StringComparison.OrdinalIgnoreCase) == 0;
				}))
			{
				return true;
			}

			return false;
		}
	}

	/// <summary>
	/// Searches for invalid events.
	/// </summary>
	internal class EventSearcher : InvalidObjectSearcher
	{
		public EventSearcher(IIocContainer container, TextCache textCache)
			: base(container, textCache)
		{
			this.Name = FindInvalidObjectsSR.SearcherNameEvent;
		}

		internal override IEnumerable<InvalidObjectModel> Search(IFindInvalidObjectProgress progress, string databaseName, IDbObjectModel databaseModel)
		{
			// There is no override of IsAllowedReference here, so only the base rules decide which
			// unresolved references in an event are skipped.
			return this.SearchObjects(progress, databaseName, databaseModel, DbObjectType.Event, "Event");
		}
	}

	/// <summary>
	/// Searches for invalid views.
	/// </summary>
	internal class ViewSearcher : InvalidObjectSearcher
	{
		public ViewSearcher(IIocContainer container, TextCache textCache)
			: base(container, textCache)
		{
			this.Name = FindInvalidObjectsSR.SearcherNameView;
		}

		internal override IEnumerable<InvalidObjectModel> Search(IFindInvalidObjectProgress progress, string databaseName, IDbObjectModel databaseModel)
		{
			// Views likewise rely on the base rules alone.
			return this.SearchObjects(progress, databaseName, databaseModel, DbObjectType.View, "View");
		}
	}

	/// <summary>
	/// Searches for invalid procedures.
	/// </summary>
	internal class ProcedureSearcher : InvalidObjectSearcher
	{
		public ProcedureSearcher(IIocContainer container, TextCache textCache)
			: base(container, textCache)
		{
			this.Name = FindInvalidObjectsSR.SearcherNameProcedure;
		}

		internal override IEnumerable<InvalidObjectModel> Search(IFindInvalidObjectProgress progress, string databaseName, IDbObjectModel databaseModel)
		{
			return this.SearchObjects(progress, databaseName, databaseModel, DbObjectType.Procedure, "Procedure");
		}

		protected override bool IsAllowedReference(SourceObjectModel sourceObject, IDbObjectReference reference)
		{
			// Same order as in FunctionSearcher: the base rules first, then a case-insensitive
			// match against the procedure's parameter names.
			if (base.IsAllowedReference(sourceObject, reference))
			{
				return true;
			}
			if (sourceObject.Members.GetMembersOfType(DbObjectType.Parameter).Cast<MySqlParameterModel>().Any(delegate(MySqlParameterModel parameter)
				{
					return string.Compare(parameter.Name, reference.Name, StringComparison.OrdinalIgnoreCase) == 0;
				}))
			{
				return true;
			}

			return false;
		}
	}
}
