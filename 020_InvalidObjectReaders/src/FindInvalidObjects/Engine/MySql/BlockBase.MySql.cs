/*
 * Looks up database objects by name, optionally within a schema, in a collection that the context
 * supplies once per fetch.
 */
namespace FindInvalidObjects.Engine.MySql
{
	#region BaseBlocks
	internal abstract class MySqlCollectionBlockBase : BlockBase
	{
		protected BlockBase.CollectionCursor cursor;

		protected MySqlCollectionBlockBase(Devart.SytaTor.DbObjectType objectType, string name)
			: base(objectType, name)
		{
		}

		public override void BeforeFetch()
		{
			base.BeforeFetch();

			// Lookups depend on this; each fetch restarts the cursor at position 0.
			this.cursor = new BlockBase.CollectionCursor(this.Context.GetCollection(this, this.CollectionType), 0);
		}

		protected override Devart.SytaTor.IDbObjectModel FindObject(string name)
		{
			// The position is passed by reference so the lookup can move it for later calls.
			return ObjectLookup.FindByName(this.cursor.Collection, name, ref this.cursor.Position);
		}
		protected Devart.SytaTor.IDbObjectModel FindObjectInSchema(string name, string schema)
		{
			if (this.cursor.Collection == null)
				return null;

			return ObjectLookup.FindByNameInSchema(this.cursor.Collection, schema, name, ref this.cursor.Position);
		}
	}
	#endregion
}
