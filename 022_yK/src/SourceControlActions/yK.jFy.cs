/*
 * Builds an error handler that adds one provider's source control links to the additional section
 * of error reports. It also marks ObjectAlreadyExistsException and BindServerModelsException as
 * exceptions to be shown as messages. The constructor stores the provider id, which is later used
 * to fetch that provider's links from the source control service resolved through ServiceManager.
 * Several of the other handler queries simply return null or false.
 */
using System;
using System.Runtime.CompilerServices;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Devart.Shell;

using Devart.SytaTor;
using Devart.SytaTor.Repository;
using Devart.SytaTor.SourceControl;

namespace SourceControlActions
{
	internal class jFy : IErrorHandler
	{
		public jFy(Guid providerId)
		{
			this.providerId = providerId;
		}

		/// <summary>
		/// Only the Additional part of the report gets text; every other info type leaves the
		/// builder untouched.
		/// </summary>
		public void AddErrorReportText(ErrorReportInfoType infoType, StringBuilder text, object sender, IProductInfo productInfo, ErrorReportData reportData)
		{
			if (infoType == ErrorReportInfoType.Additional)
			{
				this.AppendLinksInfo(text);
			}
		}

		public string GetCustomMessage(Exception exception)
		{
			return null;
		}

		public IProductInfo mFm(object sender, Exception exception)
		{
			return null;
		}

		public bool IsFatalException(object sender, Exception exception)
		{
			return false;
		}

		public bool IsMessageException(object sender, Exception exception)
		{
			return exception is ObjectAlreadyExistsException || exception is BindServerModelsException;
		}

		public bool ShouldShowMessageException(object sender, Exception exception)
		{
			return exception is ObjectAlreadyExistsException || exception is BindServerModelsException;
		}

		public bool HandleException(object sender, Exception exception)
		{
			return exception is Oo1;
		}

		public bool cF6(Control control)
		{
			return false;
		}

		private void AppendLinksInfo(StringBuilder text)
		{
			global::System.Collections.Generic.IEnumerable<IDatabaseToVersionControlLink> links = ServiceManager.Container.Resolve<ISourceControlService>(global::System.Array.Empty<object>()).GetLinks(this.providerId);
			// With no links the report gets no header at all, so an empty section is never
			// written.
			if (Enumerable.Count(links) == 0)
			{
				return;
			}
			// The header is a newline, a 25-character '=' rule, the title on its own line indented
			// by one space, then the same rule again.
			string str = global::System.Environment.NewLine + global::System.String.Empty.PadRight(25, '=');
			string str2 = str + global::System.Environment.NewLine + " ";
			text.AppendFormat(CultureInfo.InvariantCulture, "{0}Source control links{1}", new object[]
			{
				str2,
				str
			}).AppendLine();
			foreach (IDatabaseToVersionControlLink databaseToVersionControlLink in links)
			{
				// Each link's about text is appended as plain text, so braces in names or paths
				// are kept as they are.
				text.Append(((IAboutInfo)databaseToVersionControlLink).GetAboutInfo()).AppendFormat(CultureInfo.InvariantCulture, ", Repository info:'{0}'", new object[]
				{
					((IAboutInfo)databaseToVersionControlLink.RepositoryInfo).GetAboutInfo()
				}).AppendLine();
			}
		}

		/// <summary>
		/// Set once in the constructor; it selects which provider's links are listed.
		/// </summary>
		private Guid providerId;
	}
}
