/*
 * Token quota: the total, the number used, and an optional expiry time.
 */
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
