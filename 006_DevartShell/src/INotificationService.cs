namespace Devart.Shell
{
	/// <summary>
	/// Shows desktop notifications.
	/// </summary>
	public interface INotificationService
	{
		void ShowNotivication(NotificationInfo notification);
	}
}
