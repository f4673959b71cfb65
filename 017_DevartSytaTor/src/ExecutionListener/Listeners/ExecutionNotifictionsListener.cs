/*
 * Shows a notification after a query runs when notifications are enabled and the run took at least
 * the configured minimum. Caption and image are chosen by execution status, and a status without a
 * case shows nothing. The text names the file and the duration. BeforeExecution does nothing.
 */
using Devart.SytaTor.ExecutionListener.Interfaces;
using Devart.Shell;
using System;
using System.Runtime.CompilerServices;
using System.Text;

namespace Devart.SytaTor.ExecutionListener.Listeners
{
	internal class ExecutionNotifictionsListener : BaseExecutionListener
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void AfterExecution(QueryExecutedEventArgs args)
		{
			IOptionGroup og = ServiceManager.Options.GetOptionGroup("ExecutionNotificationsOptions");
			Guard.ArgumentNotNull(og, "ExecutionNotificationsOptions");

			bool showMessages = og.GetValue<bool>("EnableNotifications");
			int minTime = og.GetValue<int>("NotificationsMinTime");
			// With NotificationsMinTime 10, a 9.5-second run shows nothing and a 10-second run
			// shows a notification.
			if(showMessages && args.Duration.TotalSeconds >= minTime)
			{
				int imageIdNotification = -1;
				string messageCaption = null;
				// The backslashes escape the colons in the TimeSpan format: 65 seconds gives
				// "00:01:05". The "hh" field holds only the hours component, so a 25-hour run
				// shows "01:00:00".
				string messageTime = args.Duration.ToString("hh\\:mm\\:ss");

				// Warning and Disconnect use the same image id, 21.
				switch(args.Status)
				{
					case ExecutionStatus.Succeed:
						{
							messageCaption = Devart.SytaTor.Resources.ProviderSR.DocumentStateExecutedSuccessfully;
							imageIdNotification = 70;
							break;
						}
					case ExecutionStatus.Error:
						{
							messageCaption = Devart.SytaTor.Resources.ProviderSR.DocumentStateExecutedWithErrors;
							imageIdNotification = 20;
							break;
						}
					case ExecutionStatus.Cancel:
						{
							messageCaption = Devart.SytaTor.Resources.ProviderSR.DocumentStateCanceled;
							imageIdNotification = 44;
							break;
						}
					case ExecutionStatus.Warning:
						{
							messageCaption = Devart.SytaTor.Resources.ProviderSR.DocumentStateExecutedWithWarnings;
							imageIdNotification = 21;
							break;
						}
					case ExecutionStatus.Disconnect:
						{
							messageCaption = Devart.SytaTor.Resources.ProviderSR.DocumentStateDisconnected;
							imageIdNotification = 21;
							break;
						}
					default: break;
				}

				// An unmatched status leaves the caption null, and an empty resource string also
				// ends here.
				if(string.IsNullOrEmpty(messageCaption))
					return;

				// TrimEnd removes every trailing period, so "Done..." becomes "Done".
				if(messageCaption[messageCaption.Length - 1] == '.')
					messageCaption = messageCaption.TrimEnd('.');

				var sb = new StringBuilder();
				// The text has two lines: the document's file name, then the duration.
				sb.AppendFormat(ExecutionWarningsSR.ExecutionNotificationsTextDocument, System.IO.Path.GetFileName(args.FileName));
				sb.AppendLine();
				sb.AppendFormat(ExecutionWarningsSR.ExecutionNotificationsTextDuration, messageTime);

				ShowNotification(sb.ToString(), messageCaption, imageIdNotification, args);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void BeforeExecution(BeforeScriptExecuteEventArgs args)
		{
		}
	}
}
