using Devart.Shell;

namespace Devart.SytaTor.CodeAnalysis
{
    /// <summary>
    /// Represents a set of extension methods that simplify interacting with  code analysis objects.
    /// </summary>
    public static class CodeAnalysisExtensions
    {
        /// <summary>
        /// Converts an error category to a string.
        /// </summary>
        /// <param name="value">The <see cref="ErrorCategory"/> value to convert to a string.</param>
        /// <returns>The display name of the specified <see cref="ErrorCategory"/> value.</returns>
        public static string GetDisplayText(this ErrorCategory value)
        {
            // Only these three categories have display text; any other value, such as Hidden,
            // returns null, which callers that format text must allow for.
            switch (value)
            {
                case ErrorCategory.Error:
                {
                    return CodeAnalysisSR.EditRuleProfileDialog_Error;
                }

                case ErrorCategory.Information:
                {
                    return CodeAnalysisSR.EditRuleProfileDialog_Hint;
                }

                case ErrorCategory.Warning:
                {
                    return CodeAnalysisSR.EditRuleProfileDialog_Warning;
                }

                default:
                {
                    return null;
                }
            }
        }
    }
}
