using Devart.Shell;
using Devart.SytaTor.ExecutionListener.Interfaces;
using Devart.SytaTor.LanguageService;
using Devart.SytaTor.LanguageService.MySql;

namespace Devart.SytaTor.ExecutionWarnings.MySql
{
    /// <summary>
    /// Puts the MySQL checker of scripts in the container of the provider id the MySQL rules are exported under (where the
    /// warnings manager looks for it), and the MySQL lexer it reads scripts with in the MySQL provider's container when
    /// the provider has registered none, and the count of open transactions there.
    /// </summary>
    [IocRegistration(Feature = "ExecutionListener")]
    class ExecutionWarningsOptionsController : IIocModuleRegistration
    {
        /// <summary>
        /// The provider id of the MySQL rules' [Rule] attributes.
        /// </summary>
        public const string RulesProviderId = "59F90733-4D68-4FDF-82A7-F0FCBF5460AA";

        public void Register(IIocContainerBuilder builder)
        {
            ServiceManager.GetContainer(RulesProviderId).Register<ExecutionWarningsParser, IExecutionWarningsParser>();
            IIocContainer container = ServiceManager.GetContainer(Constants.MySqlProviderId);
            if (!container.IsRegistered<ITokenSourceProvider>())
            {
                container.RegisterSingletone<MySqlLexer, ITokenSourceProvider>();
            }
            container.Register<MySqlExecutionWarnings.MySqlExecutionTransactionService, IExecutionTransactionService>();
        }
    }
}
