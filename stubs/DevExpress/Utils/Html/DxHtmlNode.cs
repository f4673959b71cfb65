// Stand-in for DevExpress.Utils.Html.DxHtmlNode (DevExpress WinForms is not served): a node of a rendered HTML template.
using System.Collections.Generic;

namespace DevExpress.Utils.Html
{
	public class DxHtmlNode
	{
		private readonly List<DxHtmlNode> childNodes = new List<DxHtmlNode>();

		public DxHtmlNode (string nodeName)
		{
			NodeName = nodeName;
		}

		public string NodeName { get; }

		public DxHtmlNode ParentNode { get; private set; }

		public IList<DxHtmlNode> ChildNodes
		{
			get { return childNodes; }
		}

		public void AppendChild (DxHtmlNode node)
		{
			node.ParentNode = this;
			childNodes.Add(node);
		}
	}
}
