/*
 * Serializes a schema comparison under the SchemaComparison root with SchemaComparisonOptions and
 * adds no content beyond what the base serializer writes.
 */
using Devart.Shell;

namespace Devart.SytaTor.Compare
{
	public class SchemaCompareSerializer : CompareSerializer
	{
		public SchemaCompareSerializer(IIocContainer container)
			: base(container)
		{
		}

		protected override string RootElement
		{
			get { return "SchemaComparison"; }
		}

		protected override IOptionGroup CreateOptions()
		{
			return new SchemaComparisonOptions();
		}
	}
}
