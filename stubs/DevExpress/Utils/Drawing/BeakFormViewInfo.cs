// Stand-in for DevExpress.Utils.Drawing.BeakFormViewInfo and the beak layout strategies (DevExpress WinForms is not
// served): where the beak of a flyout window points (its hot position along the window's side).
using System.Drawing;

namespace DevExpress.Utils.Drawing
{
	public class BeakFormViewInfo
	{
		public BeakFormViewInfo(FlyoutPanelBeakForm form)
		{
			BeakForm = form;
		}

		public FlyoutPanelBeakForm BeakForm { get; }

		public Size BeakSize => new Size(10, 20);

		public virtual BeakFormLayoutStrategyBase GetLayoutStrategy() => new BeakFormLeftLayoutStrategy(BeakSize, BeakForm);
	}

	public abstract class BeakFormLayoutStrategyBase
	{
		protected BeakFormLayoutStrategyBase(Size beakSize, FlyoutPanelBeakForm form)
		{
			BeakSize = beakSize;
			BeakForm = form;
		}

		public Size BeakSize { get; }

		public FlyoutPanelBeakForm BeakForm { get; }

		/// <summary>The beak's offset along the window's side.</summary>
		public int HotPosition => GetHotPos();

		protected abstract int GetHotPos();
	}

	/// <summary>The beak on the window's left side, at its middle unless a derived strategy says otherwise.</summary>
	public class BeakFormLeftLayoutStrategy : BeakFormLayoutStrategyBase
	{
		public BeakFormLeftLayoutStrategy(Size beakSize, FlyoutPanelBeakForm form)
			: base(beakSize, form)
		{
		}

		protected override int GetHotPos() => BeakForm.Height / 2;
	}
}
