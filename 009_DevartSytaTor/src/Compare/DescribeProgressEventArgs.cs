using System;

namespace Devart.SytaTor.Compare
{
	/// <summary>
	/// How far the reading of one side has come: the group and object read and the position in percent (100 when done).
	/// </summary>
	public class DescribeProgressEventArgs : EventArgs
	{
		public string GroupName { get; set; }

		public string SubGroupName { get; set; }

		public string ObjectName { get; set; }

		public int Position { get; set; }

		/// <summary>
		/// The first and last of the objects the step reads now (counted from 1).
		/// </summary>
		public int IndexFrom { get; set; }

		public int IndexTo { get; set; }
	}
}
