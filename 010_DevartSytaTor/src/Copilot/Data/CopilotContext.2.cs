/*
 * Supplies a Copilot request with the IoC container, a metadata snapshot and the user; the
 * container and metadata must be non-null, while the user may be null.
 */
using Devart.ComponentModel;
using Devart.SytaTor.Copilot.Metadata;
using Devart.Shell;

namespace Devart.SytaTor.Copilot.Data
{
    /// <summary>
    /// Represent <see cref="ICopilotContext"/> of <see cref="CopilotSessionModel"/>.
    /// </summary>
    internal partial class CopilotContext : ICopilotContext
    {
        public CopilotContext(IIocContainer container, CopilotSessionMetadataModel metadata, UserModel user)
        {
            Container = Argument.VerifyNotNull(container, nameof(container));
            Metadata = Argument.VerifyNotNull(metadata, nameof(metadata));
            // User is not verified, so it may be null; a database change creates its context with
            // no user.
            User = user;
        }
    }
}
