/*
 * Gathers licensing settings in layers. It starts from defaults, then applies app settings from
 * configuration files, then reads one flag from the registry. Each layer overwrites only the keys
 * it actually contains. The configuration stage and the registry stage each catch and log their
 * own exceptions. A failure keeps every value set before it and does not stop the other stage.
 * Callers can read every value, but only the server address and data directory have public
 * setters.
 */
using System;
using System.Configuration;
using System.IO;
using System.Runtime.CompilerServices;
using Devart.Shell;
using Microsoft.Win32;

namespace Configuration
{
    internal class ProductSettings
    {
        /// <summary>
        /// Holds the LicenseFilePath app setting, or null when no configuration supplies it.
        /// </summary>
        private string productKey;

        /// <summary>
        /// Holds the LicenseStatusRequestUri app setting; null when absent.
        /// </summary>
        private string userName;

        /// <summary>
        /// Holds the LicenseRequestUri app setting; null until configured or set through
        /// SetServerAddress.
        /// </summary>
        private string serverAddress;

        /// <summary>
        /// Defaults to a License folder under the per-user local application data folder. It is
        /// replaced only by a CacheLicensesPath setting that names an existing directory.
        /// </summary>
        private string dataDirectory;

        /// <summary>
        /// Set from the registry value VerifyCertificateChain; stays false when the key or value is
        /// missing.
        /// </summary>
        private bool isRegistered;

        [MethodImpl(MethodImplOptions.NoInlining)]
        [CompilerGenerated]
        public string GetProductKey()
        {
            return productKey;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [CompilerGenerated]
        private void SetProductKey(string value)
        {
            productKey = value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [CompilerGenerated]
        public string GetUserName()
        {
            return userName;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [CompilerGenerated]
        private void SetUserName(string value)
        {
            userName = value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [CompilerGenerated]
        public string GetServerAddress()
        {
            return serverAddress;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [CompilerGenerated]
        public void SetServerAddress(string value)
        {
            serverAddress = value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [CompilerGenerated]
        public string GetDataDirectory()
        {
            return dataDirectory;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [CompilerGenerated]
        public void SetDataDirectory(string value)
        {
            dataDirectory = value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [CompilerGenerated]
        public bool GetIsRegistered()
        {
            return isRegistered;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [CompilerGenerated]
        private void SetIsRegistered(bool value)
        {
            isRegistered = value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public ProductSettings(IProductInfo productInfo)
        {
            // No default license file; a LicenseFilePath app setting names one.
            SetProductKey(null);
            string folderPath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            SetDataDirectory(Path.Combine(folderPath, "Devart", "License"));
            try
            {
                // With no managed entry assembly, the host executable's own configuration is
                // applied first. The product assembly's configuration then runs and wins on any
                // key that both define.
                if (global::System.Reflection.Assembly.GetEntryAssembly() == null)
                {
                    LoadSettings(ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None));
                }
                // Opens the configuration file that belongs to the product assembly's location.
                LoadSettings(ConfigurationManager.OpenExeConfiguration(((object)productInfo).GetType().Assembly.Location));
            }
            catch (Exception ex)
            {
                // An exception here skips any configuration load not yet run, but settings already
                // applied remain.
                Logger.Error(ex.Message);
            }
            try
            {
                // Kept in its own try so the registry flag is still read when configuration
                // loading fails.
                LoadRegistrySettings(productInfo);
            }
            catch (Exception ex2)
            {
                Logger.Error(ex2.Message);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void LoadSettings(System.Configuration.Configuration configuration)
        {
            // Each key below is checked separately. A key that is absent leaves the value from an
            // earlier layer, which is what makes the layering work.
            if (configuration.AppSettings == null)
            {
                return;
            }
            if (configuration.AppSettings.Settings["LicenseFilePath"] != null)
            {
                SetProductKey(configuration.AppSettings.Settings["LicenseFilePath"].Value);
            }
            if (configuration.AppSettings.Settings["LicenseRequestUri"] != null)
            {
                SetServerAddress(configuration.AppSettings.Settings["LicenseRequestUri"].Value);
            }
            if (configuration.AppSettings.Settings["LicenseStatusRequestUri"] != null)
            {
                SetUserName(configuration.AppSettings.Settings["LicenseStatusRequestUri"].Value);
            }
            if (configuration.AppSettings.Settings["CacheLicensesPath"] != null)
            {
                string text = configuration.AppSettings.Settings["CacheLicensesPath"].Value;
                // A path that does not exist is ignored and the default directory stays; nothing
                // is created.
                if (Directory.Exists(text))
                {
                    SetDataDirectory(text);
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void LoadRegistrySettings(IProductInfo productInfo)
        {
            RegistryKey registryKey = RegistryLookup.OpenProductKey(productInfo, false);
            // A null key means no product key in the registry, and the flag stays false.
            if (registryKey != null)
            {
                try
                {
                    // The default false covers a missing value. Convert.ToBoolean maps a DWORD
                    // such as 0 to false and 1 to true, and maps the strings "True" or "False".
                    // Any other string throws FormatException, which the constructor logs.
                    object value = registryKey.GetValue("VerifyCertificateChain", false);
                    SetIsRegistered(Convert.ToBoolean(value));
                }
                finally
                {
                    // Runs even when the conversion throws, so the key is always closed.
                    registryKey.Close();
                }
            }
        }
    }
}
