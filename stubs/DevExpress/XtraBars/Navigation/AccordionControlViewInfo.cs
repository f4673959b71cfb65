// Stand-in for DevExpress.XtraBars.Navigation.AccordionControlViewInfo and the element view infos (DevExpress WinForms
// is not served): the layout of an accordion, one header row an element shown (each row as high as its text; the items
// of a group show under it when it is expanded or its header hidden, an expanded element's content container under its
// row; docked to the top, the accordion is as high as its rows), what the mouse is over, and the skin element a header
// is drawn with.
using System.Collections.Generic;
using DevExpress.Skins;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors.ViewInfo;

namespace DevExpress.XtraBars.Navigation
{
	public class AccordionControlViewInfo : BaseStyleControlViewInfo
	{
		private readonly Dictionary<AccordionControlElement, AccordionElementBaseViewInfo> infos = new Dictionary<AccordionControlElement, AccordionElementBaseViewInfo>();

		public AccordionControlViewInfo (AccordionControl control)
			: base(control)
		{
			AccordionControl = control;
		}

		public AccordionControl AccordionControl { get; }

		public AccordionHoverInfo HoverInfo { get; } = new AccordionHoverInfo();

		public AccordionElementBaseViewInfo GetElementInfo (AccordionControlElement element)
		{
			AccordionElementBaseViewInfo info;
			if (!infos.TryGetValue(element, out info))
			{
				AccordionGroupViewInfo group = CreateGroupInfo(element);
				info = element.Style == ElementStyle.Item ? group.CreateItemInfoInternal(element) : group;
				infos[element] = info;
			}
			return info;
		}

		/// <summary>Places each root element's header row under the one before it (the first under the filter box).</summary>
		public void CalcLayout ()
		{
			Control filter = AccordionControl.FilterControl;
			int top = filter != null && AccordionControl.ShowFilterControl != ShowFilterControl.Never ? filter.Bottom : 0;
			int width = AccordionControl.ClientSize.Width;
			foreach (AccordionControlElement element in AccordionControl.ShownElements)
			{
				AccordionElementBaseViewInfo info = GetElementInfo(element);
				int height = info.CalcBestHeight(width);
				info.SetHeaderBounds(new Rectangle(0, top, width, height));
				top += height;
				AccordionContentContainer content = element.ContentContainer;
				if (content != null && element.Expanded)
				{
					content.SetBounds(0, top, width, content.Height);
					top += content.Height;
				}
				top += AccordionControl.DistanceBetweenRootGroups;
			}
			foreach (Control child in AccordionControl.Controls)
				if (child is AccordionContentContainer container)
					container.Visible = System.Linq.Enumerable.Any(AccordionControl.ShownElements, e => e.Expanded && e.ContentContainer == container);
			// Docked to the top, the accordion is as high as its rows (a table cell sized to its control gives it no height).
			if (AccordionControl.Dock == DockStyle.Top && AccordionControl.Height != top)
				AccordionControl.Height = top;
		}

		public AccordionElementBaseViewInfo HitTest (Point point)
		{
			foreach (AccordionControlElement element in AccordionControl.ShownElements)
			{
				AccordionElementBaseViewInfo info = GetElementInfo(element);
				if (info.RealHeaderBounds.Contains(point))
					return info;
			}
			return null;
		}

		protected Size CalcStringSize (AccordionControlElement element, string text, int width)
		{
			Size size = TextRenderer.MeasureText(text ?? string.Empty, AccordionControl.Font, new Size(width <= 0 ? int.MaxValue : width, int.MaxValue), width <= 0 ? TextFormatFlags.SingleLine : TextFormatFlags.WordBreak);
			return width > 0 ? new Size(System.Math.Min(size.Width, width), size.Height) : size;
		}

		internal Size CalcStringSizeInternal (AccordionControlElement element, string text, int width)
		{
			return CalcStringSize(element, text, width);
		}

		protected virtual AccordionGroupViewInfo CreateGroupInfo (AccordionControlElement element)
		{
			return new AccordionGroupViewInfo(element, this);
		}

		protected virtual SkinElement GetHeaderSkinElement (ElementStyle style, bool isHovered)
		{
			return new SkinElement();
		}
	}

	public class AccordionHoverInfo
	{
		public AccordionElementBaseViewInfo ItemInfo { get; set; }

		public bool IsInElement
		{
			get { return ItemInfo != null; }
		}
	}

	public class AccordionElementBaseViewInfo
	{
		private Rectangle realHeaderBounds;

		public AccordionElementBaseViewInfo (AccordionControlElement element, AccordionControlViewInfo controlInfo, AccordionGroupViewInfo parentElementInfo)
		{
			Element = element;
			ControlInfo = controlInfo;
			ParentElementInfo = parentElementInfo;
		}

		public AccordionControlElement Element { get; }

		public AccordionControlViewInfo ControlInfo { get; }

		public AccordionControlViewInfo ViewInfo
		{
			get { return ControlInfo; }
		}

		public AccordionGroupViewInfo ParentElementInfo { get; }

		public string DisplayText
		{
			get { return Element.Text; }
		}

		public Size StringSize { get; protected set; }

		public Rectangle RealHeaderBounds
		{
			get { return realHeaderBounds; }
		}

		public Rectangle HeaderContentBounds { get; private set; }

		internal void SetHeaderBounds (Rectangle bounds)
		{
			realHeaderBounds = bounds;
			HeaderContentBounds = CalcHeaderContentBoundsCore();
		}

		internal int CalcBestHeight (int width)
		{
			return CalcImageAndTextBestHeight(width);
		}

		protected virtual int CalcImageAndTextBestHeight (int width)
		{
			StringSize = string.IsNullOrEmpty(DisplayText) ? Size.Empty : ControlInfo.CalcStringSizeInternal(Element, DisplayText, width);
			return System.Math.Max(StringSize.Height, 16) + 16;
		}

		protected virtual Rectangle CalcHeaderContentBoundsCore ()
		{
			return Rectangle.Inflate(RealHeaderBounds, -8, -8);
		}
	}

	public class AccordionGroupViewInfo : AccordionElementBaseViewInfo
	{
		public AccordionGroupViewInfo (AccordionControlElement element, AccordionControlViewInfo viewInfo)
			: base(element, viewInfo, null)
		{
		}

		internal AccordionElementBaseViewInfo CreateItemInfoInternal (AccordionControlElement element)
		{
			return CreateItemInfo(element);
		}

		protected virtual AccordionElementBaseViewInfo CreateItemInfo (AccordionControlElement element)
		{
			return new AccordionItemViewInfo(element, this);
		}
	}

	public class AccordionItemViewInfo : AccordionElementBaseViewInfo
	{
		public AccordionItemViewInfo (AccordionControlElement element, AccordionGroupViewInfo groupInfo)
			: base(element, groupInfo.ControlInfo, groupInfo)
		{
		}
	}
}
