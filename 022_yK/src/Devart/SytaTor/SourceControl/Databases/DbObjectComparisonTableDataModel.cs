/*
 * A comparison-tree node for table data that keeps a current comparison object plus two fallback
 * objects, one for the source and one for the target. Assigning the current object copies its
 * Source and Target into the node. SelectSource and SelectTarget can later swap in or fill the
 * current object from those fallbacks.
 */
using Devart.SytaTor.Compare;

namespace Devart.SytaTor.SourceControl.Databases
{
    internal class DbObjectComparisonTableDataModel : ComparisonObjectTreeNode
    {
        public DbObjectComparisonTableDataModel(IComparisonObject item, SourceControlComparisonState state, IComparisonObject sourceComparisonItem = null, IComparisonObject targetComparisonItem = null)
            : base(item)
        {
            this.sourceComparisonItem = sourceComparisonItem;
            this.targetComparisonItem = targetComparisonItem;
            // The item is dropped only when both sides report "NullDataDbTable". A null side gives
            // null, which differs from that string, so the item is kept.
            if (((IDbObject)item.Source)?.ObjectType != "NullDataDbTable" || ((IDbObject)item.Target)?.ObjectType != "NullDataDbTable")
            {
                this.ComparisonObject = item;
            }
            base.State = state;
        }


        public DbObjectComparisonTableDataModel(IDbObject source, IDbObject target, SourceControlComparisonState state)
          : base(source, target, state)
        {
        }

        public IComparisonObject ComparisonObject
        {
            get
            {
                return this.comparisonObject;
            }
            set
            {
                // Assigning null clears the object but leaves the previous Source and Target in
                // place.
                if (value != null)
                {
                    this.Source = (IDbObject)value.Source;
                    this.Target = (IDbObject)value.Target;
                }
                this.comparisonObject = value;
            }
        }

        public override ComparisonObjectType GetComparisonObjectType()
        {
            return ComparisonObjectType.Data;
        }

        public void SelectSource()
        {
            // When State is InTarget, the source fallback replaces even an existing object. In any
            // other state it only fills an empty one.
            if (this.State == SourceControlComparisonState.InTarget || this.ComparisonObject == null)
            {
                this.ComparisonObject = this.sourceComparisonItem;
            }
        }

        public void SelectTarget()
        {
            // An existing object is kept, so the target fallback only fills the empty case.
            this.ComparisonObject = this.ComparisonObject ?? this.targetComparisonItem;
        }

        private IComparisonObject comparisonObject;

        private IComparisonObject sourceComparisonItem;

        private IComparisonObject targetComparisonItem;
    }
}
