/*
 * Maps the product's reported edition to one of two fixed lists of string-resource ids, turns each
 * id into a feature name and adds it to the caller's container. The edition is checked against
 * strings that also come from StringResources. An edition that matches neither branch ends in an
 * exception, and nothing is added to the container before it is thrown.
 */
using Devart.SytaTor;
using Devart.Shell;

namespace EditionFeatures
{
	internal class EditionRegistrar
	{
		/// <summary>
		/// Each value is an index into StringResources whose string is a feature name, not the name
		/// itself. This list is used for the two editions tested first.
		/// </summary>
		private static readonly int[] DefaultFeatureIds =
		{
			1958, 1992, 2018, 2056, 2082, 2136, 2172, 2196, 2230, 2270,
			2312, 2336, 2382, 2428, 2472, 2492, 2532, 2584, 2612, 2650,
			2678, 2732, 2756, 2796, 2848, 2896, 2924, 2972, 3014, 3072,
			3124, 3166, 3210, 3244, 3288, 3338, 3374, 3394, 3426, 3458,
			3500, 3532, 3574, 3602, 2196, 3630, 3692, 3738, 3764, 3796,
			3830, 3848, 3874, 3922, 3950, 3978, 4002, 4036, 4068, 4104,
			4152, 4190, 4244, 4276, 4324, 4352, 4402, 4434, 4484, 4554,
			4604, 2270, 4624, 4660, 4684, 4724, 4748, 4770, 4798, 4846,
			4902, 4926, 4968, 4992, 5034, 5068, 5124, 5154, 5188, 5224,
			5254, 5270, 5312, 5338, 5384, 5434, 5474, 5502, 5536, 5560,
			5588, 5624, 5650, 5670, 5700, 5734, 5764
		};

		/// <summary>
		/// Same form as DefaultFeatureIds, with a partly different selection and order of ids. It
		/// is used only for the edition string at resource 1020.
		/// </summary>
		private static readonly int[] AlternateFeatureIds =
		{
			1958, 1992, 2018, 2056, 2082, 2136, 2172, 2196, 2230, 2270,
			2312, 2428, 2472, 2336, 2382, 5808, 2492, 2532, 2584, 2612,
			2650, 2678, 2732, 2756, 2796, 2848, 2896, 2924, 2972, 3014,
			3072, 3124, 3166, 3210, 3244, 3288, 3338, 3374, 3394, 3426,
			3458, 3500, 3532, 3574, 3602, 2196, 3630, 3692, 3738, 3764,
			3796, 3830, 3848, 3874, 3922, 4002, 4036, 4068, 4104, 4152,
			4244, 4276, 4324, 4352, 4402, 4434, 4484, 4554, 4604, 2270,
			4624, 4660, 4684, 4724, 4748, 4770, 3950, 4798, 4846, 4902,
			4926, 4968, 4992, 5034, 5068, 5154, 5188, 5224, 5254, 5270,
			5312, 5338, 5384, 5434, 5502, 5536, 5560, 5588, 5624, 5650,
			5670, 5700
		};

		/// <summary>
		/// Registers the features available for the edition of the specified product.
		/// </summary>
		/// <param name="productInfo">Information about the installed product.</param>
		/// <param name="features">The container that receives the features.</param>
		public static void RegisterEditionFeatures(IProductInfo productInfo, IFeaturesContainer features)
		{
			string edition = productInfo.GetString(ProductInfoString.Edition);
			// String == is an ordinal, case-sensitive comparison, so an edition that differs only
			// in case matches neither branch and falls through to the exception.
			if (edition == StringResources.Instance.GetString(168) || edition == StringResources.Instance.GetString(5800))
			{
				AddFeatures(features, DefaultFeatureIds);
				return;
			}
			if (edition == StringResources.Instance.GetString(1020))
			{
				AddFeatures(features, AlternateFeatureIds);
				return;
			}
			// The message uses the edition's display name rather than the raw edition string
			// compared above.
			string editionName = productInfo.GetString(ProductInfoString.EditionName);
			throw new EditionNotRegisterException(string.Format(SR.NotSupportedEditionCommandLine, editionName));
		}

		private static void AddFeatures(IFeaturesContainer features, int[] featureIds)
		{
			// Names are resolved and added in array order, with one AddFeature call per entry.
			foreach (int featureId in featureIds)
				features.AddFeature(StringResources.Instance.GetString(featureId));
		}
	}
}
