using System;

using DevExpress.XtraBars;

namespace Devart.Windows.Forms.XtraBars
{
  /// <summary>
  ///  Represents a button that invokes a command and shows editors within its link.
  /// </summary>
  public class DBarButtonEditItem : DBarButtonItem, IEditor
  {
    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="DBarButtonEditItem"/> class.
    /// </summary>
    public DBarButtonEditItem()
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="DBarButtonEditItem"/> class with the specified <see cref="DevExpress.XtraBars.BarManager"/>.
    /// </summary>
    /// <param name="manager">Object manager containing a group of <see cref="DevExpress.XtraBars.BarItem"/> objects.</param>
    public DBarButtonEditItem(BarManager manager)
      : base(manager, null)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="DBarButtonEditItem"/> class with the specified <see cref="DevExpress.XtraBars.BarManager"/> and image index.
    /// </summary>
    /// <param name="manager">Object manager containing a group of <see cref="DevExpress.XtraBars.BarItem"/> objects.</param>
    /// <param name="imageIndex">Index of the bar item <see cref="DevExpress.XtraBars.BarItem.Image">Image</see> in the collection.</param>
    public DBarButtonEditItem(BarManager manager, int imageIndex)
      : base(manager, null, imageIndex)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="DBarButtonEditItem"/> class with the specified <see cref="DevExpress.XtraBars.BarManager"/>, image index and shortcut key.
    /// </summary>
    /// <param name="manager">Object manager containing a group of <see cref="DevExpress.XtraBars.BarItem"/> objects.</param>
    /// <param name="imageIndex">Index of the bar item <see cref="DevExpress.XtraBars.BarItem.Image">Image</see> in the collection.</param>
    /// <param name="shortcut">Keyboard shortcut that invokes the bar item's click event.</param>
    public DBarButtonEditItem(BarManager manager, int imageIndex, BarShortcut shortcut)
      : base(manager, null, imageIndex, shortcut)
    {
    }
    #endregion

    #region Properties

    /// <summary>
    /// Backing store for EditValue; it starts as null until a value is assigned.
    /// </summary>
    private object myEditValue;
    /// <summary>
    /// Gets or sets the value of the edit.
    /// </summary>
    /// <value>The value of the edit.</value>
    public object EditValue
    {
      get { return this.myEditValue; }
      set
      {
        // The != here compares object references, so a boxed value equal to the current one but
        // stored in a different box still counts as a change and raises the event.
        if (this.EditValue != value)
        {
          this.myEditValue = value;
          this.OnEditValueChanged();
        }
      }
    }
    #endregion

    #region Events

    /// <summary>
    /// Occurs when the value of the edit is changed.
    /// </summary>
    public event EventHandler EditValueChanged;
    #endregion

    /// <summary>
    /// Raises EditValueChanged with empty arguments; the null check skips the call when nobody has
    /// subscribed.
    /// </summary>
    private void OnEditValueChanged()
    {
      if (this.EditValueChanged != null)
        this.EditValueChanged(this, EventArgs.Empty);
    }
  }


  /// <summary>
  /// Represents an item that invokes a command when clicked.
  /// </summary>
  public class DBarButtonItem : BarButtonItem
  {
    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="BarButtonItem"/> class.
    /// </summary>
    public DBarButtonItem()
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="BarButtonItem"/> class with the specified <see cref="DevExpress.XtraBars.BarManager"/> and <paramref name="caption"/> text.
    /// </summary>
    /// <param name="manager">Object manager containing a group of <see cref="DevExpress.XtraBars.BarItem"/> objects.</param>
    /// <param name="caption">The item's <paramref name="caption"/> text.</param>
    public DBarButtonItem(BarManager manager, string caption) : base(manager, caption)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="BarButtonItem"/> class with the specified <see cref="DevExpress.XtraBars.BarManager"/>, <paramref name="caption"/> text, and image <paramref name="imageIndex"/>.
    /// </summary>
    /// <param name="manager">Object manager containing a group of <see cref="DevExpress.XtraBars.BarItem"/> objects.</param>
    /// <param name="caption">The item's <paramref name="caption"/> text.</param>
    /// <param name="imageIndex">Index of the bar item <see cref="DevExpress.XtraBars.BarItem.Image">Image</see> in the collection.</param>
    public DBarButtonItem(BarManager manager, string caption, int imageIndex) : base(manager, caption, imageIndex)
    {
    }

    ///<summary>
    /// Initializes a new instance of the <see cref="BarButtonItem"/> class with the specified <paramref name="manager">BarManager</paramref>, <paramref name="caption"/> text, image <paramref name="imageIndex"/>, and <see cref="DevExpress.XtraBars.BarShortcut"/>.
    ///</summary>
    /// <param name="manager">Object manager containing a group of <see cref="DevExpress.XtraBars.BarItem"/> objects.</param>
    /// <param name="caption">The item's <paramref name="caption"/> text.</param>
    /// <param name="imageIndex">Index of the bar item <see cref="DevExpress.XtraBars.BarItem.Image">Image</see> in the collection.</param>
    /// <param name="shortcut">Keyboard shortcut that invokes the bar item's click event.</param>
    public DBarButtonItem(BarManager manager, string caption, int imageIndex, BarShortcut shortcut) : base(manager, caption, imageIndex, shortcut)
    {
    }
    #endregion

    #region Methods

    /// <summary>
    /// Creates a new object of the <see cref="DBarButtonItemLink">DBarButtonItemLink</see> type.
    /// </summary>
    /// <param name="links">A <see cref="BarItemLink">BarItemLink</see> collection owning the created link.</param>
    /// <param name="item">A <see cref="BarItem">BarItem</see> to be associated with the link.</param>
    /// <param name="linkedObject">An object a link refers to.</param>
    /// <returns>A <see cref="BarItemLink">BarItemLink</see> descendant.</returns>
    protected override BarItemLink CreateLinkCore(BarItemLinkReadOnlyCollection links, BarItem item, object linkedObject)
    {
      // Every link of this item gets the accessible wrapper that exposes the item's name to UI
      // automation.
      return new DBarButtonItemLink(links, item, linkedObject);
    }
    #endregion

    /// <summary>
    /// Presses the button if it is up, or lets it up if it is pressed.
    /// </summary>
    public void Toggle()
    {
      Down = !Down;
    }
  }
}
