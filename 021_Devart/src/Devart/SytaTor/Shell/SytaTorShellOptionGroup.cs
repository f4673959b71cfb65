/*
 * Studio shell options: adds the startup, start page, recent files and database selector options
 * and adjusts values as they are set. SetValue rewrites some values before the base stores them.
 * Form skins and menu animation cannot be turned on under emulation, and visual styles are made
 * supported. Old startup actions are mapped to current ones, and a mapped old action can force the
 * start page option off.
 */
using System;
using Devart.Shell;
using Devart.Shell.Studio;
using Devart.SytaTor.Shell.Services;
using Devart.SytaTor.Shell.RecentFiles.Model;

namespace Devart.SytaTor.Shell
{
    public class SytaTorShellOptionGroup : StudioShellOptionGroup
    {
        public SytaTorShellOptionGroup()
        {
            AddOption("StartupAction", StartupAction.RestoreSession);
            AddOption("ShowStartPageOnStartup", true);
            AddOption("RecentFilesView", RecentFilesViewMode.Detailed);
            AddOption("DbSelectorEnabled", true);

            ChangeDefaultValue("CheckUpdatesOnStartup", true);
            // Skins default to on only when the operating system reports no emulation.
            ChangeDefaultValue("EnableFormSkins", Devart.Windows.Environment.OperatingSystem.Local.Emulation == Devart.Windows.Environment.Emulation.None);
        }

        public override void SetValue(string optionName, object value)
        {
            switch (optionName)
            {
                case "EnableFormSkins":
                case "EnableMenuAnimation":
                    if ((bool)value)
                    {
                        value = Devart.Windows.Environment.OperatingSystem.Local.Emulation == Devart.Windows.Environment.Emulation.None;
                    }

                    break;

                case "VisualStyle":
                    value = StandaloneToolVisualStyleService.EnsureStyleSupported((VisualStyle)value);
                    break;

                case "StartupAction":
                    var action = (StartupAction)value;
                    // Values below 7 go through the mapping. Each _Deprecated member becomes its
                    // current counterpart, and both the empty environment and the start page forms
                    // become RestoreSession.
                    if ((int)action < 7)
                    {
                        switch (action)
                        {
                            case StartupAction.ShowEmptyEnvironment_Deprecated:
                                action = StartupAction.RestoreSession;
                                break;

                            case StartupAction.ShowStartupPage_Deprecated:
                                action = StartupAction.RestoreSession;
                                break;

                            case StartupAction.LoadLastProject_Deprecated:
                                action = StartupAction.LoadLastProject;
                                break;

                            case StartupAction.CreateNewSql_Deprecated:
                                action = StartupAction.CreateNewSql;
                                break;

                            case StartupAction.CreateNewQuery_Deprecated:
                                action = StartupAction.CreateNewQuery;
                                break;

                            case StartupAction.ShowDataComparison_Deprecated:
                                action = StartupAction.ShowDataComparison;
                                break;

                            case StartupAction.ShowSchemaComparison_Deprecated:
                                action = StartupAction.ShowSchemaComparison;
                                break;
                        }

                        // Any old value other than ShowStartupPage_Deprecated sets the flag, so a
                        // later ShowStartPageOnStartup of true is stored as false. For example,
                        // the old CreateNewSql turns the start page off, while the old
                        // ShowStartupPage leaves it as given. This takes effect only if
                        // StartupAction is set before ShowStartPageOnStartup.
                        disableShowStartPageWhenLoading = (StartupAction)value != StartupAction.ShowStartupPage_Deprecated;
                        value = action;
                    }

                    // Applies to current values as well: LoadLastProject falls back to
                    // RestoreSession when the projects feature is unavailable.
                    if ((StartupAction)value == StartupAction.LoadLastProject
                        && !ServiceManager.Features.IsAvailable("Projects"))
                    {
                        value = StartupAction.RestoreSession;
                    }

                    break;

                case "ShowStartPageOnStartup":
                    if (disableShowStartPageWhenLoading)
                    {
                        value = false;
                    }

                    break;
            }

            base.SetValue(optionName, value);
        }

        public override void SetDefaults()
        {
            base.SetDefaults();
            // Goes through the SetValue override, which stores this option unchanged.
            SetValue("UseEncodingFileDialog", true);
        }

        /// <summary>
        /// Set only by StartupAction values below 7, and read when ShowStartPageOnStartup is set.
        /// </summary>
        private bool disableShowStartPageWhenLoading;
    }
}
