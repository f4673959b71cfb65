/*
 * Registers the set of readers that describe one database, based on what the connected server
 * supports. PrepareReaders stores the server information and FillReaders reads it, so
 * PrepareReaders has to be called first. The database reader is added first, and every other
 * listed reader depends on it by name. Sequence, package and package body readers are added only
 * when their properties are supported. The SRID reader is added only on MariaDB with SRID support.
 */
using System;
using System.Collections.Generic;
using Devart.SytaTor;
using Devart.SytaTor.Common.MySql;
using Devart.SytaTor.DbObjectModels;
using Devart.SytaTor.DbObjectModels.MySql;
using Devart.SytaTor.DbObjects;
using Devart.SytaTor.Repository;
using Devart.SytaTor.SourceControl.MySql;
using Devart.Shell;

namespace MySqlObjectReaders
{
  internal class DatabaseServerReaderProvider : IServerReaderProvider
  {
    /// <summary>
    /// Null until PrepareReaders runs; AddDatabaseReaders dereferences it.
    /// </summary>
    private IServerInformation serverInformation;

    public void PrepareReaders(IDataConnectionSupport cn, IServerReaderContext ctx)
    {
      this.serverInformation = cn.ServerInformation;
    }

    public IDbObjectModel GetServerModel(ILocation location)
    {
      // The server model gets an empty name.
      IDbObjectModel dbObjectModel = (IDbObjectModel) new MySqlServerModel(location);
      ((DbObjectModel) dbObjectModel).Name = string.Empty;
      return dbObjectModel;
    }

    public void FillReaders(IServerReaderContext ctx)
    {
      // Readers are added only when the context's parent is the server; any other parent type adds
      // nothing.
      if (ctx.Parent.Type != DbObjectType.Server)
        return;
      this.AddDatabaseReaders(ctx);
    }

    private void AddDatabaseReaders(IServerReaderContext c)
    {
      DatabaseReader databaseReader = new DatabaseReader();
      c.AddReader((IServerReader) databaseReader);
      // Each type here is created through Activator below, so it must meet the rule in the comment
      // inside the loop.
      List<Type> typeList = new List<Type>()
      {
        typeof (SqlModeReader),
        typeof (TableReader),
        typeof (ViewReader),
        typeof (ProcedureReader),
        typeof (FunctionReader),
        typeof (TriggerReader),
        typeof (EventReader),
        typeof (UserReader)
      };
      if (this.serverInformation.IsPropertySupported("Sequence"))
        typeList.Add(typeof (SequenceReader));
      if (this.serverInformation.IsPropertySupported("Package"))
        typeList.Add(typeof (PackageReader));
      if (this.serverInformation.IsPropertySupported("PackageBody"))
        typeList.Add(typeof (PackageBodyReader));
      foreach (Type type in typeList)
      {
        // Every listed type must derive from ServerReaderBase and have a parameterless constructor, or the
        // cast or CreateInstance throws.
        ServerReaderBase reader = (ServerReaderBase) Activator.CreateInstance(type);
        // The dependency on the database reader's name is set before the reader is added to the
        // context.
        reader.AddDependency(databaseReader.Name);
        c.AddReader((IServerReader) reader);
      }
      // The method returns early unless the server type is MariaDb and SupportsSrid is supported.
      // Both must hold for the SRID reader to be added.
      if ((MySqlServerType) this.serverInformation.GetProperty(nameof (MySqlServerType)) != MySqlServerType.MariaDb || !this.serverInformation.IsPropertySupported("SupportsSrid"))
        return;
      SridReader sridReader = new SridReader();
      // Passes TableReader.ObjectTypeName to AddDependency, where the readers in the list above receive the database
      // reader's name.
      sridReader.AddDependency(TableReader.ObjectTypeName);
      c.AddReader((IServerReader) sridReader);
    }
  }
}
