namespace Devart.SytaTor.Interfaces.Data.Controls
{
	/// <summary>
	/// The data viewer tool window: shows the focused grid cell's value.
	/// </summary>
	public interface IDataViewService
	{
		void ShowDataViewer();
	}
}
