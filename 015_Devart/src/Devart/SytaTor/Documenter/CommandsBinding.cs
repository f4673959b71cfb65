/*
 * Maps HTML element ids to commands for a CEF web browser. Add records the entries, and on the
 * browser's first LoadEnd one handler is attached for each distinct event name. On each browser
 * event, that handler finds the entry with the matching id and event name and executes its command
 * with that id. Clear detaches those handlers and empties the entries, so the next LoadEnd binds
 * again.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows.Input;
using Devart.Cef;

namespace Devart.SytaTor.Documenter
{
	public class CommandsBinding : IDisposable
	{
		private WebBrowser webBrowser;
		private List<CommandEntry> items = new List<CommandEntry>(10);
		/// <summary>
		/// Set by the first LoadEnd so that later loads do not attach the handlers again; Clear
		/// resets it.
		/// </summary>
		private bool browserInited;
		private List<string> boundEvents = new List<string>(5);

		/// <summary>
		/// Initializes a new instance of the <see cref="CommandsBinding"/> class.
		/// </summary>
		/// <param name="browser">The browser.</param>
		public CommandsBinding(WebBrowser browser)
		{
			this.webBrowser = browser;
			this.webBrowser.LoadEnd += this.OnBrowserLoadEnd;
		}

		public void Dispose()
		{
			this.Clear();
		}

		/// <summary>
		/// Clears this instance.
		/// </summary>
		public void Clear()
		{
			foreach (string eventId in this.boundEvents)
			{
				this.webBrowser.RemoveEventHandler(eventId);
			}
			this.items.Clear();
			this.boundEvents.Clear();
			this.browserInited = false;
		}

		/// <summary>
		/// Adds the specified item identifier.
		/// </summary>
		/// <param name="itemId">The item identifier.</param>
		/// <param name="command">The command.</param>
		public void Add(string itemId, ICommand command)
		{
			// Every entry uses onClick. An entry added after the first load fires only if onClick
			// handlers were already bound at that load.
			this.items.Add(new CommandEntry { ItemId = itemId, EventName = "onClick", Command = command });
		}

		private void BindExistingItems()
		{
			foreach (CommandEntry item in this.items)
			{
				if (!this.boundEvents.Contains(item.EventName))
					this.boundEvents.Add(item.EventName);
			}

			foreach (string eventName in this.boundEvents)
			{
				this.webBrowser.AddEventHandler(eventName, OnWebBrowserEvent);
			}
		}

		private void OnBrowserLoadEnd(object sender, LoadEndEventArgs eventArgs)
		{ 
			if (this.browserInited)
				return;

			this.browserInited = true;
			this.BindExistingItems();
		}

		private void OnWebBrowserEvent(object sender,
			HandlerEventArgs eventArgs)
		{
			// The first parameter carries the element id. When no entry matches both the id and
			// the event name, the event is ignored.
			var itemId = eventArgs.Parameters[0];
			var eventName = eventArgs.Name;

			CommandEntry item = this.items.FirstOrDefault(i => i.ItemId == itemId && i.EventName == eventName);
			if (item == null)
				return;

			item.Command.Execute(itemId);
		}

		[DebuggerDisplay("{Command} (Id = {ItemId}, Event={EventName})")]
		private class CommandEntry
		{
			private string itemId;
			private string eventType;
			private ICommand command;

			public string ItemId
			{
				get
				{
					return itemId;
				}
				set
				{
					itemId = value;
				}
			}

			public string EventName
			{
				get
				{
					return eventType;
				}
				set
				{
					eventType = value;
				}
			}

			public ICommand Command
			{
				get
				{
					return command;
				}
				set
				{
					command = value;
				}
			}
		}
	}
}
