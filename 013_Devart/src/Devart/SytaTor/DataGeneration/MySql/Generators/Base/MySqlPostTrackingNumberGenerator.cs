/*
 * Wraps the shared PostTrackingNumberGenerator in a MySQL-specific class with its own GUID; the
 * constructor forwards the options and adds nothing.
 */
using Devart.SytaTor.DataGeneration.Generators;
using Devart.SytaTor.DataGeneration.Interfaces;
using System.Runtime.InteropServices;

namespace Devart.SytaTor.DataGeneration.MySql.Generators.Base
{
    [Guid("b37b81d2-a92d-4548-b43e-4c10c7b1c503")]
    public class MySqlPostTrackingNumberGenerator : PostTrackingNumberGenerator
    {
        public MySqlPostTrackingNumberGenerator(IGeneratorOptions options)
            : base(options)
        {
        }
    }
}
