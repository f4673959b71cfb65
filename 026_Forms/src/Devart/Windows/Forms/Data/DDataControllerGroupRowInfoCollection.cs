/*
 * Makes the controller's group collection produce DGroupRowInfo objects. Each group row is first
 * built by the base and then copied into a wrapper that holds the DCurrencyDataController.
 */
using DevExpress.Data;

namespace Devart.Windows.Forms.Data
{

  public class DDataControllerGroupRowInfoCollection : DataControllerGroupRowInfoCollection
  {
    public DDataControllerGroupRowInfoCollection(DCurrencyDataController controller) : base(controller) { }

    protected DCurrencyDataController Controller => base.Controller as DCurrencyDataController;

    protected override GroupRowInfo CreateGroupRowInfo(byte level, int childControllerRow, GroupRowInfo parentGroupRow)
     => new DGroupRowInfo(Controller, base.CreateGroupRowInfo(level, childControllerRow, parentGroupRow));
  }

}
