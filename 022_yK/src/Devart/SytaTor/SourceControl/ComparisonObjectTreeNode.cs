/*
 * Pairs a source and a target database object with their comparison state. A node is built either
 * directly or from a comparison object, whose Source and Target are cast to IDbObject and whose
 * state is converted by ToSourceControlState. The static Swap exchanges the two sides in place and
 * flips the state to match.
 */
using Devart.SytaTor;
using Devart.SytaTor.Compare;

namespace Devart.SytaTor.SourceControl
{
  internal class ComparisonObjectTreeNode
  {
    #region Constructors (3) 

    public ComparisonObjectTreeNode(IComparisonObject comparisonObject, bool isRecovery)
      : this(comparisonObject)
    {
      // IsRecovery is set only here, so nodes built by the other constructors keep false.
      IsRecovery = isRecovery;
    }

    /// <summary>
    /// A side that is not an IDbObject becomes null through the as cast.
    /// </summary>
    public ComparisonObjectTreeNode(IComparisonObject comparisonObject)
      : this(comparisonObject.Source as IDbObject, comparisonObject.Target as IDbObject, comparisonObject.State.ToSourceControlState())
    {
    }

    public ComparisonObjectTreeNode(IDbObject sourceStructObject, IDbObject targetStructObject, SourceControlComparisonState state)
    {
      Source = sourceStructObject;
      Target = targetStructObject;
      State = state;
    }

    #endregion Constructors 

    #region Properties (4)

    public IDbObject Source { get; protected set; }
    public IDbObject Target { get; protected set; }
    public SourceControlComparisonState State { get; set; }

    public bool IsRecovery
    {
      get;
      private set;
    }
    #endregion Properties 

    #region Methods (4)

    // Public Methods (4) 

    public static void Swap(ComparisonObjectTreeNode item)
    {
      IDbObject tempObject = item.Source;

      item.Source = item.Target;
      item.Target = tempObject;

      // Only InSource and InTarget flip; any other state keeps its value.
      switch (item.State)
      {
        case SourceControlComparisonState.InSource:
          item.State = SourceControlComparisonState.InTarget;
          break;
        case SourceControlComparisonState.InTarget:
          item.State = SourceControlComparisonState.InSource;
          break;
      }
    }

    public virtual ComparisonObjectType GetComparisonObjectType()
    {
        return ComparisonObjectType.Schema;
    }
    public virtual void Export()
    {
    }

    public virtual void Swap()
    {
    }
    #endregion Methods
  }
}
