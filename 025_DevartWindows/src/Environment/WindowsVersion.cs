using System;

namespace Devart.Windows.Environment;

/// <summary>
/// Values are ordered by release, and GetOsDisplayName compares them with &lt; against Win2016. New
/// members must keep that order.
/// </summary>
public enum WindowsVersion
{
    WinNT,

    Win2000,

    WinXP,

    Win2003,

    Win2003R2,

    WinVista,

    Win2008,

    Win7,

    Win2008R2,

    Win8,

    Win2012,

    Win81,

    Win2012R2,

    Win10,

    Win2016,

    Win11,

    Win2019,

    Win2022,

    Win2025
}

public static class WindowsVersionExtensions
{
    /// <summary>
    /// Returns null for values outside the enum; GetOsDisplayName then falls back to the NT version
    /// text.
    /// </summary>
    public static string GetDisplayName(this WindowsVersion version)
    {
        return version switch
        {
            WindowsVersion.WinNT    => "Microsoft Windows NT",
            WindowsVersion.Win2000  => "Microsoft Windows 2000",
            WindowsVersion.WinXP    => "Microsoft Windows XP",
            WindowsVersion.Win2003  => "Microsoft Windows Server 2003",
            WindowsVersion.Win2003R2=> "Microsoft Windows Server 2003 R2",
            WindowsVersion.WinVista => "Microsoft Windows Vista",
            WindowsVersion.Win2008  => "Microsoft Windows Server 2008",
            WindowsVersion.Win7     => "Microsoft Windows 7",
            WindowsVersion.Win2008R2=> "Microsoft Windows Server 2008 R2",
            WindowsVersion.Win8     => "Microsoft Windows 8",
            WindowsVersion.Win2012  => "Microsoft Windows Server 2012",
            WindowsVersion.Win81    => "Microsoft Windows 8.1",
            WindowsVersion.Win2012R2=> "Microsoft Windows Server 2012 R2",
            WindowsVersion.Win10    => "Microsoft Windows 10",
            WindowsVersion.Win2016  => "Microsoft Windows Server 2016",
            WindowsVersion.Win11    => "Microsoft Windows 11",
            WindowsVersion.Win2019  => "Microsoft Windows Server 2019",
            WindowsVersion.Win2022  => "Microsoft Windows Server 2022",
            WindowsVersion.Win2025  => "Microsoft Windows Server 2025",
            _ => null
        };
    }
}
