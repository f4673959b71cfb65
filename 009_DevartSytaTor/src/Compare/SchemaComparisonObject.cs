using System;

namespace Devart.SytaTor.Compare
{
	/// <summary>
	/// A schema object matched by kind and name: the source's definition, the target's, or both.
	/// </summary>
	public class SchemaComparisonObject : ISchemaComparisonObject
	{
		private bool includeInScript;

		public SchemaComparisonObject(SchemaObjectDefinition source, SchemaObjectDefinition target)
		{
			if (source == null && target == null)
				throw new ArgumentNullException(nameof(source));
			Source = source;
			Target = target;
			if (target == null)
				State = ComparisonState.Source;
			else if (source == null)
				State = ComparisonState.Target;
			else
				State = source.Definition == target.Definition ? ComparisonState.Equal : ComparisonState.Different;
			includeInScript = CanIncludeInScript;
			Operation = GetDefaultOperation(State);
		}

		/// <summary>
		/// An object only in the source is created, one only in the target dropped, a different one altered.
		/// </summary>
		public static SyncActions GetDefaultOperation(ComparisonState state)
		{
			switch (state)
			{
				case ComparisonState.Source:
					return SyncActions.Create;
				case ComparisonState.Target:
					return SyncActions.Drop;
				case ComparisonState.Different:
					return SyncActions.Alter;
				default:
					return SyncActions.Nothing;
			}
		}

		public SchemaObjectDefinition Source { get; }

		public SchemaObjectDefinition Target { get; }

		object IComparisonObject.Source
		{
			get { return Source; }
		}

		object IComparisonObject.Target
		{
			get { return Target; }
		}

		public string ObjectType
		{
			get { return (Source ?? Target).ObjectType; }
		}

		public string Name
		{
			get { return (Source ?? Target).Name; }
		}

		public ComparisonState State { get; }

		public bool CanIncludeInScript
		{
			get { return State != ComparisonState.Equal; }
		}

		public bool IncludeInScript
		{
			get { return includeInScript; }
			set { includeInScript = value && CanIncludeInScript; }
		}

		public bool IncludedAsDependency { get; set; }

		public SyncActions Operation { get; set; }

		/// <summary>
		/// The include check can switch the operation on and off only where there is something to do.
		/// </summary>
		public bool AllowToggleOperation
		{
			get { return CanIncludeInScript; }
		}

		public string SourceText
		{
			get { return Source?.Text; }
		}

		public string TargetText
		{
			get { return Target?.Text; }
		}

		public string GetObjectFullName()
		{
			return ObjectType + " " + Name;
		}

		public override string ToString()
		{
			return GetObjectFullName() + ": " + CompareUtils.GetComparisonStateName(State);
		}

		public bool ExcludedByFilter { get; set; }
	}
}
