// Stand-in for DevExpress.XtraTab.Registrator (DevExpress WinForms is not served): the tab paint styles by name and the
// painter each makes.
using System.Collections.Generic;
using DevExpress.XtraTab.Drawing;

namespace DevExpress.XtraTab.Registrator
{
	public abstract class BaseViewInfoRegistrator
	{
		public abstract string ViewName { get; }

		public virtual BaseTabPainter CreatePainter(IXtraTab tabControl) => new BaseTabPainter(tabControl);
	}

	public class SkinViewInfoRegistrator : BaseViewInfoRegistrator
	{
		public override string ViewName => "Skin";

		public override BaseTabPainter CreatePainter(IXtraTab tabControl) => new SkinTabPainter(tabControl);
	}

	public class PaintStyleCollection
	{
		private readonly Dictionary<string, BaseViewInfoRegistrator> styles = new Dictionary<string, BaseViewInfoRegistrator>();

		public static PaintStyleCollection DefaultPaintStyles { get; } = new PaintStyleCollection();

		/// <summary>A later style of the same name takes the place of the earlier one.</summary>
		public void Add(BaseViewInfoRegistrator registrator) => styles[registrator.ViewName] = registrator;

		public BaseViewInfoRegistrator this[string viewName] => viewName != null && styles.TryGetValue(viewName, out var style) ? style : null;
	}
}
