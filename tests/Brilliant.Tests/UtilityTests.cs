/*
 * Tests FileHelper and XmlHelper against files written into a temporary folder that each test
 * instance creates and Dispose deletes. Project writes a file whose elements sit in a default XML
 * namespace, read through the pf prefix with that namespace passed in. Config writes a plain file
 * that is read without a namespace. The cases cover emptying a folder, parsing file names, reading
 * one node or many, missing nodes, parallel reads and writes back to disk.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Brilliant.Utility;
using Xunit;

namespace Brilliant.Tests
{
    public class UtilityTests : IDisposable
    {
        private const string MsBuild = "http://schemas.microsoft.com/developer/msbuild/2003";
        /// <summary>
        /// xUnit builds a new instance per test, so each test gets its own folder.
        /// </summary>
        private readonly string dir = Directory.CreateTempSubdirectory().FullName;

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        private string Write(string name, string xml)
        {
            string path = Path.Combine(dir, name);
            File.WriteAllText(path, xml);
            return path;
        }

        private string Project()
        {
            // The elements are in the default namespace, which is why reads of this file map pf to
            // it through the namespace argument.
            return Write("p.csproj", "<Project xmlns=\"" + MsBuild + "\"><ItemGroup><Compile Include=\"A.cs\" /><Compile Include=\"B.cs\" /></ItemGroup>"
                + "<PropertyGroup><AssemblyName>Demo</AssemblyName></PropertyGroup></Project>");
        }

        private string Config()
        {
            return Write("config.xml", "<config><item key=\"a\">1</item><item key=\"b\">2</item></config>");
        }

        [Fact]
        public void DeleteDirEmptiesTheFolderAndKeepsIt()
        {
            Write("a.txt", "a");
            Directory.CreateDirectory(Path.Combine(dir, "sub"));
            // Write accepts a relative path, so this puts b.txt inside sub.
            Write(Path.Combine("sub", "b.txt"), "b");

            Assert.True(FileHelper.DeleteDir(dir));
            Assert.True(Directory.Exists(dir));
            Assert.Empty(Directory.EnumerateFileSystemEntries(dir));
        }

        [Fact]
        public void FileNameRules()
        {
            Assert.Equal("b.txt", FileHelper.GetFileNamePhy(@"C:\a\b.txt"));
            Assert.Equal("b.txt", FileHelper.GetFileNamePhy("b.txt"));
            Assert.Equal("logo.png", FileHelper.GetFileNameVirtual("/img/logo.png"));
            Assert.Equal("logo.png", FileHelper.GetFileNameVirtual("logo.png"));
            // The extension is the text after the last dot, without the dot; a name with no dot
            // comes back whole.
            Assert.Equal("gz", FileHelper.GetFileExtension("a.tar.gz"));
            Assert.Equal("readme", FileHelper.GetFileExtension("readme"));
            Assert.Equal("a.tar", FileHelper.RemoveFileExtension("a.tar.gz"));
            Assert.True(FileHelper.IsImage("PHOTO.JPG"));
            Assert.False(FileHelper.IsImage("notes.txt"));
        }

        [Fact]
        public void XmlHelperReadsNodes()
        {
            string project = Project();
            Assert.Equal("A.cs", XmlHelper.GetNodeValue(project, "//pf:Compile", "Include", MsBuild));
            Assert.Equal("Demo", XmlHelper.GetNodeValue(project, "//pf:AssemblyName", null, MsBuild));
            Assert.Equal(new[] { "A.cs", "B.cs" }, XmlHelper.GetNodesValue(project, "//pf:Compile", "Include", MsBuild));
            // A missing node yields an empty string rather than null or an exception.
            Assert.Equal("", XmlHelper.GetNodeValue(project, "//pf:Missing", "Include", MsBuild));

            string config = Config();
            // XPath positions count from 1, so item[2] is the second item, whose key is b.
            Assert.Equal("b", XmlHelper.GetNodeValue(config, "//item[2]", "key"));
            Assert.Equal(new[] { "1", "2" }, XmlHelper.GetNodesValue(config, "//item", null));
            Assert.Equal("", XmlHelper.GetNodeValue(config, "//missing", "key"));
        }

        [Fact]
        public void XmlHelperServesConcurrentCallers()
        {
            string project = Project();
            string other = Write("q.csproj", "<Project xmlns=\"urn:other\"><Compile Include=\"Q.cs\" /></Project>");
            // The 4000 iterations alternate between two files with different namespaces, so
            // concurrent calls must not mix up each other's namespace or results.
            Parallel.For(0, 4000, i =>
            {
                if (i % 2 == 0)
                    Assert.Equal("A.cs", XmlHelper.GetNodeValue(project, "//pf:Compile", "Include", MsBuild));
                else
                    Assert.Equal("Q.cs", XmlHelper.GetNodeValue(other, "//pf:Compile", "Include", "urn:other"));
            });
        }

        [Fact]
        public void SetNodeValueWritesTheFile()
        {
            string config = Config();
            // The change is checked twice, by a new read and in the file's raw text, so it must
            // reach the disk and not stay only in memory.
            XmlHelper.SetNodeValue(config, "//item", "key", "z");
            Assert.Equal("z", XmlHelper.GetNodeValue(config, "//item", "key"));
            Assert.Contains("key=\"z\"", File.ReadAllText(config));

            string project = Project();
            XmlHelper.SetNodeValue(project, "//pf:Compile", "Include", "C.cs", MsBuild);
            Assert.Equal("C.cs", XmlHelper.GetNodeValue(project, "//pf:Compile", "Include", MsBuild));
            Assert.Contains("Include=\"C.cs\"", File.ReadAllText(project));
        }
    }
}
