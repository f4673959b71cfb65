/*
 * Shows a metadata-loading message for one database, whose name comes from the message's Metadata
 * data entry. It never shows a status.
 */
using Devart.SytaTor.Copilot.Data;
using Devart.SytaTor.Copilot.View;
using Devart.Windows.Forms.Data;
using Devart.SytaTor.Copilot.History;
using Devart.SytaTor.Copilot.ViewModel.WebSearch;

namespace Devart.SytaTor.Copilot.ViewModel.Message
{
	public class MetadataMessageViewModel : MessageViewModel
	{
		private readonly string _database;

		internal MetadataMessageViewModel(CopilotMessageModel message, Markdown formatter)
			: base(message, formatter, null)
		{
			_database = Message.GetData("Metadata").Data as string;
		}

		public override bool StatusVisible => false;

		public override string Text
		{
			get
			{
				// The database name fills either the loading text or the ready text, chosen by
				// IsLoading.
				return string.Format(!IsLoading ? CopilotSR.MetadataReady : CopilotSR.MetadataLoading, _database);
			}
		}
	}
}
