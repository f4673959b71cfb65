/*
 * Fixed English labels for the Tabs and Windows options page: group titles, the title position
 * radios, tab layout and orientation choices, the insert position texts and the close button
 * choices. Each property returns the same literal on every call.
 */
namespace Devart.SytaTor.Shell.Properties
{
	/// <summary>
	/// The texts of the Tabs and Windows page.
	/// </summary>
	internal static partial class Resources
	{
		public static string TabsAndWindows
		{
			get { return "Tabs and Windows"; }
		}

		public static string MainWindow
		{
			get { return "Main Window"; }
		}

		public static string ShowTitle
		{
			get { return "Show title"; }
		}

		/// <summary>
		/// ShowTitleToTheRight and ShowTitleToTheLeft label the two sides that TitleToTheRight and
		/// TitleToTheLeft of the view model choose between.
		/// </summary>
		public static string ShowTitleToTheRight
		{
			get { return "To the right of the menu"; }
		}

		public static string ShowTitleToTheLeft
		{
			get { return "To the left of the menu"; }
		}

		public static string AppendActiveWindowCaption
		{
			get { return "Append the active window's caption to the title"; }
		}

		public static string DocumentTabs
		{
			get { return "Document Tabs"; }
		}

		public static string TabLayout
		{
			get { return "Tab layout:"; }
		}

		/// <summary>
		/// Top, Bottom, Left and Right are the tab layout choices; Horizontal and Vertical are the
		/// orientation choices.
		/// </summary>
		public static string Top
		{
			get { return "Top"; }
		}

		public static string Bottom
		{
			get { return "Bottom"; }
		}

		public static string Left
		{
			get { return "Left"; }
		}

		public static string Right
		{
			get { return "Right"; }
		}

		public static string TabOrientation
		{
			get { return "Orientation:"; }
		}

		public static string Horizontal
		{
			get { return "Horizontal"; }
		}

		public static string Vertical
		{
			get { return "Vertical"; }
		}

		public static string DisplayRichTips
		{
			get { return "Display rich tips on document tabs"; }
		}

		/// <summary>
		/// Labels the char-based DirtyIndicator that the view model loads and applies.
		/// </summary>
		public static string DirtyIndicator
		{
			get { return "Unsaved changes indicator:"; }
		}

		public static string InsertTabs
		{
			get { return "Insert new tabs:"; }
		}

		/// <summary>
		/// These four texts are the values of InsertTabsPosition: Load picks one and Apply compares
		/// against them, so they must stay distinct or two positions would be stored alike.
		/// </summary>
		public static string FirstInActiveGroup
		{
			get { return "First in the active group"; }
		}

		public static string BeforeActiveTab
		{
			get { return "Before the active tab"; }
		}

		public static string AfterActiveTab
		{
			get { return "After the active tab"; }
		}

		public static string LastInActiveGroup
		{
			get { return "Last in the active group"; }
		}

		public static string BoldTextOnSelectedTabs
		{
			get { return "Bold text on selected tabs"; }
		}

		public static string TabsInMultipleRows
		{
			get { return "Show tabs in multiple rows"; }
		}

		public static string TabsAutoFill
		{
			get { return "Stretch tabs to fill the rows"; }
		}

		/// <summary>
		/// Labels MaxTabWidth, which CanSetMaxTabWidth reports as not settable when multiple rows
		/// and stretching are both on.
		/// </summary>
		public static string MaxTabWidth
		{
			get { return "Maximum tab width:"; }
		}

		public static string CloseTabsWithMiddleClick
		{
			get { return "Close tabs with a middle click"; }
		}

		public static string ShowCloseButton
		{
			get { return "Show close button:"; }
		}

		/// <summary>
		/// The six close-button texts cover selected, hovered and all tabs, with or without the tab
		/// well.
		/// </summary>
		public static string OnSelectedAndHotTrackedTabs
		{
			get { return "On the selected and hovered tabs"; }
		}

		public static string OnAllTabsAndInWell
		{
			get { return "On all tabs and in the tab well"; }
		}

		public static string OnSelectedTabAndInWell
		{
			get { return "On the selected tab and in the tab well"; }
		}

		public static string OnAllTabs
		{
			get { return "On all tabs"; }
		}

		public static string OnSelectedTab
		{
			get { return "On the selected tab"; }
		}

		public static string InWell
		{
			get { return "In the tab well"; }
		}
	}
}
