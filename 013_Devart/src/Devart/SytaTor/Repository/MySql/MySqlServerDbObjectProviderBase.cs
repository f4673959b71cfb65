/*
 * Shared base for the MySQL list readers, adding server-capability flags and helpers that build
 * references to tables, views and objects nested under them. The flags compare the server's
 * version number or read a property of the current model through the reader context, and
 * CreateReference always parents the new reference to a database reference of the given name.
 * CreateRedefReference builds on CreateReference to add one more level under a table source.
 */
namespace Devart.SytaTor.Repository.MySql {
  using System;
  using Devart.SytaTor;
  using Devart.SytaTor.DbObjectModels;
  using Devart.SytaTor.Repository;
  #region MySqlServerDbObjectProviderBase
  /// <summary>Represents base class for server db object provider</summary>
  internal abstract class MySqlServerDbObjectProviderBase: ServerReaderBase {
  /// <summary>
  /// Property id looked up in the current model's properties by the Collate flag.
  /// </summary>
  private const byte CollationPropertyId = 15;
  #region Constructor.MySqlServerDbObjectProviderBase String
  /// <summary>Initializes an instance of MySqlServerDbObjectProviderBase</summary><param name="name">Provider name</param>
  public MySqlServerDbObjectProviderBase(string name)
      : base(name) {
  }
  #endregion
  #region UseDatabaseModels
  /// <summary>UseDatabaseModels property</summary>
  protected bool UseDatabaseModels {
    get {
      // A server reporting 50529 gets CreateOrReplace but not this flag, and one reporting 50600
      // gets both.
      return Context.ServerInfo.ServerVersionNumber >= 50600;
    }
  }
  #endregion
  #region Collate
  /// <summary>Collate property</summary>
  protected bool Collate {
    get {
        // True only when the model has a non-empty string under that property id; a missing
        // property reads as null and gives false.
        return !string.IsNullOrEmpty(Context.Info.Model.Properties.GetProperty<string>(CollationPropertyId, (string)null));
    }
  }
  #endregion
  #region CreateOrReplace
  /// <summary>CreateOrReplace property</summary>
  protected bool CreateOrReplace {
    get {
      // Lower threshold than UseDatabaseModels, so every server meeting that one also meets this
      // one.
      return Context.ServerInfo.ServerVersionNumber >= 50529;
    }
  }
  #endregion
  #region CreateReference
  /// <summary>Creates table/view reference</summary><param name="parentName">Parent name</param><param name="name">Name</param><param name="objectType">objectType</param><param name="referenceType">referenceType</param><returns>Reference to object</returns>
  protected IDbObjectReference CreateReference(string parentName, string name, DbObjectType objectType, DbObjectReferenceType referenceType = DbObjectReferenceType.Default) {
      // Location is the parent location of this reader, and the parent is always a database
      // reference resolved by GetReference with the default reference type.
      return new DbObjectReference {
          ReferenceType = referenceType,
          Name = name,
          Location = this.ParentLocation, 
          ObjectType = objectType,
          Parent = this.GetReference(parentName, DbObjectType.Database, DbObjectReferenceType.Default)
      };
  }
  #endregion
  #region CreateRedefReference
  /// <summary>Creates redef poceedure   reference</summary><param name="parentName">Parent name</param><param name="dbObjectName">Name</param><param name="name">Name</param><param name="objectType">objectType</param><param name="referenceType">referenceType</param><returns>Reference to object</returns>
  protected IDbObjectReference CreateRedefReference(string parentName, string dbObjectName, string name, DbObjectType objectType, DbObjectReferenceType referenceType) {
      // Builds a three-level chain: database parentName, then table source dbObjectName with the
      // default reference type, then the returned reference named name with the caller's type and
      // reference type.
      IDbObjectReference tableRef = this.CreateReference(parentName, dbObjectName, DbObjectType.TableSource);
      return new DbObjectReference {
          ReferenceType = referenceType,
          Name = name,
          Location = this.ParentLocation, 
          Parent = tableRef,
          ObjectType = objectType
      };
  }
  #endregion
  } // MySqlServerDbObjectProviderBase
  #endregion
}
