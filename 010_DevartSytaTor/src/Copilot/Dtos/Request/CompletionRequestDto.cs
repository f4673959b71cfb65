/*
 * Immutable request payload carrying a single message text.
 */
namespace Devart.SytaTor.Copilot.Dtos.Request
{
    internal sealed class CompletionRequestDto
    {
        public CompletionRequestDto(string message)
        {
            Message = message;
        }

        public string Message { get; }
    }
}
