/*
 * Sets the caption and the storage kinds of the MySQL data source export view. Databases can
 * always be a source. MySQL scripts folders can be a source, and the only destination, when the
 * ComparerScriptsFolder feature is available; both properties check the feature again on every
 * read.
 */
using Devart.SytaTor;
using Devart.SytaTor.Compare;
using Devart.SytaTor.DbObjects.MySql;
using Devart.SytaTor.Utils;
using Devart.Shell;

namespace Devart.SytaTor.Compare.UI.MySqlSupport
{
    class MySqlDataSourceExportViewModel : DataSourceExportViewModel
    {
        public MySqlDataSourceExportViewModel(DataSourceExportModel dataSource, DataSourceExportForm form, IIocContainer container)
            : base(dataSource, form, container)
        {
            this.Caption = Devart.SytaTor.CompareSR.DataSourceExportForm_Script_Text;
        }

        public override StorageTypes SupportedSources
        {
            get
            {
                StorageTypes storages = StorageTypes.Database;

                if (ServiceManager.Features.IsAvailable("ComparerScriptsFolder"))
                {
                    storages = storages | StorageTypes.MySqlScriptsFolder;
                }

                return storages;
            }
        }

        public override StorageTypes SupportedDestinations
        {
            get
            {
                // The value starts from None, so without the feature no destination type is
                // offered.
                StorageTypes storages = StorageTypes.None;

                if (ServiceManager.Features.IsAvailable("ComparerScriptsFolder"))
                {
                    storages = storages | StorageTypes.MySqlScriptsFolder;
                }

                return storages;
            }
        }
    }
}
