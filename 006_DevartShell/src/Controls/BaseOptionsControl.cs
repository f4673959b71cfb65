using Devart.Shell.UI.Forms.Options;

namespace Devart.Shell.Controls
{
	/// <summary>
	/// An Options dialog page under the name the pages of the tools derive from: an OptionPage.
	/// </summary>
	public class BaseOptionsControl : OptionPage
	{
	}
}
