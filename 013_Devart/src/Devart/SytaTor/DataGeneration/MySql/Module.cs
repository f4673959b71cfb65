using Devart.Shell;
using Devart.Shell.Integration.Interfaces;
using Devart.SytaTor.DataGeneration.Interfaces;
using System.Runtime.InteropServices;

namespace Devart.SytaTor.DataGeneration.MySql
{
    /// <summary>
    /// The module id must match the Guid attribute below; the feature name ties loading to the data
    /// generator feature.
    /// </summary>
    [Module("3C2A72D7-E48C-4292-802B-60E9EFD8ABFF", false, Feature = "DataGenerator")]
    [Guid("3C2A72D7-E48C-4292-802B-60E9EFD8ABFF")]
    public class Module : DgModule
    {
        /// <summary>
        /// Passes the provider id so the shared base module binds to this server.
        /// </summary>
        public Module() : base(Constants.MySqlProviderId) { }

        /// <summary>
        /// The MySQL column types' helper the generators' options ask, and the converter that upgrades a project
        /// of an older version as it is opened.
        /// </summary>
        public override void RegisterServices(IServicesIntegration services)
        {
            base.RegisterServices(services);
            services.RegisterService<IDgColumnTypeHelper, MySqlDgColumnTypeHelper>();
            services.RegisterService<IDgDocumentConverter, MySqlDgDocumentConverter>();
        }
    }
}
