using DevExpress.XtraEditors.ViewInfo;

namespace ErrorList
{
	/// <summary>
	/// The view information of a command link button.
	/// </summary>
	internal class CommandLinkViewInfo : BaseStyleControlViewInfo
	{
		public CommandLinkViewInfo(CommandLinkButton owner)
			: base(owner)
		{
		}
	}
}
