/*
 * Shows HTML previews in an embedded Chromium browser, which can be swapped for any WinForms
 * control, and sends find requests to a browser-based search provider. The constructor builds the
 * browser host first. It then wraps the host's WebBrowser in the search provider and hooks the
 * context-menu, key and load events. Most search members pass straight through to that provider,
 * while the two replace operations report no work done. ShowControl and HideControl share one
 * remembered control and set the browser's visibility to the opposite of that control's.
 */
using BrowserSearch;
using Devart.Cef;
using Devart.Cef.WinForms;
using Devart.Shell;
using Devart.Shell.Controls;
using Devart.Shell.Core.Interfaces.Services.Command;
using DocumentModel;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Xilium.CefGlue;
using WebBrowser = Devart.Cef.WebBrowser;

namespace Preview
{
	internal class PreviewView : ScalableControl, ITextSearchProvider, ISearchable
	{
		#region Ctr
		[MethodImpl(MethodImplOptions.NoInlining)]
		public PreviewView()
		{
			// This must run first because it creates the browser host, and GetWebBrowser returns
			// null until then, so the provider and the handlers below would receive nothing.
			InitializeComponent();

			m_textSearchProvider = new BrowserSearchProvider(GetWebBrowser());

			GetWebBrowser().DisableNextBackButtonNavigation = true;
			GetWebBrowser().BeforeContextMenu += Browser_BeforeContextMenu;
			GetWebBrowser().PreKeyEvent += Browser_PreKeyEvent;
			GetWebBrowser().LoadEnd += Browser_LoadEnd;
		}
		#endregion

		#region Properties

