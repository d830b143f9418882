/*
 * Keeps a four-part version number (major, minor, patch, build) in a metadata XML file and pushes
 * it into other files, as directed by "/Name:value" command-line switches. Main sizes the console,
 * has _parseArgs turn the switches into an Arguments value, checks the switches the chosen RunMode
 * needs, and then calls one handler. Every handler loads the metadata with XDocument and reads
 * Root/Version/{Major,Minor,Patch,Build} into a VersionNumber. SetVersion and IncrementBuild save
 * the metadata back in place. CopyToProject rewrites the project's AssemblyInfo.cs with regular
 * expressions, and BuildAbout saves an enriched copy to a separate output file. Any exception sets
 * exit code 1 and prints the error details and the usage text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using System.IO;
using org.ralnovel.Common;
using org.ralnovel.Extensions;

namespace org.ralnovel.Tools.NVersion
{
   class Program
   {
      #region Public Data Structures & Enumerations
      /// <summary>
      /// Holds the four version parts as unsigned integers and formats them in two ways, one for
      /// display and one for text sorting.
      /// </summary>
      public class VersionNumber
      {
         public uint Major;
         public uint Minor;
         public uint Patch;
         public uint Build;

         #region Constructors
         public VersionNumber() 
         {
         }
         public VersionNumber( string version )
         {
            string[] parsed = version.Split(new char[]{'.','[',']'});

            Major = uint.Parse(parsed[0]);
            Minor = uint.Parse(parsed[1]);
            Patch = uint.Parse(parsed[2]);
            Build = uint.Parse(parsed[3]);
         }
         #endregion

         public string Printable
         {
            get
            {
               return string.Format("{0}.{1}.{2}.{3}", Major, Minor, Patch, Build);
            }
         }

         public string Sortable
         {
            get
            {
               string major = Major.ToString().PadLeft(2, '0');
               string minor = Minor.ToString().PadLeft(2, '0');
               string patch = Patch.ToString().PadLeft(2, '0');
               string build = Build.ToString().PadLeft(5, '0');

               return string.Format("{0}.{1}.{2}.{3}", major, minor, patch, build);
            }
         }
      }

      /// <summary>
      /// Main's checks compare the string fields with string.Empty, so they depend on _parseArgs
      /// assigning every string field. NewVersion stays null when no /NewVersion switch is given.
      /// </summary>
      public struct Arguments
      {
         public RunMode RunMode;
         public string MetadataFileName;
         public string ProjectFileName;
         public string ConfigurationName;
         public string OutputFileName;
         public VersionNumber NewVersion;
      }

      public enum RunMode
      {
         Help,
         GetVersion,
         SetVersion,
         IncrementBuild,
         CopyToProject,
         BuildAbout,
      }
      #endregion

      static void Main(string[] args)
      {
         try
         {
            #region Set Console Window Size In Try-Catch Block
            // Only IOException and NotSupportedException are swallowed, which is what the console
            // throws when there is no window to resize (IOException on Windows, NotSupportedException
            // in Mono's terminal). Any other exception, such as a size beyond the screen maximum,
            // falls through to the outer handler.
            try
            {
               // The width and height come from application settings, which default to 160 and 80.
               Console.WindowHeight = Properties.Settings.Default.WindowHeight;
               Console.WindowWidth = Properties.Settings.Default.WindowWidth;
            }
            catch( System.IO.IOException )
            {
            }
            catch( NotSupportedException )
            {
            }
            #endregion

            #region Parse Arguments
            Arguments arguments = _parseArgs(args);
            #endregion

            // Help, and any numeric RunMode that is not a defined member (for example
            // "/RunMode:9"), fall to the default branch and only print usage.
            switch (arguments.RunMode)
            {
               case RunMode.GetVersion:
               {
                  // Each case checks only the switches its handler reads, and the check is made
                  // before any file is touched.
                  Condition.Assert(arguments.MetadataFileName != string.Empty, new ArgumentException("No MetadataFileName parameter supplied."));

                  _getVersion(arguments);

                  break;
               }
               case RunMode.SetVersion:
               {
                  Condition.Assert(arguments.MetadataFileName != string.Empty, new ArgumentException("No MetadataFileName parameter supplied."));
                  Condition.Assert(arguments.NewVersion != null, new ArgumentException("No NewVersion parameter supplied."));

                  _setVersion(arguments);

                  break;
               }
               case RunMode.IncrementBuild:
               {
                  Condition.Assert(arguments.MetadataFileName != string.Empty, new ArgumentException("No MetadataFileName parameter supplied."));

                  _incrementBuild(arguments);

                  break;
               }
               case RunMode.CopyToProject:
               {
                  Condition.Assert(arguments.MetadataFileName != string.Empty, new ArgumentException("No MetadataFileName parameter supplied."));
                  Condition.Assert(arguments.ProjectFileName != string.Empty, new ArgumentException("No ProjectFileName parameter supplied."));

                  _copyToProject(arguments);

                  break;
               }
               case RunMode.BuildAbout:
               {
                  Condition.Assert(arguments.MetadataFileName != string.Empty, new ArgumentException("No MetadataFileName parameter supplied."));
                  Condition.Assert(arguments.ConfigurationName != string.Empty, new ArgumentException("No ConfigurationName parameter supplied."));
                  Condition.Assert(arguments.OutputFileName != string.Empty, new ArgumentException("No OutputFileName parameter supplied."));

                  _buildAbout(arguments);

                  break;
               }
               default:
               {
                  _showUsage();

                  break;
               }
            }
         }
         catch (System.Exception ex)
         {
            // A failed run exits with 1, so a calling build script sees the failure.
            Environment.ExitCode = 1;
            Console.ForegroundColor = ConsoleColor.Red;
            Console.WriteLine("A fatal exception occured in NVersion.");
            Console.ForegroundColor = ConsoleColor.DarkYellow;
            Console.WriteLine(string.Format("Type: {0}", ex.GetType().FullName));
            Console.WriteLine(string.Format("Message: {0}", ex.Message));
            Console.WriteLine(string.Format("Source: {0}", ex.Source));
            Console.WriteLine(string.Format("Stack Trace: {0}", ex.StackTrace));
            Console.WriteLine("");
            Console.ForegroundColor = ConsoleColor.Gray;

            // The usage text is printed after the error details, so a bad switch shows both the
            // cause and the correct syntax.
            _showUsage();
         }
         finally
         {
         }
      }

      #region Private Methods
      /// <summary>
      /// For each switch, the first argument that starts with the prefix wins, and later duplicates
      /// are ignored. Prefixes are matched case-sensitively, so "/runmode:GetVersion" is not
      /// recognised and the mode falls back to Help.
      /// </summary>
      private static Arguments _parseArgs(string[] args)
      {
         Arguments arguments = new Arguments();

         // Replace removes every occurrence of the prefix text, not only the leading one.
         var runModeArg = args.Where(arg => arg.StartsWith("/RunMode:")).FirstOrDefault().NullToEmpty().Replace("/RunMode:", string.Empty);
         if (runModeArg == string.Empty)
         {
            arguments.RunMode = RunMode.Help;
         }
         else
         {
            // Enum.Parse is case-sensitive and also accepts numbers, so "/RunMode:2" gives
            // SetVersion. An unknown name throws ArgumentException, which Main's handler reports
            // with exit code 1.
            arguments.RunMode = (RunMode)Enum.Parse(typeof(RunMode), runModeArg);
         }

         arguments.MetadataFileName = args.Where(arg => arg.StartsWith("/MetadataFileName:")).FirstOrDefault().NullToEmpty().Replace("/MetadataFileName:", string.Empty);

         var newVersionArg = args.Where(arg => arg.StartsWith("/NewVersion:")).FirstOrDefault().NullToEmpty().Replace("/NewVersion:", string.Empty);
         if (newVersionArg != string.Empty)
         {
            // The version string is parsed here, so a malformed /NewVersion fails during parsing,
            // before any RunMode runs.
            arguments.NewVersion = new VersionNumber(newVersionArg);
         }

         arguments.ProjectFileName = args.Where(arg => arg.StartsWith("/ProjectFileName:")).FirstOrDefault().NullToEmpty().Replace("/ProjectFileName:", string.Empty);
         arguments.ConfigurationName = args.Where(arg => arg.StartsWith("/ConfigurationName:")).FirstOrDefault().NullToEmpty().Replace("/ConfigurationName:", string.Empty);
         arguments.OutputFileName = args.Where(arg => arg.StartsWith("/OutputFileName:")).FirstOrDefault().NullToEmpty().Replace("/OutputFileName:", string.Empty);

         return arguments;
      }

      /// <summary>
      /// Only reads and prints the version. A metadata file without the Version element or any of
      /// its four children fails with a NullReferenceException or a parse exception.
      /// </summary>
      private static void _getVersion( Arguments arguments)
      {
         XDocument doc = XDocument.Load(arguments.MetadataFileName);
         VersionNumber version = new VersionNumber();

         version.Major = uint.Parse(doc.Root.Element("Version").Element("Major").Value);
         version.Minor = uint.Parse(doc.Root.Element("Version").Element("Minor").Value);
         version.Patch = uint.Parse(doc.Root.Element("Version").Element("Patch").Value);
         version.Build = uint.Parse(doc.Root.Element("Version").Element("Build").Value);

         Console.ForegroundColor = ConsoleColor.Green;
         Console.WriteLine("{0} is current version in {1}.", version.Printable, arguments.MetadataFileName);
      }

      /// <summary>
      /// Prints the old version before overwriting it, so the console log shows both values. Only
      /// the four Version children are changed, and every other element is saved back as loaded.
      /// </summary>
      private static void _setVersion(Arguments arguments)
      {
          XDocument doc = XDocument.Load(arguments.MetadataFileName);
          VersionNumber version = new VersionNumber();

          version.Major = uint.Parse(doc.Root.Element("Version").Element("Major").Value);
          version.Minor = uint.Parse(doc.Root.Element("Version").Element("Minor").Value);
          version.Patch = uint.Parse(doc.Root.Element("Version").Element("Patch").Value);
          version.Build = uint.Parse(doc.Root.Element("Version").Element("Build").Value);

          Console.ForegroundColor = ConsoleColor.Green;
          Console.WriteLine("Current version in {0} is {1}.", arguments.MetadataFileName, version.Printable);

          // These overwrite Value only and never create elements, so the four children must
          // already exist in the metadata.
          doc.Root.Element("Version").Element("Major").Value = arguments.NewVersion.Major.ToString();
          doc.Root.Element("Version").Element("Minor").Value = arguments.NewVersion.Minor.ToString();
          doc.Root.Element("Version").Element("Patch").Value = arguments.NewVersion.Patch.ToString();
          doc.Root.Element("Version").Element("Build").Value = arguments.NewVersion.Build.ToString();

          doc.Save(arguments.MetadataFileName);

          Console.ForegroundColor = ConsoleColor.Green;
          Console.WriteLine("Version in {0} has been updated to {1}.", arguments.MetadataFileName, arguments.NewVersion.Printable);
          Console.ForegroundColor = ConsoleColor.Gray;
      }

      private static void _copyToProject(Arguments arguments)
      {
         XDocument doc = XDocument.Load(arguments.MetadataFileName);

         string projectPath = Path.GetDirectoryName(arguments.ProjectFileName);

         #region Update AssemblyInfo's Constant Values
         string assemblyInfoFilename = Path.Combine(projectPath, @"Properties\AssemblyInfo.cs");
         string assemblyInfo = _readFile(assemblyInfoFilename);

         // Each pattern needs the exact spacing `[assembly: Name( "..." )]`, so an attribute
         // written as `[assembly: AssemblyCompany("x")]` does not match and is left as it is.
         // Because '.' does not cross line ends, ".*" stays within one line.
         assemblyInfo = _regexReplaceIfExists(assemblyInfo, "\\[assembly: AssemblyCompany\\( \".*\" \\)]", string.Format("[assembly: AssemblyCompany( \"{0}\" )]", doc.Root.Element("Company").Value));
         assemblyInfo = _regexReplaceIfExists(assemblyInfo, "\\[assembly: AssemblyProduct\\( \".*\" \\)]", string.Format("[assembly: AssemblyProduct( \"{0}\" )]", doc.Root.Element("Product").Value));
         assemblyInfo = _regexReplaceIfExists(assemblyInfo, "\\[assembly: AssemblyCopyright\\( \".*\" \\)]", string.Format("[assembly: AssemblyCopyright( \"{0}\" )]", doc.Root.Element("Copyright").Value));
         assemblyInfo = _regexReplaceIfExists(assemblyInfo, "\\[assembly: AssemblyTrademark\\( \".*\" \\)]", string.Format("[assembly: AssemblyTrademark( \"{0}\" )]", doc.Root.Element("Trademark").Value));
         assemblyInfo = _regexReplaceIfExists(assemblyInfo, "\\[assembly: AssemblyCulture\\( \".*\" \\)]", string.Format("[assembly: AssemblyCulture( \"{0}\" )]", doc.Root.Element("Culture").Value));
         #endregion

         #region AssemblyInfo's AssemblyVersion/AssemblyFileVersion/AssemblyInformationalVersion
         VersionNumber version = new VersionNumber();

         version.Major = uint.Parse(doc.Root.Element("Version").Element("Major").Value);
         version.Minor = uint.Parse(doc.Root.Element("Version").Element("Minor").Value);
         version.Patch = uint.Parse(doc.Root.Element("Version").Element("Patch").Value);
         version.Build = uint.Parse(doc.Root.Element("Version").Element("Build").Value);

         assemblyInfo = _regexReplaceIfExists(assemblyInfo, "\\[assembly: AssemblyVersion\\( \".*\" \\)]", string.Format("[assembly: AssemblyVersion( \"{0}\" )]", version.Printable));
         assemblyInfo = _regexReplaceIfExists(assemblyInfo, "\\[assembly: AssemblyFileVersion\\( \".*\" \\)]", string.Format("[assembly: AssemblyFileVersion( \"{0}\" )]", version.Printable));
         assemblyInfo = _regexReplaceIfExists(assemblyInfo, "\\[assembly: AssemblyInformationalVersion\\( \".*\" \\)]", string.Format("[assembly: AssemblyInformationalVersion( \"{0}\" )]", version.Printable));
         #endregion

          // The file is written even when none of the patterns matched, so the other attributes
          // are saved before the configuration step decides anything.
          _writeFile(assemblyInfoFilename, assemblyInfo);

         Console.ForegroundColor = ConsoleColor.Green;
          Console.WriteLine("Metadata in {0} has been copied to AssemblyInfo.cs file in {1}.", arguments.MetadataFileName, arguments.ProjectFileName);

         #region Set AssemblyInfo's Configuration Attribute Value
         // ConfigurationName is optional here. Main does not check it for this mode, so an empty
         // value means the AssemblyConfiguration attribute is left alone.
         if( arguments.ConfigurationName != string.Empty)
         {
            string newAssemblyInfo = assemblyInfo;
            newAssemblyInfo = _regexReplaceIfExists(newAssemblyInfo, "\\[assembly: AssemblyConfiguration\\( \".*\" \\)]", string.Format("[assembly: AssemblyConfiguration( \"{0}\" )]", arguments.ConfigurationName));
            // The contents differ only if the pattern matched and the new value changed the text.
            // When the attribute is missing or already holds this name, the second write is
            // skipped.
            if (newAssemblyInfo != assemblyInfo)
            {
               _writeFile(assemblyInfoFilename, newAssemblyInfo);

               Console.ForegroundColor = ConsoleColor.Green;
               Console.WriteLine("\"AssemblyConfiguration\" value in AssemblyInfo.cs file in {0} has been updated to {1}.", arguments.ProjectFileName, arguments.ConfigurationName);
            }
            else
            {
               Console.ForegroundColor = ConsoleColor.DarkGreen;
               Console.WriteLine("\"AssemblyConfiguration\" value in AssemblyInfo.cs file in {0} unchanged from {1}.", arguments.ProjectFileName, arguments.ConfigurationName);
            }
         }
         else
         {
            Console.ForegroundColor = ConsoleColor.DarkGreen;
            Console.WriteLine("\"AssemblyConfiguration\" value in AssemblyInfo.cs file in {0} has not been updated.  No command line parameter supplied for this value.", arguments.ProjectFileName);
         }
         #endregion

          Console.ForegroundColor = ConsoleColor.Gray;
      }

      /// <summary>
      /// Builds an enriched copy of the metadata: it adds formatted versions, the configuration
      /// name, build timestamps and two composed names. It saves the result to OutputFileName and
      /// leaves the metadata file unchanged on disk. The metadata must already contain Title,
      /// Version/Label, Configuration/Label and Build/Label, otherwise a NullReferenceException is
      /// thrown.
      /// </summary>
      private static void _buildAbout( Arguments arguments )
      {
         XDocument doc = XDocument.Load(arguments.MetadataFileName);
         VersionNumber version = new VersionNumber();

         version.Major = uint.Parse(doc.Root.Element("Version").Element("Major").Value);
         version.Minor = uint.Parse(doc.Root.Element("Version").Element("Minor").Value);
         version.Patch = uint.Parse(doc.Root.Element("Version").Element("Patch").Value);
         version.Build = uint.Parse(doc.Root.Element("Version").Element("Build").Value);

         // Printable and Configuration/Name must be added before ShortName and FriendlyName are
         // composed, because both names read those new elements back from the document.
         doc.Root.Element("Version").Add(new XElement("Printable", version.Printable));
         doc.Root.Element("Version").Add(new XElement("Sortable", version.Sortable));

         doc.Root.Element("Configuration").Add(new XElement("Name", arguments.ConfigurationName));

         DateTime now = DateTime.UtcNow;
         // A single UtcNow reading gives both stamps, so they describe the same instant. The "K"
         // specifier writes "Z" for the UTC value and the zone offset, such as "+02:00", for the
         // local one.
         doc.Root.Element("Build").Add(new XElement("BuildDateTimeUtc", now.ToString("yyyy'-'MM'-'dd'T'HH':'mm':'ssK")));
         doc.Root.Element("Build").Add(new XElement("BuildDateTimeLocal", now.ToLocalTime().ToString("yyyy'-'MM'-'dd'T'HH':'mm':'ssK")));

         string shortName = string.Format("{0} {1} ({2}) «{3}»", doc.Root.Element("Title").Value, doc.Root.Element("Version").Element("Printable").Value, doc.Root.Element("Build").Element("Label").Value, doc.Root.Element("Configuration").Element("Name").Value);
         doc.Root.Element("Build").Add(new XElement("ShortName", shortName));

         string friendlyName = string.Format("{0}, version {1}, '{2}' ({3}, {4}) «{5}»", doc.Root.Element("Title").Value, doc.Root.Element("Version").Element("Printable").Value, doc.Root.Element("Version").Element("Label").Value, doc.Root.Element("Configuration").Element("Label").Value, doc.Root.Element("Build").Element("Label").Value, doc.Root.Element("Configuration").Element("Name").Value);
         doc.Root.Element("Build").Add(new XElement("FriendlyName", friendlyName));

         doc.Save(arguments.OutputFileName);

         Console.ForegroundColor = ConsoleColor.Green;
         Console.WriteLine("\"About\" file {0} created from metadata in {1}.", arguments.OutputFileName, arguments.MetadataFileName);
         Console.ForegroundColor = ConsoleColor.Gray;
      }

      /// <summary>
      /// Only the Build element changes, and Major, Minor and Patch are saved back untouched.
      /// </summary>
      private static void _incrementBuild(Arguments arguments)
      {
         XDocument doc = XDocument.Load(arguments.MetadataFileName);
         VersionNumber version = new VersionNumber();

         version.Major = uint.Parse(doc.Root.Element("Version").Element("Major").Value);
         version.Minor = uint.Parse(doc.Root.Element("Version").Element("Minor").Value);
         version.Patch = uint.Parse(doc.Root.Element("Version").Element("Patch").Value);
         version.Build = uint.Parse(doc.Root.Element("Version").Element("Build").Value);

         Console.WriteLine("Current version in {0} is {1}.", arguments.MetadataFileName, version.Printable);

         uint build = version.Build;           
         // In C#'s default unchecked context, a build number of 4294967295 wraps to 0 and does not
         // throw.
         build++;
         doc.Root.Element("Version").Element("Build").Value = build.ToString();

         doc.Save(arguments.MetadataFileName);

         Console.ForegroundColor = ConsoleColor.Green;
         Console.WriteLine("Build number in {0} has been incremented to {1}.", arguments.MetadataFileName, build.ToString());
         Console.ForegroundColor = ConsoleColor.Gray;
      }

      // Read the contents of a file into a String and return it
      private static string _readFile(string fileName)
      {
         string contents;
         // The reader detects a byte-order mark to choose the encoding.
         TextReader tr = new StreamReader(fileName);
         contents = tr.ReadToEnd();
         tr.Close();

         return contents;
      }

      // Do a RegEx replace operation on a string if the expression exists
      private static string _regexReplaceIfExists(string sourceText, string findExpression, string replacementText)
      {
         // The match test comes before the replace so that text without the pattern is returned as
         // the same string, unchanged. Replace then substitutes every match, not just the first.
         Match m = Regex.Match(sourceText, findExpression);
         if (m.Success)
         {
            sourceText = Regex.Replace(sourceText, findExpression, replacementText);
         }

         return sourceText;
      }

      // Write the given string to a given file, overwriting the file if it exists
      private static void _writeFile(string fileName, string contents)
      {
         // StreamWriter with no encoding argument writes UTF-8 without a byte-order mark, whatever
         // encoding the file had when it was read.
         TextWriter tw = new StreamWriter(fileName);
         tw.Write(contents);
         tw.Close();
      }

      /// <summary>
      /// Writes the help text with coloured sections and sets the console colour back to gray at
      /// the end.
      /// </summary>
      private static void _showUsage()
      {
         Console.WriteLine("");
         Console.ForegroundColor = ConsoleColor.Green;
         Console.WriteLine("NVersion - A utility for handling versioning in Visual Studio solutions and projects.");
         Console.WriteLine("");
         Console.WriteLine("");
         Console.ForegroundColor = ConsoleColor.Cyan;
         Console.WriteLine("Usage:");
         Console.WriteLine("");
         Console.ForegroundColor = ConsoleColor.Magenta;
         Console.WriteLine("nversion [/RunMode: /MetadataFileName: (/ProjectFileName: /ConfigurationName: /OutputFileName:)]");
         Console.WriteLine("");
         Console.WriteLine("");
         Console.ForegroundColor = ConsoleColor.Yellow;
         Console.WriteLine("Where:");
         Console.ForegroundColor = ConsoleColor.Gray;
         Console.WriteLine("");
         Console.WriteLine(" /RunMode is one of the following values: Help, GetVersion, SetVersion, IncrementBuild, CopyToProject, BuildAbout");
         Console.WriteLine("");
         Console.WriteLine(" /MetadataFileName is the full name and path to the solutions metadata XML file.");
         Console.WriteLine("");
         Console.WriteLine(" /ProjectFileName is the full name and path to a particular project file within the specified solution.");
         Console.WriteLine("");
         Console.WriteLine(" /ConfigurationName is the value of a valid configuration name in the specified solution's configurations.");
         Console.WriteLine("");
         Console.WriteLine(" /OutputFileName is the full name and path to which the generated \"About\" XML file should be saved.");
         Console.WriteLine("");
         Console.WriteLine("Note that you must have a valid and well-formed metadata.xml file (generally in the same directory as your solution file).  The metadata filename is a required parameter in all usage scenarios.");
         Console.ForegroundColor = ConsoleColor.Gray;
         Console.WriteLine("");
         Console.WriteLine("");
         Console.ForegroundColor = ConsoleColor.Cyan;
         Console.WriteLine("Examples:");
         Console.WriteLine("");
         Console.ForegroundColor = ConsoleColor.White;
         Console.WriteLine("Gets the current version number from a metadata file:");
         Console.WriteLine("");
         Console.ForegroundColor = ConsoleColor.Gray;
         Console.WriteLine("nversion /RunMode:GetVersion /MetadataFileName:\"C:\\MySolution\\MySolution.sln.metadata.xml\"");
         Console.WriteLine("");
         Console.WriteLine("");
         Console.ForegroundColor = ConsoleColor.White;
         Console.WriteLine("Sets a new version number in the metadata file:");
         Console.WriteLine("");
         Console.ForegroundColor = ConsoleColor.Gray;
         Console.WriteLine("nversion /RunMode:SetVersion /MetadataFileName:\"C:\\MySolution\\MySolution.sln.metadata.xml\" /NewVersion:\"1.0.12.73\"");
         Console.WriteLine("");
         Console.WriteLine("");
         Console.ForegroundColor = ConsoleColor.White;
         Console.WriteLine("Increments the build number in the metadata file:");
         Console.WriteLine("");
         Console.ForegroundColor = ConsoleColor.Gray;
         Console.WriteLine("nversion /RunMode:IncrementBuild /MetadataFileName:\"C:\\MySolution\\MySolution.sln.metadata.xml\"");
         Console.WriteLine("");
         Console.WriteLine("");
         Console.ForegroundColor = ConsoleColor.White;
         Console.WriteLine("Copies the metadata into a project's AssemblyInfo.cs file (ConfigurationName param is optional):");
         Console.WriteLine("");
         Console.ForegroundColor = ConsoleColor.Gray;
         Console.WriteLine("nversion /RunMode:CopyToProject /MetadataFileName:\"C:\\MySolution\\MySolution.sln.metadata.xml\" /ProjectFileName:\"C:\\MySolution\\MyProject\\MyProject.csproj\" /ConfigurationName:\"Debug\"");
         Console.WriteLine("");
         Console.WriteLine("");
         Console.ForegroundColor = ConsoleColor.White;
         Console.WriteLine("Creates an \"About\" XML file from the metadata file(ConfigurationName param is optional):");
         Console.WriteLine("");
         Console.ForegroundColor = ConsoleColor.Gray;
         Console.WriteLine("nversion /RunMode:BuildAbout /MetadataFileName:\"C:\\MySolution\\MySolution.sln.metadata.xml\" /OutputFileName:\"C:\\MySolution\\about.xml\" /ConfigurationName:\"Debug\"");
         Console.ForegroundColor = ConsoleColor.Gray;
         Console.WriteLine("");
         Console.WriteLine("");
         Console.ForegroundColor = ConsoleColor.DarkYellow;
         Console.WriteLine("For more information visit http://www.ralnovel.org.");
         Console.WriteLine("");
         Console.WriteLine("");
         Console.ForegroundColor = ConsoleColor.Gray;
      }
      #endregion    
   }
}
