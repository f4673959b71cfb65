using System;

namespace Devart.SytaTor.Compare
{
	/// <summary>
	/// A schema object matched by kind and name: the source's definition, the target's, or both.
	/// </summary>
	public partial class SchemaComparisonObject : ISchemaComparisonObject, ICloneable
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
				State = SameDefinition(source, target) ? ComparisonState.Equal : ComparisonState.Different;
			includeInScript = CanIncludeInScript;
			Operation = GetDefaultOperation(State);
		}

		/// <summary>
		/// Whether the two definitions are alike; objects paired by hand under other names are compared as if the
		/// target's had the source's name.
		/// </summary>
		private static bool SameDefinition(SchemaObjectDefinition source, SchemaObjectDefinition target)
		{
			string definition = target.Definition;
			int name = source.Name == target.Name || definition == null ? -1 : definition.IndexOf(target.Name, StringComparison.Ordinal);
			if (name >= 0)
				definition = definition.Substring(0, name) + source.Name + definition.Substring(name + target.Name.Length);
			return source.Definition == definition;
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

		IDbObject IComparisonObject.Source
		{
			get { return Source; }
		}

		IDbObject IComparisonObject.Target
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

		private SchemaComparisonObject owner;
		private int childCount;

		/// <summary>
		/// The problem met reading or comparing the object, shown beside it; null when none.
		/// </summary>
		public string WarningMessage { get; set; }

		/// <summary>
		/// The object's name, the same on both sides (the type is kept beside it).
		/// </summary>
		public string Moniker
		{
			get { return Name; }
		}

		public string SourceType
		{
			get { return Source?.ObjectType; }
		}

		public string TargetType
		{
			get { return Target?.ObjectType; }
		}

		/// <summary>
		/// The object this one belongs to (a table's trigger to the table); a child takes its
		/// owner's operation when the owner is on one side only.
		/// </summary>
		public SchemaComparisonObject Owner
		{
			get { return owner; }
			set
			{
				if (owner != null)
					owner.childCount--;
				owner = value;
				if (owner != null)
					owner.childCount++;
			}
		}

		public bool HasChildren
		{
			get { return childCount > 0; }
		}

		/// <summary>
		/// Whether the document's grid lists the object.
		/// </summary>
		public bool IsShowInControl { get; set; } = true;

		/// <summary>
		/// The operation differs from the one the state calls for.
		/// </summary>
		public bool IsModified
		{
			get { return Operation != GetDefaultOperation(State); }
		}

		public void ResetOperation()
		{
			Operation = GetDefaultOperation(State);
		}

		/// <summary>
		/// The operations the object can take: nothing, and what its state calls for (an object of
		/// both sides can be altered). No object: nothing.
		/// </summary>
		public static SyncActions GetOperations(SchemaComparisonObject obj)
		{
			if (obj == null)
				return SyncActions.Nothing;
			switch (obj.State)
			{
				case ComparisonState.Source:
					return SyncActions.Nothing | SyncActions.Create;
				case ComparisonState.Target:
					return SyncActions.Nothing | SyncActions.Drop;
				case ComparisonState.Different:
					return SyncActions.Nothing | SyncActions.Alter;
				default:
					return SyncActions.Nothing;
			}
		}

		/// <summary>
		/// The name of one side's object with its schema (the default schema where it has none).
		/// </summary>
		public string GetObjectFullName(SchemaObjectDefinition obj, string defaultSchema)
		{
			if (obj == null)
				return null;
			string schema = string.IsNullOrEmpty(obj.SchemaName) ? defaultSchema : obj.SchemaName;
			return string.IsNullOrEmpty(schema) ? obj.Name : schema + "." + obj.Name;
		}

		/// <summary>
		/// A copy sharing both sides' definitions, with its own operation, include flag and list of column pairs.
		/// </summary>
		public object Clone()
		{
			SchemaComparisonObject copy = (SchemaComparisonObject)MemberwiseClone();
			copy.owner = null;
			copy.childCount = 0;
			if (MappedSubObjects != null)
				copy.MappedSubObjects = new System.Collections.Generic.List<SchemaComparisonObject>(MappedSubObjects);
			return copy;
		}

		/// <summary>
		/// Whether the object takes part in the comparison; the table mapping page leaves tables out.
		/// </summary>
		public bool IncludeInComparison { get; set; } = true;

		/// <summary>
		/// The object's name as the synchronization's pages show it.
		/// </summary>
		public string ResultObjectName
		{
			get { return Name; }
		}

		/// <summary>
		/// The name of a database object as the synchronization writes it: with its schema, unless the options turn
		/// schema prefixes off (UseSchemaNamePrefix).
		/// </summary>
		public string GetObjectFullName(IDbObject obj, Devart.Shell.IOptionGroup options)
		{
			if (obj == null)
				return null;
			bool prefix = options == null || !options.IsOptionSupported("UseSchemaNamePrefix") || !Equals(options.GetValue("UseSchemaNamePrefix"), false);
			return prefix && !string.IsNullOrEmpty(obj.SchemaName) ? obj.SchemaName + "." + obj.Name : obj.Name;
		}
	}
}
