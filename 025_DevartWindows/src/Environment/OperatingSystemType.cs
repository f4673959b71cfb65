using System;

namespace Devart.Windows.Environment;

/// <summary>
/// ServerR2 is produced only for major versions 5 and 6.
/// </summary>
public enum OperatingSystemType
{
    Workstation,

    Server,

    ServerR2
}
