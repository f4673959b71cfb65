/*
 * Declares the tab and window layout options with their defaults, and checks enum values as they
 * are stored. SetValue replaces an undefined TabLayout, TabOrientation or CloseButtonShowMode
 * value with that option's default before passing it to the base. Every other option is stored as
 * given.
 */
#region Using Directives

using System;
using DevExpress.XtraTab;
using Devart.Shell;
using Devart.Shell.Common.OptionGroup;

#endregion

namespace Devart.SytaTor.Shell.Options
{
	[OptionGroup(Name = "TabsAndWindows")]
	internal class TabsAndWindowsOptionGroup : SimpleOptionGroup
	{
		#region Constructors

		public TabsAndWindowsOptionGroup()
		{
			AddOption("ShowMainFormTitle", false);
			AddOption("TitleToTheLeft", false);
			AddOption("AppendActiveWindowCaption", false);
			AddOption("TabLayout", TabHeaderLocation.Top);
			AddOption("TabOrientation", TabOrientation.Horizontal);
			AddOption("MultiRowTabs", false);
			AddOption("AutoFillTabs", false);
			AddOption("BoldTextOnSelectedTabs", true);
			AddOption("InsertTabsToTheRight", false);
			AddOption("InsertTabsNextToActive", false);
			AddOption("MaxTabWidth", 200);
			AddOption("CloseTabsWithMiddleClick", true);
			AddOption("CloseButtonShowMode", ClosePageButtonShowMode.InActiveTabPageHeaderAndOnMouseHover);
			AddOption("DirtyIndicator", '*');
			AddOption("RichDocTips", true);
		}

		#endregion

		#region Public Methods

		public override void SetValue(string optionName, object value)
		{
			switch(optionName)
			{
				case "TabLayout":
					// For example, (TabHeaderLocation)99 is not defined, so the default from
					// GetDefaultValue is stored instead. Enum.IsDefined throws on null or on a
					// value of another enum type, so such input never reaches the base.
					value = Enum.IsDefined(typeof(TabHeaderLocation), value) ? value :
						GetDefaultValue<TabHeaderLocation>(optionName);
					break;
				case "TabOrientation":
					value = Enum.IsDefined(typeof(TabOrientation), value) ? value :
						GetDefaultValue<TabOrientation>(optionName);
					break;
				case "CloseButtonShowMode":
					if(!Enum.IsDefined(typeof(ClosePageButtonShowMode), value))
						value = GetDefaultValue<ClosePageButtonShowMode>(optionName);
					break;
			}

			base.SetValue(optionName, value);
		}

		#endregion
	}
}
