using Devart.Shell;

namespace Devart.SytaTor.Options
{
	/// <summary>
	/// The options of reading a server's objects. The MySQL servers' reading has none; the General page edits the group
	/// and shows an option only where the group supports it.
	/// </summary>
	[OptionGroup(Name = "ServerDescribing")]
	public class ServerDescribingOptionGroup : OptionGroup
	{
		public ServerDescribingOptionGroup()
		{
			Name = "ServerDescribing";
		}
	}
}
