/*
 * Supplies the shell with the types this module exports and the tool windows it adds. GetExports
 * builds and returns a new array of seventeen types on each call. ProvideToolWindows hands five
 * freshly built tool window descriptors to the contributor in a single Append call. The two
 * methods share no state, and the code needs them called in no set order.
 */
using System;
using System.Collections.Generic;
using Devart.SytaTor.Shell.Options;
using Devart.SytaTor.Shell.RestoreDocuments;
using Devart.SytaTor.Shell.Windows;
using Devart.Shell;
using Devart.Shell.Core.Interfaces.Services.Window;
using Devart.Shell.Integration.Interfaces;
using ErrorList;

namespace Devart.SytaTor.Shell
{
	public class ExportModule : IExportModule, IToolWindowsProvider
	{
		#region IExportModule Members

		public IEnumerable<Type> GetExports()
		{
			return new Type[]
			{
				typeof(IocModuleRegistration),
				typeof(ErrorListModule),
				typeof(TabsAndWindowsOptionGroup),
				typeof(ScrollBarOptionGroup),
				typeof(RestoreDocumentsOptionsPage),
				typeof(TabsAndWindowsOptionPage),
				typeof(GeneralOptionPage),
				typeof(OutputOptionPage),
				typeof(ScrollBarOptionPage),
				typeof(SytaTorStudioWindowsUserSettingsController),
				typeof(RestoreDocumentsSettingsProvider),
				typeof(ScrollBarUserSettingsProvider),
				typeof(XmlDocumentFactory),
				typeof(TextDocumentFactory),
				typeof(XmlFileVerifier),
				typeof(SkinChangeAnalytics),
				typeof(ToolWindowAnalytics),
			};
		}

		#endregion

		#region IToolWindowsProvider Members

		public void ProvideToolWindows(IToolWindowsContributor windowsContributor)
		{
			// Four of these descriptors are declared in ErrorList.cs and the Find Results one in
			// the Windows namespace; each sets its own window id, caption and image index.
			windowsContributor.Append(new IToolWindowInfo[] 
			{
				new ErrorListToolWindowInfo(),
				new OutputToolWindowInfo(),
				new PropertyBrowserToolWindowInfo(),
				new FindReplaceToolWindowInfo(),
				new FindResultsToolWindowInfo()
			});
		}

		#endregion
	}
}
