// Stand-in for the AI Assistant service client (the maker's AI service cannot be had): the user's token quota as the service reports it.
using System;

namespace Devart.SytaTor.Copilot.Data
{
	public class TokenBalance
	{
		public int Total { get; set; }

		public int Used { get; set; }

		public DateTime? ExpiresAt { get; set; }
	}
}
