/*
 * Lists the types this feature exports to the shell: its container registration, its shortcut
 * context, and the Default and MSSMS shortcut schemes.
 */
using System;
using System.Collections.Generic;
using Devart.Shell.Integration.Interfaces;
using FindInvalidObjectsViews;

namespace Devart.SytaTor.FindInvalidObjects;

public class ExportModule : IExportModule
{
    public IEnumerable<Type> GetExports()
    {
        yield return typeof(IocModuleRegistration);
        yield return typeof(FindInvalidObjectsShortcutContext);
        yield return typeof(DefaultShortcutScheme);
        yield return typeof(MssmsShortcutScheme);
    }
}
