// Stand-in for DevExpress.Utils.Html.DxHtmlElement (DevExpress WinForms is not served): an element of a rendered HTML
// template, found by id or class.
using System;
using System.Collections.Generic;
using System.Linq;

namespace DevExpress.Utils.Html
{
	public class DxHtmlElement : DxHtmlElementBase
	{
		public DxHtmlElement (string nodeName)
			: base(nodeName)
		{
		}

		public string Id { get; set; }

		public string ClassName { get; set; }

		public bool Hidden { get; set; }

		private bool disabled;

		/// <summary>Whether the element is disabled; a change draws the control that holds its root again.</summary>
		public bool Disabled
		{
			get { return disabled; }
			set
			{
				if (disabled == value)
					return;
				disabled = value;
				for (DxHtmlElement element = this; element != null; element = element.ParentElement)
					(element as DxHtmlRootElement)?.Changed?.Invoke();
			}
		}

		/// <summary>Where the element is drawn in its control (nothing is drawn: empty).</summary>
		public System.Drawing.Rectangle AbsoluteBounds { get; set; }

		public string InnerText { get; set; }

		public DxHtmlElement ParentElement
		{
			get { return ParentNode as DxHtmlElement; }
		}

		public IEnumerable<DxHtmlElement> Descendants ()
		{
			foreach (DxHtmlElement child in ChildNodes.OfType<DxHtmlElement>())
			{
				yield return child;
				foreach (DxHtmlElement descendant in child.Descendants())
					yield return descendant;
			}
		}

		public DxHtmlElement FindElement (Func<DxHtmlElement, bool> predicate)
		{
			return Descendants().FirstOrDefault(predicate);
		}

		public DxHtmlElement FindElementById (string id)
		{
			DxHtmlElement element = FindElement(e => e.Id == id);
			if (element == null && (this as DxHtmlRootElement)?.MakesMissingElements == true)
				AppendChild(element = new DxHtmlElement("div") { Id = id });
			return element;
		}

		public DxHtmlElement[] FindElementsByClass (string className)
		{
			return Descendants().Where(e => e.ClassName != null && e.ClassName.Split(' ').Contains(className)).ToArray();
		}
	}
}
