/*
 * Gives the shared PasswordGenerator a MySQL-specific class and fixed GUID; the constructor only
 * forwards the options to the base class.
 */
using Devart.SytaTor.DataGeneration.Generators;
using Devart.SytaTor.DataGeneration.Interfaces;
using System.Runtime.InteropServices;

namespace Devart.SytaTor.DataGeneration.MySql.Generators.Base
{
    [Guid("de8de50a-0af7-4717-9a68-50f6572fa251")]
    public class MySqlPasswordGenerator : PasswordGenerator
    {
        public MySqlPasswordGenerator(IGeneratorOptions options)
            : base(options)
        {
        }
    }
}
