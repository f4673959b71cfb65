/*
 * Picks the chat history to send. The latest message that carries Metadata data goes first,
 * followed by recent non-empty messages without Metadata, in session order.
 */
using System.Collections.Generic;
using System.Linq;
using Devart.SytaTor.Copilot.Data;

namespace Devart.SytaTor.Copilot.Services {
    internal class RecentChatMessageSelector : IChatMessageSelector {
        private static readonly int MaxMessageCount = 10;

        public IEnumerable<CopilotMessageModel> SelectMessages(CopilotSessionModel session) {
            IReadOnlyList<CopilotMessageModel> messages = session.Messages;
            int capacity = MaxMessageCount;
            List<CopilotMessageModel> result = new List<CopilotMessageModel>(capacity);
            CopilotMessageModel lastMetadataMessage = messages.LastOrDefault((CopilotMessageModel m) => {
                return HasMetadata(m);
            });
            if (lastMetadataMessage != null) {
                result.Add(lastMetadataMessage);
                capacity--;
            }
            // Example: with 20 messages and a metadata message, capacity is 9, so the loop starts
            // at 20-9-1=10 and scans indices 10 to 19. Without a metadata message it starts at 9.
            // Metadata messages are skipped here because the latest one was already added.
            for (int index = messages.Count <= capacity ? 0 : messages.Count - capacity - 1; index < messages.Count; index++) {
                if (!string.IsNullOrEmpty(messages[index].Message) && !HasMetadata(messages[index])) {
                    result.Add(messages[index]);
                }
            }

            return result;
        }

        internal static bool HasMetadata(CopilotMessageModel message) {
            return message.GetData("Metadata") != null;
        }
    }
}
