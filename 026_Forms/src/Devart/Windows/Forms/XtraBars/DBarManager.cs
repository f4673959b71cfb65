using System.ComponentModel;
using System.Windows.Forms;

using DevExpress.XtraBars;

using Devart.Windows.Forms.Accessible;
using Devart.Windows.Forms.Utils;

using DevAccessible = DevExpress.XtraBars.Accessible;

namespace Devart.Windows.Forms.XtraBars
{
  /// <summary>
  /// Bar manager that turns off all user customization and installs the system-font controller and
  /// the custom tooltip controller.
  /// </summary>
  public class DBarManager : BarManager
  {
    #region Constructors

    static DBarManager()
    {
      // Runs once per process. In UI autotest mode, submenus open only when clicked, not on hover,
      // so a stray pointer position cannot change what is open during tests.
      OpenSubMenuOnHover = !AccessibilitySettings.IsInUIAutotestMode();
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="DBarManager"/> class.
    /// </summary>
    public DBarManager()
    {
      this.InitializeComponent();
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="DBarManager"/> class with the specified <see cref="Container"/>.
    /// </summary>
    /// <param name="container">A <see cref="Container"/> that manages the <see cref="DBarManager"/> component.</param>
    public DBarManager(IContainer container) : base(container)
    {
      this.InitializeComponent(container);
    }
    #endregion

    #region Methods
    /// <summary>
    /// The controller created in ConfigureManager joins the same init phase, so its settings apply
    /// together with the manager's.
    /// </summary>
    public override void BeginInit()
    {
      base.BeginInit();
      this.Controller.BeginInit();
    }

    public override void EndInit()
    {
      // The manager finishes initializing before its controller, the reverse of the order in
      // BeginInit.
      base.EndInit();
      this.Controller.EndInit();
    }

    /// <summary>
    /// Initializes the <see cref="DBarManager"/> component.
    /// </summary>
    /// <param name="container">A <see cref="Container"/> that manages the <see cref="DBarManager"/> component.</param>
    protected virtual void InitializeComponent(IContainer container = null)
    {
      ConfigureManager(this, container);
    }


    /// <summary>
    /// Shared by DBarManager and DToolbarFormManager. A non-null container gets ownership of the
    /// new controller and tooltip controller, so they are disposed along with it.
    /// </summary>
    internal static void ConfigureManager(BarManager manager, IContainer container = null)
    {
      manager.AllowCustomization          = false;
      manager.AllowQuickCustomization     = false;
      manager.AllowShowToolbarsPopup      = false;
      manager.AllowMoveBarOnToolbar       = false;
      manager.ShowFullMenus               = true;
      // Assigning a controller replaces any controller already set on the manager.
      manager.Controller  = container == null
                              ? (BarAndDockingController)new DBarAndDockingController()
                              : new DBarAndDockingController(container);
      manager.ToolTipController = container == null
                              ? (DevExpress.Utils.ToolTipController)new Devart.Windows.Forms.Utils.DToolTipController()
                              : new Devart.Windows.Forms.Utils.DToolTipController(container);
    }
    #endregion
  }
}
