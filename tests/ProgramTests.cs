/*
 * Runs the built program as a separate process against a temporary Win32_DiskDrive table and
 * compares its exit code and written text with hashes computed here. The expected text is four
 * lowercase-hex MD5 hashes followed by the count of real disks.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Xunit;

namespace harddiskid.tests
{
    public class ProgramTests
    {
        static string Hash(string value) => Convert.ToHexStringLower(MD5.HashData(Encoding.UTF8.GetBytes("-top" + value + "render-")));

        // Runs the built program on the given Win32_DiskDrive rows; returns its exit code and written identifier.
        static (int, string) Run(params string[] disks)
        {
            string dir = Directory.CreateTempSubdirectory().FullName;
            File.WriteAllLines(Path.Combine(dir, "Win32_DiskDrive.tsv"), disks.Prepend("InterfaceType\tSerialNumber"));
            var start = new ProcessStartInfo("dotnet", new[] { Path.Combine(AppContext.BaseDirectory, "harddiskid.dll") }) { WorkingDirectory = dir };
            start.Environment["WMI_DATA"] = dir;
            using var process = Process.Start(start);
            process.WaitForExit();
            // On Windows the rooted second argument replaces dir; elsewhere it is a plain file
            // name inside dir, which is also the working directory.
            string result = Path.Combine(dir, @"c:\windows\temp\id1.txt");
            return (process.ExitCode, File.Exists(result) ? File.ReadAllText(result) : null);
        }

        [Fact]
        public void WritesHashesOfQualifyingDisksAndChainsEmptySlots()
        {
            // USB, no-interface and blank-serial rows are skipped and " disk-a " is trimmed, so
            // two disks fill slots one and two, and slots three and four each hash the slot
            // before.
            string second = Hash("disk-b");
            string third = Hash(second);
            Assert.Equal((0, Hash("disk-a") + second + third + Hash(third) + "2"),
                Run("USB\tusb-1", "\tnone-1", "IDE\t  ", "SCSI\t  disk-a ", "IDE\tdisk-b"));
        }

        [Fact]
        public void CountsOnlyTheFirstFourDisks()
        {
            // The fifth disk is ignored, so the count stays at 4.
            Assert.Equal((0, Hash("d1") + Hash("d2") + Hash("d3") + Hash("d4") + "4"),
                Run("IDE\td1", "IDE\td2", "IDE\td3", "IDE\td4", "IDE\td5"));
        }

        [Fact]
        public void WritesNothingWhenNoDiskQualifies()
        {
            Assert.Equal((0, null), Run("USB\tusb-1", "\tnone-1", "IDE\t "));
        }
    }
}
