/*
 * Looks up object models by name, or by name and parent name, in a collection taken from the
 * context, so BeforeFetch must run first to set up the shared cursor.
 */
using Devart.SytaTor;

namespace InvalidObjectReaders
{
    internal abstract class ServerObjectNode : SingleParentReaderBase
    {
        protected SingleParentReaderBase.ParentCache Cursor;

        protected ServerObjectNode(DbObjectType type, string name) : base(type, name)
        {
        }

        public override void BeforeFetch()
        {
            base.BeforeFetch();
            // Position restarts at zero on each fetch and is passed by reference, so the lookup
            // helpers may move it.
            Cursor = new SingleParentReaderBase.ParentCache(Context.GetCollection(this, objectType), 0);
        }

        protected override IDbObjectModel FindObjectModel(string name)
        {
            return FindModelByName(Cursor.Models, name, ref Cursor.Position);
        }

        protected IDbObjectModel FindChildModel(string name, string parentName)
        {
            // A null collection returns no model before the parent search runs.
            if (Cursor.Models == null)
                return null;

            return FindModelByParent(Cursor.Models, parentName, name, ref Cursor.Position);
        }
    }
}
