/*
 * Mutable holder for feedback answers, from satisfaction level and role to score, comments and
 * email, all plain settable properties.
 */
namespace Devart.SytaTor.Copilot.Data
{
    internal class FeedbackModel
    {
        public string SatisfactionLevel { get; set; }

        public string FutureUsage { get; set; }

        public string Problems { get; set; }

        public string FavoriteFeature { get; set; }

        public string PrimaryDatabase { get; set; }

        public string Role { get; set; }

        public float Score { get; set; }

        public string Comments { get; set; }

        public string Email { get; set; }
    }
}
