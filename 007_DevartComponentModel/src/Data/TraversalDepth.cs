namespace Devart.ComponentModel.Data
{
    /// <summary>
    /// How deep a selection element lists its children: its direct children, or all elements below it.
    /// </summary>
    public enum TraversalDepth
    {
        Current,
        Subsequent
    }
}
