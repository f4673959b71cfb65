// Stand-in for Xilium.CefGlue.CefMenuModel (Xilium.CefGlue, the Chromium binding under the embedded browser, is not
// served): the items of a context menu; the page's own menu stands for them.
namespace Xilium.CefGlue
{
	public sealed class CefMenuModel
	{
		private int count = 1;

		public int Count
		{
			get { return count; }
		}

		public void Clear()
		{
			count = 0;
		}
	}
}
