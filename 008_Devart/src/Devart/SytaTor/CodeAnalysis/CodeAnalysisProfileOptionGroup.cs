/*
 * Stores code analysis profiles, letting the ProfileOptionGroup base manage them while this class
 * supplies the signature, profile creation and the default location.
 */
using Devart.SytaTor.Utils.Profiles;
using Devart.SytaTor.CodeAnalysis;
using Devart.Shell;
using Devart.Shell.Common;

namespace Devart.SytaTor.CodeAnalysis
{
    [OptionGroup(Name = "CodeAnalysisProfiles")]
    public class CodeAnalysisProfileOptionGroup : ProfileOptionGroup
    {
        public CodeAnalysisProfileOptionGroup(IIocContainer container) : base(container)
        {
        }

        #region Overrides of ProfileOptionGroup

        /// <summary>
        /// Gets the profile signature.
        /// </summary>
        protected override string ProfileSignature
        {
            // This fixed signature identifies the stored profile set to the base class.
            get { return "SqlAnalyzer.AnalyzerProfiles"; }
        }

        /// <summary>
        /// Creates profile instance.
        /// </summary>
        protected override OptionProfile CreateProfileInstance(ProfileKind kind)
        {
            // Each profile is resolved from the container by kind, so CodeAnalysisProfile must be
            // registered there.
            return container.Resolve<CodeAnalysisProfile>(kind);
        }

        /// <summary>
        /// Retrieves the default profiles location.
        /// </summary>
        /// <returns>
        /// The default profiles location.
        /// </returns>
        protected override string RetrieveDefaltProfilesLocation()
        {
            // Default profiles live in a CodeAnalysisProfiles folder under the shell data
            // directory.
            return System.IO.Path.Combine(ServiceManager.Shell.GetDirectory(ShellDirectoryType.ShellData), "CodeAnalysisProfiles");
        }

        #endregion
    }
}
