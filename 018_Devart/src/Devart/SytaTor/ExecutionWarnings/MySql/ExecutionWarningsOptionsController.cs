using Devart.Shell;
using Devart.SytaTor.ExecutionListener.Interfaces;
using Devart.SytaTor.LanguageService;
using Devart.SytaTor.LanguageService.MySql;

namespace Devart.SytaTor.ExecutionWarnings.MySql
{
    /// <summary>
    /// Puts the MySQL checker of scripts in the MySQL provider's container, where the warnings manager looks for it, with
    /// the MySQL lexer it reads scripts with when the provider has registered none.
    /// </summary>
    [IocRegistration(Feature = "ExecutionListener")]
    class ExecutionWarningsOptionsController : IIocModuleRegistration
    {
        public void Register(IIocContainerBuilder builder)
        {
            IIocContainer container = ServiceManager.GetContainer(Constants.MySqlProviderId);
            container.Register<ExecutionWarningsParser, IExecutionWarningsParser>();
            if (!container.IsRegistered<ITokenSourceProvider>())
            {
                container.RegisterSingletone<MySqlLexer, ITokenSourceProvider>();
            }
        }
    }
}
