/*
 * Specializes the source-control destination control for MySQL, holding the server version in
 * cbServerVersion as a MySqlServerVersion. The constructor offers every known version, selects a
 * MySql-type default and then fills the collations for it. SetProperty takes a version either
 * directly or from an open connection and raises the bindable change. UpdateProperty for
 * ServerVersion copies version and type into the metadata provider, and GetProperty exposes that
 * provider and the selected version.
 */
using static Devart.SytaTor.Common.MySql.Constants;
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using Devart.ComponentModel;
using Devart.SytaTor.Common.MySql;
using Devart.SytaTor.Compare;
using Devart.SytaTor.MySql;
using Devart.Shell;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.Controls;
using Devart.SytaTor.Compare.MySql;


namespace Devart.SytaTor.Controls
{
	public class MySqlSourceControlDestinationControl : SourceControlDestinationControl
	{
        public MySqlSourceControlDestinationControl(IIocContainer container)
			: base(container)
		{
			this.Name = "MySqlSourceControlDestinationControl";

            this.cbServerVersion.Properties.Items.AddRange((object[])MySqlServerVersion.KnownVersions);
            this.cbServerVersion.EditValue = MySqlServerVersion.KnownVersions.
                Where(x => x.ServerType == MySqlServerType.MySql).
                FindMax(x => x.Value);


            // Runs after the default version is set, because the default collation is looked up
            // from the selected version.
            LoadCollationItemsForServerVersion();
        }

        public override void UpdateProperty(DestinationProperty destinationProperty)
        {
            if (destinationProperty == DestinationProperty.ServerVersion)
                UpdateProviderServerVersion();
            else
                base.UpdateProperty(destinationProperty);
        }

        protected override void UpdateProviderServerVersion()
        {
            // The direct cast requires the ServerVersion property to hold a MySqlServerVersion.
            // For example, version 5.7 of type MySql writes "5.7" and that type into the provider.
            MySqlServerVersion mySqlVersion = (MySqlServerVersion)GetProperty(DestinationProperty.ServerVersion);
            MetadataProvider.ServerVersion = mySqlVersion.Value.ToString();
            (MetadataProvider as MySqlSourceControlMetadataProvider).ServerType = mySqlVersion.ServerType;
        }

        public override bool IsPropertySupported(DestinationProperty property)
        {
            // MetadataProvider and ConnectionStringBuilder are added because GetProperty and
            // SetProperty handle them here.
            return property == DestinationProperty.MetadataProvider || property == DestinationProperty.ConnectionStringBuilder || base.IsPropertySupported(property);
        }

		public override void SetProperty(DestinationProperty property, object value)
		{
			switch (property)
			{
				case DestinationProperty.ConnectionStringBuilder:
					IDataConnectionSupport connection = value as IDataConnectionSupport;
					if (connection != null)
					{
						// Only an open connection yields a version, which goes through the
						// ServerVersion case below. A closed connection leaves the selection as it
						// is, and values that are not an IDataConnectionSupport reach the base.
						if (connection.IsOpen)
							SetProperty(DestinationProperty.ServerVersion,
								new MySqlServerVersion(
									new Version(connection.ServerInformation.ServerVersion),
									(MySqlServerType)connection.ServerInformation.GetProperty("ServerType")));
					}
					else
						base.SetProperty(property, value);
					break;
				
				case DestinationProperty.ServerVersion:
					MySqlServerVersion serverVersion = value as MySqlServerVersion;
					if (serverVersion != null)
					{
						this.cbServerVersion.EditValue = serverVersion;
						RaiseBindablePropertyChanged(property);
					}
					else
						base.SetProperty(property, value);
					break;
				default:
					base.SetProperty(property, value);
					break;
			}
		}

        public override object GetProperty(DestinationProperty property)
        {
            if (property == DestinationProperty.MetadataProvider)
            {
                return MetadataProvider;
            }
            if (property == DestinationProperty.ServerVersion)
            {
                return this.cbServerVersion.EditValue;
            }
            return base.GetProperty(property);
        }

        private void LoadCollationItemsForServerVersion()
        {
            cbDefaultCollation.Properties.Items.Clear();
            cbDefaultCollation.Properties.Items.AddRange(MySqlCharset.Collations.ToArray());

            MySqlServerVersion serverVersion = this.cbServerVersion.SelectedItem as MySqlServerVersion;
            if (serverVersion != null)
            { 
                // Resolved from ComparisonContainer. The selected version and its server type are
                // set on it before "Utf8Collation" is read, with "utf8_general_ci" passed as the
                // second argument.
                IServerInformation info = ComparisonContainer.Resolve<IServerInformation>();
                info.SetProperty("ServerVersion", serverVersion.Value.ToString());
                info.SetProperty("MySqlServerType", serverVersion.ServerType);

                cbDefaultCollation.EditValue = info.GetProperty("Utf8Collation", "utf8_general_ci");
            }
        }
    }
}
