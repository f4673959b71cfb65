/*
 * Classifies an error as either critical or non-critical.
 */
namespace Devart.SytaTor.FindInvalidObjects.Models
{
    public enum ErrorType
    {
        Critical,
        NonCritical
    }
}
