/*
 * MySQL base for value generator providers that resolves object names against a collection taken
 * from the context. BeforeFetch must run before either FindObjectModel overload, because it
 * creates the cursor they read.
 */
using Devart.SytaTor;
using Devart.SytaTor.DataGeneration;
using Devart.SytaTor.Repository;




namespace Devart.SytaTor.DataGeneration.MySql
{
	internal abstract class MySqlValueGeneratorProvider : DataGenerationValueGeneratorProvider
	{
		protected DataGenerationValueGeneratorProvider.CollectionCursor cursor;

		protected MySqlValueGeneratorProvider(IDbObjectModel dbModel, string providedScript) : base(dbModel, providedScript)
		{
		}

		protected MySqlValueGeneratorProvider(DbObjectType dbObjectType, string providedScript) : base(dbObjectType, providedScript)
		{
		}

		public override void BeforeFetch()
		{
			base.BeforeFetch();
			// Each fetch builds a new cursor over the collection for this provider's
			// collectionType, starting its LastIndex at 0.
			this.cursor = new DataGenerationValueGeneratorProvider.CollectionCursor(base.Context.GetCollection((IServerReader)this, this.collectionType), 0);
		}

		protected override IDbObjectModel FindObjectModel(string objectName)
		{
			// LastIndex is passed by reference, so the resolver may change it between lookups.
			return MySqlObjectResolver.FindObject(this.cursor.Collection, objectName, ref this.cursor.LastIndex);
		}

		protected IDbObjectModel FindObjectModel(string databaseName, string objectName)
		{
			// The resolver takes the object name before the database name.
			return MySqlObjectResolver.FindObjectInDatabase(this.cursor.Collection, objectName, databaseName, ref this.cursor.LastIndex);
		}
	}
}
