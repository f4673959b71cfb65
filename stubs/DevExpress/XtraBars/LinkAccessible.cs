// Stand-in for DevExpress.XtraBars.Accessible link accessibles (DevExpress WinForms is not served): BaseLinkAccessible,
// BaseButtonLinkAccessible, ButtonLinkAccessible, StaticLinkAccessible, BaseMenuLinkAccessible, EditLinkAccessible.
using DevExpress.Accessibility;

namespace DevExpress.XtraBars.Accessible
{
	public class BaseLinkAccessible : BaseAccessible
	{
		public BaseLinkAccessible(BarItemLink link)
		{
			Link = link;
		}

		public BarItemLink Link { get; }

		public BarItem Item => Link?.Item;

		public override string Name => Link?.Caption;
	}

	public class BaseButtonLinkAccessible : BaseLinkAccessible
	{
		public BaseButtonLinkAccessible(BarBaseButtonItemLink link) : base(link)
		{
		}
	}

	public class ButtonLinkAccessible : BaseButtonLinkAccessible
	{
		public ButtonLinkAccessible(BarButtonItemLink link) : base(link)
		{
		}
	}

	public class StaticLinkAccessible : BaseLinkAccessible
	{
		public StaticLinkAccessible(BarStaticItemLink link) : base(link)
		{
		}
	}

	public class BaseMenuLinkAccessible : BaseLinkAccessible
	{
		public BaseMenuLinkAccessible(BarCustomContainerItemLink link) : base(link)
		{
		}
	}

	public class EditLinkAccessible : BaseLinkAccessible
	{
		public EditLinkAccessible(BarEditItemLink link) : base(link)
		{
		}

		public new BarEditItem Item => (BarEditItem)base.Item;

		public override string Value
		{
			get { return Item.EditValue?.ToString(); }
			set { Item.EditValue = value; }
		}
	}
}
