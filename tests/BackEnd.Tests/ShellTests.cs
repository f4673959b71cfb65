using System.ComponentModel;
using System.Linq;
using Xunit;

namespace BackEnd.Tests
{
	public class ShellTests
	{
		[Fact]
		public void LicenceCheckRefusesWithoutLicence ()
		{
			ShellHost.SetLicence(null);
			Assert.Throws<LicenseException>(() => LicenseManager.Validate(typeof(Startup.Program)));
		}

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
				Assert.Equal(10, run.ExitCode);
				Assert.Contains("Usage:", run.Output);
				foreach (string verb in run.Shell.CommandLineVerbs)
					Assert.Contains("/" + verb, run.Output);
			}
		}

		[Fact]
		public void KnownSwitchRunsItsProvider ()
		{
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
				Assert.Contains("/nosuchverb", run.Error);
			}
		}
	}
}
