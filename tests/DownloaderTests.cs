/*
 * These tests check the downloader executable by starting it under mono with a source file URI and
 * a target path. Each test then checks the exit code, the target file's contents and the log file
 * written beside the executable. Run starts the process, collects its console text and returns the
 * exit code. TempDir gives each test a folder of its own. Tests that read the shared log delete it
 * before the run, so the log they read can only come from that run.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Runs bin/downloader.exe as a process under Mono, as its users do.
    /// </summary>
    public class DownloaderTests
    {
        /// <summary>
        /// Two folders above the test assembly's base directory; other test classes build their
        /// paths from this root as well.
        /// </summary>
        public static readonly string Root = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", ".."));
        static readonly string Exe = Path.Combine(Root, "bin", "downloader.exe");
        /// <summary>
        /// The log sits next to the executable it belongs to, named as the executable plus ".log",
        /// so a copied executable gets a log of its own.
        /// </summary>
        static readonly string Log = Exe + ".log";

        public static int Run(string exe, string args, out string output)
        {
            // Only the executable path is quoted here; args are appended as given, so each caller
            // quotes its own arguments.
            var info = new ProcessStartInfo("mono", "\"" + exe + "\" " + args)
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            using (var p = Process.Start(info))
            {
                // output holds standard output followed by standard error; callers that pass `out
                // _` use only the exit code.
                output = p.StandardOutput.ReadToEnd() + p.StandardError.ReadToEnd();
                p.WaitForExit();
                return p.ExitCode;
            }
        }

        public static string TempDir()
        {
            // The "N" format gives 32 hex digits without hyphens, so every call makes a new, empty
            // folder under the system temp path.
            string dir = Path.Combine(Path.GetTempPath(), "tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        [Fact]
        public void DownloadsToTmpThenRenamesAndLogsSuccess()
        {
            string dir = TempDir();
            string source = Path.Combine(dir, "source.txt");
            string target = Path.Combine(dir, "target.txt");
            File.WriteAllText(source, "payload");
            // The target starts as "old" so the test can tell that it was replaced.
            File.WriteAllText(target, "old");
            File.Delete(Log);
            // The exit code 0 marks success; AbsoluteUri turns the local path into a file URI.
            Assert.Equal(0, Run(Exe, "\"" + new Uri(source).AbsoluteUri + "\" \"" + target + "\"", out _));
            Assert.Equal("payload", File.ReadAllText(target));
            // No target.tmp may remain after the download is moved onto the target.
            Assert.False(File.Exists(target + ".tmp"));
            Assert.Contains("ResultCode = 0", File.ReadAllText(Log));
        }

        [Fact]
        public void WrongArgumentCountExitsOneWithoutLog()
        {
            File.Delete(Log);
            // One argument instead of two gives exit code 1, and no log is written.
            Assert.Equal(1, Run(Exe, "only-one", out _));
            Assert.False(File.Exists(Log));
        }

        [Fact]
        public void FailedDownloadExitsTwoAndLogsHResultAndMessage()
        {
            string dir = TempDir();
            string missing = Path.Combine(dir, "missing.txt");
            string target = Path.Combine(dir, "t.txt");
            File.WriteAllText(target, "old");
            File.Delete(Log);
            // A source that does not exist gives exit code 2, and the target keeps its old text.
            Assert.Equal(2, Run(Exe, "\"" + new Uri(missing).AbsoluteUri + "\" \"" + target + "\"", out _));
            Assert.Equal("old", File.ReadAllText(target));
            string log = File.ReadAllText(Log);
            // The logged ResultCode is negative, and the message names the missing file.
            Assert.Matches(@"ResultCode = -\d+", log);
            Assert.Contains("ResultMessage = \"", log);
            Assert.Contains("missing.txt", log);
        }

        [Fact]
        public void LogThatCannotBeWrittenLeavesTheExitCode()
        {
            string dir = TempDir();
            string exe = Path.Combine(dir, "downloader.exe");
            File.Copy(Exe, exe);
            // The executable is copied so that its log path is in a fresh folder; a directory is
            // made at that path so the log cannot be written there, and the run must still end
            // with 2.
            Directory.CreateDirectory(exe + ".log");
            Assert.Equal(2, Run(exe, "\"" + new Uri(Path.Combine(dir, "missing.txt")).AbsoluteUri + "\" \"" + Path.Combine(dir, "t.txt") + "\"", out _));
        }
    }
}
