using System.Threading.Tasks;
using Devart.ComponentModel.Runtime;
using Devart.SytaTor.Copilot.Data;

namespace Devart.Web.Client
{
    /// <summary>
    /// Sends the feedback form to the vendor's feedback service; the outcome comes back as a
    /// Result rather than an exception.
    /// </summary>
    internal interface IDevartFeedbackProxy
    {
        Task<Result> SendFeedbackAsync(FeedbackModel feedback);
    }
}
