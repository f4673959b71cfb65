/*
 * Runs a small dialog for editing a name mask, either as a wildcard mask or as a .NET regular
 * expression, chosen by a check box. The plus button on the text box opens one of two popup menus
 * built at construction: wildcard items carry integer codes that InsertCodeIntoEdit expands
 * through PatternBuilder.RegexStrings, while regex items carry literal pattern strings that
 * InsertTextIntoEdit pastes at the caret. Toggling the check box rewrites the text between the two
 * syntaxes only while readyToSwitchRegex is set, and any edit clears that flag. OK validates the
 * text and stores it in Value; Cancel leaves Value as it was.
 */
using Devart.SytaTor.Compare;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using Devart.SytaTor.Utils;
using Devart.Shell;
using Devart.Shell.Common;
using Devart.Shell.Common.Utils;
using Devart.Shell.Controls;
using Devart.Shell.UI.XtraBars;

namespace Devart.SytaTor.Compare.UI
{
	internal class CustomWildCardsValueEditor : SizeableDialog
	{
		/// <summary>
		/// Describes one regex menu entry; the caption is built from the first three text fields
		/// and the padding width, and the pattern becomes the item's Tag.
		/// </summary>
		private struct BarItemNameInfo
		{
			public string BarItemSearchName;
			public string RegularExpression;
			public string RegularExpressionDescription;
			public string RegularExpressionPattern;
			public int DefaultWidth;
			/// <summary>
			/// When true, the menu item starts a new visual group in the popup.
			/// </summary>
			public bool NewGroup;
		}

