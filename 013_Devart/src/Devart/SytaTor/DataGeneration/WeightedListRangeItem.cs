using System;

namespace Devart.SytaTor.DataGeneration
{
	/// <summary>
	/// A range of values a weighted list draws from, From to To.
	/// </summary>
	[Serializable]
	public class WeightedListRangeItem
	{
		public WeightedListRangeItem()
		{
		}

		public WeightedListRangeItem(object from, object to)
		{
			From = from;
			To = to;
		}

		public object From { get; set; }

		public object To { get; set; }
	}
}
