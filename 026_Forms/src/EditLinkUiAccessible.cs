/*
 * Accessible object for bar edit links, which reports the text as its value and a one-child tree
 * naming the item.
 */
using DevExpress.XtraBars;
using DevExpress.XtraBars.Accessible;
using DevExpress.XtraEditors.Repository;
using Devart.Windows.Forms.Accessible;
using DevAccessible = DevExpress.XtraBars.Accessible;
using System.Windows.Forms;

internal class EditLinkUiAccessible : EditLinkAccessible
{
  public EditLinkUiAccessible(BarEditItemLink link) : base(link) { }

  public override string Value
  {
    get
    {
      // With a text editor, an EditValue that is not a string yields null. Any other editor
      // reports the caption instead.
      return (Item.Edit is RepositoryItemTextEdit)
        ? Item.EditValue as string
        : Item.Caption;
    }
    set
    {
      // Writes are ignored unless the editor is a text edit.
      if (Item.Edit is RepositoryItemTextEdit)
        Item.EditValue = value;
    }
  }
  protected override AccessibleObject CreateAccessibleObject()
  {
    return new LinkObjectAccessible(this);
  }
}
