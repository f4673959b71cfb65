/*
 * Shows the value of whichever ILobDataProvider is set active in one read-only text window,
 * refreshing on its LobDataChanged event and whenever another provider is set. The window is built
 * on first show and only activated on later shows. Closing it disposes it and clears the field, so
 * the next show builds a new one.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Devart.Shell;

namespace Devart.SytaTor.Interfaces.Data.Controls
{
	/// <summary>
	/// The data viewer: a window that shows the value of the active control's focused cell (text as it is, binary data in
	/// hexadecimal) and follows it while open.
	/// </summary>
	public class DataViewService : IDataViewService
	{
		private ILobDataProvider activeLobDataControl;
		private Form window;
		private TextBox valueBox;

		public ILobDataProvider ActiveLobDataControl
		{
			get { return activeLobDataControl; }
			set
			{
				if (activeLobDataControl != null)
					activeLobDataControl.LobDataChanged -= OnLobDataChanged;
				activeLobDataControl = value;
				if (activeLobDataControl != null)
					activeLobDataControl.LobDataChanged += OnLobDataChanged;
				// Runs even while no window exists; UpdateValue then returns at once.
				UpdateValue();
			}
		}

		public void ShowDataViewer ()
		{
			if (window == null)
			{
				valueBox = new TextBox { Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, WordWrap = false, Dock = DockStyle.Fill };
				window = new Form { Text = "Data Viewer", Size = new Size(480, 320), ShowInTaskbar = false };
				window.Controls.Add(valueBox);
				window.FormClosed += delegate
				{
					window.Dispose();
					window = null;
				};
				window.Show(ServiceManager.MainWindow);
			}
			else
			{
				window.Activate();
			}
			UpdateValue();
		}

		private void OnLobDataChanged (object sender, LobDataChangedEventArgs e)
		{
			UpdateValue();
		}

		private void UpdateValue ()
		{
			if (window == null)
				return;
			object value = activeLobDataControl?.CurrentLobData?.Value;
			// Bytes become spaced hex pairs, so {0x1F, 0xA0} gives "1F A0"; no provider or no
			// current data gives an empty box.
			valueBox.Text = value is byte[] bytes ? BitConverter.ToString(bytes).Replace("-", " ") : Convert.ToString(value);
		}
	}
}
