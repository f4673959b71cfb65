/*
 * Contract for choosing which session messages to pass on.
 */
using System.Collections.Generic;

namespace Devart.SytaTor.Copilot.Services {
    internal interface IChatMessageSelector {
      IEnumerable<Devart.SytaTor.Copilot.Data.CopilotMessageModel> SelectMessages(Devart.SytaTor.Copilot.Data.CopilotSessionModel session);
    }
}
