/*
 * Declares the MySQL find-invalid-objects tool window: its attributes give the shell its id,
 * image, layout, resources and feature, and the constructor binds the shared base window to the
 * MySQL provider id.
 */
using Devart.SytaTor.FindInvalidObjects.MySql.ViewModel;
using Devart.SytaTor.FindInvalidObjects.ViewModel;
using Devart.SytaTor.Repository;
using Devart.SytaTor;
using Devart.SytaTor.FindInvalidObjects;
using Devart.Shell;

namespace InvalidObjectReaders
{
  [ToolWindowLayout(Style = ToolWindowStyle.SideComboTabs)]
  [ToolWindow(Id = "613C2FBF-E7E2-4D3D-92FF-EB3A403AFF41",
    ImageId = 4300,
    Name = "FindInvalidObjectsToolWindow",
    Resource = typeof(FindInvalidObjectsSR),
    Feature = "FindInvalidObjects")]
  internal class FindInvalidObjectsWindow : Devart.SytaTor.FindInvalidObjects.FindInvalidObjectsToolWindow
  {
    public FindInvalidObjectsWindow()
      : base(Constants.MySqlProviderId)
    {
    }
  }
}
