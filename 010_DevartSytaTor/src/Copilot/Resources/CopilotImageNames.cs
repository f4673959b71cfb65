namespace Devart.SytaTor.Copilot.Resources
{
    /// <summary>
    /// The names the HTML templates show the assistant's status images under.
    /// </summary>
    internal static class CopilotImageNames
    {
        public const string StatusInformation = "StatusInformation";
        public const string StatusWarning = "StatusWarning";
        public const string StatusInvalid = "StatusInvalid";
    }
}
