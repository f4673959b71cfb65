/// <summary>
/// Child accessible object named after the owning link's item. The name is null when the owner has
/// no item.
/// </summary>
internal class LinkNameAccessible : DevExpress.Accessibility.BaseAccessibleObjectCore
{
  private string name;
  public LinkNameAccessible(DevExpress.XtraBars.Accessible.BaseLinkAccessible owner)
    : base(owner)
  {
    name = owner.Item?.Name;
  }

  public override string Name
  {
    get
    {
      return name;
    }
  }
}
