using Devart.SytaTor.Copilot.Data;
using Refit;
using System.Threading.Tasks;

namespace Devart.SytaTor.Copilot.Web.Client
{
    /// <summary>
    /// Refit client; the path is resolved against the base address the client is created with.
    /// </summary>
    internal interface IFeedbackServiceClient
    {
        /// <summary>
        /// Sends a feedback report.
        /// </summary>
        /// <param name="model">The model.</param>
        [Post("/ai-assistant")]
        Task SendFeedback(FeedbackModel model);
    }
}
