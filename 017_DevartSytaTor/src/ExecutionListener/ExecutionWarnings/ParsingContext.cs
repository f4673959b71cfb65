/*
 * Holds one parse request's text, provider id, category id and warning options, all fixed at
 * construction; only IgnoreWarnings can change afterwards.
 */
using System;
using Devart.SytaTor.ExecutionListener.Interfaces;

namespace Devart.SytaTor.ExecutionListener.ExecutionWarnings
{
	internal class ParsingContext : IParsingContext
	{
		public ParsingContext(string text, Guid providerId, Guid categoryId, IExecutionWarningsOptions options)
		{
			Text = text;
			ProviderId = providerId;
			CategoryId = categoryId;
			Options = options;
		}

		public string Text { get; }

		public Guid ProviderId { get; }

		public Guid CategoryId { get; }

		public IExecutionWarningsOptions Options { get; }

		/// <summary>
		/// Starts false; any holder of the context can set it.
		/// </summary>
		public bool IgnoreWarnings { get; set; }
	}
}
