using Devart.Shell;
using Microsoft.Win32;

namespace Configuration
{
    /// <summary>
    /// Finds the product's key under HKEY_CURRENT_USER\Software\Devart.
    /// </summary>
    internal static class RegistryLookup
    {
        /// <summary>
        /// The key named after the product's config folder (its site code when that is unset), or
        /// null when the product names neither or the key does not exist.
        /// </summary>
        public static RegistryKey OpenProductKey(IProductInfo productInfo, bool writable)
        {
            string name = productInfo.GetString("ConfigFolderName");
            if (string.IsNullOrEmpty(name))
            {
                name = productInfo.GetString("SiteCode");
            }
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }
            return Registry.CurrentUser.OpenSubKey(@"Software\Devart\" + name, writable);
        }
    }
}
