/*
 * Lets a document file pass verification only once the CEF runtime has started. The first call
 * starts it and stores success in a static flag. On failure the user sees the error with a
 * support-link option, the error is tracked, and verification returns false.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Devart.Cef;
using Devart.SytaTor.Documenter.CefResolver;
using Devart.Shell;
using Devart.Shell.Common.Utils;

namespace Devart.SytaTor.Documenter
{
	[DocumentFileVerifier(Priority = 0, Extension = "ddoc")]
	public class DocumentVerifier : IDocumentFileVerifier
	{
		private static bool runtimeStarted;

		public bool Verify(string filePath)
		{
			if (!runtimeStarted)
			{
				// A failed start leaves the flag false, so the next call tries to start the
				// runtime again.
				runtimeStarted = StartCefRuntime();
			}
			return runtimeStarted;
		}

		private bool StartCefRuntime()
		{
			string logFilePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), ServiceManager.Shell.InitParameters.ConfigFolderName, "cef.log");
			try
			{
				string runtimePath = GetType().Assembly.ResolveCefDirectory();
				return Runtime.Start(runtimePath, logFilePath);
			}
			catch (Exception ex)
			{
				if (ServiceManager.Messages.ShowMessage(null, string.Format(DocumenterSR.CefStartError, ex.Message), null, new string[2] { ControlsSR.VisitSupportPage, GlossaryRes.CancelButton }, 0, 1, MessageIcon.Error) == 0)
				{
					MiscUtils.OpenLinkNewWindow(ServiceManager.Shell.ProductInfo.GetString("SupportLink"));
				}
				ServiceManager.Analytics.TrackInternalError(ex);
			}
			return false;
		}
	}
}
