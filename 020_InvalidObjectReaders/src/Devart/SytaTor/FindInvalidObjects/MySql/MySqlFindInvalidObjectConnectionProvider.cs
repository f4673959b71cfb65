/*
 * Binds the shared connection provider to a container and supplies the object type names from
 * ObjectTypesHelper, the same list the result grid uses.
 */
using System.Collections.Generic;
using Devart.Shell;
using Devart.SytaTor.Repository;
using InvalidObjectReaders;

namespace Devart.SytaTor.FindInvalidObjects.MySql
{
  public class MySqlFindInvalidObjectConnectionProvider : FindInvalidObjectConnectionProvider
  {
    public MySqlFindInvalidObjectConnectionProvider(IIocContainer container)
      : base(container)
    {
    }

    public override IEnumerable<string> GetObjectTypes()
    {
      return ObjectTypesHelper.GetObjectTypes();
    }
  }
}
