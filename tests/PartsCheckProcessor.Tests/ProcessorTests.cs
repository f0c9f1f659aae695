/*
 * xUnit tests that drive the processor and the service against a fresh temporary folder. useFolder
 * builds that folder with a stock file and points all four Config fields into it, so each test
 * calls it before processing. The first test checks classification, deletion and logging. The
 * second starts the service with no parts file and expects a crash entry, then a result once the
 * file appears.
 */
using System;
using System.IO;
using System.Threading;
using PartsCheckProcessLibrary;
using Xunit;

namespace PartsCheckProcessor.Tests
{
    // One class, so that the tests sharing Tools.Config's static fields never run in parallel.
    public class ProcessorTests
    {
        /// <summary>
        /// Exposes the base class's OnStart and OnStop so a test can start and stop the service
        /// directly.
        /// </summary>
        private class TestService : PartsCheckProcessorService.PartsCheckProcessorService
        {
            public void start() { OnStart(null); }
            public void stop() { OnStop(); }
        }

        private static string useFolder()
        {
            // A new Guid per call keeps each test's files apart from other runs.
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(Path.Combine(folder, "requests"));
            // A1 with 5 and B2 with 1 are the stock that the expected OK and SHORT states rest on.
            File.WriteAllLines(Path.Combine(folder, "parts.csv"), new[] { "A1,5", "B2,1" });
            Tools.Config.RequestFolder = Path.Combine(folder, "requests");
            Tools.Config.ResultFolder = Path.Combine(folder, "results");
            Tools.Config.PartsFile = Path.Combine(folder, "parts.csv");
            Tools.Config.LogFile = Path.Combine(folder, "test.log");
            return folder;
        }

        [Fact]
        public void processSingleChecksOneRequestThenNothing()
        {
            string folder = useFolder();
            File.WriteAllLines(Path.Combine(folder, "requests", "r1.txt"), new[] { "A1,3", "B2,2", "", "C3,1", "D4,x", "E5" });

            new PartsCheckProcessorMain().processSingle();
            // The second call finds the request folder empty and returns early, so only one result
            // file exists.
            new PartsCheckProcessorMain().processSingle();

            Assert.Equal(new[] { "A1,3,OK", "B2,2,SHORT", "C3,1,UNKNOWN", "D4,x,INVALID", "E5,INVALID" }, File.ReadAllLines(Path.Combine(folder, "results", "r1.txt")));
            Assert.Empty(Directory.GetFiles(Path.Combine(folder, "requests")));
            Assert.Single(Directory.GetFiles(Path.Combine(folder, "results")));
            // The log line's layout is level, type, message, matching writeLine's format.
            Assert.Contains("Major General Checked r1.txt", File.ReadAllText(Tools.Config.LogFile));
        }

        [Fact]
        public void serviceLogsMissingPartsAndChecksTheRequestLater()
        {
            TestService service = new TestService();
            string folder = useFolder();
            // Removing the parts file makes the first check fail, which the test expects to be
            // logged as AppCrash.
            File.Delete(Tools.Config.PartsFile);
            File.WriteAllLines(Path.Combine(folder, "requests", "r1.txt"), new[] { "A1,5" });
            string result = Path.Combine(folder, "results", "r1.txt");

            service.start();
            // Gives the service time to attempt processing while the parts file is still missing.
            Thread.Sleep(1000);
            File.WriteAllLines(Tools.Config.PartsFile, new[] { "A1,5" });
            // Polls for the result for at most 100 × 100 ms, about ten seconds.
            for (int i = 0; i < 100 && !File.Exists(result); i++)
                Thread.Sleep(100);
            service.stop();

            Assert.Equal(new[] { "A1,5,OK" }, File.ReadAllLines(result));
            string log = File.ReadAllText(Tools.Config.LogFile);
            Assert.Contains("AppCrash General PartsCheck Processor Crashed", log);
            Assert.Contains("stopping Service", log);
        }
    }
}
