using System;
using System.Drawing;
using System.Globalization;
using System.Linq;

using Devart.SytaTor;
using Devart.Shell;

namespace Devart.SytaTor.Compare
{
    /// <summary>
    /// Represents data source type information.
    /// </summary>
    public class StorageTypeItem
    {
        #region Private fields
        private Image typeImage;
        private StorageTypes storageType;
        private string text;
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="StorageTypeItem"/> class.
        /// </summary>
        /// <param name="type">The type.</param>
        public StorageTypeItem(StorageTypes type)
        {
            storageType = type;
            text = GetStorageTypeString(type);
            typeImage = GetSmallStorageTypesImage(type);
        }

        #region Public properties
        /// <summary>
        /// Gets the type of the storage.
        /// </summary>
        /// <value>The type of the storage.</value>
        public StorageTypes StorageType { get { return storageType; } }

        /// <summary>
        /// Gets the text.
        /// </summary>
        /// <value>The text.</value>
        public string Text { get { return text; } }

        /// <summary>
        /// Gets or sets the type image.
        /// </summary>
        /// <value>The type image.</value>
        public Image TypeImage
        {
            get { return typeImage; }
            set { typeImage = value; }
        }
        #endregion

        /// <summary>
        /// Gets the localized items based on given storage types.
        /// </summary>
        /// <param name="types">Storage types.</param>
        /// <returns></returns>
        public static StorageTypeItem[] GetLocalizedItems(StorageTypes types)
        {
            // The array is sized by Count, which counts every enum value that overlaps the mask,
            // while the loop below fills only the seven listed types, so any slot the loop does
            // not reach stays null.
            var items = new StorageTypeItem[Count(types)];
            // This array fixes the display order of the items, independent of the enum's declared
            // order.
            var storageTypes = new[] { StorageTypes.Database, StorageTypes.Project, StorageTypes.Backup,
				StorageTypes.ScriptFolder, StorageTypes.SourceControl, StorageTypes.Snapshot, StorageTypes.VersionedSnapshot };

            var cnt = 0;

            for (var i = 0; i < storageTypes.Length; i++)
            {
                // A type is added only when all of its bits are present in the mask, not just some
                // of them.
                if (IsTypeSupported(types, storageTypes[i]))
                    items[cnt++] = new StorageTypeItem(storageTypes[i]);
            }

            return items;
        }

        public static bool IsTypeSupported(StorageTypes supportedTypes, StorageTypes checkedType)
        {
            // True only when every bit of checkedType is set in supportedTypes; a checkedType of
            // zero always passes.
            return (supportedTypes & checkedType) == checkedType;
        }

        /// <summary>
        /// Gets the count of storages based on given types.
        /// </summary>
        /// <param name="supportedTypes">Supported types.</param>
        /// <returns></returns>
        public static int Count(StorageTypes supportedTypes)
        {
            int res = 0;

            // Each value sharing at least one bit with the mask is counted once (other names of a
            // value are the same value).
            foreach (StorageTypes storageType in Enum.GetValues(typeof(StorageTypes)).Cast<StorageTypes>().Distinct())
            {
                if ((supportedTypes & storageType) != 0)
                    res++;
            }

            return res;
        }

        /// <summary>
        /// Returns a <see cref="System.String"/> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String"/> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            return text;
        }

        /// <summary>
        /// Serves as a hash function for a particular type. <see cref="M:System.Object.GetHashCode"/> is suitable for use in hashing algorithms and data structures such as a hash table.
        /// </summary>
        /// <returns>
        /// A hash code for the current <see cref="T:System.Object"/>.
        /// </returns>
        public override int GetHashCode()
        {
            // The hash is reference-based while Equals compares by value, so two equal items can
            // hash differently in a hashed collection.
            return base.GetHashCode();
        }

        /// <summary>
        /// Determines whether the specified <see cref="StorageTypeItem"/> is equal to the current <see cref="StorageTypeItem"/>.
        /// </summary>
        /// <param name="obj">The <see cref="StorageTypeItem"/> to compare with the current <see cref="StorageTypeItem"/>.</param>
        /// <returns>
        /// <c>true</c> if the specified <see cref="StorageTypeItem"/> is equal to the current <see cref="StorageTypeItem"/>; otherwise, <c>false</c>.
        /// </returns>
        public override bool Equals(object obj)
        {
            var item = obj as StorageTypeItem;
            // Two items are equal when both type and localized text match; the image is not
            // compared.
            return item != null && item.StorageType == this.StorageType && item.Text == this.Text;
        }

        /// <summary>
        /// Gets the image by storage type.
        /// </summary>
        /// <param name="providerType">Type of the provider.</param>
        /// <returns></returns>
        public static Image GetSmallStorageTypesImage(StorageTypes providerType)
        {
            // The types without a case here fall to the default id below.
            var imageId = -1;
            switch (providerType)
            {
                case StorageTypes.ScriptFolder:
                    imageId = 32;
                    break;
                case StorageTypes.Database:
                    imageId = 1006;
                    break;
                case StorageTypes.Snapshot:
                    imageId = 1307;
                    break;
                case StorageTypes.Backup:
                    imageId = 1820;
                    break;
                case StorageTypes.Project:
                    imageId = 500;
                    break;
                case StorageTypes.SourceControl:
                    imageId = 1821;
                    break;
                // Versioned snapshots share the source control image id.
                case StorageTypes.VersionedSnapshot:
                    imageId = 1821;
                    break;
                default:
                    imageId = 1000;
                    break;
            }
            var image = ServiceManager.Images.GetImage(imageId, SkinColors.All);
            // The image id is kept in Tag so a later reader can tell which image was loaded.
            image.Tag = imageId;
            return image;
        }

        public static string GetStorageTypeString(StorageTypes type)
        {
            // Only the seven listed types have a name; any other value, including combined flags,
            // throws.
            switch (type)
            {
                case StorageTypes.Database:
                    return SR.DataSourceType_Database;
                case StorageTypes.Snapshot:
                    return SR.DataSourceType_Snapshot;
                case StorageTypes.Project:
                    return SR.DataSourceType_Project;
                case StorageTypes.Backup:
                    return SR.DataSourceType_Backup;
                case StorageTypes.ScriptFolder:
                    return SR.DataSourceType_ScriptsFolder;
                case StorageTypes.SourceControl:
                    return SR.DataSourceType_SourceControl;
                case StorageTypes.VersionedSnapshot:
                    return SR.DataSourceType_VersionedSnapshot;
                default:
                    // The invariant culture keeps the exception text independent of the user's
                    // locale.
                    throw new NotSupportedException(string.Format(CultureInfo.InvariantCulture, "Storage type {0} is not supported", type));
            }
        }
    }
}
