using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Threading;
using Devart.SytaTor;

namespace SourceControlActions
{
	/// <summary>
	/// Wraps a table so callers see its name, schema, columns and child collections while
	/// everything that describes, edits or scripts the object throws. ObjectType reports a type of
	/// its own and ConnectionSupport is null, so no data can be read through this wrapper.
	/// </summary>
	class NullDataDbTable : IDbTable
	{
		/// <summary>
		/// Every property that forwards reads from this table, so it must not be null when those
		/// properties are read.
		/// </summary>
		IDbTable table;
		public NullDataDbTable(IDbTable table)
		{
			this.table = table;
		}
		public IDbObjectCollection Constraints
		{
			get { return table.Constraints; }
		}
		public IDbObjectCollection Indexes
		{
			get { return table.Indexes; }
		}
		public IDbObjectCollection Triggers
		{
			get { return table.Triggers; }
		}
		public IDbColumnCollection Columns
		{
			get { return table.Columns; }
		}
		public string Status
		{
			get { return table.Status; }
		}
		public string Comment
		{
			// Members that edit, describe or produce scripts throw here, so the wrapper can only
			// be read for identity and structure.
			get { throw new NotImplementedException(); }
			set { throw new NotImplementedException(); }
		}
		public bool Editable
		{
			get { throw new NotImplementedException(); }
		}
		public bool CanExportData
		{
			get { throw new NotImplementedException(); }
		}
		public bool CanImportData
		{
			get { throw new NotImplementedException(); }
		}
		public string Name
		{
			get { return table.Name; }
			set { throw new NotImplementedException(); }
		}
		public string FullName
		{
			get { return table.FullName; }
		}
		public string Owner
		{
			get { return table.Owner; }
			set { throw new NotImplementedException(); }
		}
		public string SchemaName
		{
			get { return table.SchemaName; }
			set { throw new NotImplementedException(); }
		}
		public string ObjectType
		{
			// This differs from the wrapped table's type, so a type-based comparison never treats
			// the wrapper and the wrapped table as the same object.
			get { return "NullDataDbTable"; }
		}
		public IDbObject OwnerObject
		{
			get { throw new NotImplementedException(); }
		}
		public long ObjectId
		{
			get { return table.ObjectId; }
		}
		public IDbObjectModel Model
		{
			get { throw new NotImplementedException(); }
		}
		public string UKC()
		{
			throw new NotImplementedException();
		}
		public DbObjectState ObjectState
		{
			get { throw new NotImplementedException(); }
			set { throw new NotImplementedException(); }
		}
		public Devart.Shell.ITextAddress Location
		{
			get { throw new NotImplementedException(); }
			set { throw new NotImplementedException(); }
		}
		public IDataConnectionSupport ConnectionSupport
		{
			// Returns null rather than forwarding, so code that loads rows through the connection
			// gets no connection from this wrapper.
			get { return null; }
		}
		public IServerInformation ServerInformation
		{
			get { return table.ServerInformation; }
		}
		public SchemaType SchemaType
		{
			get { throw new NotImplementedException(); }
		}
		public bool IsNotCreated
		{
			get { throw new NotImplementedException(); }
			set { throw new NotImplementedException(); }
		}
		public bool IsSystem
		{
			get { throw new NotImplementedException(); }
			set { throw new NotImplementedException(); }
		}
		public IDbObject XKn()
		{
			throw new NotImplementedException();
		}
		public ModelInfo ModelInfo
		{
			get { throw new NotImplementedException(); }
		}
		public void CheckObjectValid()
		{
			throw new NotImplementedException();
		}
		public IDbObject CloneTo(IDbObject target)
		{
			throw new NotImplementedException();
		}
		public IDbColumn CreateColumn()
		{
			throw new NotImplementedException();
		}
		public IDbConstraint CreateConstraint(string constraintType)
		{
			throw new NotImplementedException();
		}
		public IDbObject CreateIndex(string indexType)
		{
			throw new NotImplementedException();
		}
		public void CreateSchemaObjects(IDataReader reader, string groupName, IList objects, bool append, CancellationToken cancellationToken, bool strict, ITextCache textCache)
		{
			throw new NotImplementedException();
		}
		public bool Describe(bool force, Devart.Shell.IOptionGroup options = null)
		{
			throw new NotImplementedException();
		}
		public void DescribeAs(IDbObject source)
		{
			throw new NotImplementedException();
		}
		public string GetAlternativePath(SchemaType schemaType)
		{
			throw new NotImplementedException();
		}
		public string GetAlterText(IDbObject target, Devart.Shell.IOptionGroup options)
		{
			throw new NotImplementedException();
		}
		public string GetAlterText(IDbObject target, Devart.Shell.IOptionGroup options, IServerInformation serverInformation)
		{
			throw new NotImplementedException();
		}
		public string GetDdlText(Devart.Shell.IOptionGroup options)
		{
			throw new NotImplementedException();
		}
		public string GetDdlText(Devart.Shell.IOptionGroup options, IServerInformation serverInformation)
		{
			throw new NotImplementedException();
		}
		public string GetDropText(Devart.Shell.IOptionGroup options)
		{
			throw new NotImplementedException();
		}
		public string GetDropText(Devart.Shell.IOptionGroup options, IServerInformation serverInformation)
		{
			throw new NotImplementedException();
		}
		public string GetPath()
		{
			throw new NotImplementedException();
		}
		public string GetPath(SchemaType schemaType)
		{
			throw new NotImplementedException();
		}
		public string GetRenameText(string newName)
		{
			throw new NotImplementedException();
		}
		public string GetSchemaInfoQuery(IDbDescribeContext context)
		{
			throw new NotImplementedException();
		}
		public string[] GetSchemaInfoGroups(Devart.Shell.IOptionGroup options)
		{
			throw new NotImplementedException();
		}
		public bool IsGroupDescribed(string group)
		{
			throw new NotImplementedException();
		}
		public void PartialCopyTo(IDbObject target, params string[] data)
		{
			throw new NotImplementedException();
		}
		public bool PartialDescribe(bool force, params string[] data)
		{
			throw new NotImplementedException();
		}
		public void Rename(string newName)
		{
			throw new NotImplementedException();
		}
		public void SetGroupDescribed(string group, bool described)
		{
			throw new NotImplementedException();
		}
	}
}
