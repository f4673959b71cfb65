/*
 * Hands the plug-in host, through IExportModule, the four types to load for the MySQL
 * invalid-object search: its command line, IoC registration, module and tool window.
 */
using System;
using System.Collections.Generic;
using Devart.Shell.Integration.Interfaces;
using InvalidObjectReaders;

namespace Devart.SytaTor.FindInvalidObjects.MySql
{
  public class ExportModule : IExportModule
  {
    public IEnumerable<Type> GetExports()
    {
      return new Type[]
        {
          typeof (MySqlFindInvalidObjectsCommandLine),
          typeof (IocModuleRegistration),
          typeof (Module),
          typeof (FindInvalidObjectsWindow),
        };
    }
  }
}
