/*
 * An event type with a string payload; it adds nothing to its base.
 */
using Devart.Shell;

namespace Events
{
    internal class LicenseMessageEvent : CompositePresentationEvent<string>
    {
    }
}
