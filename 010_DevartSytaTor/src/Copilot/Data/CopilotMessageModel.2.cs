/*
 * Builds a new chat message from a role, text, timestamp and optional history data, rejecting a
 * default id or date, an empty role or null text.
 */
using System;
using System.Diagnostics;
using Devart.ComponentModel;
using Devart.SytaTor.Copilot.Data.Message;
using Devart.SytaTor.Copilot.History;
using Devart.SytaTor.Copilot.Metadata;
using Devart.Shell;

namespace Devart.SytaTor.Copilot.Data
{
    /// <summary>
    /// Represents the message of <see cref="CopilotSessionModel"/>.
    /// </summary>
    [DebuggerDisplay("{DebuggerDisplay(),nq}")]
    public partial class CopilotMessageModel
    {
        /// <summary>
        /// Each public construction gets a fresh Guid, so two messages with the same text and date
        /// still have distinct ids.
        /// </summary>
        public CopilotMessageModel(
            string role,
            string message,
            DateTime date,
            HistoryMessageData[] metadata = null) : this(Guid.NewGuid(), role, message, date, metadata)
        {
        }

        /// <summary>
        /// The id and date must differ from their default values, and the role must be non-empty;
        /// the text may be empty but not null.
        /// </summary>
        private CopilotMessageModel(Guid id, string role, string message, DateTime date, HistoryMessageData[] metadata = null)
        {
            Id = Argument.VerifyNotDefault(id, nameof(id));
            Role = Argument.VerifyNotNullOrEmpty(role, nameof(role));
            Message = Argument.VerifyNotNull(message, nameof(message));
            Date = Argument.VerifyNotDefault(date, nameof(date));
            // Metadata is optional and stays null when omitted; callers tag a message with entries
            // such as "Metadata" so it can be found later.
            Metadata = metadata;
        }
    }
}
