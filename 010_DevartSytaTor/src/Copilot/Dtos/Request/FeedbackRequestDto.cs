/*
 * Immutable feedback request payload that copies each constructor argument into a read-only
 * property. It carries satisfaction level, future usage, problems, favorite feature, primary
 * database, role, score, comments and email. Future usage and problems are string arrays, unlike
 * the single strings in FeedbackModel.
 */
namespace Devart.SytaTor.Copilot.Dtos.Request
{
    internal sealed class FeedbackRequestDto
    {
        /// <summary>
        /// No argument is checked, so nulls pass through unchanged.
        /// </summary>
        public FeedbackRequestDto(
            string satisfactionLevel,
            string[] futureUsage,
            string[] problems,
            string favoriteFeature,
            string primaryDatabase,
            string role,
            float score,
            string comments,
            string email)
        {
            SatisfactionLevel = satisfactionLevel;
            FutureUsage = futureUsage;
            Problems = problems;
            FavoriteFeature = favoriteFeature;
            PrimaryDatabase = primaryDatabase;
            Role = role;
            Score = score;
            Comments = comments;
            Email = email;
        }

        public string SatisfactionLevel { get; }

        public string[] FutureUsage { get; }

        public string[] Problems { get; }

        public string FavoriteFeature { get; }

        public string PrimaryDatabase { get; }

        public string Role { get; }

        public float Score { get; }

        public string Comments { get; }

        public string Email { get; }
    }
}
