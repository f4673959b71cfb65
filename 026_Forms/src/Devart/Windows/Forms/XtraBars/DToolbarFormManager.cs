/*
 * Toolbar form manager configured through DBarManager.ConfigureManager, so it gets the same flags,
 * controller and tooltip controller as DBarManager. Its init calls are passed on to the
 * controller.
 */
using System.ComponentModel;
using DevExpress.XtraBars.ToolbarForm;

namespace Devart.Windows.Forms.XtraBars
{
  public class DToolbarFormManager : ToolbarFormManager
  {
    #region Constructors

    public DToolbarFormManager()
    {
      this.InitializeComponent();
    }

    public DToolbarFormManager(IContainer container) : base(container)
    {
      this.InitializeComponent(container);
    }
    #endregion


    public override void BeginInit()
    {
      base.BeginInit();
      // Runs after the base call, so the controller's BeginInit and EndInit stay paired with the
      // manager's.
      this.Controller.BeginInit();
    }

    public override void EndInit()
    {
      base.EndInit();
      this.Controller.EndInit();
    }


    /// <summary>
    /// The container argument is passed on, so the container owns the controllers ConfigureManager
    /// creates.
    /// </summary>
    protected virtual void InitializeComponent(IContainer container = null)
    {
      DBarManager.ConfigureManager(this, container);
    }
  }
}
