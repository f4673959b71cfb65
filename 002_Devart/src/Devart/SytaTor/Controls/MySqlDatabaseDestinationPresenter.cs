namespace Devart.SytaTor.Controls
{
	/// <summary>
	/// A MySQL database as a comparison side: the shell's MySQL connections are listed.
	/// </summary>
	public class MySqlDatabaseDestinationPresenter : IDatabaseDestinationPresenter
	{
		public string Provider
		{
			get { return Constants.MySqlProviderId; }
		}
	}
}
