/*
 * Checks the exact bytes printer models send by printing tiny bitmaps to a python3 printer.py
 * process, which gives a device path, records what it receives in a temporary file and answers
 * each status query with a set byte. The helpers build the expected stream from the parts
 * GetPrintData and the command arrays send: the status query, four setting commands, PrintLine
 * rows inside SetLabelParameters headers, then any HalfCut positions and the full cut. The last
 * test checks which status bits stop P800 and P900.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using Print.Printers;
using TubeMarking.Models;
using Xunit;

namespace TubeMarking.Tests
{
    public class PrintTests
    {
        /// <summary>
        /// Runs stubs/printer.py, the stand-in printer, answering each GetStatus with status.
        /// </summary>
        private sealed class StubPrinter : IDisposable
        {
            private readonly Process process;
            private readonly string receivedPath = Path.GetTempFileName();

            public StubPrinter(int status = 0)
            {
                process = Process.Start(new ProcessStartInfo("python3", "printer.py " + receivedPath + " " + status)
                {
                    UseShellExecute = false,
                    RedirectStandardOutput = true,
                    WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory
                });
                // Blocks until the process writes its device path.
                DevicePath = process.StandardOutput.ReadLine();
            }

            public string DevicePath { get; }

            /// <summary>
            /// What the stand-in received, once the full cut that ends a task has come.
            /// </summary>
            public byte[] ReceivedTask()
            {
                // Polls up to 100 times, 100 ms apart, for the closing 0x1B 0x46, then returns
                // whatever arrived so the assertion shows the partial stream.
                for (int tries = 0; tries < 100; tries++)
                {
                    byte[] received = File.ReadAllBytes(receivedPath);
                    if (received.Length > 1 && received[received.Length - 2] == 0x1B && received[received.Length - 1] == 0x46)
                        return received;
                    Thread.Sleep(100);
                }
                return File.ReadAllBytes(receivedPath);
            }

            public void Dispose()
            {
                process.Kill();
                process.Dispose();
            }
        }

        private static Bitmap Image(int width, int height, int blackX, int blackY)
        {
            // The rest of the bitmap stays transparent, which prints as blank once drawn on white.
            Bitmap image = new Bitmap(width, height);
            image.SetPixel(blackX, blackY, Color.Black);
            return image;
        }

        private static PrintTask Task(Material material, HalfCutMode halfCutMode, int halfCutDepth, params Bitmap[] images)
        {
            PrintTask printTask = new PrintTask();
            foreach (Bitmap image in images)
                printTask.PrintItems.Add(new PrintItem { Image = image, Density = 5, Material = material, HalfCutMode = halfCutMode, HalfCutDepth = halfCutDepth });
            return printTask;
        }

        private static byte[] PrintTwoLabels(Func<string, P800> model, PrintTask printTask)
        {
            using (StubPrinter stub = new StubPrinter())
            {
                Assert.True(model(stub.DevicePath).Print(printTask));
                return stub.ReceivedTask();
            }
        }

        private static byte[] Row(params byte[] data)
        {
            return new byte[] { 0x16, (byte)data.Length }.Concat(data).ToArray();
        }

        /// <summary>
        /// A label as SetLabelParameters sends it: header, payload length lowest first, rows.
        /// </summary>
        private static byte[] Label(int height, int bytesPerRow, int page, int pages, params byte[][] rows)
        {
            byte[] data = rows.SelectMany(row => row).ToArray();
            // The height's high byte is 0 here, so heights must stay below 256; page is 1-based.
            return new byte[] { 0x1B, 0x4C, (byte)height, 0, 0, 0, (byte)bytesPerRow, 0, (byte)pages, (byte)page }
                .Concat(BitConverter.GetBytes(data.Length)).Concat(data).ToArray();
        }

        private static byte[] Join(params byte[][] parts)
        {
            return parts.SelectMany(part => part).ToArray();
        }

        private static readonly byte[] Blank = Row(0x00, 0x00);
        /// <summary>
        /// A 16 × 4 image, black at (0, 0): row 0 is 0x80 0x00, page 1 of 2.
        /// </summary>
        private static readonly byte[] FirstLabel = Label(4, 2, 1, 2, Row(0x80, 0x00), Blank, Blank, Blank);
        /// <summary>
        /// A 16 × 3 image, black at (15, 2): bit 0x01 of byte 1 in row 2, page 2 of 2.
        /// </summary>
        private static readonly byte[] SecondLabel = Label(3, 2, 2, 2, Blank, Blank, Row(0x00, 0x01));

        [Theory]
        [InlineData(HalfCutMode.HalfCut, 0xFF)]
        [InlineData(HalfCutMode.HollowCut, 0xF0)]
        public void NewNewP800PrintsThreeCutLinesAfterTheFirstLabelOnly(HalfCutMode halfCutMode, byte cutByte)
        {
            byte[] received = PrintTwoLabels(vpath => new NewNewP800(vpath),
                Task(Material.PVC100_9, halfCutMode, 2, Image(16, 4, 0, 0), Image(16, 3, 15, 2)));

            // Byte 0 blank, the cut pattern in bytes 1 and 2; three such rows follow the first
            // label only.
            byte[] cutLine = Row(0x00, cutByte, cutByte);
            byte[] firstLabel = Label(4, 2, 1, 2, Row(0x80, 0x00), Blank, Blank, Blank, cutLine, cutLine, cutLine);
            // PVC100_9 goes out as 1, and no HalfCut command precedes the full cut.
            Assert.Equal(Join(new byte[] { 0x10, 0x04, 0x1B, 0x44, 5, 0x1B, 0x4D, (byte)halfCutMode, 0x1B, 0x48, 2, 0x1B, 0x54, 1 },
                firstLabel, SecondLabel, new byte[] { 0x1B, 0x46 }), received);
        }

        /// <summary>
        /// Depth -3 goes out as 0xFD and PVC300_60 as code 10.
        /// </summary>
        [Fact]
        public void NewP800MovesRowsAndHalfCutsWithTheBlade()
        {
            // PVC300_60 moves NewP800's labels 0.2 mm right and 0.6 mm up: 2 and 7 rows at 300 dpi.
            byte[] received = PrintTwoLabels(vpath => new NewP800(vpath),
                Task(Material.PVC300_60, HalfCutMode.HalfCut, -3, Image(16, 10, 0, 8), Image(16, 8, 13, 7)));

            // The pixel at (0, 8) moves to (2, 1): 0x80 >> 2 = 0x20 in row 1.
            byte[] firstLabel = Label(10, 2, 1, 2, Enumerable.Range(0, 10).Select(row => row == 1 ? Row(0x20, 0x00) : Blank).ToArray());
            // (13, 7) moves to (15, 0), the last bit of row 0.
            byte[] secondLabel = Label(8, 2, 2, 2, Enumerable.Range(0, 8).Select(row => row == 0 ? Row(0x00, 0x01) : Blank).ToArray());
            // The blade is 20 mm (236 rows) past the 10 rows of the first label.
            Assert.Equal(Join(new byte[] { 0x10, 0x04, 0x1B, 0x44, 5, 0x1B, 0x4D, 1, 0x1B, 0x48, 0xFD, 0x1B, 0x54, 10 },
                firstLabel, secondLabel, new byte[] { 0x1B, 0x43, 246, 0, 0, 0, 0x1B, 0x46 }), received);
        }

        [Fact]
        public void P900SendsItsMaterialCodeAndCutDistance()
        {
            // Row 261 is 0x0105, so the HalfCut position bytes are 0x05, 0x01, 0, 0.
            byte[] received = PrintTwoLabels(vpath => new M780(vpath),
                Task(Material.PVC300_100, HalfCutMode.HollowCut, 2, Image(16, 4, 0, 0), Image(16, 3, 15, 2)));

            // PVC300_100 is code 0x0b, its blade 21.4 mm (257 rows) past the 4 rows: row 261.
            Assert.Equal(Join(new byte[] { 0x10, 0x04, 0x1B, 0x44, 5, 0x1B, 0x4D, 2, 0x1B, 0x48, 2, 0x1B, 0x54, 0x0B },
                FirstLabel, SecondLabel, new byte[] { 0x1B, 0x43, 0x05, 0x01, 0, 0, 0x1B, 0x46 }), received);
        }

        /// <summary>
        /// The ribbon bit stops only P800, the fault bit stops both, the busy bit stops only P900.
        /// </summary>
        [Theory]
        [InlineData(0x02, false, true)]
        [InlineData(0x04, false, false)]
        [InlineData(0x01, true, false)]
        public void ReadinessFollowsTheStatusByte(int status, bool p800Ready, bool p900Ready)
        {
            // The busy case uses a 500 ms wait, so a model waiting for idle gives up quickly
            // instead of after Print's 60 s default.
            Func<P800, bool> ready = printer => status == 0x01
                ? printer.WaitForPrinterReady(500)
                : printer.Print(Task(Material.PVC100_6, HalfCutMode.None, 0, Image(8, 1, 0, 0)));
            using (StubPrinter stub = new StubPrinter(status))
            {
                Assert.Equal(p800Ready, ready(new P800(stub.DevicePath)));
            }
            using (StubPrinter stub = new StubPrinter(status))
            {
                Assert.Equal(p900Ready, ready(new P900(stub.DevicePath)));
            }
        }
    }
}
