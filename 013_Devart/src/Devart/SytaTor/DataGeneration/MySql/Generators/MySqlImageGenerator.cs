/*
 * Gives the shared ImageGenerator a MySQL-specific class and fixed GUID; the constructor forwards
 * the options and adds nothing.
 */
using Devart.SytaTor.DataGeneration.Generators;
using Devart.SytaTor.DataGeneration.Interfaces;
using System.Runtime.InteropServices;

namespace Devart.SytaTor.DataGeneration.MySql.Generators
{
    [Guid("8ce0a4ef-eade-4167-b91e-343a7b69e3f9")]
    public class MySqlImageGenerator : ImageGenerator
    {
        public MySqlImageGenerator(IGeneratorOptions options)
            : base(options)
        {
        }
    }
}
