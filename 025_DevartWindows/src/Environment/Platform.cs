using System;

namespace Devart.Windows.Environment;

/// <summary>
/// IA64 is never assigned by OperatingSystem.Local.
/// </summary>
public enum Platform
{
    X86,

    AMD64,

    IA64
}
