using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Text;

using Devart.Interop.Win32;
using Microsoft.Win32;

namespace Devart.Windows.Environment
{
    /// <summary>
    /// Describes the local system once per process; all fields are set at construction and never
    /// change afterwards.
    /// </summary>
    public class OperatingSystem
    {
        private readonly Emulation emulation;
        private readonly OperatingSystemType type;
        private readonly Platform platform;
        private readonly string releaseNotes;
        private readonly Version version;

        #region Construction

        protected OperatingSystem(Emulation emulation, Version version, OperatingSystemType type, Platform platform, string releaseNotes)
        {
            this.emulation = emulation;
            this.version = version;
            this.type = type;
            this.platform = platform;
            this.releaseNotes = releaseNotes;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Computed lazily on first access and cached, so later changes to the registry or the host
        /// are not seen.
        /// </summary>
        public static OperatingSystem Local => localLazy.Value;

        public Emulation Emulation => emulation;

        /// <summary>
        /// Under emulation the name is the host, not the Windows version Wine reports; any other
        /// enum value throws.
        /// </summary>
        public string Name =>
            Emulation switch
            {
                Emulation.Linux => "Linux",
                Emulation.MacOS => "MacOS",
                Emulation.Wine => "Wine",
                Emulation.None => GetOsDisplayName(),
                _ => throw new InvalidOperationException()
            };

        public OperatingSystemType Type => type;

        public Platform Platform => platform;

        public string ReleaseNotes => releaseNotes;

        public Version Version => version;

        private string GetOsDisplayName()
        {
            WindowsVersion? windowsVersion = KnownVersion;
            string osName = windowsVersion?.GetDisplayName() ?? (
                $"Microsoft Windows NT {Version}"
            );
            // The " x64" suffix is added only for known versions ordered before Win2016, minus
            // Server 2012 and 2012 R2, on AMD64. An unknown version (null) never gets it, because
            // null matches no relational pattern.
            bool is64Bit = windowsVersion switch
            {
                < WindowsVersion.Win2016 and not (WindowsVersion.Win2012 or WindowsVersion.Win2012R2) when Platform == Platform.AMD64 => true,
                _ => false
            };
            return (is64Bit) ? osName + " x64" : osName;
        }

        /// <summary>
        /// Maps major, minor, build and type to a known version, or null when there is no match.
        /// Because Win2016 is 6.4 and the build cutoffs sit under major 10, the order of these arms
        /// matters.
        /// </summary>
        private WindowsVersion? KnownVersion =>
            Version.Major switch {
                < 5 => Devart.Windows.Environment.WindowsVersion.WinNT,
                5 => Version.Minor switch {
                    0 => Devart.Windows.Environment.WindowsVersion.Win2000,
                    1 => Devart.Windows.Environment.WindowsVersion.WinXP,
                    2 => Type switch {
                        OperatingSystemType.Workstation => Devart.Windows.Environment.WindowsVersion.WinXP,
                        OperatingSystemType.Server => Devart.Windows.Environment.WindowsVersion.Win2003,
                        OperatingSystemType.ServerR2 => Devart.Windows.Environment.WindowsVersion.Win2003R2,
                        _ => null
                    },
                    _ => null
                },
                6 => Version.Minor switch {
                    0 => Type switch {
                        OperatingSystemType.Workstation => Devart.Windows.Environment.WindowsVersion.WinVista,
                        _ => Devart.Windows.Environment.WindowsVersion.Win2008
                    },
                    1 => Type switch {
                        OperatingSystemType.Workstation => Devart.Windows.Environment.WindowsVersion.Win7,
                        _ => Devart.Windows.Environment.WindowsVersion.Win2008R2
                    },
                    2 => Type switch {
                        OperatingSystemType.Workstation => Devart.Windows.Environment.WindowsVersion.Win8,
                        _ => Devart.Windows.Environment.WindowsVersion.Win2012
                    },
                    3 => Type switch {
                        OperatingSystemType.Workstation => Devart.Windows.Environment.WindowsVersion.Win81,
                        _ => Devart.Windows.Environment.WindowsVersion.Win2012R2
                    },
                    4 => Devart.Windows.Environment.WindowsVersion.Win2016,
                    _ => null
                },
                10 => Version.Minor switch {
                    0 => Type switch {
                        OperatingSystemType.Workstation => Version.Build < 22000
                            ? Devart.Windows.Environment.WindowsVersion.Win10
                            : Devart.Windows.Environment.WindowsVersion.Win11,
                        OperatingSystemType.Server => Version.Build switch {
                            < 17677 => Devart.Windows.Environment.WindowsVersion.Win2016,
                            < 20348 => Devart.Windows.Environment.WindowsVersion.Win2019,
                            < 26100 => Devart.Windows.Environment.WindowsVersion.Win2022,
                            _ => Devart.Windows.Environment.WindowsVersion.Win2025,
                        },
                        _ => null
                    },
                    _ => null
                },
                _ => null
            };

        #endregion

        public override string ToString()
        {
            StringBuilder stringBuilder = new(50);
            stringBuilder.Append(GetOsDisplayName());
            if (!string.IsNullOrEmpty(ReleaseNotes))
                stringBuilder.AppendFormat(" ({0})", ReleaseNotes);

            // A native system gets only the OS name and release notes; emulated systems wrap that
            // text inside the host name.
            if (Emulation == Emulation.None)
                return stringBuilder.ToString();

            string osName = stringBuilder.ToString();
            stringBuilder.Clear();

            stringBuilder.Append(Name);
            stringBuilder.Append(" (");
            // The resource format receives the Windows description as {0}, giving output such as
            // "Linux (<formatted text>)".
            stringBuilder.AppendFormat(Properties.Resources.OperatingSystemEmulationFormat, osName);
            stringBuilder.Append(")");

            return stringBuilder.ToString();
        }

        private static readonly Lazy<OperatingSystem> localLazy = new(() =>
            {
                // RtlGetVersion reports the true version, since it ignores compatibility shims,
                // and it requires the size field to be set before the call.
                RTL_OSVERSIONINFOEX versionInfo = new();
                versionInfo.dwOSVersionInfoSize = Marshal.SizeOf(versionInfo);
                int result = Ntdll.RtlGetVersion(ref versionInfo);
                // A nonzero NTSTATUS makes Local throw here, and Lazy caches that exception for
                // every later access.
                if (result != 0)
                    throw new Win32Exception(result);

                return new OperatingSystem(
                    GetEmulation(),
                    new Version(
                        (int)versionInfo.dwMajorVersion,
                        (int)versionInfo.dwMinorVersion,
                        (int)versionInfo.dwBuildNumber
                    ),
                    GetOperatingSystemType(versionInfo),
                    System.Environment.Is64BitOperatingSystem ? Platform.AMD64 : Platform.X86,
                    GetReleaseNotes(versionInfo)
                );
            }
        );

        private delegate void WineGetHostVersion(out IntPtr sysname, out IntPtr release);

        /// <summary>
        /// The export wine_get_host_version exists only in Wine's ntdll, so when it is absent the
        /// result is Emulation.None.
        /// </summary>
        private static Emulation GetEmulation()
        {
            Emulation emulation = Emulation.None;

            IntPtr dll = Kernel32.LoadLibrary("ntdll.dll");
            if (dll != IntPtr.Zero)
            {
        		IntPtr procAddress = Kernel32.GetProcAddress(dll, "wine_get_host_version");
        		if (procAddress != IntPtr.Zero)
                {
                    WineGetHostVersion getHostVersion = Marshal.GetDelegateForFunctionPointer<WineGetHostVersion>(procAddress);

                    getHostVersion(out IntPtr sysnamePointer, out _);
                    string sysname = Marshal.PtrToStringAnsi(sysnamePointer);
                    // A null sysname is reported as plain Wine, "Linux" as Linux, and any other
                    // host name is treated as MacOS.
                    emulation = sysname switch {
                        null => Emulation.Wine,
                        "Linux" => Emulation.Linux,
                        _ => Emulation.MacOS
                    };
                }

                // The library is freed after the lookup, whether or not the export was found.
                Kernel32.FreeLibrary(dll);
            }

            return emulation;
        }

        /// <summary>
        /// Defaults to Workstation for any major version other than 5, 6 or 10.
        /// </summary>
        private static OperatingSystemType GetOperatingSystemType(RTL_OSVERSIONINFOEX versionInfo)
        {
            OperatingSystemType type = OperatingSystemType.Workstation;
            if (versionInfo.dwMajorVersion == 5)
            {
                // Version 5.0 is always reported as Server, whatever the product type.
                if (versionInfo.dwMinorVersion == 0)
                    type = OperatingSystemType.Server;
                else if(versionInfo.dwMinorVersion == 1)
                    type = OperatingSystemType.Workstation;
                else if(versionInfo.dwMinorVersion == 2)
                    type = versionInfo.wProductType switch {
                        1 => OperatingSystemType.Workstation, // VER_NT_WORKSTATION
                        _ => User32.GetSystemMetrics(SystemMetric.SM_SERVERR2) switch {
                            0 => OperatingSystemType.Server,
                            _ => OperatingSystemType.ServerR2
                        }
                    };
            }
            else if (versionInfo.dwMajorVersion == 6)
            {
                // Version 6.4 is always Server, while minors 1 and 3 on a server build are
                // ServerR2 to match the R2 names in KnownVersion.
                type = versionInfo.dwMinorVersion switch {
                    4 => OperatingSystemType.Server,
                    1 or 3 => versionInfo.wProductType switch {
                        1 => OperatingSystemType.Workstation, // VER_NT_WORKSTATION
                        _ => OperatingSystemType.ServerR2
                    },
                    _ => versionInfo.wProductType switch {
                        1 => OperatingSystemType.Workstation,
                        _ => OperatingSystemType.Server
                    }
                };
            }
            else if (versionInfo.dwMajorVersion == 10)
            {
                type = versionInfo.wProductType switch {
                    1 => OperatingSystemType.Workstation, // VER_NT_WORKSTATION
                    _ => OperatingSystemType.Server
                };
            }

            return type;
        }

        private static string GetReleaseNotes(in RTL_OSVERSIONINFOEX versionInfo)
        {
            // A blank or whitespace-only CSD string becomes null, so ToString adds no empty
            // parentheses.
            string releaseNotes = string.IsNullOrEmpty(versionInfo.szCSDVersion?.Trim())
                ? null
                : versionInfo.szCSDVersion;

            // On version 10 a ReleaseId registry value replaces the service pack text; if the
            // value is missing or not a string, the CSD text is kept.
            if (versionInfo.dwMajorVersion == 10)
            {
                using RegistryKey registryKey = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Microsoft\\Windows NT\\CurrentVersion", RegistryKeyPermissionCheck.ReadSubTree);
                if (registryKey?.GetValue("ReleaseId") is string releaseId)
                    releaseNotes = $"Release {releaseId}";
            }

            return releaseNotes;
        }
    }
}
