namespace Devart.SytaTor.Controls
{
	/// <summary>
	/// What a database destination of one server kind lists: the connections of its provider.
	/// </summary>
	public interface IDatabaseDestinationPresenter
	{
		string Provider { get; }
	}
}
