/*
 * Wraps the shared CreditCardGenerator in a MySQL-specific class with its own GUID; the
 * constructor only forwards the options.
 */
using Devart.SytaTor.DataGeneration.Generators;
using Devart.SytaTor.DataGeneration.Interfaces;
using System.Runtime.InteropServices;

namespace Devart.SytaTor.DataGeneration.MySql.Generators
{
    [Guid("5e5e17dd-9c89-42ca-ac8f-dddc5c0f9fd8")]
    public class MySqlCreditCardGenerator : CreditCardGenerator
    {
        public MySqlCreditCardGenerator(IGeneratorOptions options)
            : base(options)
        {
        }
    }
}
