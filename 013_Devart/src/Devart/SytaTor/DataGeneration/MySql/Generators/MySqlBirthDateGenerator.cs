/*
 * Gives the shared BirthDateGenerator a MySQL-specific class and fixed GUID; the constructor only
 * forwards the options to the base class.
 */
using Devart.SytaTor.DataGeneration.Generators;
using Devart.SytaTor.DataGeneration.Interfaces;
using System.Runtime.InteropServices;

namespace Devart.SytaTor.DataGeneration.MySql.Generators
{
    [Guid("a19851ad-9a48-4445-b3f2-629f987bf26a")]
    public class MySqlBirthDateGenerator : BirthDateGenerator
    {
        public MySqlBirthDateGenerator(IGeneratorOptions options)
            : base(options)
        {
        }
    }
}
