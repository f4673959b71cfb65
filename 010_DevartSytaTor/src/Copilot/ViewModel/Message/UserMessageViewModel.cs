/*
 * Shows a user's chat message, running it through the markdown formatter only when it contains a
 * backtick.
 */
using System;
using System.Linq;
using Devart.SytaTor.Copilot.ViewModel;
using Devart.SytaTor.Copilot.Data;
using Devart.SytaTor.Copilot.View;

namespace Devart.SytaTor.Copilot.ViewModel.Message
{
	public class UserMessageViewModel : MessageViewModel
	{
		private string _content;
		private bool? _containsCode;

		internal UserMessageViewModel(CopilotMessageModel message, Markdown formatter)
			: base(message, formatter, null)
		{
		}

		public override bool StatusVisible => false;

		public override string Content
		{
			get
			{
				if (string.IsNullOrEmpty(_content))
				{
					// Formatted output is cached until Reset. Empty text, or text without a
					// backtick, is returned as is on every call.
					return string.IsNullOrEmpty(this.Text) || !ContainsCode() ? this.Text : _content = this.Formatter.Format(this.Text);
				}
				else
				{
					return _content;
				}
			}
		}

		public override void Reset()
		{
			_content = null;
			base.Reset();
		}

		private bool ContainsCode()
		{
			if (_containsCode == null)
			{
				// Computed once per instance; Reset does not clear it.
				_containsCode = Text.Contains("`");
			}
			return _containsCode.Value;
		}
	}
}
