/*
 * Sends feedback through a Refit client and turns the outcome into a Result. Success yields an
 * Information result with the success text. An ApiException becomes an Error result carrying the
 * failure text and the exception, and any other exception goes to the base handler.
 */
using System;
using System.Threading.Tasks;
using Devart.ComponentModel.Runtime;
using Devart.SytaTor;
using Devart.SytaTor.Copilot.Data;
using Devart.SytaTor.Copilot.Web.Client;
using Devart.Web.Client;
using Refit;

namespace CopilotViews
{
    internal class FeedbackWebClient : WebApiClient<IFeedbackServiceClient>, IDevartFeedbackProxy
    {
        public FeedbackWebClient(string address) : base(address)
        {
        }

        public async Task<Devart.ComponentModel.Runtime.Result> SendFeedbackAsync(FeedbackModel feedback)
        {
            Devart.ComponentModel.Argument.VerifyNotNull<FeedbackModel>(feedback, "feedback");

            try
            {
                await this.Client.SendFeedback(feedback);
                return new Devart.ComponentModel.Runtime.Result(Severity.Information, CopilotSR.FeedbackForm_Success, null, true);
            }
            catch (Exception ex)
            {
                Devart.ComponentModel.Runtime.Result result;
                if (this.TryHandleError(CopilotSR.FeedbackForm_Failure, ex, out result))
                {
                    return result;
                }

                // Rethrows with the original stack when neither this class nor the base class
                // handles the exception.
                throw;
            }
        }

        protected override bool TryHandleError(string message, Exception exception, out Devart.ComponentModel.Runtime.Result result)
        {
            if (exception is ApiException)
            {
                result = new Devart.ComponentModel.Runtime.Result(Severity.Error, message, exception, true);
                return true;
            }

            return base.TryHandleError(message, exception, out result);
        }
    }
}
