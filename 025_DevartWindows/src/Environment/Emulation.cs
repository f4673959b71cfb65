using System;

namespace Devart.Windows.Environment;

/// <summary>
/// None means the code is running on real Windows.
/// </summary>
public enum Emulation
{
    None,

    Linux,

    MacOS,

    Wine,

    Full
}
