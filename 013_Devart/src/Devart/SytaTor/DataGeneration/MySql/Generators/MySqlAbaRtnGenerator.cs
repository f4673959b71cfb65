/*
 * Wraps the shared AbaRtnGenerator in a MySQL-specific class with a fixed GUID, forwarding the
 * options unchanged and adding no behavior.
 */
using System.Runtime.InteropServices;
using Devart.SytaTor.DataGeneration.Generators;
using Devart.SytaTor.DataGeneration.Interfaces;

namespace Devart.SytaTor.DataGeneration.MySql.Generators
{
    [Guid("60dbac75-03ea-410b-9751-23015e339884")]
    public class MySqlAbaRtnGenerator : AbaRtnGenerator
    {
        public MySqlAbaRtnGenerator(IGeneratorOptions options) :
            base(options)
        {
        }
    }
}
