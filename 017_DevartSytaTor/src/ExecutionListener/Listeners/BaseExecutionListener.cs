/*
 * Base for listeners that provides ShowNotification, which builds a timed notification and passes
 * it to the notification service. Clicking the notification tries to bring the executed document
 * back into view, in a way that depends on the IDE type.
 */
using Devart.SytaTor.ExecutionListener.Interfaces;
using Devart.Shell;
using System;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace Devart.SytaTor.ExecutionListener.Listeners
{
	internal abstract class BaseExecutionListener : IExecutionListener
	{
		#region IExecutionListener Members

		public abstract void AfterExecution(QueryExecutedEventArgs args);

		public abstract void BeforeExecution(BeforeScriptExecuteEventArgs args);

		#endregion

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected void ShowNotification(string notificationText, string notificationCaption, int notificationImageId, QueryExecutedEventArgs args)
		{
			// Args are captured in an anonymous object so the click lambda, which runs later, can
			// reach the execution's moniker, connection and database.
			var ctx = new
			{
				args = args
			};

			// NotificationsDuration is read as seconds and multiplied by 1000: a value of 5 gives
			// an AutoHideDelay of 5000.
			IOptionGroup og = ServiceManager.Options.GetOptionGroup("ExecutionNotificationsOptions");
			var notification = new NotificationInfo
			{
				Caption = notificationCaption,
				Text = notificationText,
				Image = ServiceManager.Images.GetImage(notificationImageId, 48, 48),
				AutoHideDelay = og.GetValue<int>("NotificationsDuration") * 1000,
				ItemClick = new Action<string>(id =>
				{
					IDocumentService documentService = ServiceManager.TryGetService<IDocumentService>();
					// In Visual Studio 2012/2013, a click on the already active document does
					// nothing; names are compared with the moniker ignoring case.
					if(documentService.ActiveDocument != null &&
						string.Compare(documentService.ActiveDocument.Name, ctx.args.Moniker, StringComparison.OrdinalIgnoreCase) == 0)
					{
						if(ServiceManager.Shell.IdeType == IdeType.VisualStudio2012 || ServiceManager.Shell.IdeType == IdeType.VisualStudio2013)
							return;
					}

					IDocument document = documentService.FindDocument(ctx.args.Moniker);

					// In the full shell, a minimized main form is passed to ShowWindow before the
					// found document is activated.
					if(ServiceManager.Shell.IdeType == IdeType.FullShell && document != null)
					{
						if(ServiceManager.GetService<global::Devart.Shell.Studio.IMainForm>().WindowState == FormWindowState.Minimized)
							global::Devart.Common.UnsafeNativeMethods.ShowWindow(ServiceManager.MainWindow.Handle, 3);

						document.OnActivate();
					}

					
					// In Visual Studio 2012/2013, an open document is made active; otherwise it is
					// reopened from file asynchronously with the execution's connection string,
					// provider and database.
					if(ServiceManager.Shell.IdeType == IdeType.VisualStudio2012 || ServiceManager.Shell.IdeType == IdeType.VisualStudio2013)
					{
						var providerId = ctx.args.ConnectionSupport.Provider;

						if(document != null)
						{
							ServiceManager.Documents.ActiveDocument = document;
						}
						else
						{
							var openDocumentProvider = ServiceManager.GetContainer(providerId).Resolve<IOpenDocumentProvider>();
							openDocumentProvider.OpenDocumentFromFileAsync(ctx.args.Moniker, ctx.args.ConnectionSupport.ConnectionString, providerId,
																			ctx.args.Database);
						}
					}
				})
			};

			INotificationService notificationService = ServiceManager.GetService<INotificationService>();
			notificationService.ShowNotivication(notification);
		}
	}
}
