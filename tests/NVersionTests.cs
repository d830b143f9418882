/*
 * Runs the nversion program in-process against a metadata file and checks its console output, exit
 * code and the files it writes. Each test gets a fresh temporary folder holding a copy of the
 * sample metadata, deleted again in Dispose, so tests that change the file start from the same
 * version. _run invokes the assembly's entry point with the given arguments, captures Console.Out
 * and moves Environment.ExitCode into a static field, resetting it to 0 for the test process. The
 * checks then read the metadata's Version parts or compare file text before and after a run.
 */
using System;
using System.IO;
using System.Reflection;
using System.Xml.Linq;
using Xunit;

namespace org.ralnovel.Tests
{
	/// <summary>
	/// Runs nversion's Main as the command line does, on a copy of the sample metadata file in a
	/// temporary folder.
	/// </summary>
	public class NVersionTests : IDisposable
	{
		/// <summary>
		/// A random folder name under the temp path keeps one test's files apart from the next
		/// test's.
		/// </summary>
		private readonly string _folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
		private readonly string _metadataFileName;
		/// <summary>
		/// Static, so it is shared; the assembly-wide setting that disables test parallelization
		/// keeps two runs from overwriting it at once.
		/// </summary>
		private static int _exitCode;

		public NVersionTests()
		{
			Directory.CreateDirectory(_folder);
			_metadataFileName = Path.Combine(_folder, "Sample.sln.metadata.xml");
			File.Copy("Sample.sln.metadata.xml", _metadataFileName);
		}

		public void Dispose()
		{
			Directory.Delete(_folder, true);
		}

		private static string _run(params string[] args)
		{
			TextWriter original = Console.Out;
			StringWriter output = new StringWriter();
			Console.SetOut(output);
			try
			{
				// The entry point of the loaded nversion assembly receives the arguments as one
				// string array, as from a command line.
				Assembly.Load("nversion").EntryPoint.Invoke(null, new object[] { args });
			}
			finally
			{
				Console.SetOut(original);
				// The run's exit code is saved first and then reset, so a failing run does not
				// become the exit code of the test process or of the next run.
				_exitCode = Environment.ExitCode;
				Environment.ExitCode = 0;
			}
			return output.ToString();
		}

		private string _version(string part)
		{
			// The file is loaded again on each call, so the value reflects what the last run wrote
			// to disk.
			return XDocument.Load(_metadataFileName).Root.Element("Version").Element(part).Value;
		}

		[Fact]
		public void HelpPrintsUsage()
		{
			// With no arguments the program prints its usage text and is expected to report no
			// fatal error.
			string output = _run();

			Assert.Contains("Usage:", output);
			Assert.Contains("nversion [/RunMode: /MetadataFileName:", output);
			Assert.DoesNotContain("fatal", output);
		}

		[Fact]
		public void GetVersionPrintsVersion()
		{
			string output = _run("/RunMode:GetVersion", "/MetadataFileName:" + _metadataFileName);

			// The sample metadata holds version 1.0.12.73.
			Assert.Contains("1.0.12.73 is current version in " + _metadataFileName + ".", output);
			Assert.Equal(0, _exitCode);
		}

		[Fact]
		public void SetVersionWritesAllFourParts()
		{
			_run("/RunMode:SetVersion", "/MetadataFileName:" + _metadataFileName, "/NewVersion:2.3.4.5");

			Assert.Equal(new[] { "2", "3", "4", "5" }, new[] { _version("Major"), _version("Minor"), _version("Patch"), _version("Build") });
		}

		[Fact]
		public void IncrementBuildAddsOneToBuildOnly()
		{
			_run("/RunMode:IncrementBuild", "/MetadataFileName:" + _metadataFileName);

			// Only Build goes from 73 to 74; the other version parts and the Label stay as they
			// were.
			Assert.Equal(new[] { "1", "0", "12", "74", "First release" }, new[] { _version("Major"), _version("Minor"), _version("Patch"), _version("Build"), _version("Label") });
		}

