/*
 * Checks FileSystemHelpers against a real temporary folder. A folder holding one subfolder and one
 * file must be listed with full paths. A missing folder must make both Try methods return false
 * with null outputs, and must write the exception to the error console once per call.
 */
using System.IO;
using Xunit;

namespace Rock.Tests
{
    public class FileSystemTests
    {
        [Fact]
        public void ListsTheDirectoriesAndFilesOfAFolder()
        {
            // The random suffix keeps separate runs from sharing or colliding on one folder.
            string folder = Path.Combine(Path.GetTempPath(), "rock-a01-" + Path.GetRandomFileName());
            Directory.CreateDirectory(Path.Combine(folder, "sub"));
            File.WriteAllText(Path.Combine(folder, "file.txt"), "");
            try
            {
                Assert.True(FileSystemHelpers.TryGetDirectories(folder, out string[] dirs));
                Assert.True(FileSystemHelpers.TryGetFiles(folder, out string[] files));

                // Results are full paths built from the folder, not bare names.
                Assert.Equal(new[] { Path.Combine(folder, "sub") }, dirs);
                Assert.Equal(new[] { Path.Combine(folder, "file.txt") }, files);
            }
            finally
            {
                // The recursive delete in finally removes the folder even when an assert fails.
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void AMissingFolderLogsTheExceptionAndFails()
        {
            string missing = Path.Combine(Path.GetTempPath(), "rock-a01-missing-" + Path.GetRandomFileName());
            string[] dirs = null, files = null;
            bool gotDirs = true, gotFiles = true;

            // ConsoleCapture.Errors runs the action and returns what it wrote to the error stream.
            // The count of 2 below needs both calls to log.
            string errors = ConsoleCapture.Errors(() =>
            {
                gotDirs = FileSystemHelpers.TryGetDirectories(missing, out dirs);
                gotFiles = FileSystemHelpers.TryGetFiles(missing, out files);
            });

            // Both methods must fail, and both out arrays stay null instead of becoming empty
            // arrays.
            Assert.False(gotDirs || gotFiles);
            Assert.Null(dirs);
            Assert.Null(files);
            Assert.Equal(2, System.Text.RegularExpressions.Regex.Matches(errors, "DirectoryNotFoundException").Count);
        }
    }
}
