/*
 * Exposes the execution listener's user settings through attributes, which place it in the
 * environment, options and documents categories and declare the "ExecutionWarningsOptions" option
 * with its resources and order.
 */
using System.Runtime.CompilerServices;
using Devart.Shell;

namespace Devart.SytaTor.ExecutionListener.ExecutionWarnings
{
	using System.ComponentModel.Composition;
	using Common;
	using Resources;

	[EnvironmentUserSettingsCategory]
	[OptionsUserSettingsCategory]
	[DocumentsUserSettingsCategory]
	[UserSettingsProvider(Feature = "ExecutionListener")]
	[UserSettingsOption("ExecutionWarningsOptions", Category = "Documents", Name = "ExecutionWarningsOptionsBranch", Order = 80, Resource = typeof(ExecutionWarningsSR), Description = "ExecutionWarningsOptionsDescription")]
	internal class ExecutionWarningsSettingsProvider : Devart.Shell.Common.UserSettingsProvider
	{
        #region Constructor

        /// <summary>
        /// All behaviour comes from the base class and the attributes.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public ExecutionWarningsSettingsProvider()
        {
        }

        #endregion
	}
}
