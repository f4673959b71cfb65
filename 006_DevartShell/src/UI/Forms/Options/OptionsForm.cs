using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace Devart.Shell.UI.Forms.Options
{
	/// <summary>
	/// The Options dialog: the option pages by category and order on the left, the chosen page on the right. A page is
	/// made and loaded when first chosen; closing with OK applies the pages loaded, closing otherwise discards their changes.
	/// </summary>
	public class OptionsForm : Form
	{
		private readonly Dictionary<Type, OptionPage> loaded = new Dictionary<Type, OptionPage>();
		private readonly ListBox lbPages = new ListBox { Name = "lbPages", TabIndex = 0, Dock = DockStyle.Left, Width = 180, IntegralHeight = false };
		private readonly Panel pnPage = new Panel { Name = "pnPage", TabIndex = 1, Dock = DockStyle.Fill };
		private readonly string pageId;

		public OptionsForm (IEnumerable<Type> pageTypes, string pageId)
		{
			Name = "OptionsForm";
			Text = "Options";
			Width = 820;
			Height = 520;
			StartPosition = FormStartPosition.CenterParent;
			Button btOk = new Button { Name = "btOk", TabIndex = 0, Text = GlossaryRes.OkButton, DialogResult = DialogResult.OK };
			Button btCancel = new Button { Name = "btCancel", TabIndex = 1, Text = GlossaryRes.CancelButton, DialogResult = DialogResult.Cancel };
			FlowLayoutPanel buttons = new FlowLayoutPanel { TabIndex = 2, Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true };
			buttons.Controls.Add(btCancel);
			buttons.Controls.Add(btOk);
			Controls.Add(pnPage);
			Controls.Add(lbPages);
			Controls.Add(buttons);
			AcceptButton = btOk;
			CancelButton = btCancel;

			foreach (Type type in pageTypes.OrderBy(t => t.GetCustomAttribute<OptionPageAttribute>().Category).ThenBy(t => t.GetCustomAttribute<OptionPageAttribute>().Order))
				lbPages.Items.Add(new PageItem(type));
			// The list is as wide as its longest page name.
			foreach (PageItem item in lbPages.Items)
				lbPages.Width = Math.Max(lbPages.Width, TextRenderer.MeasureText(item.ToString(), lbPages.Font).Width + SystemInformation.VerticalScrollBarWidth);
			lbPages.SelectedIndexChanged += (sender, e) => ShowPage(((PageItem)lbPages.SelectedItem)?.Type);
			this.pageId = pageId;
		}

		/// <summary>
		/// The page asked for is shown once the dialog is, so that it loads on a shown form.
		/// </summary>
		protected override void OnShown (EventArgs e)
		{
			base.OnShown(e);
			PageItem first = lbPages.Items.Cast<PageItem>().FirstOrDefault(item => string.IsNullOrEmpty(pageId) || item.Attribute.Id == pageId);
			if (first != null)
				lbPages.SelectedItem = first;
		}

		/// <summary>
		/// The page shown.
		/// </summary>
		public OptionPage CurrentPage { get; private set; }

		private void ShowPage (Type type)
		{
			if (type == null)
				return;
			bool made = !loaded.TryGetValue(type, out OptionPage page);
			if (made)
			{
				// Built by the container, so a page takes the services its constructor asks for.
				page = (OptionPage)ServiceManager.Container.Resolve(type);
				page.Dock = DockStyle.Fill;
				loaded.Add(type, page);
			}
			pnPage.Controls.Clear();
			pnPage.Controls.Add(page);
			// Loaded once on its form, where its bindings work.
			if (made)
				page.LoadToControls();
			CurrentPage = page;
		}

		/// <summary>
		/// Closed with OK, the dialog applies the pages loaded; closed otherwise, it discards their changes.
		/// </summary>
		protected override void OnFormClosed (FormClosedEventArgs e)
		{
			foreach (OptionPage page in loaded.Values)
			{
				if (DialogResult == DialogResult.OK)
					page.ApplyChanges();
				else
					page.DiscardChanges();
			}
			base.OnFormClosed(e);
		}

		protected override void Dispose (bool disposing)
		{
			if (disposing)
			{
				foreach (OptionPage page in loaded.Values)
					page.Dispose();
			}
			base.Dispose(disposing);
		}

		private sealed class PageItem
		{
			public PageItem (Type type)
			{
				Type = type;
				Attribute = type.GetCustomAttribute<OptionPageAttribute>();
			}

			public Type Type { get; }

			public OptionPageAttribute Attribute { get; }

			public override string ToString ()
			{
				return Attribute.Category + " - " + Attribute.GetDisplayName();
			}
		}
	}
}
