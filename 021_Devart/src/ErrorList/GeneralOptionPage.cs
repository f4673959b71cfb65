/*
 * An options page for shell-wide environment settings: visual style, startup action, several
 * on/off toggles, and the counts of window-menu and recent items. When the "ServerDescribing"
 * option group supports it, the page also edits the uncommitted-objects discovery flag. The
 * constructor builds every control and a nested table layout once. LoadToControls opens edit
 * sessions on the "Shell" and "ServerDescribing" groups and copies their values into the controls.
 * ApplyChanges writes the values back and commits both sessions, while DiscardChanges closes both
 * without committing, so LoadToControls must run before either of them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Devart.SytaTor;
using Devart.SytaTor.Shell;
using Devart.SytaTor.Shell.Services;
using Devart.Shell;
using Devart.Shell.Common.OptionGroup;
using Devart.Shell.UI.Forms.Options;
using Devart.Windows;
using Devart.Windows.Environment;
using Devart.Windows.Forms;
using Devart.Windows.Forms.Data;
using Devart.Windows.Forms.XtraEditors;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace ErrorList;

[OptionPage(Id = "EnvGeneral", Order = 0, Category = "Environment", Name = "General", Resource = typeof(GlossaryRes))]
[EnvironmentOptionPageCategory]
internal class GeneralOptionPage : OptionPage
{
	private readonly DImageComboBoxEdit cbSkin;

	private readonly DImageComboBoxEdit cbStart;

	private readonly DCheckEdit chkMainFormSkin;

	private readonly DCheckEdit chkEnableMenuAnimation;

	private readonly DCheckEdit chkSendStatistics;

	private readonly DCheckEdit chkShowStatusBar;

	private readonly DCheckEdit chkShowSplash;

	private readonly DCheckEdit chkShowStartPage;

	private readonly DSpinEdit edWindowMenuItemsCount;

	private readonly DSpinEdit edMruItemsCount;

	private readonly DCheckEdit chkCheckUpdatesOnStartup;

	private readonly DCheckEdit chkReadUncommitted;

	/// <summary>
	/// Edit-session handle returned by StartEditGroup("Shell"); it stays null until LoadToControls
	/// runs, and ApplyChanges reads and writes through it.
	/// </summary>
	private IOptionGroup shellOptions;

	/// <summary>
	/// Edit-session handle for the "ServerDescribing" group, opened alongside shellOptions in
	/// LoadToControls and used the same way.
	/// </summary>
	private IOptionGroup serverDescribingOptions;

	/// <summary>
	/// Starts empty; the constructor replaces it with a one-name array only when it adds the
	/// description label for the read-uncommitted option.
	/// </summary>
	private readonly IEnumerable<string> searchExclusions = Enumerable.Empty<string>();

	public override IEnumerable<string> SearchExclusions
	{
		get
		{
			return searchExclusions;
		}
	}

	public GeneralOptionPage()
	{
		base.Name = "GeneralOptionPage";
		base.Padding = new Padding(4, 0, 0, 0);
		cbSkin = new DImageComboBoxEdit
		{
			Name = "cbSkin",
			Anchor = AnchorStyles.Left,
			PreferredWidth = 160
		};
		// One item per style in AllStyles, with the VisualStyle itself as the item value, so
		// EditValue matches the value LoadToControls casts from the option and ApplyChanges writes
		// back.
		cbSkin.Properties.Items.AddRange(Enumerable.Select(StandaloneToolVisualStyleService.AllStyles, (VisualStyle style) => new ImageComboBoxItem(style.GetDisplayName(), style)).ToArray());
		// Hidden unless the local OS emulation is Full, yet LoadToControls and ApplyChanges still
		// read and write its option while it is hidden.
		chkMainFormSkin = new DCheckEdit
		{
			Name = "chkMainFormSkin",
			Text = StudioRes.AppEnvGeneralOptions_chkMainFormSkin_Properties_Caption,
			Visible = Devart.Windows.Environment.OperatingSystem.Local.Emulation == Emulation.Full
		};
		chkEnableMenuAnimation = new DCheckEdit
		{
			Name = "chkEnableMenuAnimation",
			Text = StudioRes.AppEnvGeneralOptions_chkEnableMenuAnimation_Properties_Caption,
			Visible = Devart.Windows.Environment.OperatingSystem.Local.Emulation == Emulation.Full
		};
		cbStart = new DImageComboBoxEdit
		{
			Name = "cbStart",
			Anchor = AnchorStyles.Left,
			PreferredWidth = 160
		};
		// Must run after cbStart is assigned, because FillStartupActions adds its items straight
		// to cbStart.
		FillStartupActions();
		// Visibility follows the "Analytics" feature, but loading and saving are gated separately
		// by whether the Shell group supports "AnalyticsEnabled".
		chkSendStatistics = new DCheckEdit
		{
			Name = "chkSendStatistics",
			Text = StudioRes.AppEnvGeneralOptions_chkSendStatistics_Properties_Caption,
			Visible = ServiceManager.Features.IsAvailable("Analytics")
		};
		chkCheckUpdatesOnStartup = new DCheckEdit
		{
			Name = "chkCheckUpdatesOnStartup",
			Text = StudioRes.AppEnvGeneralOptions_chkCheckUpdatesOnStartup_Properties_Caption
		};
		chkShowStartPage = new DCheckEdit
		{
			Name = "chkShowStartPage",
			Text = StudioRes.AppEnvGeneralOptions_chkShowStartPage_Text
		};
		chkShowSplash = new DCheckEdit
		{
			Name = "chkShowSplash",
			Text = StudioRes.AppEnvGeneralOptions_chkShowSplash_Properties_Caption
		};
		chkShowStatusBar = new DCheckEdit
		{
			Name = "chkShowStatusBar",
			Text = StudioRes.AppEnvGeneralOptions_chkShowStatusBar_Properties_Caption
		};
		// Whole numbers from 1 to 24 in steps of 1; ApplyChanges turns the decimal Value into an
		// int with Convert.ToInt32.
		edWindowMenuItemsCount = new DSpinEdit
		{
			Name = "edWindowMenuItemsCount",
			PreferredWidth = 40,
			Properties = 
			{
				IsFloatValue = false,
				Increment = 1m,
				MinValue = 1m,
				MaxValue = 24m
			}
		};
		edMruItemsCount = new DSpinEdit
		{
			Name = "edMruItemsCount",
			PreferredWidth = 40,
			Properties = 
			{
				IsFloatValue = false,
				Increment = 1m,
				MinValue = 1m,
				MaxValue = 24m
			}
		};
		DTableLayoutPanel tlpVisualSettings = new DTableLayoutPanel
		{
			Name = "tlpVisualSettings"
		};
		// Two-column grid with labels in column 0 and editors in column 1; the two check boxes
		// span both columns, and row 1 is left empty.
		tlpVisualSettings.BeginLayout().Add(new DLabelControl
		{
			Name = "lbSkin",
			Text = StudioRes.AppEnvGeneralOptions_lbSkin_Text
		}, 0, 0).Add(cbSkin, 1, 0)
			.StickLeft()
			.FillHorizontally()
			.Add(chkMainFormSkin, 0, 2)
			.ColSpan(2)
			.Add(chkEnableMenuAnimation, 0, 3)
			.ColSpan(2)
			.EndLayout();
		DTableLayoutPanel tlpEnvSettings = new DTableLayoutPanel
		{
			Name = "tlpEnvSettings"
		};
		tlpEnvSettings.BeginLayout().Add(new DLabelControl
		{
			Name = "lbStart",
			Text = StudioRes.AppEnvGeneralOptions_lbStart_Text
		}, 0, 0).Add(cbStart, 1, 0)
			.StickLeft()
			.FillHorizontally()
			.Add(chkSendStatistics, 0, 1)
			.ColSpan(2)
			.Add(chkCheckUpdatesOnStartup, 0, 2)
			.ColSpan(2)
			.Add(chkShowStartPage, 0, 3)
			.ColSpan(2)
			.Add(chkShowSplash, 0, 4)
			.ColSpan(2)
			.Add(chkShowStatusBar, 0, 5)
			.ColSpan(2)
			.EndLayout();
		DTableLayoutPanel tlpMruItems = new DTableLayoutPanel
		{
			Name = "tlpMruItems"
		};
		// Each row reads as a sentence: a leading label, the spin editor, then a trailing label in
		// column 2.
		tlpMruItems.BeginLayout().Add(new DLabelControl
		{
			Name = "lbDisplayWindows",
			Text = StudioRes.AppEnvGeneralOptions_lbDisplayWindows_Text
		}, 0, 0).Add(edWindowMenuItemsCount, 1, 0)
			.Stick(AnchorStyles.Left | AnchorStyles.Right)
			.Add(new DLabelControl
			{
				Name = "lbMenuItems",
				Text = StudioRes.AppEnvGeneralOptions_lbMenuItems_Text
			}, 2, 0)
			.FillHorizontally()
			.Add(new DLabelControl
			{
				Name = "lbDisplayRecent",
				Text = StudioRes.AppEnvGeneralOptions_lbDisplayRecent_Text
			}, 0, 1)
			.Add(edMruItemsCount, 1, 1)
			.Stick(AnchorStyles.Left | AnchorStyles.Right)
			.Add(new DLabelControl
			{
				Name = "lbRecentlyUsed",
				Text = StudioRes.AppEnvGeneralOptions_lbRecentlyUsed_Text
			}, 2, 1)
			.EndLayout();
		DTableLayoutPanel tlpMain = new DTableLayoutPanel
		{
			Name = "tlpMain"
		};
		// The builder is kept open instead of calling EndLayout, so the optional discovery rows
		// below can be appended in rows 5 to 7.
		TableLayoutBuilder builder = tlpMain.BeginLayout().Add(new DSeparator(StudioRes.AppEnvGeneralOptions_lbSettingsPan_Text)
		{
			Name = "lbSettingsPan"
		}, 0, 0)
			.FillHorizontally()
			.Add(tlpVisualSettings, 0, 1)
			.IndentLeft()
			.Add(new DSeparator(StudioRes.AppEnvGeneralOptions_lbEnvironmetSettingsLine_Text)
		{
			Name = "lbEnvironmentSettings"
		}, 0, 2)
			.IndentTop()
			.Add(tlpEnvSettings, 0, 3)
			.IndentLeft()
			.Add(tlpMruItems, 0, 4)
			.IndentLeft();

        // Queried directly from the options service at construction, not through an edit session,
        // only to decide whether to build the discovery section.
        IOptionGroup optionGroup = ServiceManager.Options.GetOptionGroup("ServerDescribing");
        if (optionGroup != null && optionGroup.IsOptionSupported("AllowUncommittedObjectsDiscovery"))
        {
            builder.Add(new DSeparator(StudioRes.AppEnvGeneralOptions_lbObjectsDiscovery_Text)
            {
                Name = "lbObjectsDiscovery"
            }, 0, 5).IndentTop();
            // Reads option metadata from the group's runtime type; First throws
            // InvalidOperationException if no option has this Id, even though IsOptionSupported
            // returned true.
            OptionInfo optionInfo = OptionGroupInfo.FromType(optionGroup.GetType()).Options.First((OptionInfo option) => option.Id == "AllowUncommittedObjectsDiscovery");
            // Created only in this branch, so it stays null otherwise; LoadToControls and
            // ApplyChanges touch it only behind an IsOptionSupported check for the same option.
            chkReadUncommitted = new DCheckEdit
            {
                Name = "chkReadUncommitted",
                Text = optionInfo.Name
            };
            builder.Add(chkReadUncommitted, 0, 6).IndentLeft();
            // The information label is added only for a non-empty description, and only then is
            // its name put in searchExclusions.
            if (!string.IsNullOrEmpty(optionInfo.Description))
            {
                DStatusLabelControl lbReadUncommitted = new DStatusLabelControl
                {
                    Name = "lbReadUncommitted",
                    Status = new Status(StatusKind.Information, optionInfo.Description)
                };
                builder.Add(lbReadUncommitted, 0, 7).IndentLeft();
                searchExclusions = new string[1] { "lbReadUncommitted" };
            }
        }
        // Finishes the main layout; the same call runs whether or not rows 5 to 7 were added.
        builder.FillVertically(8u)
			.EndLayout();
		base.Controls.Add(tlpMain);
		// Runs after tlpMain is attached, so font-based scaling reaches the whole control tree.
		Scaling.AutoScale(this, AutoScaleMode.Font);
	}

	public override void LoadToControls()
	{
		base.LoadToControls();
		// Each StartEditGroup here is paired with a FinishEditGroup call in ApplyChanges or
		// DiscardChanges.
		shellOptions = ServiceManager.Options.StartEditGroup("Shell");
		serverDescribingOptions = ServiceManager.Options.StartEditGroup("ServerDescribing");
		// The direct casts unbox the stored values and throw InvalidCastException if an option
		// holds a different type.
		cbSkin.EditValue = (VisualStyle)shellOptions.GetValue("VisualStyle");
		cbStart.EditValue = (StartupAction)shellOptions.GetValue("StartupAction");
		((CheckEdit)chkMainFormSkin).Checked = (bool)shellOptions.GetValue("EnableFormSkins");
		((CheckEdit)chkEnableMenuAnimation).Checked = (bool)shellOptions.GetValue("EnableMenuAnimation");
		// If the group lacks this option, the check box keeps its default state and ApplyChanges
		// skips it too.
		if (shellOptions.IsOptionSupported("AnalyticsEnabled"))
		{
			((CheckEdit)chkSendStatistics).Checked = (bool)shellOptions.GetValue("AnalyticsEnabled");
		}
		((CheckEdit)chkCheckUpdatesOnStartup).Checked = (bool)shellOptions.GetValue("CheckUpdatesOnStartup");
		((CheckEdit)chkShowStatusBar).Checked = (bool)shellOptions.GetValue("ShowStatusBar");
		((CheckEdit)chkShowStartPage).Checked = (bool)shellOptions.GetValue("ShowStartPageOnStartup");
		((CheckEdit)chkShowSplash).Checked = (bool)shellOptions.GetValue("ShowSplash");
		((SpinEdit)edWindowMenuItemsCount).Value = (int)shellOptions.GetValue("WindowMenuItemsCount");
		((SpinEdit)edMruItemsCount).Value = (int)shellOptions.GetValue("MruItemsCount");
		// Uses the edit-session group, not the one checked in the constructor, to decide whether
		// to touch chkReadUncommitted.
		if (serverDescribingOptions.IsOptionSupported("AllowUncommittedObjectsDiscovery"))
		{
			((CheckEdit)chkReadUncommitted).Checked = serverDescribingOptions.GetValue<bool>("AllowUncommittedObjectsDiscovery");
		}
	}

	public override void ApplyChanges()
	{
		base.ApplyChanges();
		// Read once because it is both stored and used to derive the RestoreDocuments setting
		// below.
		StartupAction startupAction = (StartupAction)cbStart.EditValue;
		shellOptions.SetValue("VisualStyle", cbSkin.EditValue);
		shellOptions.SetValue("StartupAction", startupAction);
		// Written straight through the options service rather than an edit session, so
		// DiscardChanges does not undo it. It becomes true only for RestoreSession or
		// LoadLastProject; choosing ShowEmptyEnvironment, for example, writes false.
		ServiceManager.Options.SetValue("RestoreDocuments", "ActivateLastActiveWindow", startupAction == StartupAction.RestoreSession || startupAction == StartupAction.LoadLastProject);
		shellOptions.SetValue("EnableFormSkins", ((CheckEdit)chkMainFormSkin).Checked);
		shellOptions.SetValue("EnableMenuAnimation", ((CheckEdit)chkEnableMenuAnimation).Checked);
		if (shellOptions.IsOptionSupported("AnalyticsEnabled"))
		{
			shellOptions.SetValue("AnalyticsEnabled", ((CheckEdit)chkSendStatistics).Checked);
		}
		shellOptions.SetValue("CheckUpdatesOnStartup", ((CheckEdit)chkCheckUpdatesOnStartup).Checked);
		shellOptions.SetValue("ShowStartPageOnStartup", ((CheckEdit)chkShowStartPage).Checked);
		shellOptions.SetValue("ShowSplash", ((CheckEdit)chkShowSplash).Checked);
		shellOptions.SetValue("ShowStatusBar", ((CheckEdit)chkShowStatusBar).Checked);
		shellOptions.SetValue("WindowMenuItemsCount", Convert.ToInt32(((SpinEdit)edWindowMenuItemsCount).Value));
		shellOptions.SetValue("MruItemsCount", Convert.ToInt32(((SpinEdit)edMruItemsCount).Value));
		// The flag is written and tracked only when the check box differs from the stored value,
		// so reapplying an unchanged page records no analytics event.
		if (serverDescribingOptions.IsOptionSupported("AllowUncommittedObjectsDiscovery") && serverDescribingOptions.GetValue<bool>("AllowUncommittedObjectsDiscovery") != ((CheckEdit)chkReadUncommitted).Checked)
		{
			serverDescribingOptions.SetValue("AllowUncommittedObjectsDiscovery", ((CheckEdit)chkReadUncommitted).Checked);
            // The null-conditional operator skips tracking when no analytics service is
            // registered.
            ServiceManager.Analytics?.Track("AllowUncommittedObjectsDiscovery", new TrackedValue<bool>(((CheckEdit)chkReadUncommitted).Checked));
        }
		// Passing true commits the session; both groups are finished after all of their SetValue
		// calls.
		ServiceManager.Options.FinishEditGroup("Shell", true);
		ServiceManager.Options.FinishEditGroup("ServerDescribing", true);
	}

	public override void DiscardChanges()
	{
		base.DiscardChanges();
		// Passing false ends both sessions opened in LoadToControls without applying their edits.
		ServiceManager.Options.FinishEditGroup("Shell", false);
		ServiceManager.Options.FinishEditGroup("ServerDescribing", false);
	}

	private void FillStartupActions()
	{
		// The items are added in a fixed order: restore session first, then the entries allowed by
		// available features, then exactly one of create-query or create-SQL, and the empty
		// environment last. This keeps at least three items in the list.
		cbStart.Properties.Items.Add(new ImageComboBoxItem(StudioSR.StartupActionLatestSession, StartupAction.RestoreSession));
		if (ServiceManager.Features.IsAvailable("Projects"))
		{
			cbStart.Properties.Items.Add(new ImageComboBoxItem(StudioSR.StartupActionLatestProject, StartupAction.LoadLastProject));
		}
		if (ServiceManager.Features.IsAvailable("DataComparerToolBehavior"))
		{
			cbStart.Properties.Items.Add(new ImageComboBoxItem(StudioSR.StartupActionDataComparisonWizard, StartupAction.ShowDataComparison));
		}
		if (ServiceManager.Features.IsAvailable("SchemaComparerToolBehavior"))
		{
			cbStart.Properties.Items.Add(new ImageComboBoxItem(StudioSR.StartupActionSchemaComparisonWizard, StartupAction.ShowSchemaComparison));
		}
		// The query-builder feature decides which create action is offered; the two never appear
		// together.
		if (ServiceManager.Features.IsAvailable("QueryBuilderApplication"))
		{
			cbStart.Properties.Items.Add(new ImageComboBoxItem(StudioSR.StartupActionCreateQuery, StartupAction.CreateNewQuery));
		}
		else
		{
			cbStart.Properties.Items.Add(new ImageComboBoxItem(StudioSR.StartupActionCreateSql, StartupAction.CreateNewSql));
		}
		cbStart.Properties.Items.Add(new ImageComboBoxItem(StudioSR.StartupActionEmptyEnvironment, StartupAction.ShowEmptyEnvironment));
	}
}
