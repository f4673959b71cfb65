/*
 * Builds the owner name map for a Copilot declaration search, registering the context's database
 * name as both a default owner and the current owner of type Database.
 */
using Devart.ComponentModel;
using Devart.Shell;
using Devart.SytaTor.Copilot.Data;
using Devart.SytaTor.DeclarationRepository;

namespace Devart.SytaTor.Copilot.Metadata
{
    public class DefaultNameMapFactory : IDefaultNameMapFactory
    {
        private readonly IIocContainer container;

        public DefaultNameMapFactory(IIocContainer container)
        {
            this.container = Argument.VerifyNotNull(container, nameof(container));
        }

        public virtual IDefaultNameMap Create(CopilotContext context, ParametersMap parameters)
        {
            DeclarationMetadataProvider.DefaultNameMap ret = new(container);
            ret.Add(DeclarationType.Database, context.Metadata.Database);
            // A null or empty database name leaves no current owner here, while the Add call above
            // still stores it in the default list.
            ret.SetCurrentOwner(DeclarationType.Database, context.Metadata.Database);
            return ret;
        }
    }
}
