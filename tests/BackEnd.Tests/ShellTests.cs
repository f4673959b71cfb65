/*
 * Checks the shell that ShellHost starts: which features each edition turns on, how command-line
 * switches are matched against the registered verbs and which exit code results, and how a
 * composite event delivers to filtered and unfiltered subscribers.
 */
using System.ComponentModel;
using System.Linq;
using Xunit;

namespace BackEnd.Tests
{
	public class ShellTests
	{
		/// <summary>
		/// Each case gives an edition, its expected feature count, and whether DocumenterCmd is
		/// available; DataGeneratorCmd must be on in every case.
		/// </summary>
		[Theory]
		[InlineData("Ent", 37, true)]
		[InlineData("Ru", 37, true)]
		[InlineData("Pro", 27, false)]
		public void EditionTurnsOnItsFeatures (string edition, int count, bool documenter)
		{
			ShellHost.Run run = ShellHost.Start(edition);
			using (run.Shell)
			{
				Assert.Equal(count, ((Devart.Shell.FeaturesContainer)run.Shell.Features).Features.Count());
				Assert.True(run.Shell.Features.IsAvailable("DataGeneratorCmd"));
				Assert.Equal(documenter, run.Shell.Features.IsAvailable("DocumenterCmd"));
			}
		}

		[Fact]
		public void OtherEditionTurnsOnNoFeature ()
		{
			// With a null edition, the feature container starts empty.
			ShellHost.Run run = ShellHost.Start(null);
			using (run.Shell)
				Assert.Empty(((Devart.Shell.FeaturesContainer)run.Shell.Features).Features);
		}

		[Fact]
		public void NoSwitchPrintsTheVerbsAndEndsWithUsageError ()
		{
			ShellHost.Run run = ShellHost.Start("Ent");
			using (run.Shell)
			{
				// With no switch the shell ends with this code and prints the usage text, which
				// lists every registered verb with a leading slash.
				Assert.Equal(10, run.ExitCode);
				Assert.Contains("Usage:", run.Output);
				foreach (string verb in run.Shell.CommandLineVerbs)
					Assert.Contains("/" + verb, run.Output);
			}
		}

		[Fact]
		public void KnownSwitchRunsItsProvider ()
		{
			// One known verb with two /projfile switches runs that verb's provider. The exit code
			// is not the usage error's, and no usage text is printed.
			ShellHost.Run run = ShellHost.Start("Ent", "/generatedata", "/projfile:a.dgen", "/projfile:b.dgen");
			using (run.Shell)
			{
				Assert.Contains("generatedata", run.Shell.CommandLineVerbs);
				Assert.Equal(11, run.ExitCode);
				Assert.DoesNotContain("Usage:", run.Output);
			}
		}

		[Fact]
		public void UnknownSwitchEndsWithUsageError ()
		{
			ShellHost.Run run = ShellHost.Start("Ent", "/nosuchverb");
			using (run.Shell)
			{
				Assert.Equal(10, run.ExitCode);
				// The unknown switch is echoed on the error stream, not the output.
				Assert.Contains("/nosuchverb", run.Error);
			}
		}

		[Fact]
		public void FilteredSubscriptionGetsWhatItsFilterPassesAndItsTokenEndsItAlone ()
		{
			Devart.Shell.CompositePresentationEvent<int> numbers = new Devart.Shell.CompositePresentationEvent<int>();
			System.Collections.Generic.List<int> even = new System.Collections.Generic.List<int>();
			System.Collections.Generic.List<int> all = new System.Collections.Generic.List<int>();
			// The filter passes only even numbers. With PublisherThread the handler runs during
			// Publish, which the assertions below depend on.
			Devart.Shell.SubscriptionToken token = numbers.Subscribe(even.Add, Devart.Shell.ThreadOption.PublisherThread, false, n => n % 2 == 0);
			numbers.Subscribe(all.Add);
			numbers.Publish(1);
			numbers.Publish(2);
			numbers.Unsubscribe(token);
			// A null token is accepted without an exception and removes nothing.
			numbers.Unsubscribe((Devart.Shell.SubscriptionToken)null);
			numbers.Publish(4);
			// "even" got only 2: 1 failed the filter, and 4 came after its token was removed. The
			// unfiltered subscriber got all three.
			Assert.Equal(new[] { 2 }, even);
			Assert.Equal(new[] { 1, 2, 4 }, all);
		}
	}
}
