/*
 * Specializes the scripts-folder destination control for MySQL, keeping the server version in
 * cbServerVersion as a MySqlServerVersion (version plus server type). Versions come in from an
 * open connection or from the scripts folder metadata provider through SetProperty, which writes
 * the combo and raises the bindable change. They go back out through UpdateProperty, which copies
 * version and type into the provider. The collation list and its default are filled once, in the
 * constructor.
 */
using static Devart.SytaTor.Common.MySql.Constants;
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Utils;
using Devart.SytaTor.Common.MySql;
using Devart.SytaTor.Compare;
using Devart.SytaTor.MySql;
using Devart.ComponentModel;
using Devart.Shell;
using Devart.SytaTor.Compare.MySql;

namespace Devart.SytaTor.Controls
{
    public class MySqlScriptsFolderDestinationControl : ScriptsFolderDestinationControl
    {
        public MySqlScriptsFolderDestinationControl(IIocContainer container)
            : base(container)
        {
            // The list gets every known collation. A default is chosen only when a server version
            // is already selected: that version and its type are set on an IServerInformation
            // before it is asked for "Utf8Collation", with "utf8_general_ci" passed as the second
            // argument.
            this.cbDefaultCollation.Properties.Items.Clear();
            this.cbDefaultCollation.Properties.Items.AddRange(MySqlCharset.Collations.ToArray());

            MySqlServerVersion serverVersion = this.cbServerVersion.SelectedItem as MySqlServerVersion;
            if (serverVersion != null)
            {
                IServerInformation info = IocContainer.Resolve<IServerInformation>();
                info.SetProperty("ServerVersion", serverVersion.Value.ToString());
                info.SetProperty("MySqlServerType", serverVersion.ServerType);

                this.cbDefaultCollation.EditValue = info.GetProperty("Utf8Collation", "utf8_general_ci");
            }

            cbDefaultCollation.Initialized = true;
        }

        public override bool IsPropertySupported(DestinationProperty property)
        {
            // ConnectionStringBuilder is added because SetProperty handles it here.
            return property == DestinationProperty.ConnectionStringBuilder || base.IsPropertySupported(property);
        }

        public override object GetProperty(DestinationProperty property)
        {
            if (property == DestinationProperty.ServerVersion)
            {
                return this.cbServerVersion.EditValue;
            }
            return base.GetProperty(property);
        }
        public override void SetProperty(DestinationProperty property, object value)
        {
            switch (property)
            {
                case DestinationProperty.ConnectionStringBuilder:
                    // An open connection becomes a ServerVersion update. Its version string, for
                    // example "8.0.21", becomes Version 8.0.21, and its "ServerType" property is
                    // cast to MySqlServerType; new Version throws if the string is not a valid
                    // version. A closed connection changes nothing, and a value that is not an
                    // IDataConnectionSupport goes to the base.
                    IDataConnectionSupport connection = value as IDataConnectionSupport;
                    if (connection != null)
                    {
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
                        // Only a MySqlServerVersion is stored in the combo; any other value is
                        // handed to the base.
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

        public override void UpdateProperty(DestinationProperty property)
        {

            if (property == DestinationProperty.ServerVersion)
            {
                MySqlServerVersion serverVersion = this.GetProperty(property) as MySqlServerVersion;
                // Writes the selected version string and server type into the metadata provider;
                // SetServerVersion below does the reverse.
                ScriptsFolderMetadataProvider.ServerVersion = serverVersion.Value.ToString();
                (ScriptsFolderMetadataProvider as MySqlScriptsFolderMetadataProvider).ServerType = serverVersion.ServerType;
                return;
            }
            base.UpdateProperty(property);
        }

        protected override void SetServerVersion()
        {
            SetProperty(DestinationProperty.ServerVersion,
            new MySqlServerVersion(
                new Version(ScriptsFolderMetadataProvider.ServerVersion),
                (ScriptsFolderMetadataProvider as MySqlScriptsFolderMetadataProvider).ServerType));
        }

        protected override void LoadServerVersionsItems()
        {
            // All known versions are offered. The initial selection is the MySql-type entry that
            // FindMax picks by Value, so other server types are never the default.
            this.cbServerVersion.Properties.Items.AddRange((object[])MySqlServerVersion.KnownVersions);
            this.cbServerVersion.EditValue = MySqlServerVersion.KnownVersions.
                Where(x => x.ServerType == MySqlServerType.MySql).
                FindMax(x => x.Value);
        }
    }

}
