/*
 * Presents two option groups as one, so code that takes a single IOptionGroup, such as the
 * serializer or CopyTo, reaches both. Every call made for one name is routed by GroupOf, while
 * defaults, the name list and cloning cover both groups.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Devart.Shell;

namespace Devart.SytaTor.Compare
{
	/// <summary>
	/// A comparison's options and its synchronization's as one group: an option is read from and written to the group
	/// that has it, the comparison's first.
	/// </summary>
	public class ComparisonOptionsContainer : IOptionGroup, ICloneable
	{
		public ComparisonOptionsContainer(IOptionGroup comparisonOptions, IOptionGroup synchronizationOptions)
		{
			ComparisonOptions = comparisonOptions;
			SynchronizationOptions = synchronizationOptions;
		}

		public IOptionGroup ComparisonOptions { get; }

		public IOptionGroup SynchronizationOptions { get; }

		public string Name { get; set; }

		public IEnumerable<string> OptionNames
		{
			// A name both groups have appears once, and reads and writes for it reach the
			// comparison group only.
			get { return ComparisonOptions.OptionNames.Concat(SynchronizationOptions.OptionNames).Distinct(); }
		}

		public object GetValue(string optionName)
		{
			return GroupOf(optionName).GetValue(optionName);
		}

		public void SetValue(string optionName, object value)
		{
			// A name neither group supports goes to the synchronization group, whose own SetValue
			// decides what happens.
			GroupOf(optionName).SetValue(optionName, value);
		}

		public bool IsOptionSupported(string optionName)
		{
			return ComparisonOptions.IsOptionSupported(optionName) || SynchronizationOptions.IsOptionSupported(optionName);
		}

		public void SetDefaults()
		{
			ComparisonOptions.SetDefaults();
			SynchronizationOptions.SetDefaults();
		}

		public void CopyTo(IOptionGroup optionGroup)
		{
			// Only names the receiving group supports are copied, so copying to a group with fewer
			// options skips the rest.
			foreach (string name in OptionNames.Where(optionGroup.IsOptionSupported))
				optionGroup.SetValue(name, GetValue(name));
		}

		public object Clone()
		{
			IOptionGroup comparisonOptions = (IOptionGroup)ComparisonOptions.Clone();
			// One group standing for both parts stays one group.
			IOptionGroup synchronizationOptions = ReferenceEquals(SynchronizationOptions, ComparisonOptions) ? comparisonOptions : (IOptionGroup)SynchronizationOptions.Clone();
			return new ComparisonOptionsContainer(comparisonOptions, synchronizationOptions) { Name = Name };
		}

		private IOptionGroup GroupOf(string optionName)
		{
			return ComparisonOptions.IsOptionSupported(optionName) ? ComparisonOptions : SynchronizationOptions;
		}
	}
}