		[MethodImpl(MethodImplOptions.NoInlining)]
		public DocumentPresenter GetDocument()
		{
			return m_document;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void SetDocument(DocumentPresenter value)
		{
			m_document = value;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public WebBrowser GetWebBrowser()
		{
			// The null-conditional makes this return null, rather than throw, once Dispose has
			// cleared the host.
			return browser?.WebBrowser;
		}

		#endregion

		#region ITextSearchProvider

		public int ItemCount
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				// This gives 0 rather than throwing when the provider is null.
				return SearchTarget == null ? 0 : SearchTarget.ItemCount;
			}
		}
		public ITextSearchProvider NextTarget
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return null;
			}
		}
		public ITextSearchProvider SearchTarget
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return m_textSearchProvider;
			}
		}
		public FindReplaceOperations SupportedOperations
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return m_textSearchProvider.SupportedOperations;
			}
		}

		public string Moniker
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				// SetDocument must have been called with a non-null presenter first, otherwise
				// this dereference throws.
				return GetDocument().GetMoniker();
			}
		}
		public string DocumentView
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return m_textSearchProvider.DocumentView;
			}
		}
		public Guid EditorFactoryId
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return m_textSearchProvider.EditorFactoryId;
			}
		}
		public string CurrentText
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return m_textSearchProvider.CurrentText;
			}
		}
		public ITargetSelection TargetSelection
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return m_textSearchProvider.TargetSelection;
			}
		}

		#endregion

		#region ISearchable
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void ShowHtml(string value)
		{
			browser.Visible = true;
			// The page is loaded from the string, with the browser's start URL passed as its
			// address.
			browser.WebBrowser.LoadString(value, browser.WebBrowser.StartUrl);
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void ShowControl(Control control)
		{
			// A control that is already a child is only made visible and is not recorded, so
			// HideControl will not remove it. A new control becomes the one remembered control and
			// is added with layout suspended.
			if (Controls.Contains(control))
			{
				control.Visible = true;
			}
			else
			{
				m_completlyHiddenControl = control;
				browser.Visible = false;
				SuspendLayout();
				Controls.Add(control);
				ResumeLayout();
			}

			browser.Visible = false;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void HideControl()
		{
			// There is nothing to undo unless ShowControl added a control.
			if (m_completlyHiddenControl == null)
			{
				return;
			}

			SuspendLayout();
			Controls.Remove(m_completlyHiddenControl);
			ResumeLayout();

			// The host is null after Dispose, so this guard lets HideControl still run.
			if (browser != null)
			{
				browser.Visible = true;
			}

			m_completlyHiddenControl = null;
		}
		#endregion

		#region Search

		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool Find(IFindReplaceParameters @params)
		{
			return m_textSearchProvider.Find(@params);
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool FindNext()
		{
			return m_textSearchProvider.FindNext();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool FindAll(IFindReplaceParameters @params, ISearchResultSet results)
		{
			return m_textSearchProvider.FindAll(@params, results);
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void HighlightMatch(TextSpan span)
		{
			m_textSearchProvider.HighlightMatch(span);
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		public int MarkAll(IFindReplaceParameters @params, bool highlight)
		{
			return m_textSearchProvider.MarkAll(@params, highlight);
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool ReplaceCurrent(IFindReplaceParameters @params)
		{
			// Replacing is not offered here: this always reports that nothing was replaced.
			return false;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		public int ReplaceAll(IFindReplaceParameters @params, ISearchResultSet results)
		{
			return -1;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void GoToResult(ISearchResult searchResult)
		{
			m_textSearchProvider.GoToResult(searchResult);
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void TrackResults(IList<ISearchResult> searchResult)
		{
			m_textSearchProvider.TrackResults(searchResult);
		}

		#endregion

		#region Browser events

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void Browser_BeforeContextMenu(object sender, BeforeContextMenuEventArgs e)
		{
			// Emptying the menu model stops the browser from showing its own context menu.
			e.Model.Clear();
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void Browser_PreKeyEvent(object sender, KeyboardEventArgs e)
		{
			// Keys pressed without modifiers stay with the browser.
			if (e.Event.Modifiers == CefEventFlags.None)
			{
				return;
			}

			// Only raw key-down events, plus any event for key code 112, get past this check. For
			// example, a Ctrl key-up with a different code returns here.
			if (e.Event.WindowsKeyCode != 112 && e.Event.EventType != CefKeyEventType.RawKeyDown)
			{
				return;
			}

			var processor = ServiceManager.Shortcuts as IKeyboardProcessor;
			if (processor == null)
			{
				return;
			}

			// The modified key is sent to the shell's shortcut service with no command target,
			// which lets shell shortcuts work while the browser has focus.
			processor.ProcessKey(e.Event.WindowsKeyCode, e.Event.NativeKeyCode, (ICommandTarget)null);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void Browser_LoadEnd(object sender, LoadEndEventArgs e)
		{
			// This blocks the calling thread for 30 ms after each page load finishes.
			System.Threading.Thread.Sleep(30);
		}

		#endregion

		#region Dispose

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
					// Nulling each field after disposing it makes a second Dispose call skip it.
					components = null;
				}

				if (browser != null)
				{
					browser.Dispose();
					browser = null;
				}
			}
			base.Dispose(disposing);
		}

		#endregion

		#region Component Designer generated code

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void InitializeComponent()
		{
			browser = new BrowserHost();
			browser.SuspendLayout();
			this.SuspendLayout();

			// 
			// browser
			// 
			browser.Dock = DockStyle.Fill;
			browser.Location = new System.Drawing.Point(0, 0);
			browser.Name = "browser";
			browser.Size = new System.Drawing.Size(801, 732);
			browser.StartUrl = "about:blank";
			browser.TabIndex = 0;

			// 
			// PreviewView
			// 
			AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			AutoScaleMode = AutoScaleMode.Font;
			Controls.Add(browser);
			Name = "PreviewView";
			Size = new System.Drawing.Size(801, 732);
			browser.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		#region variables
		/// <summary>
		/// Created once in the constructor around this view's browser and never replaced; nearly
		/// every search member goes through it.
		/// </summary>
		private BrowserSearchProvider m_textSearchProvider;
		/// <summary>
		/// Holds the control that ShowControl added over the browser, and is null while the browser
		/// is showing.
		/// </summary>
		private Control m_completlyHiddenControl;

		private DocumentPresenter m_document;
		private IContainer components = null;
		private BrowserHost browser;
		#endregion
	}
}
