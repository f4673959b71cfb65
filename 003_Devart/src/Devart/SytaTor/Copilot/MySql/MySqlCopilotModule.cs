using System.Collections.Generic;
using System.Runtime.InteropServices;
using Devart.SytaTor.Common.MySql;
using Devart.SytaTor.Copilot;
using Devart.SytaTor.Copilot.Data;
using Devart.SytaTor.Copilot.Data.Prompts;
using Devart.SytaTor.Copilot.Metadata;
using Devart.SytaTor.Copilot.Resources;
using Devart.SytaTor.Copilot.ViewModel;
using Devart.Shell;
using Devart.Shell.Integration.Interfaces;
using Devart.SytaTor.Copilot.View;
using Devart.SytaTor.Copilot.Data.Chat;
using Devart.SytaTor.SqlComplete;

#if false // a copy of Obfuscation.Mark (the one built is 012's)
namespace Obfuscation {

                         public class Mark {
                                              internal int Value;
                                              public void SomeMethod() {
                                                                  Value++;
                                              }
                         }
}
#endif

namespace Devart.SytaTor.Copilot.View {

    /// <summary>
    /// The tool window Id and the module Guid are fixed identifiers; changing them makes the host
    /// treat the window or module as a new one.
    /// </summary>
    [ToolWindow(Id = "24807753-6BA9-4D2C-817C-B960D91B4B30", Name = nameof(CopilotSR.CopilotWindowCaption), Resource = typeof(CopilotSR), ImageId = 4700)]
    [ToolWindowLayout(Width = 500, DockingSide = DockingSide.Right )]
    public class MySqlCopilotToolWindow : CopilotToolWindow {
        /// <summary>
        /// Takes the container registered for the MySQL provider, so the window uses the MySQL
        /// registrations below.
        /// </summary>
        public MySqlCopilotToolWindow(): base(ServiceManager.Container[Constants.MySqlProviderId])
        {
        }
    }
}

namespace Devart.SytaTor.Copilot.MySql {
    /// <summary>
    /// Lists the types the host loads from this assembly; a type left out here is not registered or
    /// shown.
    /// </summary>
    public class ExportModule : IExportModule {
        public IEnumerable<global::System.Type> GetExports() {
            return new[] {
                                typeof(IocModuleRegistration),
                                typeof(MySqlCopilotModule),
                                typeof(View.MySqlCopilotToolWindow),
                                typeof(DatabaseDiagram.AiAssistantContext),
                                typeof(DatabaseDiagram.DefaultShortcuts),
                                typeof(DatabaseDiagram.MSSMSShortcuts),
                                typeof(DatabaseDiagram.BdsShortcuts),
                                typeof(DatabaseDiagram.OracleSqlDeveloperShortcuts),
                                typeof(DatabaseDiagram.Vc6Shortcuts),
                                typeof(DatabaseDiagram.SqlNavigatorShortcuts),
                                typeof(DatabaseDiagram.ToadShortcuts),
                                typeof(DatabaseDiagram.EclipseShortcuts)
            };
        }
    }

    [IocRegistration]
    class IocModuleRegistration : IIocModuleRegistration {
        /// <summary>
        /// Each call maps an implementation to the service type it is resolved as, all as
        /// singletons; the MySQL classes replace the general Copilot services with MySQL versions.
        /// </summary>
        public void Register(IIocContainerBuilder builder) {
            builder.RegisterSingletone<LicenseManagerModel, LicenseManagerModel>();
            builder.RegisterSingletone<MySqlCopilotModel, CopilotModel>();
            builder.RegisterSingletone<AiAssistantClientFactory, AiAssistantClientFactory>();
            builder.RegisterSingletone<MySqlMetadataProvider, ICopilotMetadataProvider>();
            builder.RegisterSingletone<MySqlCopilotToolsProvider, ICopilotToolsProvider>();
            builder.RegisterSingletone<MySqlDeclarationFormatter, IDeclarationFormatter>();
            builder.RegisterSingletone<MySqlDbObjectTypeConverter, IDbObjectTypeConverter>();
            builder.RegisterSingletone<PromptStorage, PromptStorage>();
            builder.RegisterSingletone<DefaultNameMapFactory, IDefaultNameMapFactory>();
            builder.RegisterSingletone<UiResources, IUiResources>();
            builder.RegisterSingletone<LinkHandler, LinkHandler>();
        }
    }

    [Module("D60A2B9A-AF68-4279-8D87-CCFE2AEEAAB5", false)]
    [Guid("D60A2B9A-AF68-4279-8D87-CCFE2AEEAAB5")]
    public class MySqlCopilotModule : CopilotModule {
        /// <summary>
        /// Uses the same MySQL provider container as the tool window, so both share the singletons
        /// registered above.
        /// </summary>
        public MySqlCopilotModule(): base(ServiceManager.GetContainer(Constants.MySqlProviderId)) {
        }
    }
}
