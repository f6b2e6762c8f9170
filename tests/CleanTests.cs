/*
 * Runs the compiled cleaning program against a new temporary folder tree and checks both its
 * printed lines and what is left on disk. Each test builds folders under root, starts the program
 * as a separate dotnet process with a path as its argument, then compares the output. Dispose
 * removes the tree afterwards.
 */
namespace Foo.Tests
{
    using System;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using Xunit;

    public class CleanTests : IDisposable
    {
        /// <summary>
        /// Expected last line of every run that is given a path.
        /// </summary>
        private const string Closing = "Cleaned Directory. Press enter key to exit";
        private readonly string root = Directory.CreateTempSubdirectory().FullName;

        public void Dispose()
        {
            // The delete is recursive, so it also removes whatever the program left behind.
            Directory.Delete(root, true);
        }

        private string Under(string dir)
        {
            return Path.Combine(root, dir);
        }

        private void Make(params string[] dirs)
        {
            Array.ForEach(dirs, d => Directory.CreateDirectory(Under(d)));
        }

        // Runs the built program in a process of its own, as a user does, and returns its lines.
        private static string[] Run(params string[] args)
        {
            // Clean.dll is looked up in the test's base directory, and the test's arguments follow
            // it.
            ProcessStartInfo info = new ProcessStartInfo("dotnet", args.Prepend(Path.Combine(AppContext.BaseDirectory, "Clean.dll")));
            info.RedirectStandardOutput = true;
            using Process process = Process.Start(info);
            // ReadToEnd waits for the output to close. Dropping empty entries stops the trailing
            // newline from becoming a blank line.
            return process.StandardOutput.ReadToEnd().Split('\n', StringSplitOptions.RemoveEmptyEntries);
        }

        [Fact]
        public void DeletesTheFourFoldersAtAnyDepth()
        {
            string[] gone = { "bin", "a/obj", "a/b/Debug", "a/b/c/Release" };
            Make(gone);
            Make("a/keep");
            File.WriteAllText(Under("a/b/keep.txt"), "");

            string[] lines = Run(root);

            Assert.Equal(Closing, lines.Last());
            // Both sides are sorted, so the order in which folders are visited does not matter.
            Assert.Equal(gone.Select(d => "Deleted " + Under(d)).Order(), lines.SkipLast(1).Order());
            Assert.All(gone, d => Assert.False(Directory.Exists(Under(d))));
            Assert.True(Directory.Exists(Under("a/keep")) && File.Exists(Under("a/b/keep.txt")));
        }

        [Fact]
        public void MatchesCaseSensitivelyAndReportsNestedMatchAsDeleted()
        {
            // Only "obj" matches exactly, yet its nested "Debug" still gets its own "Deleted"
            // line.
            Make("BIN", "debug", "obj/Debug");

            Assert.Equal(new[] { "Deleted " + Under("obj"), "Deleted " + Under("obj/Debug"), Closing }, Run(root));
            Assert.True(Directory.Exists(Under("BIN")) && Directory.Exists(Under("debug")));
        }

        [Fact]
        public void MissingFolderPrintsOnlyClosingLineAndNoArgumentPrintsNothing()
        {
            Assert.Equal(new[] { Closing }, Run(Under("missing")));
            // With no argument, even the closing line is absent.
            Assert.Empty(Run());
        }
    }
}
