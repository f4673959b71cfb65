/*
 * Shows chat sessions as a selectable, filterable accordion list, with inline renaming and
 * deletion. The constructor adds delete and edit context buttons, sets item text to wrap with
 * ellipsis, and hooks the paint, click, draw and HTML data events. Renaming runs from StartEdit to
 * EndEdit through a lazily created text box laid over the element header. EndEdit either writes
 * the text back and raises EditElement or discards it. Deletion raises DeleteElement without
 * naming an element, so the context button first selects the element it was clicked on. The nested
 * view-info classes track whether an item's text is cut off, and the handler uses this to show a
 * tooltip only for such items.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.Utils.Svg;
using DevExpress.XtraBars.Navigation;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.ViewInfo;
using Devart.Windows.Forms;
using Devart.Windows.Forms.Data;
using Devart.Windows.Forms.Drawing;

namespace Devart.SytaTor.Copilot.View
{
	class SessionsListView : AccordionControl
	{
		TextEdit editBox;
		readonly AccordionContextButton deleteButton;
		readonly AccordionContextButton editButton;
		/// <summary>
		/// While true, OnEditBoxLostFocus ignores focus changes, so the Focus and SelectAll calls
		/// in StartEdit cannot end the edit they just began.
		/// </summary>
		bool isStartingEdit;
		/// <summary>
		/// Element being renamed, or null when no edit is open. EndEdit clears it before hiding the
		/// box, so a LostFocus raised by hiding the box or by Focus() finds null and does nothing.
		/// </summary>
		AccordionControlElement editedElement;
		/// <summary>
		/// Unscaled inset read by SessionItemViewInfo, which scales it for DPI before shrinking the
		/// header content bounds.
		/// </summary>
		Padding headerPadding;

		public SessionsListView()
		{
			deleteButton = new AccordionContextButton
			{
				Name = @"btDelete",
				Id = Guid.NewGuid(),
				Padding = new Padding(4, 4, 0, 4),
				ToolTip = CopilotSR.DeleteChatToolTip
			};

			deleteButton.ImageOptionsCollection.ItemNormal.SvgImage = (SvgImage)Devart.Windows.Forms.Properties.Resources.RecycleBin;
			deleteButton.ImageOptionsCollection.ItemNormal.SvgImageSize = ImageResource.Size_16x16;
			// Only the delete button changes image on hover; the edit button has a normal image
			// only.
			deleteButton.ImageOptionsCollection.ItemHovered.SvgImage = (SvgImage)Devart.Windows.Forms.Properties.Resources.RecycleBinRed;
			deleteButton.ImageOptionsCollection.ItemHovered.SvgImageSize = ImageResource.Size_16x16;

			editButton = new AccordionContextButton
			{
				Name = @"btEdit",
				Id = Guid.NewGuid(),
				Padding = Paddings.DefaultPadding,
				ToolTip = CopilotSR.EditChatToolTip
			};

			editButton.ImageOptionsCollection.ItemNormal.SvgImage = (SvgImage)Devart.Windows.Forms.Properties.Resources.Edit;
			editButton.ImageOptionsCollection.ItemNormal.SvgImageSize = ImageResource.Size_16x16;

			Styles.GroupItem.Apply(HtmlTemplates.Group);

			SetupItemAppearance(Appearance.Item.Default);
			SetupItemAppearance(Appearance.Item.Normal);
			SetupItemAppearance(Appearance.Item.Pressed);
			SetupItemAppearance(Appearance.Item.Disabled);

			ShowFilterControl = ShowFilterControl.Always;
			// The custom search control pads the filter box by 8 on every side.
			FilterControl = new SessionsSearchControl(this);
			ScrollBarMode = ScrollBarMode.Fluent;
			ViewType = AccordionControlViewType.Standard;
			ExpandItemOnHeaderClick = false;
			ExpandGroupOnHeaderClick = false;
			AllowItemSelection = true;
			ShowGroupExpandButtons = false;
			ShowItemExpandButtons = false;
			// With 8 on each side, a 200x40 header yields content bounds of 184x24, offset by (8,
			// 8).
			HeaderPadding = new Padding(8);
			DistanceBetweenRootGroups = 8;
			ItemContextButtons.Add(deleteButton);
			ItemContextButtons.Add(editButton);

			PaintEx += OnPaintEx;
			ContextButtonClick += OnContextButtonClick;
			CustomDrawElement += OnCustomDrawElement;
			QueryHtmlElementData += OnQueryHtmlElementData;
		}

		TextEdit EditBox
		{
			// Created on first use as a child of this control and reused for every later edit. Its
			// handlers are attached only once.
			get
			{
				if (editBox == null)
				{
					editBox = new TextEdit
					{
						Name = @"edEditBox",
						Parent = this,
						Properties =
						{
							MaxLength = 1000
						}
					};

					editBox.PreviewKeyDown += OnEditBoxPreviewKeyDown;
					editBox.LostFocus += OnEditBoxLostFocus;
				}

				return editBox;
			}
		}

		Padding HeaderPadding
		{
			get => headerPadding;
			set => headerPadding = value;
		}

		public void UpdateFilter() => UpdateFilterControlState(true);
		protected override BaseStyleControlViewInfo CreateViewInfo() => new SessionsViewInfo(this);
		protected override AccordionControlHandler CreateHandler() => new SessionsHandler(ControlInfo);

		protected override void OnKeyDown(KeyEventArgs e)
		{
			AccordionControlElement navElement = KeyNavHelper.SelectedElement;
			if (navElement != null && navElement.Style == ElementStyle.Item)
			{
				if (e.KeyCode == Keys.Add || e.KeyCode == Keys.Subtract || e.KeyCode == Keys.Space || e.KeyCode == Keys.Return || e.KeyCode == Keys.Left || e.KeyCode == Keys.Right)
					return;
			}
			base.OnKeyDown(e);
			// When base navigation moved to another element, the selection follows it. The new
			// element is saved first and written back after SetSelectedElement, so both end on the
			// same element.
			if (e.Handled && KeyNavHelper.SelectedElement != SelectedElement)
			{
				AccordionControlElement newElement = KeyNavHelper.SelectedElement;
				SetSelectedElement(KeyNavHelper.SelectedElement);
				KeyNavHelper.SelectedElement = newElement;
				return;
			}
			// F2 and Delete act only without modifiers and only when an element is selected.
			if (e.Modifiers == Keys.None)
			{
				AccordionControlElement selected = SelectedElement;
				if (selected != null)
				{
					if (e.KeyCode == Keys.F2)
						StartEdit(selected);
					else if (e.KeyCode == Keys.Delete)
						RaiseDeleteElement();
				}
			}
		}

		void StartEdit(AccordionControlElement element)
		{
			editedElement = element;

			var bounds = ViewInfo.GetElementInfo(element).HeaderContentBounds;
			// Centres the box vertically in the header. For example, bounds Y=10 with height 24
			// and a box height of 20 give Y = 10 + (24 - 20) / 2 = 12.
			EditBox.Location = new System.Drawing.Point(bounds.X, bounds.Y + (bounds.Height - EditBox.Height) / 2);
			EditBox.Width = bounds.Width;
			EditBox.Text = element.Text;
			EditBox.Visible = true;
			isStartingEdit = true;

			try
			{
				EditBox.Focus();
				EditBox.SelectAll();
			}
			finally
			{
				isStartingEdit = false;
			}
		}

		void EndEdit(bool accept)
		{
			if (editedElement != null)
			{
				AccordionControlElement element = editedElement;
				editedElement = null;

				if (accept)
				{
					// Text and Hint both take the new name, and subscribers receive the same
					// string.
					element.Text = element.Hint = editBox.Text;
					EditElement?.Invoke(this, new ElementEditEventArgs(element, editBox.Text));
				}

				EditBox.Visible = false;
				Focus();
			}
		}

		void OnEditBoxPreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
		{
			if (e.KeyCode == Keys.Escape)
			{
				EndEdit(false);
				return;
			}

			// Enter with empty text is ignored and the edit stays open. Escape cancels, and losing
			// focus with empty text also discards.
			if (e.KeyCode == Keys.Return && !string.IsNullOrEmpty(EditBox.Text))
				EndEdit(true);
		}

		void OnEditBoxLostFocus(object sender, EventArgs e)
		{
			// Losing focus commits non-empty text, so clicking elsewhere acts like Enter.
			if (!isStartingEdit)
				EndEdit(!string.IsNullOrEmpty(EditBox.Text));
		}

		void OnContextButtonClick(object sender, DevExpress.Utils.ContextItemClickEventArgs e)
		{
			if (e.Item.Id == editButton.Id)
			{
				AccordionControlElement element = (AccordionControlElement)e.DataItem;
				SelectedElement = element;
				StartEdit(element);
			}
			// The two checks are independent; each button has its own Guid, so at most one of them
			// matches.
			if (e.Item.Id == deleteButton.Id)
			{
				AccordionControlElement element = (AccordionControlElement)e.DataItem;
				SelectedElement = element;
				RaiseDeleteElement();
			}
		}

		void OnPaintEx(object sender, AccordionControlPaintEventArgs e)
		{
			// With no elements, an empty-state message is painted across the whole client area
			// instead of an empty list.
			if (Elements.Count == 0)
			{
				EmptyViewStatusPainter.Draw(e.Cache, new Status(StatusKind.Empty, CopilotSR.SessionsListViewNoChats), ClientRectangle, Color.Empty, Font);
			}
		}

		void OnCustomDrawElement(object sender, CustomDrawElementEventArgs e)
		{
			// For the element under edit, only the header background is painted, so its old text
			// does not show around the text box.
			if (e.Element == editedElement)
			{
				e.DrawHeaderBackground();
				e.Handled = true;
			}
		}

		void OnQueryHtmlElementData(object sender, QueryAccordionHtmlElementDataEventArgs e)
		{
			// Supplies the template's HideBorder field. It is true only for the first element, and
			// the value is left unset when the list is empty.
			if (e.FieldName == @"HideBorder" && Elements.Count > 0)
				e.Value = Elements[0] == e.Element;
		}

		/// <summary>
		/// Carries no element, so subscribers must read SelectedElement, which both callers set or
		/// check beforehand.
		/// </summary>
		void RaiseDeleteElement() => DeleteElement?.Invoke(this, EventArgs.Empty);

		static void SetupItemAppearance(AppearanceObject appearance)
		{
			appearance.TextOptions.Trimming = Trimming.EllipsisCharacter;
			appearance.TextOptions.WordWrap = WordWrap.Wrap;
		}

		public event EventHandler<ElementEditEventArgs> EditElement;
		public event EventHandler DeleteElement;

		class SessionsViewInfo : AccordionControlViewInfo
		{
			public SessionsViewInfo(SessionsListView control) : base(control) { }
			/// <summary>
			/// Makes the protected string measurement callable from the item view info. A width of
			/// 0 is passed there to measure the text without wrapping limits.
			/// </summary>
			public Size CalcTextSize(AccordionControlElement element, string text, int width) { return base.CalcStringSize(element, text, width); }

			protected override AccordionGroupViewInfo CreateGroupInfo(AccordionControlElement element)
			{
				// Separators keep the default layout. Every other root element gets the session
				// group view info, so its items use the custom item layout.
				if (element is AccordionControlSeparator)
					return base.CreateGroupInfo(element);

				return new SessionGroupViewInfo(element, this);
			}
		}

		class SessionGroupViewInfo : AccordionGroupViewInfo
		{
			public SessionGroupViewInfo(AccordionControlElement element, AccordionControlViewInfo viewInfo) : base(element, viewInfo)
			{
			}

			protected override AccordionElementBaseViewInfo CreateItemInfo(AccordionControlElement element)
			{
				if (element is AccordionControlSeparator)
					return base.CreateItemInfo(element);

				// Nested non-item elements become session groups again, so items at any depth use
				// SessionItemViewInfo.
				if (element.Style != ElementStyle.Item)
					return new SessionGroupViewInfo(element, ControlInfo);

				return new SessionItemViewInfo(element, this);
			}
		}

		class SessionItemViewInfo : AccordionItemViewInfo
		{
			bool isTextTrimmed;

			public SessionItemViewInfo(AccordionControlElement element, AccordionGroupViewInfo groupInfo) : base(element, groupInfo)
			{
			}

			public bool IsTextTrimmed
			{
				get => isTextTrimmed;
				private set => isTextTrimmed = value;
			}

			protected override int CalcImageAndTextBestHeight(int width)
			{
				int height = base.CalcImageAndTextBestHeight(width);

				// Text counts as trimmed when its laid-out width is less than its full
				// single-measure width. For example, 180 laid out against 240 measured sets
				// IsTextTrimmed. With no measured text, the flag resets to false.
				if (StringSize != Size.Empty)
				{
					Size fullSize = ((SessionsViewInfo)ControlInfo).CalcTextSize(Element, DisplayText, 0);
					IsTextTrimmed = StringSize.Width < fullSize.Width;

					return height;
				}

				IsTextTrimmed = false;
				return height;
			}

			protected override System.Drawing.Rectangle CalcHeaderContentBoundsCore()
			{
				// Insets the real header bounds by the DPI-scaled HeaderPadding. StartEdit sizes
				// the edit box from the resulting rectangle.
				SessionsListView control = (SessionsListView)ParentElementInfo.ViewInfo.AccordionControl;
				Padding padding = control.ScaleDPI.ScalePadding(control.HeaderPadding);

				return new System.Drawing.Rectangle(RealHeaderBounds.X + padding.Left, RealHeaderBounds.Y + padding.Top, RealHeaderBounds.Width - (padding.Left + padding.Right), RealHeaderBounds.Height - (padding.Top + padding.Bottom));
			}
		}

		class SessionsSearchControl : AccordionSearchControl
		{
			public SessionsSearchControl(AccordionControl control) : base(control) { }
			protected override Padding GetPadding() => new Padding(8);
		}

		class SessionsHandler : AccordionControlHandler
		{
			public SessionsHandler(AccordionControlViewInfo viewInfo) : base(viewInfo) { }

			protected override ToolTipControlInfo GetTooltipObjectInfo()
			{
				// Returns a tooltip only when the hovered item is a session item whose text was
				// trimmed. In every other case it returns null, so no tooltip appears.
				if (ViewInfo.HoverInfo.IsInElement)
				{
					SessionItemViewInfo itemInfo = ViewInfo.HoverInfo.ItemInfo as SessionItemViewInfo;
					if (itemInfo != null && itemInfo.IsTextTrimmed)
						return GetTooltipObjectInfoCore(ViewInfo.HoverInfo.ItemInfo.Element, ViewInfo.HoverInfo.ItemInfo);
				}

				return null;
			}
		}

		sealed class Styles
		{
			/// <summary>
			/// A single shared instance that applies the named style to group items in the
			/// constructor.
			/// </summary>
			internal static Devart.SytaTor.Copilot.Resources.Style GroupItem = new GroupItemStyle();

			internal sealed class GroupItemStyle : Devart.SytaTor.Copilot.Resources.Style
			{
				public GroupItemStyle() : base("SessionsListViewGroupItem")
				{
				}
			}
		}
	}
}
