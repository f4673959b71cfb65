namespace Devart.ComponentModel.Data
{
    /// <summary>
    /// An object of a data model that a view shows as a row.
    /// </summary>
    public interface IModelObject
    {
    }
}
