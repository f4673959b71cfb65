using System;

namespace Devart.SytaTor.DataGeneration
{
	/// <summary>
	/// A value of a weighted list: it is drawn Weight times as often as a value of weight 1.
	/// </summary>
	[Serializable]
	public class WeightedListItem
	{
		public WeightedListItem()
		{
		}

		public WeightedListItem(object value, int weight)
		{
			Value = value;
			Weight = weight;
		}

		public object Value { get; set; }

		public int Weight { get; set; }
	}
}
