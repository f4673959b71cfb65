namespace SourceControlOperations
{
	using Devart.SytaTor;
	using System.Collections.Generic;

	/// <summary>
	/// A set of chosen database objects, keyed by type, name and owner; while locked it ignores Add
	/// and Clear.
	/// </summary>
	internal class ObjectSelection
	{
		private bool selectAll;

		private bool isLocked;

		private List<string> keys = new List<string>(10);

		public ObjectSelection()
		{
		}

		public bool SelectAll
		{
			get { return this.selectAll; }
			set { this.selectAll = value; }
		}

		public bool IsLocked
		{
			get { return this.isLocked; }
			set { this.isLocked = value; }
		}

		public void Add(IDbObject dbObject)
		{
			// Duplicates are not filtered, so the same object can be added more than once.
			if (!this.IsLocked)
			{
				string text = this.GetKey(dbObject);
				this.keys.Add(text);
			}
		}

		public bool Contains(IChangeItem item)
		{
			bool result;
			if (this.SelectAll)
			{
				result = true;
			}
			else
			{
				string text = this.GetKey(item);
				result = this.keys.Contains(text);
			}
			return result;
		}

		private string GetKey(IChangeItem item)
		{
			// Parts are joined with no separator, so different triples may give the same key.
			return item.Type + item.ObjectName + item.Owner;
		}

		private string GetKey(IDbObject dbObject)
		{
			return dbObject.ObjectType + dbObject.Name + dbObject.SchemaName;
		}

		public void Clear()
		{
			if (!this.IsLocked)
			{
				this.SelectAll = false;
				this.keys.Clear();
			}
		}

		public void Add(IChangeItem item)
		{
			if (!this.IsLocked)
			{
				this.keys.Add(this.GetKey(item));
			}
		}
	}
}
