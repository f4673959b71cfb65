using System;
using System.ComponentModel;
using System.Windows.Forms;
using Devart.Windows.Forms.XtraEditors;

namespace Devart.Windows.Forms
{
	/// <summary>
	/// A panel with a button that collapses or expands it. A click is raised as ExpandCollapseClick first; unless a
	/// handler marks it handled, the panel toggles Collapsed itself.
	/// </summary>
	public class PanelWithCollapseButton : Panel
	{
		private bool collapsed;

		public PanelWithCollapseButton()
		{
			ExpandCollapseButton = new TransparentButton();
			ExpandCollapseButton.Click += OnExpandCollapseButtonClick;
		}

		public event EventHandler<HandledEventArgs> ExpandCollapseClick;

		public event EventHandler CollapsedChanged;

		protected TransparentButton ExpandCollapseButton { get; }

		public bool Collapsed
		{
			get { return collapsed; }
			set
			{
				if (collapsed == value)
					return;
				collapsed = value;
				OnCollapsedChanged();
			}
		}

		protected virtual void OnCollapsedChanged()
		{
			CollapsedChanged?.Invoke(this, EventArgs.Empty);
		}

		private void OnExpandCollapseButtonClick(object sender, EventArgs e)
		{
			HandledEventArgs args = new HandledEventArgs(false);
			ExpandCollapseClick?.Invoke(this, args);
			if (!args.Handled)
				Collapsed = !Collapsed;
		}
	}
}
