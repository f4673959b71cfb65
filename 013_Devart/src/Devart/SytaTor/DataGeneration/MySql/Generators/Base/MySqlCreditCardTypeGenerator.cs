/*
 * Wraps the shared CreditCardTypeGenerator in a MySQL-specific class with its own fixed GUID; the
 * constructor only forwards the options and adds no behavior.
 */
using Devart.SytaTor.DataGeneration.Generators;
using Devart.SytaTor.DataGeneration.Interfaces;
using System.Runtime.InteropServices;

namespace Devart.SytaTor.DataGeneration.MySql.Generators.Base
{
    [Guid("fea3c7a4-7fcc-4740-bf70-789041944889")]
    public class MySqlCreditCardTypeGenerator : CreditCardTypeGenerator
    {
        public MySqlCreditCardTypeGenerator(IGeneratorOptions options)
            : base(options)
        {
        }
    }
}
