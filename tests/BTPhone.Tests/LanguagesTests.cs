/*
 * This test collects the text keys that the solution's source asks for and checks that every XAML
 * file under BTPhone/Languages defines each one as an x:Key. Keys come from regular expressions
 * run over .cs and .xaml files. Keys that the program builds at run time from a prefix and a
 * number or an enum name are added by hand, since no literal shows them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using BTPhone.Model;
using Xunit;

namespace BTPhone.Tests
{
    /// <summary>
    /// Every text key the program asks for exists in each language file; a missing key throws at
    /// run time.
    /// </summary>
    public class LanguagesTests
    {
        /// <summary>
        /// This walks up the parent folders from the test assembly's folder until it finds the one
        /// holding BTPhone.sln.
        /// </summary>
        static string Root
        {
            get
            {
                var dir = new DirectoryInfo(Path.GetDirectoryName(typeof(LanguagesTests).Assembly.Location));
                while (!File.Exists(Path.Combine(dir.FullName, "BTPhone.sln")))
                    dir = dir.Parent;
                return dir.FullName;
            }
        }

        /// <summary>
        /// Each pattern must capture the key in group 1. Folders named obj and tests, and files
        /// ending in .Legacy.cs, are skipped, so keys found in those files do not count as used.
        /// </summary>
        static IEnumerable<string> Matches(string pattern, string searchPattern)
        {
            var files = Directory.GetFiles(Root, searchPattern, SearchOption.AllDirectories)
                .Where(f => !f.Contains(Path.DirectorySeparatorChar + "obj" + Path.DirectorySeparatorChar) && !f.EndsWith(".Legacy.cs")
                    && !f.Contains(Path.DirectorySeparatorChar + "tests" + Path.DirectorySeparatorChar));
            foreach (string f in files)
                foreach (Match m in Regex.Matches(File.ReadAllText(f), pattern))
                    yield return m.Groups[1].Value;
        }

        static HashSet<string> UsedKeys()
        {
            // For example, GetString("CallerID.Answer") yields CallerID.Answer.
            var keys = new HashSet<string>(Matches("GetString\\(\"([^\"]+)\"\\)", "*.cs"));
            keys.UnionWith(Matches("GetLocalizedString\\(\"([^\"]+)\"\\)", "*.cs"));
            // Texts of commands and contact actions, shown through the LocalizedText converter.
            keys.UnionWith(Matches("RelayUICommand\\([^;]*?\"([^\"]+)\"\\)", "*.cs"));
            // This matches base("Key") or base("Key", "Other"), and only the first string is taken
            // as a key.
            keys.UnionWith(Matches("base\\(\"([^\"]+)\"(?:, \"[^\"]+\")?\\)", "*.cs"));
            // In XAML, {conv:Text Foo.Bar} yields Foo.Bar.
            keys.UnionWith(Matches("\\{conv:Text ([^}]+)\\}", "*.xaml"));
            // The bare DialPad.BtnSymbols literal is replaced by the ten keys DialPad.BtnSymbols0
            // to DialPad.BtnSymbols9.
            keys.Remove("DialPad.BtnSymbols");
            for (int i = 0; i < 10; i++)
                keys.Add("DialPad.BtnSymbols" + i);
            // Each ConnectionState name needs two keys, for example Status.X and Status.Switch.X.
            foreach (string state in Enum.GetNames(typeof(ConnectionState)))
            {
                keys.Add("Status." + state);
                keys.Add("Status.Switch." + state);
            }
            return keys;
        }

        [Fact]
        public void EveryKeyExistsInEachLanguageFile()
        {
            XNamespace x = "http://schemas.microsoft.com/winfx/2006/xaml";
            var files = Directory.GetFiles(Path.Combine(Root, "BTPhone", "Languages"), "*.xaml");
            var used = UsedKeys();
            // These checks keep the test from passing vacuously: a broken pattern or folder would
            // find no keys and then report nothing missing.
            Assert.True(files.Length >= 2);
            Assert.Contains("CallerID.Answer", used);
            Assert.Contains("BT.DeviceNotInList", used);
            foreach (string f in files)
            {
                var defined = XDocument.Load(f).Root.Elements().Select(e => (string)e.Attribute(x + "Key"));
                // On failure, the message lists each missing key together with its file name.
                Assert.Empty(used.Except(defined).Select(k => Path.GetFileName(f) + ": " + k));
            }
        }
    }
}
