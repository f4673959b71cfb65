/*
 * Contract for sending a feedback model asynchronously, returning a Result.
 */
using System.Threading.Tasks;
using Devart.ComponentModel.Runtime;
using Devart.SytaTor.Copilot.Data;

namespace Devart.SytaTor.Copilot.Services {
    internal interface IFeedbackSender 
    { 
    Task<Result> SendFeedbackAsync(FeedbackModel model);
    }
}