		[Fact]
		public void CopyToProjectRewritesSpacedAttributes()
		{
			string projectFileName = Path.Combine(_folder, "MyProject", "MyProject.csproj");
			// AssemblyInfo.cs is looked up in the Properties folder beside the project file.
			string assemblyInfoFileName = Path.Combine(_folder, "MyProject", "Properties", "AssemblyInfo.cs");
			Directory.CreateDirectory(Path.GetDirectoryName(assemblyInfoFileName));
			string[] attributes = { "Configuration", "Company", "Product", "Copyright", "Trademark", "Culture", "Version", "FileVersion", "InformationalVersion" };
			// Every attribute is written in the spaced form ( "old" ) that the program rewrites.
			string[] lines = Array.ConvertAll(attributes, name => "[assembly: Assembly" + name + "( \"old\" )]");
			File.WriteAllLines(assemblyInfoFileName, lines);
			// A final AssemblyCompany line without spaces inside the parentheses is expected to
			// stay unchanged.
			File.AppendAllText(assemblyInfoFileName, "[assembly: AssemblyCompany(\"old\")]\n");

			string output = _run("/RunMode:CopyToProject", "/MetadataFileName:" + _metadataFileName, "/ProjectFileName:" + projectFileName, "/ConfigurationName:Debug");

			string expected = string.Join("\n", new[]
			{
				"[assembly: AssemblyConfiguration( \"Debug\" )]",
				"[assembly: AssemblyCompany( \"Sample Company\" )]",
				"[assembly: AssemblyProduct( \"Sample Product\" )]",
				"[assembly: AssemblyCopyright( \"Copyright © Sample Company 2026\" )]",
				"[assembly: AssemblyTrademark( \"Sample™\" )]",
				"[assembly: AssemblyCulture( \"\" )]",
				"[assembly: AssemblyVersion( \"1.0.12.73\" )]",
				"[assembly: AssemblyFileVersion( \"1.0.12.73\" )]",
				"[assembly: AssemblyInformationalVersion( \"1.0.12.73\" )]",
				"[assembly: AssemblyCompany(\"old\")]",
				"",
			});
			// The empty last entry stands for the newline that ends the appended line.
			Assert.Equal(expected, File.ReadAllText(assemblyInfoFileName));
			Assert.Contains("\"AssemblyConfiguration\" value in AssemblyInfo.cs file in " + projectFileName + " has been updated to Debug.", output);
		}

		[Fact]
		public void BuildAboutWritesOutputAndLeavesMetadata()
		{
			string outputFileName = Path.Combine(_folder, "about.xml");
			string metadata = File.ReadAllText(_metadataFileName);

			_run("/RunMode:BuildAbout", "/MetadataFileName:" + _metadataFileName, "/OutputFileName:" + outputFileName, "/ConfigurationName:Debug");

			XElement about = XDocument.Load(outputFileName).Root;
			Assert.Equal("1.0.12.73", about.Element("Version").Element("Printable").Value);
			Assert.Equal("01.00.12.00073", about.Element("Version").Element("Sortable").Value);
			Assert.Equal("Debug", about.Element("Configuration").Element("Name").Value);
			Assert.Equal("Sample 1.0.12.73 (Nightly) «Debug»", about.Element("Build").Element("ShortName").Value);
			Assert.Equal("Sample, version 1.0.12.73, 'First release' (Development, Nightly) «Debug»", about.Element("Build").Element("FriendlyName").Value);
			// BuildAbout writes only the output file; the metadata text must stay byte for byte
			// the same.
			Assert.Equal(metadata, File.ReadAllText(_metadataFileName));
		}

		[Theory]
		[InlineData("/RunMode:SetVersion", "Message: No NewVersion parameter supplied.")]
		[InlineData("/NewVersion:1.2", "Type: System.IndexOutOfRangeException")]
		public void BadArgumentsPrintFatalMessageAndUsageAndChangeNothing(string argument, string reason)
		{
			string metadata = File.ReadAllText(_metadataFileName);

			string output = _run("/RunMode:SetVersion", argument, "/MetadataFileName:" + _metadataFileName);

			// Any failure prints the fatal message with the exception's type or message, sets exit
			// code 1, prints the usage and leaves the metadata file unchanged.
			Assert.Contains("A fatal exception occured in NVersion.", output);
			Assert.Equal(1, _exitCode);
			Assert.Contains(reason, output);
			Assert.Contains("Usage:", output);
			Assert.Equal(metadata, File.ReadAllText(_metadataFileName));
		}
	}
}
