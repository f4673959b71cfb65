/*
 * Immutable request payload pairing a question with its answer, both stored as given.
 */
namespace Devart.SytaTor.Copilot.Dtos.Request
{
    internal sealed class FAQRequestDto
    {
        public FAQRequestDto(
            string question,
            string answer) 
        {
            Question = question;
            Answer = answer;
        }

        public string Question { get; }

        public string Answer { get; }
    }
}
