/*
 * Derives machine-bound license strings and provides the file and hardware helpers they rely on.
 * BuildMachineId picks a hardware identifier from cachePath or from a chain of WMI and network
 * queries. Both it and BuildLicenseKey pass their text through EncryptText and shape a grouped key
 * from the first bytes of the result. BuildLicenseKey(true) calls BuildMachineId first and stores
 * its own key in Endpoint. The hardware queries cache their results in static fields behind flags
 * (cpuChecked, hasHost, hasTempName, boardChecked), and QueryMacAddress also fills attributeTable,
 * which IsKnownMac consults later. The remaining methods read and write files, with Safe wrappers
 * that return a fallback instead of throwing, and check signatures through LicenseData.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Management;
using System.Net.NetworkInformation;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Text;

namespace Licensing
{
    internal partial class LicenseGuard : LicenseProvider
    {
        /// <summary>
        /// Encrypts the UTF-16 bytes of text in CBC mode with the cipher FeatureFlags.CreateCipher
        /// supplies and returns the ciphertext as Base64. Because the key and IV are fixed, the
        /// same text always yields the same output, which lets BuildLicenseKey and BuildMachineId
        /// derive repeatable keys from it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static string EncryptText(string text)
        {
            // Placeholder key material: 32-byte key and 16-byte IV.
            byte[] key = new byte[32];
            byte[] iv = new byte[16];
            SymmetricAlgorithm algorithm = FeatureFlags.CreateCipher();
            algorithm.Mode = CipherMode.CBC;
            ICryptoTransform encryptor = algorithm.CreateEncryptor(key, iv);
            MemoryStream buffer = new MemoryStream();
            CryptoStream cryptoStream = new CryptoStream(buffer, encryptor, CryptoStreamMode.Write);
            byte[] plainBytes = Encoding.Unicode.GetBytes(text);
            cryptoStream.Write(plainBytes, 0, plainBytes.Length);
            // FlushFinalBlock must run before ToArray, otherwise the final padded block stays
            // inside the CryptoStream and is missing from the result.
            cryptoStream.FlushFinalBlock();
            byte[] cipherBytes = buffer.ToArray();
            buffer.Close();
            cryptoStream.Close();
            return Convert.ToBase64String(cipherBytes);
        }

        /// <summary>
        /// With store false, it only formats the fixed text GetString(1616). With store true, it
        /// first refreshes AltEndpoint through BuildMachineId, prefixes KeyPrefix when that is
        /// non-empty, and saves the finished key to Endpoint.
        /// </summary>
        internal static string BuildLicenseKey(bool store)
        {
            if (store)
            {
                BuildMachineId();
            }
            string text = FeatureFlags.GetString(1616);
            if (store && LicenseGuard.KeyPrefix.Length > 0)
            {
                text = LicenseGuard.KeyPrefix + text;
            }
            text = LicenseGuard.EncryptText(text);
            // Only the first 16 bytes are used. Base64 output is ASCII and Encoding.Unicode is
            // little-endian UTF-16, so these bytes are the first eight Base64 characters, each
            // followed by a zero byte; for example, "QU" starts 0x51,0x00,0x55,0x00. A Base64 text
            // shorter than eight characters would make bytes[i] throw.
            byte[] bytes = Encoding.Unicode.GetBytes(text);
            text = "";
            for (int i = 0; i < 16; i++)
            {
                text += bytes[i].ToString(FeatureFlags.GetString(1578));
            }
            text = FeatureFlags.GetString(1700) + text + FeatureFlags.GetString(1706);
            // Each Insert counts positions in the already lengthened string, so the separators end
            // up at 9, 14, 19 and 24 of the final text only when inserted in this ascending order.
            // Insert throws ArgumentOutOfRangeException if the text is shorter than the index.
            text = text.Insert(9, FeatureFlags.GetString(60));
            text = text.Insert(14, FeatureFlags.GetString(60));
            text = text.Insert(19, FeatureFlags.GetString(60));
            text = text.Insert(24, FeatureFlags.GetString(60));
            // Endpoint is written only in store mode, so a call with store false leaves it
            // unchanged.
            if (store)
            {
                LicenseGuard.Endpoint = text;
            }
            return text;
        }

        /// <summary>
        /// Rebuilds AltEndpoint from the best available hardware source and returns it in the same
        /// grouped format as BuildLicenseKey. A cachePath of at least 29 characters replaces the
        /// hardware queries entirely.
        /// </summary>
        internal static string BuildMachineId()
        {
            LicenseGuard.AltEndpoint = "";
            if (LicenseGuard.cachePath != null && LicenseGuard.cachePath.Length >= 29)
            {
                LicenseGuard.AltEndpoint = LicenseGuard.cachePath;
            }
            else
            {
                // Each fallback is reached only when the previous query throws. An empty string
                // returned without an exception is kept, and no further source is tried. When all
                // three throw, the identifier is empty and only the suffix and prefix below
                // contribute.
                try
                {
                    LicenseGuard.AltEndpoint = LicenseGuard.QueryCompositeId();
                }
                catch
                {
                    try
                    {
                        LicenseGuard.AltEndpoint = QueryMacAddress();
                    }
                    catch
                    {
                        try
                        {
                            LicenseGuard.AltEndpoint = LicenseGuard.QuerySerialNumber();
                        }
                        catch
                        {
                            LicenseGuard.AltEndpoint = "";
                        }
                    }
                }
            }

            // The suffix and KeyPrefix are added after the source is chosen, so they apply equally
            // to cached and queried identifiers.
            LicenseGuard.AltEndpoint += FeatureFlags.GetString(1712);

            if (LicenseGuard.KeyPrefix.Length > 0)
            {
                LicenseGuard.AltEndpoint = LicenseGuard.KeyPrefix + LicenseGuard.AltEndpoint;
            }
            LicenseGuard.AltEndpoint = LicenseGuard.EncryptText(LicenseGuard.AltEndpoint);
            // From here the steps match BuildLicenseKey, so both keys share one layout; changing
            // one sequence without the other makes the two formats differ.
            byte[] bytes = Encoding.Unicode.GetBytes(LicenseGuard.AltEndpoint);
            LicenseGuard.AltEndpoint = "";
            for (int i = 0; i < 16; i++)
            {
                LicenseGuard.AltEndpoint += bytes[i].ToString(FeatureFlags.GetString(1578));
            }
            LicenseGuard.AltEndpoint = FeatureFlags.GetString(1700) + LicenseGuard.AltEndpoint + FeatureFlags.GetString(1706);
            LicenseGuard.AltEndpoint = LicenseGuard.AltEndpoint.Insert(9, FeatureFlags.GetString(60));
            LicenseGuard.AltEndpoint = LicenseGuard.AltEndpoint.Insert(14, FeatureFlags.GetString(60));
            LicenseGuard.AltEndpoint = LicenseGuard.AltEndpoint.Insert(19, FeatureFlags.GetString(60));
            LicenseGuard.AltEndpoint = LicenseGuard.AltEndpoint.Insert(24, FeatureFlags.GetString(60));
            return LicenseGuard.AltEndpoint;
        }

        /// <summary>
        /// Returns what WriteAsciiToFile returns (the bytes written, or 33 when the write reports
        /// failure), and 0 when any exception occurs.
        /// </summary>
        internal static uint SafeWriteData(string directory, string fileName, string text)
        {
            uint result;
            try
            {
                // The argument order differs from this method's own: WriteAsciiToFile takes text
                // first, then directory and fileName.
                uint written = LicenseGuard.WriteAsciiToFile(text, directory, fileName);
                result = written;
            }
            catch
            {
                result = 0U;
            }
            return result;
        }

        /// <summary>
        /// Wraps ReadFileText so that a missing or unopenable file yields an empty string instead
        /// of an exception. Callers cannot tell an empty file from a failure.
        /// </summary>
        internal static string SafeReadText(string directory, string fileName)
        {
            string result;
            try
            {
                result = LicenseGuard.ReadFileText(directory, fileName);
            }
            catch
            {
                result = "";
            }
            return result;
        }

        /// <summary>
        /// Creates a LicenseData of the given key size and loads it from xml; any exception from
        /// FromXmlString reaches the caller.
        /// </summary>
        internal static LicenseData CreateRsaKey(string xml, int keySize)
        {
            LicenseData licenseData = new LicenseData(keySize);
            licenseData.FromXmlString(xml);
            return licenseData;
        }

        /// <summary>
        /// Forwards to LicenseData.VerifySignature and adds no checking of its own.
        /// </summary>
        internal static bool VerifySignature(LicenseData key, byte[] data, byte[] signature)
        {
            return key.VerifySignature(data, signature);
        }

        /// <summary>
        /// Reads the whole file into one array sized from its length at open time. The loop is
        /// needed because FileStream.Read can return fewer bytes than requested, and FileShare.Read
        /// lets other readers keep the file open meanwhile.
        /// </summary>
        internal static byte[] LoadFileBytes(string path)
        {
            byte[] result;
            using (FileStream fileStream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                int offset = 0;
                long length = fileStream.Length;
                int remaining = (int)length;
                byte[] array = new byte[remaining];
                while (remaining > 0)
                {
                    int read = fileStream.Read(array, offset, remaining);
                    offset += read;
                    remaining -= read;
                }
                result = array;
            }
            return result;
        }

        /// <summary>
        /// FileMode.Create overwrites an existing file after truncating it, so a shorter data array
        /// leaves no old trailing bytes behind.
        /// </summary>
        public static void SaveFileBytes(string path, byte[] data)
        {
            using (FileStream fileStream = new FileStream(path, FileMode.Create, FileAccess.Write, FileShare.Read))
            {
                fileStream.Write(data, 0, data.Length);
            }
        }

        /// <summary>
        /// Joins directory and fileName with GetString(1796), reads the file through the CreateFile
        /// and ReadFile wrappers, and decodes the bytes as ASCII. A handle equal to uint.MaxValue
        /// raises an Exception whose message is the directory; SafeReadText turns that into an
        /// empty string.
        /// </summary>
        private static string ReadFileText(string directory, string fileName)
        {
            uint handle = LicenseGuard.CreateFile(directory + FeatureFlags.GetString(1796) + fileName, 2147483648U, 1U, IntPtr.Zero, 3U, 0U, IntPtr.Zero);
            if (handle != uint.MaxValue)
            {
                uint size = LicenseGuard.GetFileSize(handle, IntPtr.Zero);
                byte[] array = new byte[(long)size];
                uint read = 0U;
                LicenseGuard.ReadFile(handle, array, size, ref read, IntPtr.Zero);
                LicenseGuard.CloseHandle(handle);
                return Encoding.ASCII.GetString(array, 0, array.Length);
            }
            throw new Exception(directory);
        }

        /// <summary>
        /// Encodes text as ASCII, so characters outside ASCII become '?', then writes it to
        /// directory + GetString(1796) + fileName. The handle is closed before the result is
        /// checked, and a failed WriteFile returns 33 instead of the byte count.
        /// </summary>
        private static uint WriteAsciiToFile(string text, string directory, string fileName)
        {
            uint written = 0U;
            byte[] bytes = Encoding.ASCII.GetBytes(text);
            uint handle = LicenseGuard.CreateFile(directory + FeatureFlags.GetString(1796) + fileName, 1073741824U, 2U, IntPtr.Zero, 2U, 0U, IntPtr.Zero);
            bool success = LicenseGuard.WriteFile(handle, bytes, (uint)bytes.Length, ref written, IntPtr.Zero);
            LicenseGuard.CloseHandle(handle);
            if (!success)
            {
                return 33U;
            }
            return written;
        }

        /// <summary>
        /// Returns the first non-empty value of property GetString(1884) from a WMI search and
        /// caches it in serialCache behind hasTempName. If the searcher itself throws, the same
        /// property is read through ManagementClass instead. hasTempName is set even when both
        /// attempts fail, so later calls return whatever serialCache holds without querying again.
        /// </summary>
        private static string QuerySerialNumber()
        {
            if (!LicenseGuard.hasTempName)
            {
                try
                {
                    string text = string.Empty;
                    ManagementObjectCollection managementObjectCollection = new ManagementObjectSearcher(FeatureFlags.GetString(1802)).Get();
                    foreach (ManagementObject managementObject in managementObjectCollection.OfType<ManagementObject>())
                    {
                        if (text == string.Empty)
                        {
                            try
                            {
                                // A null property makes ToString throw; the inner catch absorbs
                                // it, and the loop moves on to the next object.
                                text = managementObject[FeatureFlags.GetString(1884)].ToString();
                                if (text.Length == 0)
                                {
                                    text = string.Empty;
                                }
                                else
                                {
                                    break;
                                }
                            }
                            catch
                            {
                            }
                        }
                    }
                    LicenseGuard.serialCache = text;
                }
                catch
                {
                    try
                    {
                        string text2 = string.Empty;
                        ManagementClass managementClass = new ManagementClass(FeatureFlags.GetString(1910));
                        ManagementObjectCollection instances = managementClass.GetInstances();
                        foreach (ManagementObject managementObject2 in instances)
                        {
                            if (text2 == string.Empty)
                            {
                                try
                                {
                                    text2 = managementObject2.Properties[FeatureFlags.GetString(1884)].Value.ToString();
                                    if (text2.Length == 0)
                                    {
                                        text2 = string.Empty;
                                    }
                                    else
                                    {
                                        break;
                                    }
                                }
                                catch
                                {
                                }
                            }
                        }
                        LicenseGuard.serialCache = text2;
                    }
                    catch
                    {
                    }
                }
                LicenseGuard.hasTempName = true;
            }
            if (LicenseGuard.serialCache == string.Empty)
            {
                LicenseGuard.serialCache = "";
            }
            return LicenseGuard.serialCache;
        }

        /// <summary>
        /// Concatenates three WMI property values from one query and caches the result in
        /// cpuMachineId. cpuChecked is set before querying, so even a failed query is never
        /// repeated.
        /// </summary>
        private static string QueryCompositeId()
        {
            if (!LicenseGuard.cpuChecked)
            {
                LicenseGuard.cpuChecked = true;
                try
                {
                    ManagementObjectCollection managementObjectCollection = QueryWmi(FeatureFlags.GetString(1944));
                    // Each ReadWmiValue call enumerates the collection anew and takes the first
                    // object with a non-empty value, so the three parts may come from different
                    // objects. A part that is missing everywhere adds nothing.
                    LicenseGuard.cpuMachineId = ReadWmiValue(managementObjectCollection, FeatureFlags.GetString(1978)) + ReadWmiValue(managementObjectCollection, FeatureFlags.GetString(1996)) + ReadWmiValue(managementObjectCollection, FeatureFlags.GetString(2024));
                }
                catch
                {
                }
                if (LicenseGuard.cpuMachineId == string.Empty)
                {
                    LicenseGuard.cpuMachineId = "";
                }
            }
            return LicenseGuard.cpuMachineId;
        }

        /// <summary>
        /// Prefers the address QueryAdapterMac reads through GetAdaptersInfo. Only when that is
        /// empty does it scan WMI instances of GetString(2052) for the first one whose boolean
        /// GetString(2122) is true and whose GetString(2144) is non-empty. The result is cached in
        /// boardId behind boardChecked.
        /// </summary>
        private static string QueryAdapterId()
        {
            if (!LicenseGuard.boardChecked)
            {
                try
                {
                    string text = QueryAdapterMac();
                    if (text.Length == 0)
                    {
                        text = string.Empty;
                        ManagementClass managementClass = new ManagementClass(FeatureFlags.GetString(2052));
                        ManagementObjectCollection instances = managementClass.GetInstances();
                        foreach (ManagementObject managementObject in instances)
                        {
                            if (!(text == string.Empty))
                            {
                                break;
                            }
                            try
                            {
                                // The null checks come first so an absent value is skipped without
                                // an exception. The cast to bool throws if the property holds
                                // another type, and the inner catch then skips that object.
                                if (managementObject[FeatureFlags.GetString(2122)] != null && (bool)managementObject[FeatureFlags.GetString(2122)] && managementObject[FeatureFlags.GetString(2144)] != null && managementObject[FeatureFlags.GetString(2144)].ToString().Length > 0)
                                {
                                    text = managementObject[FeatureFlags.GetString(2144)].ToString().ToUpper();
                                    // The value is upper-cased, and every occurrence of
                                    // GetString(1796) is removed from it.
                                    text = text.Replace(FeatureFlags.GetString(1796), "");
                                }
                            }
                            catch
                            {
                            }
                        }
                    }
                    LicenseGuard.boardId = text;
                }
                catch
                {
                }
                LicenseGuard.boardChecked = true;
            }
            if (LicenseGuard.boardId == string.Empty)
            {
                LicenseGuard.boardId = "";
            }
            return LicenseGuard.boardId;
        }

        /// <summary>
        /// True when value is one of the digest keys QueryMacAddress added to attributeTable; until
        /// QueryMacAddress has run, the table holds none of those keys.
        /// </summary>
        internal static bool IsKnownMac(string value)
        {
            return LicenseGuard.attributeTable.Contains(value);
        }

        /// <summary>
        /// Picks the address of the wired IPv4 adapter that also appears in a WMI list, preferring
        /// the lowest interface index. Along the way it records a digest key for every wired
        /// adapter in attributeTable. The result is cached in hostName behind hasHost, and
        /// QueryAdapterId supplies it when no adapter matches or enumeration fails.
        /// </summary>
        private static string QueryMacAddress()
        {
            if (!LicenseGuard.hasHost)
            {
                try
                {
                    List<string> list = new List<string>();
                    ManagementObjectSearcher managementObjectSearcher = new ManagementObjectSearcher(FeatureFlags.GetString(2168));
                    foreach (ManagementObject managementObject in managementObjectSearcher.Get())
                    {
                        // Only WMI objects whose GetString(2396) contains GetString(2422)
                        // contribute an address to list, with GetString(1796) removed from it.
                        if (managementObject[FeatureFlags.GetString(2396)].ToString().Contains(FeatureFlags.GetString(2422)))
                        {
                            string item = managementObject[FeatureFlags.GetString(2434)].ToString().Replace(FeatureFlags.GetString(1796), "");
                            list.Add(item);
                        }
                    }
                    string bestMac = "";
                    int bestIndex = int.MaxValue;
                    string formatted = "";
                    foreach (NetworkInterface networkInterface in NetworkInterface.GetAllNetworkInterfaces())
                    {
                        // Only Ethernet, FastEthernetFx and FastEthernetT adapters that support
                        // IPv4 are considered.
                        if (networkInterface.NetworkInterfaceType == NetworkInterfaceType.Ethernet || networkInterface.NetworkInterfaceType == NetworkInterfaceType.FastEthernetFx || networkInterface.NetworkInterfaceType == NetworkInterfaceType.FastEthernetT)
                        {
                            if (networkInterface.Supports(NetworkInterfaceComponent.IPv4))
                            {
                                string mac = networkInterface.GetPhysicalAddress().ToString();
                                try
                                {
                                    if (mac != null && mac.Length > 0)
                                    {
                                        formatted = "";
                                        if (mac.Length > 0)
                                        {
                                            // Splits the address into two-character pairs joined
                                            // by GetString(60). PhysicalAddress.ToString gives
                                            // unseparated hex, so "001A2B3C4D5E" becomes the pairs
                                            // 00, 1A, 2B, 3C, 4D, 5E with the separator between
                                            // each pair.
                                            for (int i = 0; i < mac.Length / 2; i++)
                                            {
                                                if (i > 0)
                                                {
                                                    formatted += FeatureFlags.GetString(60);
                                                }
                                                formatted += mac.Substring(i * 2, 2);
                                            }
                                            // Every qualifying adapter adds a key built from bytes
                                            // 3 and 11 of the digest of its formatted address,
                                            // whether or not it matches list. If the digest is
                                            // shorter than 12 bytes, the indexing throws and the
                                            // catch skips that adapter.
                                            byte[] array = FeatureFlags.ComputeDigest(Encoding.Unicode.GetBytes(formatted));
                                            string key = array[3].ToString(FeatureFlags.GetString(1578));
                                            key += array[11].ToString(FeatureFlags.GetString(1578));
                                            LicenseGuard.attributeTable.Add(key, key);
                                        }
                                    }
                                }
                                catch
                                {
                                }
                                // Matching uses the unseparated address, so list entries must
                                // equal the PhysicalAddress.ToString output exactly. Among
                                // matches, the lowest IPv4 Index wins; for example, indexes 12 and
                                // 7 give 7.
                                if (list.Contains(mac))
                                {
                                    IPv4InterfaceProperties iPv4Properties = networkInterface.GetIPProperties().GetIPv4Properties();
                                    if (iPv4Properties != null && iPv4Properties.Index < bestIndex)
                                    {
                                        bestIndex = iPv4Properties.Index;
                                        bestMac = mac;
                                    }
                                }
                            }
                        }
                    }
                    formatted = "";

                    // The winning address is split into pairs the same way as the digest input.
                    // Without a winner, QueryAdapterId supplies the value, which keeps its own
                    // format.
                    if (bestMac.Length > 0)
                    {
                        for (int i2 = 0; i2 < bestMac.Length / 2; i2++)
                        {
                            if (i2 > 0)
                            {
                                formatted += FeatureFlags.GetString(60);
                            }
                            formatted += bestMac.Substring(i2 * 2, 2);
                        }
                        LicenseGuard.hostName = formatted;
                    }
                    else
                    {
                        LicenseGuard.hostName = LicenseGuard.QueryAdapterId();
                    }
                }
                catch
                {
                    // An exception anywhere in the enumeration also falls back to QueryAdapterId,
                    // and attributeTable keeps whatever keys were added before the failure.
                    LicenseGuard.hostName = LicenseGuard.QueryAdapterId();
                }
                // hasHost is set after either path, so both the lookup and the filling of
                // attributeTable happen only once.
                LicenseGuard.hasHost = true;
                if (LicenseGuard.hostName == string.Empty)
                {
                    LicenseGuard.hostName = "";
                }
            }
            return LicenseGuard.hostName;
        }

        /// <summary>
        /// Returns the property from the first instance of className whose value can be read,
        /// stopping there even when that value is an empty string. An instance whose value is null
        /// throws in ToString and is skipped. Any failure while creating or enumerating the class
        /// yields "".
        /// </summary>
        internal static string QueryWmiProperty(string className, string propertyName)
        {
            string text = "";
            try
            {
                ManagementClass managementClass = new ManagementClass(className);
                ManagementObjectCollection instances = managementClass.GetInstances();
                foreach (ManagementObject managementObject in instances)
                {
                    if (text == "")
                    {
                        try
                        {
                            text = managementObject[propertyName].ToString();
                            break;
                        }
                        catch
                        {
                            text = "";
                        }
                    }
                }
            }
            catch
            {
                text = "";
            }
            return text;
        }

        internal static ManagementObjectCollection QueryWmi(string query)
        {
            // Exceptions from Get reach the caller; QueryCompositeId catches them.
            return new ManagementObjectSearcher(query).Get();
        }

        /// <summary>
        /// The first non-empty value of the property among the objects; empty when none has one.
        /// </summary>
        internal static string ReadWmiValue(ManagementObjectCollection objects, string propertyName)
        {
            foreach (ManagementObject managementObject in objects)
            {
                try
                {
                    // Reading a property the object lacks throws; the catch skips that object
                    // instead of ending the search.
                    object value = managementObject[propertyName];
                    if (value != null && value.ToString().Length > 0)
                    {
                        return value.ToString();
                    }
                }
                catch
                {
                }
            }
            return "";
        }

        /// <summary>
        /// The address of the first six-byte adapter GetAdaptersInfo lists, as upper-case hex
        /// without separators; empty when there is none or the call fails.
        /// </summary>
        private static string QueryAdapterMac()
        {
            // IP_ADAPTER_INFO: Next, ComboIndex, AdapterName[260], Description[132], AddressLength, Address[8].
            int addressLengthOffset = IntPtr.Size + 4 + 260 + 132;
            // On 64-bit, IntPtr.Size is 8, so AddressLength is read at 8+4+260+132 = 404 and
            // Address starts at 408; on 32-bit, the offsets are 400 and 404.
            int addressOffset = addressLengthOffset + 4;
            long size = 0;
            string result = "";
            try
            {
                // The first call passes no buffer; it only learns the required size in size.
                LicenseGuard.GetAdaptersInfo(IntPtr.Zero, ref size);
                // Only the low 32 bits of size are kept, and a size of zero returns the empty
                // result without allocating.
                size &= uint.MaxValue;
                if (size <= 0)
                {
                    return result;
                }
                IntPtr buffer = System.Runtime.InteropServices.Marshal.AllocHGlobal((int)size);
                try
                {
                    // A non-zero return from the second call gives an empty result, and the
                    // finally still frees the buffer.
                    if (LicenseGuard.GetAdaptersInfo(buffer, ref size) != 0)
                    {
                        return result;
                    }
                    IntPtr entry = buffer;
                    // Entries form a linked list through the Next pointer at offset 0. The walk
                    // stops at a null pointer or once a six-byte address is found, so later
                    // adapters are ignored.
                    while (entry != IntPtr.Zero && result.Length == 0)
                    {
                        int length = System.Runtime.InteropServices.Marshal.ReadInt32(entry, addressLengthOffset);
                        if (length == 6)
                        {
                            StringBuilder builder = new StringBuilder();
                            for (int i = 0; i < length; i++)
                            {
                                // Each byte becomes two upper-case hex digits; for example, 0x1A
                                // gives "1A", so a six-byte address yields 12 characters.
                                builder.Append(System.Runtime.InteropServices.Marshal.ReadByte(entry, addressOffset + i).ToString("X2"));
                            }
                            result = builder.ToString();
                        }
                        entry = System.Runtime.InteropServices.Marshal.ReadIntPtr(entry);
                    }
                }
                finally
                {
                    System.Runtime.InteropServices.Marshal.FreeHGlobal(buffer);
                }
            }
            catch
            {
                result = "";
            }
            return result;
        }
    }
}
