/*
 * Reuses the shared IP4 address generator for MySQL and attaches IP4AddressGeneratorView with
 * IP4AddressOptionsViewModel as its option view; the constructor only forwards the options.
 */
using Devart.SytaTor.DataGeneration.Generators;
using Devart.SytaTor.DataGeneration.Interfaces;
using System.Runtime.InteropServices;
using Devart.SytaTor.DataGeneration.Views;

namespace Devart.SytaTor.DataGeneration.MySql.Generators
{
    [Guid("74e63c04-ca1a-4c85-9df5-0ba35dde6444")]
    [DgOptionView(typeof(IP4AddressGeneratorView), ViewModelType = typeof(IP4AddressOptionsViewModel))]
    public class MySqlIP4AddressGenerator : IP4AddressGenerator
    {
        public MySqlIP4AddressGenerator(IGeneratorOptions options) : base(options)
        {
        }
    }
}
