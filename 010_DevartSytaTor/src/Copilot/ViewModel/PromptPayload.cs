/*
 * Holds a read-only prompt request: its name, whether to start a new chat, and a parameter
 * sequence. All three are stored as passed, with no null checks and no copying of the sequence.
 */
using System.Collections.Generic;

namespace Devart.SytaTor.Copilot.ViewModel
{
	internal class PromptPayload
	{
		private readonly string _name;
		private readonly IEnumerable<KeyValuePair<string, object>> _parameters;
		private readonly bool _newChat;

		public PromptPayload(
			string name,
			bool newChat,
			IEnumerable<KeyValuePair<string, object>> parameters)
		{
			_name = name;
			_parameters = parameters;
			_newChat = newChat;
		}

		public string Name
		{
			get
			{
				return _name;
			}
		}

		public IEnumerable<KeyValuePair<string, object>> Parameters
		{
			get
			{
				return _parameters;
			}
		}

		public bool NewChat
		{
			get
			{
				return _newChat;
			}
		}
	}
}
