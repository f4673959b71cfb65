// Stand-in for DevExpress.XtraBars.Navigation.AccordionControl (DevExpress WinForms is not served): a scrolling list of its
// elements' items (groups show their items under them; a hidden-header group shows only its items), each a caption with
// its context buttons.
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.ViewInfo;

namespace DevExpress.XtraBars.Navigation
{
	public enum ScrollBarMode
	{
		Default,
		Auto,
		Touch,
		Fluent,
		Hidden
	}

	public class AccordionControl : Control
	{
		private readonly FlowLayoutPanel list = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown, WrapContents = false, AutoScroll = true };
		private int updateCount;

		public AccordionControl()
		{
			Elements = new AccordionControlElementCollection(this);
			KeyNavHelper = new AccordionKeyNavHelper();
			Controls.Add(list);
		}

		public AccordionControlElementCollection Elements { get; }

		public AccordionKeyNavHelper KeyNavHelper { get; }

		public ScrollBarMode ScrollBarMode { get; set; }

		public bool ShowGroupExpandButtons { get; set; } = true;

		public object Images { get; set; }

		public ToolTipController ToolTipController { get; set; }

		/// <summary>The elements as shown, one line each: their captions.</summary>
		public string[] ShownItems => list.Controls.Cast<Control>().Select(c => c.Controls.OfType<Label>().First().Text).ToArray();

		/// <summary>The element whose line is at the point (client coordinates).</summary>
		public AccordionControlHitInfo CalcHitInfo(System.Drawing.Point point)
		{
			Control line = list.Controls.Cast<Control>().FirstOrDefault(c => c.Bounds.Contains(list.PointToClient(PointToScreen(point))));
			return new AccordionControlHitInfo(line?.Tag as AccordionControlElement);
		}

		public void BeginUpdate()
		{
			updateCount++;
		}

		public void EndUpdate()
		{
			if (updateCount > 0 && --updateCount == 0)
				Rebuild();
		}

		protected virtual BaseStyleControlViewInfo CreateViewInfo() => new AccordionControlViewInfo(this);

		internal void Changed()
		{
			if (updateCount == 0)
				Rebuild();
		}

		private void Rebuild()
		{
			list.SuspendLayout();
			list.Controls.Clear();
			foreach (AccordionControlElement element in Elements)
				AddLines(element);
			list.ResumeLayout();
		}

		private void AddLines(AccordionControlElement element)
		{
			if (element.Style == ElementStyle.Item || element.HeaderVisible)
				list.Controls.Add(CreateLine(element));
			foreach (AccordionControlElement child in element.Elements)
				AddLines(child);
		}

		private Control CreateLine(AccordionControlElement element)
		{
			FlowLayoutPanel line = new FlowLayoutPanel { AutoSize = true, WrapContents = false, Tag = element };
			line.Controls.Add(new Label { Text = element.Text, AutoSize = true, AutoEllipsis = true });
			foreach (AccordionContextButton button in element.ContextButtons)
			{
				Button control = new Button { Text = "x", Width = 20, Height = 20, Tag = button };
				control.Click += (sender, e) => button.PerformClick(element);
				line.Controls.Add(control);
			}
			line.Click += (sender, e) => KeyNavHelper.SelectedElement = element;
			return line;
		}
	}

	public class AccordionControlHitInfo
	{
		public AccordionControlHitInfo(AccordionControlElement element)
		{
			Element = element;
		}

		public AccordionControlElement Element { get; }
	}

	public class AccordionKeyNavHelper
	{
		public AccordionControlElement SelectedElement { get; set; }
	}

	public class AccordionControlElementCollection : Collection<AccordionControlElement>
	{
		private readonly AccordionControl owner;
		private readonly AccordionControlElement parent;

		internal AccordionControlElementCollection(AccordionControl owner)
		{
			this.owner = owner;
		}

		internal AccordionControlElementCollection(AccordionControlElement parent)
		{
			this.parent = parent;
		}

		private AccordionControl Owner => owner ?? parent?.Control;

		protected override void InsertItem(int index, AccordionControlElement item)
		{
			base.InsertItem(index, item);
			item.Control = Owner;
			item.ParentElement = parent;
			Owner?.Changed();
		}

		protected override void RemoveItem(int index)
		{
			base.RemoveItem(index);
			Owner?.Changed();
		}

		protected override void ClearItems()
		{
			base.ClearItems();
			Owner?.Changed();
		}
	}
}
