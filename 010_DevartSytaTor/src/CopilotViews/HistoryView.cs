/*
 * An accordion that sets its own height to fit its content after each layout pass. Once the view
 * info is ready, LayoutChangedCore calls ResetSize, and the nested HistoryViewInfo adds up header
 * heights, group spacing and nested children, then adds the tallest embedded content control.
 * Keyboard navigation moves the selection only to elements that pass the selectability check.
 */
namespace CopilotViews
{
	using System.Collections.Generic;
	using System.Linq;
	using Devart.SytaTor.Copilot.ViewModel.History;
	using Devart.Shell;
	using DevExpress.Utils;
	using DevExpress.XtraBars.Navigation;
	using DevExpress.XtraEditors.ViewInfo;

	internal class HistoryView : AccordionControl
	{
		/// <summary>
		/// Maximum number of elements measured at each level; zero measures all of them. It counts
		/// elements, not pixels.
		/// </summary>
		private int heightLimit;

		public int HeightLimit { get => this.heightLimit; set => this.heightLimit = value; }

		protected override void RaiseExpandStateChanging(ExpandStateChangingEventArgs e)
		{
			// Fix an error when collapsing/expanding when nested scope is implemented
			var groupContentContainer = e.Element.ContentContainer;
			// Before an element expands or collapses, its content container takes the height of
			// its first child control.
			if (groupContentContainer != null && groupContentContainer.Controls.Count > 0)
				groupContentContainer.Height = groupContentContainer.Controls[0].Height;
			base.RaiseExpandStateChanging(e);
		}

		protected override BaseStyleControlViewInfo CreateViewInfo() => new HistoryViewInfo(this);

		protected override void LayoutChangedCore(bool canResetState)
		{
			base.LayoutChangedCore(canResetState);
			if (this.ViewInfo.IsReady)
			{
				this.ResetSize();
			}
		}

		protected override void OnKeyDown(System.Windows.Forms.KeyEventArgs e)
		{
			base.OnKeyDown(e);
			// After the base has handled the key, the helper may point at an element the control
			// has not selected. The selection is tried; if it is refused, the helper goes back to
			// the current selection and the control repaints.
			if (e.Handled && this.KeyNavHelper.SelectedElement != this.SelectedElement)
			{
				AccordionControlElement selectedElement = this.KeyNavHelper.SelectedElement;
				this.OnAsyncKeyNavHelper_SelectedElementChanged(this.KeyNavHelper.SelectedElement);
				if (selectedElement == this.SelectedElement)
				{
					this.KeyNavHelper.SelectedElement = selectedElement;
					return;
				}

				this.KeyNavHelper.SelectedElement = this.SelectedElement;
				this.Invalidate();
			}
		}

		protected virtual void OnAsyncKeyNavHelper_SelectedElementChanged(AccordionControlElement element)
		{
			if (IsSelectableAccordionElement(element))
				SetSelectedElement(element);
		}

		protected virtual bool IsSelectableAccordionElement(AccordionControlElement element)
		{
			return IsSelectableElement(element);
		}

		private void ResetSize()
		{
			var viewInfo = (HistoryViewInfo)this.ViewInfo;
			this.Height = viewInfo.CalcHeight();
		}

		private class HistoryViewInfo : AccordionControlViewInfo
		{
			public HistoryViewInfo(AccordionControl owner) : base(owner) { }

			public int CalcHeight()
			{
				// Fix the error first displaying
				int hitOffset = 0;
				// hitOffset is collected across all levels but added only once, after the sum.
				// Example: two root groups with 30 px headers and spacing 4 give 68; with a 50 px
				// content control the result is 118.
				return CalcElementHeight(this.ElementsInfo, ref hitOffset) + hitOffset;
			}

			private int CalcElementHeight(IEnumerable<AccordionElementBaseViewInfo> elementsInfo, ref int hitOffset)
			{
				int collectionSize = 0;
				var elements = elementsInfo.ToArray();

				var heightLimit = ((HistoryView)this.AccordionControl).HeightLimit;
				// HeightLimit 3 with 5 elements measures the first 3; with 2 elements it measures
				// both.
				var availableElementsCount = heightLimit == 0
					? elements.Length
					: System.Math.Min(elements.Length, heightLimit);
				for (int i = 0; i < availableElementsCount; i++)
				{
					var element = elements[i];
					collectionSize += element.HeaderBounds.Height;
					if (element is AccordionGroupViewInfo accordionGroupViewInfo)
					{
						// Because this method recurses, the spacing is added for nested groups
						// too.
						collectionSize += this.AccordionControl.DistanceBetweenRootGroups;
						if (accordionGroupViewInfo.ElementsInfo?.Count > 0)
							collectionSize += CalcElementHeight(accordionGroupViewInfo.ElementsInfo, ref hitOffset);
					}

					// Adjust the content view to spoof the hit rectangle
					var contentContainer = element.Element.ContentContainer;
					if (contentContainer != null && contentContainer.Controls.Count > 0)
					{
						// Takes the tallest first child of any content container; these heights
						// are not summed.
						hitOffset = System.Math.Max(hitOffset, contentContainer.Controls[0].Height);
					}
				}

				return collectionSize;
			}
		}
	}
}
