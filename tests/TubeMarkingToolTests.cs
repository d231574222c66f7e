/*
 * Runs TubeMarkingTool.exe under Mono with MONO_REGISTRY_PATH set, so its registry writes land in
 * a chosen directory, then checks the values.xml files there and what the tool wrote to standard
 * error.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace TubeMarking.Tests
{
    public class TubeMarkingToolTests
    {
        private static string RunTool(string registryPath)
        {
            ProcessStartInfo startInfo = new ProcessStartInfo("mono", "TubeMarkingTool.exe")
            {
                UseShellExecute = false,
                RedirectStandardError = true,
                WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory
            };
            startInfo.EnvironmentVariables["MONO_REGISTRY_PATH"] = registryPath;
            using (Process process = Process.Start(startInfo))
            {
                // Standard error is read to its end before waiting, so a full pipe cannot block
                // the tool; LogUtil writes failures there.
                string error = process.StandardError.ReadToEnd();
                process.WaitForExit();
                return error;
            }
        }

        [Fact]
        public void RegistersBothExtensionsAndTheOpenCommand()
        {
            // A new empty directory, so no earlier keys remain.
            string registry = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(registry);

            Assert.Equal("", RunTool(registry));

            string classesRoot = Path.Combine(registry, "ClassesRoot");
            Assert.Contains(">TubeMarking<", File.ReadAllText(Path.Combine(classesRoot, ".ptl", "values.xml")));
            Assert.Contains(">TubeMarking<", File.ReadAllText(Path.Combine(classesRoot, ".ptlx", "values.xml")));
            string exePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TubeMarking.exe");
            // Quotes are stored escaped as &quot;, and the program key's folder is lower case.
            Assert.Contains(">&quot;" + exePath + "&quot; &quot;%1&quot;<",
                File.ReadAllText(Path.Combine(classesRoot, "tubemarking", "shell", "open", "command", "values.xml")));
        }

        [Fact]
        public void StopsBeforePtlxWhenTheRegistryCannotBeWritten()
        {
            // A file stands where a directory is expected, so the first registry write fails and
            // nothing is logged about .ptlx.
            string error = RunTool(Path.GetTempFileName());

            Assert.Contains("SetClassesRoot .ptl failed", error);
            Assert.DoesNotContain(".ptlx", error);
        }
    }
}
