namespace Devart.SytaTor.Interfaces.Data.Controls
{
	/// <summary>
	/// The data viewer tool window: shows the focused grid cell's value.
	/// </summary>
	public interface IDataViewService
	{
		void ShowDataViewer();

		/// <summary>
		/// The control whose focused value the data viewer shows.
		/// </summary>
		ILobDataProvider ActiveLobDataControl { get; set; }
	}
}