		private Panel panel;
		private SimpleButton btCancel;
		private SimpleButton btOk;
		private Label lbCaption;
		private ButtonEdit edStringValue;
		private CheckEdit chRegexEdit;
		private PopupMenu wildcardPopup;
		private PopupMenu regexPopup;
		private BitmapBarManager barManager;
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Holds the accepted text; it is written by OK or by the Value setter and read through
		/// Value.
		/// </summary>
		private object FValue;
		/// <summary>
		/// True only while the text still matches otherOption from the constructor and has not been
		/// edited, so toggling the check box may translate it automatically.
		/// </summary>
		private bool readyToSwitchRegex;
		/// <summary>
		/// Example: value "a.*", otherOption "a*", useRegex true gives an otherOption of "a.*",
		/// which equals value, so readyToSwitchRegex becomes true.
		/// </summary>
		public CustomWildCardsValueEditor(string value, string caption, string otherOption, bool useRegex)
		{
			InitializeComponent();
			InitializeLocalization();
			InitializeWildCardMenuItems();
			InitializeRegexMenuItems();
			HelpKeyword = DbHelpKeywords.CustomWildCardsValueEditor;
			btCancel.Text = GlossaryRes.CancelButton;
			btOk.Text = GlossaryRes.OkButton;
			lbCaption.Text = caption;
			// Setting Checked here can raise CheckedChanged, but readyToSwitchRegex is still
			// false, so no translation runs.
			chRegexEdit.Checked = useRegex;
			// Assigning Text raises EditValueChanged, which clears readyToSwitchRegex; the flag is
			// therefore computed only after this line.
			edStringValue.Text = value;
			if (useRegex)
			{
				otherOption = TranslateToRegex(otherOption, useRegex);
			}
			readyToSwitchRegex = (string.Compare(value, otherOption) == 0);
		}
		/// <summary>
		/// Lays out the caption, check box, text box and buttons; btOk has no DialogResult, so the
		/// dialog closes only once btOk_Click sets it after validation.
		/// </summary>
		private void InitializeComponent()
		{
			this.panel = new System.Windows.Forms.Panel();
			this.btCancel = new DevExpress.XtraEditors.SimpleButton();
			this.btOk = new DevExpress.XtraEditors.SimpleButton();
			this.lbCaption = new System.Windows.Forms.Label();
			this.edStringValue = new DevExpress.XtraEditors.ButtonEdit();
			this.chRegexEdit = new DevExpress.XtraEditors.CheckEdit();
			this.components = new System.ComponentModel.Container();
			this.barManager = new Devart.Shell.UI.XtraBars.BitmapBarManager(this.components);
			((System.ComponentModel.ISupportInitialize)(this.barManager)).BeginInit();
			this.SuspendLayout();
			this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btCancel.Location = new System.Drawing.Point(247, 81);
			this.btCancel.Name = "btCancel";
			this.btCancel.Size = new System.Drawing.Size(75, 25);
			this.btCancel.TabIndex = 4;
			this.btOk.Location = new System.Drawing.Point(158, 81);
			this.btOk.Name = "btOk";
			this.btOk.Size = new System.Drawing.Size(79, 25);
			this.btOk.TabIndex = 3;
			this.btOk.Click += new System.EventHandler(this.btOk_Click);
			this.lbCaption.Size = new System.Drawing.Size(322, 26);
			this.lbCaption.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.lbCaption.Location = new System.Drawing.Point(0, 0);
			this.lbCaption.Name = "lbCaption";
			this.lbCaption.TabIndex = 0;
			this.lbCaption.Visible = true;
			this.edStringValue.Name = "edStringValue";
			this.edStringValue.Location = new System.Drawing.Point(0, 54);
			this.edStringValue.Size = new System.Drawing.Size(322, 26);
			this.edStringValue.TabIndex = 1;
			this.edStringValue.Properties.MaxLength = 4096;
			this.edStringValue.Visible = true;
			this.edStringValue.Enabled = true;
			this.edStringValue.Properties.Buttons.Clear();
			this.edStringValue.Properties.Buttons.Add(new EditorButton(ButtonPredefines.Plus));
			this.edStringValue.ButtonClick += new ButtonPressedEventHandler(this.edStringValue_ButtonClick);
			this.edStringValue.EditValueChanged += new EventHandler(this.edStringValue_TextChanged);
			this.chRegexEdit.Name = "chRegexEdit";
			this.chRegexEdit.Location = new System.Drawing.Point(0, 30);
			this.chRegexEdit.Size = new System.Drawing.Size(322, 26);
			this.chRegexEdit.Text = "Use &Regular Expression";
			this.chRegexEdit.CheckedChanged += new System.EventHandler(this.chRegexEdit_CheckedChanged);
			this.barManager.Form = this;
			this.barManager.MaxItemId = 41;
			this.barManager.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barManager_ItemClick);
			this.panel.Location = new System.Drawing.Point(8, 8);
			this.panel.Size = new System.Drawing.Size(322, 107);
			this.panel.Controls.Add(this.lbCaption);
			this.panel.Controls.Add(this.chRegexEdit);
			this.panel.Controls.Add(this.edStringValue);
			this.panel.Controls.Add(this.btOk);
			this.panel.Controls.Add(this.btCancel);
			this.panel.Name = "panel";
			this.CancelButton = this.btCancel;
			this.AcceptButton = this.btOk;
			this.ClientSize = new System.Drawing.Size(338, 120);
			this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.Controls.Add(this.panel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "CustomWildCardsValueEditor";
			this.Text = "Edit Mask";
			((System.ComponentModel.ISupportInitialize)(this.barManager)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		/// <summary>
		/// Runs after InitializeComponent so the resource texts replace the design-time captions.
		/// </summary>
		private void InitializeLocalization()
		{
			this.Text = CompareRes.CustomWildCardsValueEditor_this_Text;
			this.chRegexEdit.Text = CompareRes.CustomWildCardsValueEditor_chRegexValue_Text;
		}
		/// <summary>
		/// Each Tag is an int read by InsertCodeIntoEdit: values with the 32768 bit set take its
		/// wrapping branch, and the others index PatternBuilder.RegexStrings directly.
		/// </summary>
		private void InitializeWildCardMenuItems()
		{
			this.wildcardPopup = new Windows.Forms.XtraBars.DPopupMenu(components);
			((System.ComponentModel.ISupportInitialize)this.wildcardPopup).BeginInit();
			Windows.Forms.XtraBars.DBarButtonItem barItem = new Windows.Forms.XtraBars.DBarButtonItem();
			barItem.Id = 1;
			barItem.Name = "biWC_AnyCharacter";
			barItem.Caption = CompareSR.CustomWildCardsValueEditor_biWCAnyCharacter_Caption;
			// 32768 with no other bits clears to code 0 in InsertCodeIntoEdit.
			barItem.Tag = (int)32768;
			wildcardPopup.LinksPersistInfo.Add(new LinkPersistInfo(barItem));
			barItem = new Windows.Forms.XtraBars.DBarButtonItem();
			barItem.Id = 2;
			barItem.Name = "biWC_AnySingleCharacter";
			barItem.Caption = CompareSR.CustomWildCardsValueEditor_biWCAnySingleCharacter_Caption;
			barItem.Tag = (int)2;
			wildcardPopup.LinksPersistInfo.Add(new LinkPersistInfo(barItem ));

			barItem = new Windows.Forms.XtraBars.DBarButtonItem();
			barItem.Id = 3;
			barItem.Name = "biWC_AnySingleDigit";
			barItem.Caption = CompareSR.CustomWildCardsValueEditor_biWCAnySingleDigit_Caption;
			barItem.Tag = (int)3;
			wildcardPopup.LinksPersistInfo.Add(new LinkPersistInfo(barItem));

			barItem = new Windows.Forms.XtraBars.DBarButtonItem();
			barItem.Id = 4;
			barItem.Name = "biWC_AnyOneCharacterInTheSet";
			barItem.Caption = CompareSR.CustomWildCardsValueEditor_biWCAnyOneCharacterInTheSet_Caption;
			// 32784 clears to code 16, and 32786 below clears to code 18, both of which use the
			// same wrapping case.
			barItem.Tag = (int)32784;
			wildcardPopup.LinksPersistInfo.Add(new LinkPersistInfo(barItem));
			
			barItem = new Windows.Forms.XtraBars.DBarButtonItem();
			barItem.Id = 5;
			barItem.Name = "biWC_AnyOneCharacterNotInTheSet";
			barItem.Caption = CompareSR.CustomWildCardsValueEditor_biWCAnyOneCharacterNotInTheSet_Caption;
			barItem.Tag = (int)32786;
			wildcardPopup.LinksPersistInfo.Add(new LinkPersistInfo(barItem));

			barItem = new Windows.Forms.XtraBars.DBarButtonItem();
			barItem.Id = 21;
			barItem.Name = "biWC_ColumnsDelimiter";
			barItem.Caption = CompareSR.CustomWildCardsValueEditor_biWCExpessionDelimiter_Caption;
			// Code 21 still indexes RegexStrings, but InsertCodeIntoEdit then replaces the text
			// with a comma.
			barItem.Tag = (int)21;
			wildcardPopup.LinksPersistInfo.Add(new LinkPersistInfo(barItem));

			barItem = new Windows.Forms.XtraBars.DBarButtonItem();
			barItem.Id = 6;
			barItem.Name = "biWC_ESC";
			barItem.Caption = CompareSR.CustomWildCardsValueEditor_biWCESC_Caption;
			barItem.Tag = (int)11;
			wildcardPopup.LinksPersistInfo.Add(new LinkPersistInfo(barItem));

			wildcardPopup.Manager = barManager;
			wildcardPopup.Name = "wildcardPopup";
			((System.ComponentModel.ISupportInitialize)this.wildcardPopup).EndInit();
		}
		/// <summary>
		/// The menu Id is the entry's position in the list, and the caption is expression, then
		/// padding, then description.
		/// </summary>
		private void CreateRegexBarButton(int index, BarItemNameInfo info)
		{
			Windows.Forms.XtraBars.DBarButtonItem barItem = new Windows.Forms.XtraBars.DBarButtonItem();
			barItem.Id = index;
			barItem.Name = info.BarItemSearchName;
			// PadLeft yields DefaultWidth spaces, e.g. 41 for the first entry, or a single space
			// when the width is 0, as for the help entry.
			barItem.Caption = string.Format("{0}{2}{1}", info.RegularExpression, info.RegularExpressionDescription, " ".PadLeft(info.DefaultWidth)); //Do not localize
			barItem.Tag = info.RegularExpressionPattern;
			regexPopup.LinksPersistInfo.Add(new LinkPersistInfo(barItem, info.NewGroup));
		}
		/// <summary>
		/// Builds the regex popup from a table of entries; the order of the list sets both the menu
		/// order and the item Ids.
		/// </summary>
		private void InitializeRegexMenuItems() //Do not localize
		{
			this.regexPopup = new Windows.Forms.XtraBars.DPopupMenu(components);
			((System.ComponentModel.ISupportInitialize)this.regexPopup).BeginInit();
			List<BarItemNameInfo> xRuleInfos = new List<BarItemNameInfo>();
			xRuleInfos.Add(new BarItemNameInfo { BarItemSearchName = "biRegex_AnyCharacterOneTime", RegularExpression = CompareSR.CustomWildCardsValueEditor_biRegex_AnyCharacterOneTime_Cation_Exp, RegularExpressionDescription = CompareSR.CustomWildCardsValueEditor_biRegex_AnyCharacterOneTime_Cation_Desc, RegularExpressionPattern = @".", DefaultWidth = 41 });
			xRuleInfos.Add(new BarItemNameInfo { BarItemSearchName = "biRegex_AnyCharacterZeroOrMoreTime", RegularExpression = CompareSR.CustomWildCardsValueEditor_biRegex_AnyCharacterZeroOrMoreTime_Caption_Exp, RegularExpressionDescription = CompareSR.CustomWildCardsValueEditor_biRegex_AnyCharacterZeroOrMoreTime_Caption_Desc, RegularExpressionPattern = @".*", DefaultWidth = 39 });
			xRuleInfos.Add(new BarItemNameInfo { BarItemSearchName = "biRegex_AnyCharacterOneOrMoreTime", RegularExpression = CompareSR.CustomWildCardsValueEditor_biRegex_AnyCharacterOneOrMoreTime_Caption_Exp, RegularExpressionDescription = CompareSR.CustomWildCardsValueEditor_biRegex_AnyCharacterOneOrMoreTime_Caption_Desc, RegularExpressionPattern = @".+", DefaultWidth = 38 });
			xRuleInfos.Add(new BarItemNameInfo { BarItemSearchName = "biRegex_AnyCharacterInSet", RegularExpression = CompareSR.CustomWildCardsValueEditor_biRegex_AnyCharacterInSet_Caption_Exp, RegularExpressionDescription = CompareSR.CustomWildCardsValueEditor_biRegex_AnyCharacterInSet_Caption_Desc, RegularExpressionPattern = @"[abc]", DefaultWidth = 33 });
			xRuleInfos.Add(new BarItemNameInfo { BarItemSearchName = "biRegex_AnyCharacterNotInSet", RegularExpression = CompareSR.CustomWildCardsValueEditor_biRegex_AnyCharacterNotInSet_Caption_Exp, RegularExpressionDescription = CompareSR.CustomWildCardsValueEditor_biRegex_AnyCharacterNotInSet_Caption_Desc, RegularExpressionPattern = @"[^abc]", DefaultWidth = 30 });
			xRuleInfos.Add(new BarItemNameInfo { BarItemSearchName = "biRegex_AnyCharacterInRange", RegularExpression = CompareSR.CustomWildCardsValueEditor_biRegex_AnyCharacterInRange_Caption_Exp, RegularExpressionDescription = CompareSR.CustomWildCardsValueEditor_biRegex_AnyCharacterInRange_Caption_Desc, RegularExpressionPattern = @"[a-f]", DefaultWidth = 34 });
			xRuleInfos.Add(new BarItemNameInfo { BarItemSearchName = "biRegex_AnyWordCharacter", RegularExpression = CompareSR.CustomWildCardsValueEditor_biRegex_AnyWordCharacter_Caption_Exp, RegularExpressionDescription = CompareSR.CustomWildCardsValueEditor_biRegex_AnyWordCharacter_Caption_Desc, RegularExpressionPattern = @"\w", DefaultWidth = 37 });
			xRuleInfos.Add(new BarItemNameInfo { BarItemSearchName = "biRegex_AnyDecimalDigit", RegularExpression = CompareSR.CustomWildCardsValueEditor_biRegex_AnyDecimalDigit_Caption_Exp, RegularExpressionDescription = CompareSR.CustomWildCardsValueEditor_biRegex_AnyDecimalDigit_Caption_Desc, RegularExpressionPattern = @"\d", DefaultWidth = 38 });
			xRuleInfos.Add(new BarItemNameInfo { BarItemSearchName = "biRegex_AnyWhitespace", RegularExpression = CompareSR.CustomWildCardsValueEditor_biRegex_AnyWhitespace_Caption_Exp, RegularExpressionDescription = CompareSR.CustomWildCardsValueEditor_biRegex_AnyWhitespace_Caption_Desc, RegularExpressionPattern = @"(?([^\r\n])\s)", DefaultWidth = 19 });
			xRuleInfos.Add(new BarItemNameInfo { BarItemSearchName = "biRegex_PrecidingCharZeroOrOneTime", RegularExpression = CompareSR.CustomWildCardsValueEditor_biRegex_PrecidingCharZeroOrOneTime_Exp, RegularExpressionDescription = CompareSR.CustomWildCardsValueEditor_biRegex_PrecidingCharZeroOrOneTime_Desc, RegularExpressionPattern = @"?", DefaultWidth = 40, NewGroup = true });
			xRuleInfos.Add(new BarItemNameInfo { BarItemSearchName = "biRegex_PrecidingCharZeroOrMoreTime", RegularExpression = CompareSR.CustomWildCardsValueEditor_biRegex_PrecidingCharZeroOrMoreTime_Exp, RegularExpressionDescription = CompareSR.CustomWildCardsValueEditor_biRegex_PrecidingCharZeroOrMoreTime_Desc, RegularExpressionPattern = @"*", DefaultWidth = 40 });
			xRuleInfos.Add(new BarItemNameInfo { BarItemSearchName = "biRegex_PrecidingCharOneOrMoreTime", RegularExpression = CompareSR.CustomWildCardsValueEditor_biRegex_PrecidingCharOneOrMoreTime_Exp, RegularExpressionDescription = CompareSR.CustomWildCardsValueEditor_biRegex_PrecidingCharOneOrMoreTime_Desc, RegularExpressionPattern = @"+", DefaultWidth = 39 });
			xRuleInfos.Add(new BarItemNameInfo { BarItemSearchName = "biRegex_ThreeDigits", RegularExpression = CompareSR.CustomWildCardsValueEditor_biRegex_ThreeDigits_Caption_Exp, RegularExpressionDescription = CompareSR.CustomWildCardsValueEditor_biRegex_ThreeDigits_Caption_Desc, RegularExpressionPattern = "\\d{3}", DefaultWidth = 33 });
			xRuleInfos.Add(new BarItemNameInfo { BarItemSearchName = "biRegex_BeginOrEndOfWord", RegularExpression = CompareSR.CustomWildCardsValueEditor_biRegex_BeginOrEndOfWord_Caption_Exp, RegularExpressionDescription = CompareSR.CustomWildCardsValueEditor_biRegex_BeginOrEndOfWord_Caption_Desc, RegularExpressionPattern = @"\b", DefaultWidth = 38, NewGroup = true });
			xRuleInfos.Add(new BarItemNameInfo { BarItemSearchName = "biRegex_BeginOfLine", RegularExpression = CompareSR.CustomWildCardsValueEditor_biRegex_BeginOfLine_Caption_Exp, RegularExpressionDescription = CompareSR.CustomWildCardsValueEditor_biRegex_BeginOfLine_Caption_Desc, RegularExpressionPattern = "^", DefaultWidth = 39 });
			xRuleInfos.Add(new BarItemNameInfo { BarItemSearchName = "biRegex_LineBreak", RegularExpression = CompareSR.CustomWildCardsValueEditor_biRegex_LineBreak_Caption_Exp, RegularExpressionDescription = CompareSR.CustomWildCardsValueEditor_biRegex_LineBreak_Caption_Desc, RegularExpressionPattern = @".$", DefaultWidth = 39 });
			xRuleInfos.Add(new BarItemNameInfo { BarItemSearchName = "biRegex_LineEnd", RegularExpression = CompareSR.CustomWildCardsValueEditor_biRegex_LineEnd_Caption_Exp, RegularExpressionDescription = CompareSR.CustomWildCardsValueEditor_biRegex_LineEnd_Caption_Desc, RegularExpressionPattern = @"\w\r?\n", DefaultWidth = 28 });
			xRuleInfos.Add(new BarItemNameInfo { BarItemSearchName = "biRegex_ImplicitlyNumber", RegularExpression = CompareSR.CustomWildCardsValueEditor_biRegex_ImplicitlyNumber_Caption_Exp, RegularExpressionDescription = CompareSR.CustomWildCardsValueEditor_biRegex_ImplicitlyNumber_Caption_Desc, RegularExpressionPattern = @"(dog|cat)", DefaultWidth = 26, NewGroup = true });
			xRuleInfos.Add(new BarItemNameInfo { BarItemSearchName = "biRegex_Backreference", RegularExpression = CompareSR.CustomWildCardsValueEditor_biRegex_Backreference_Caption_Exp, RegularExpressionDescription = CompareSR.CustomWildCardsValueEditor_biRegex_Backreference_Caption_Desc, RegularExpressionPattern = @"\1", DefaultWidth = 38 });
			xRuleInfos.Add(new BarItemNameInfo { BarItemSearchName = "biRegex_CaptureSubexpression", RegularExpression = CompareSR.CustomWildCardsValueEditor_biRegex_CaptureSubexpression_Caption_Exp, RegularExpressionDescription = CompareSR.CustomWildCardsValueEditor_biRegex_CaptureSubexpression_Caption_Desc, RegularExpressionPattern = @"(?<pet>dog|cat)", DefaultWidth = 13 });
			xRuleInfos.Add(new BarItemNameInfo { BarItemSearchName = "biRegex_BackreferenceSubexpression", RegularExpression = CompareSR.CustomWildCardsValueEditor_biRegex_BackreferenceSubexpression_Caption_Exp, RegularExpressionDescription = CompareSR.CustomWildCardsValueEditor_biRegex_BackreferenceSubexpression_Caption_Desc, RegularExpressionPattern = @"\k<pet>", DefaultWidth = 27 });
			xRuleInfos.Add(new BarItemNameInfo { BarItemSearchName = "biRegex_StringInsideQuotes", RegularExpression = CompareSR.CustomWildCardsValueEditor_biRegex_StringInsideQuotes_Caption_Exp, RegularExpressionDescription = CompareSR.CustomWildCardsValueEditor_biRegex_StringInsideQuotes_Caption_Desc, RegularExpressionPattern = @"((\"".+?\"")|('.+?'))", DefaultWidth = 13, NewGroup = true });
			xRuleInfos.Add(new BarItemNameInfo { BarItemSearchName = "biRegex_Hexadecimal", RegularExpression = CompareSR.CustomWildCardsValueEditor_biRegex_Hexadecimal_Caption_Exp, RegularExpressionDescription = CompareSR.CustomWildCardsValueEditor_biRegex_Hexadecimal_Caption_Desc, RegularExpressionPattern = "0[xX][0-9a-fA-F]+", DefaultWidth = 11 });
			xRuleInfos.Add(new BarItemNameInfo { BarItemSearchName = "biRegex_IntegersAndDecimals", RegularExpression = CompareSR.CustomWildCardsValueEditor_biRegex_IntegersAndDecimals_Caption_Exp, RegularExpressionDescription = CompareSR.CustomWildCardsValueEditor_biRegex_IntegersAndDecimals_Caption_Desc, RegularExpressionPattern = @"\b[0-9]*\.*[0-9]+\b", DefaultWidth = 8 });
			
			// The help entry has no pattern, so its Tag is null; barManager_ItemClick relies on
			// that null to open the help page instead of inserting text.
			xRuleInfos.Add(new BarItemNameInfo { BarItemSearchName = "biRegex_Help", RegularExpression = CompareSR.CustomWildCardsValueEditor_biRegex_RegexHelp_Caption, NewGroup = true });
			for (int i = 0; i < xRuleInfos.Count; i++)
			{
				CreateRegexBarButton(i, xRuleInfos[i]);
			}

			regexPopup.Manager = barManager;
			regexPopup.Name = "regexPopup";
			((System.ComponentModel.ISupportInitialize)this.regexPopup).EndInit();

		} //Do not localize
		/// <summary>
		/// Replaces the current selection with the item's pattern string and puts the caret back at
		/// the original selection start, which is before the inserted text.
		/// </summary>
		private void InsertTextIntoEdit(BarItem barItem)
		{
			TextEdit textEdit = edStringValue;
			StringBuilder valueBuilder = new StringBuilder(textEdit.Text);
			int cursorPos = textEdit.SelectionStart;

			string textToInsert = (string)barItem.Tag;

			if (textEdit.SelectionLength != 0)
			{
				valueBuilder.Remove(textEdit.SelectionStart, textEdit.SelectionLength);
			}
			valueBuilder.Insert(textEdit.SelectionStart, textToInsert);

			textEdit.Text = valueBuilder.ToString();
			textEdit.Focus();
			textEdit.SelectionLength = 0;
			textEdit.SelectionStart = cursorPos;
		}
		/// <summary>
		/// Starts the shell with a fixed help address, which opens in the system's default handler.
		/// </summary>
		private void InsertRegexSample()
		{
#pragma warning disable SPELL // Check spelling
			Process.Start("https://msdn.microsoft.com/query/dev14.query?appId=Dev14IDEF1&l=EN-US&k=k(vs.netregularexpressionhelp);k(TargetFrameworkMoniker-.NETFramework,Version%3Dv4.5.2)&rd=true");
#pragma warning restore SPELL // Check spelling
		}
		/// <summary>
		/// Inserts wildcard text for an item's integer code, either replacing the selection or
		/// wrapping it with a begin and an end string, then sets the caret.
		/// </summary>
		private void InsertCodeIntoEdit(BarItem barItem)
		{
			TextEdit textEdit = edStringValue;
			StringBuilder valueBuilder = new StringBuilder(textEdit.Text);
			int BIWC_CODE = (int)barItem.Tag;
			int cursorPos = textEdit.SelectionStart;
			bool addWord = true;
			if ((BIWC_CODE & 32768) == 0) //ordinary
			{
				// RegexStrings is indexed before the code-21 check, so that index must exist even
				// though its text is then replaced.
				string textToInsert = PatternBuilder.RegexStrings[BIWC_CODE];
				if (BIWC_CODE == 21) //delimiter
				{
					textToInsert = ",";
				}
				if (textEdit.SelectionLength != 0)
				{
					valueBuilder.Remove(textEdit.SelectionStart, textEdit.SelectionLength);
				}
				valueBuilder.Insert(textEdit.SelectionStart, textToInsert);
				// The caret moves past the inserted text, e.g. from 3 to 5 for a two-character
				// insertion.
				cursorPos += textToInsert.Length;
			}
			else    //set
			{
				// Clears only the 32768 bit, e.g. 32784 becomes 16 and 32768 becomes 0.
				BIWC_CODE &= (int)-32769;
				string strTextBegin;
				string strTextEnd;
				switch (BIWC_CODE)
				{
					case (int)0:
						// With a selection, code 0 wraps it in RegexStrings[19] and
						// RegexStrings[6] followed by RegexStrings[0]; without one it just inserts
						// RegexStrings[0] and moves the caret past it.
						if (textEdit.SelectionLength > 0)
						{
							strTextBegin = PatternBuilder.RegexStrings[19];
							strTextEnd = PatternBuilder.RegexStrings[6] + PatternBuilder.RegexStrings[BIWC_CODE];
						}
						else
						{
							addWord = false;
							strTextBegin = string.Empty;
							strTextEnd = PatternBuilder.RegexStrings[BIWC_CODE];

						}
						break;
					case (int)16:
					case (int)18:
						strTextBegin = PatternBuilder.RegexStrings[BIWC_CODE];
						strTextEnd = PatternBuilder.RegexStrings[7];
						break;
					default:
						strTextBegin = PatternBuilder.RegexStrings[20];
						strTextEnd = PatternBuilder.RegexStrings[8];
						break;
				}
				// The end text is inserted first, at the selection's end, so inserting the begin
				// text afterwards does not shift the position already used.
				valueBuilder.Insert(textEdit.SelectionStart + textEdit.SelectionLength, strTextEnd);
				valueBuilder.Insert(textEdit.SelectionStart, strTextBegin);

				// The caret lands just after the begin text, e.g. inside an empty pair so the user
				// can type between them; for an empty selection with code 16, "ab" with the caret
				// at 1 yields the caret at 1 plus the begin length.
				cursorPos += strTextBegin.Length;
				if (!addWord)
				{
					// In the no-selection case the caret instead skips the selection and the end
					// text, landing after everything inserted.
					cursorPos += (textEdit.SelectionLength) + (strTextEnd.Length);
				}
			}
			textEdit.Text = valueBuilder.ToString();
			textEdit.Focus();
			textEdit.SelectionLength = 0;
			textEdit.SelectionStart = cursorPos;
		}
		/// <summary>
		/// Dispatches on the item's Tag: null means the help entry, and otherwise the check box
		/// decides whether the Tag is a pattern string or an integer code, which matches the popup
		/// that was shown.
		/// </summary>
		private void barManager_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			if (e.Item.Tag == null)
			{
				InsertRegexSample();
			}
			else if (chRegexEdit.Checked)
			{
				InsertTextIntoEdit(e.Item);
			}
			else
			{
				InsertCodeIntoEdit(e.Item);
			}

		}
		/// <summary>
		/// Throwing MessageException here keeps the dialog open, because DialogResult is set only
		/// at the end.
		/// </summary>
		private void btOk_Click(object sender, EventArgs e)
		{
			if (string.IsNullOrEmpty(edStringValue.Text))
			{
				throw new MessageException(DbErrorsRes.CustomWildCardsValueEditor_NoValue);
			}
			// The merged string is used only for the wildcard check; the stored Value is the text
			// as typed.
			string textString = CompareUtils.MergeRegularExpression(edStringValue.Text);
			if (!this.chRegexEdit.Checked && CompareUtils.HasWildCard(textString))
			{
				try
				{
					// Building the Regex only tests whether the converted mask compiles; the
					// object itself is discarded.
					Regex regEx = new Regex(MiscUtils.MakePattern(textString, false), RegexOptions.IgnoreCase);
				}
				catch (Exception ex)
				{
					// The compile error is kept as the inner exception under a generic
					// invalid-value message.
					throw new MessageException(Shell.ErrorsRes.InvalidValue, ex);
				}
			}
			FValue = edStringValue.Text;
			this.DialogResult = DialogResult.OK;
		}
		/// <summary>
		/// Opens the popup for the current mode at the text box's top-right corner, converted from
		/// the parent's coordinates to the screen.
		/// </summary>
		private void edStringValue_ButtonClick(object sender, ButtonPressedEventArgs e)
		{
			(chRegexEdit.Checked ? regexPopup : wildcardPopup).ShowPopup(edStringValue.Parent.PointToScreen(new Point(edStringValue.Right, edStringValue.Top)));
		}
		/// <summary>
		/// Translates the text to the newly checked syntax, but only if the user has not edited it
		/// since opening.
		/// </summary>
		private void chRegexEdit_CheckedChanged(object sender, System.EventArgs e)
		{
			if (!readyToSwitchRegex)
			{
				return;
			}
			// The handler is detached so that writing the translated text does not clear
			// readyToSwitchRegex, allowing repeated toggles to keep converting; the finally block
			// reattaches it even if translation throws.
			edStringValue.EditValueChanged -= new System.EventHandler(this.edStringValue_TextChanged);
			string strValue = (string)edStringValue.EditValue;
			try
			{
				strValue = TranslateToRegex(strValue, UseRegex);
				edStringValue.EditValue = strValue;
			}
			finally
			{
				edStringValue.EditValueChanged += new System.EventHandler(this.edStringValue_TextChanged);
			}
		}
		/// <summary>
		/// Converts between the two syntaxes by replacing only the "any characters" token, e.g.
		/// "ab*" becomes "ab.*" when useRegex is true, and "ab.*" becomes "ab*" when it is false.
		/// </summary>
		private static string TranslateToRegex(string value, bool useRegex)
		{
			string oldValueString;
			string newValueString;
			if (useRegex)
			{
				// The search pattern escapes the asterisk so that it matches a literal "*"; the
				// replacement ".*" contains no "$", so Regex.Replace inserts it as written.
				oldValueString = "\\*";
				newValueString = ".*";
			}
			else
			{
				oldValueString = "\\.\\*";
				newValueString = "*";
			}
			value = Regex.Replace(value, oldValueString, newValueString);
			return value;
		}
		/// <summary>
		/// Any edit, whether by typing or through the menus, turns off automatic translation on
		/// toggle.
		/// </summary>
		private void edStringValue_TextChanged(object sender, System.EventArgs e)
		{
			readyToSwitchRegex = false;
		}
		/// <summary>
		/// Disposes the popups and the bar manager explicitly as well as through the components
		/// container, which the popups were also created with.
		/// </summary>
		protected override void Dispose(bool isDisposing)
		{
			if (isDisposing)
			{
				this.wildcardPopup.Dispose();
				this.regexPopup.Dispose();
				this.barManager.Dispose();
				if (components != null)
				{
					components.Dispose();
				}
				base.Dispose(isDisposing);
			}
		}
		public string HelpKeyword
		{
			get { return base.HelpKeyword; }
			set { base.HelpKeyword = value; }
		}
		/// <summary>
		/// After a successful OK this holds the mask text as a string; otherwise it keeps whatever
		/// was last assigned.
		/// </summary>
		public object Value
		{
			get { return FValue; }
			set { FValue = value; }
		}
		/// <summary>
		/// Reads the check box live, so during CheckedChanged it already reflects the new state.
		/// </summary>
		public bool UseRegex
		{
			get { return chRegexEdit.Checked; }
		}
	}
}
