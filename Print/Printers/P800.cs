/*
 * Turns a task's labels into printer commands and sends them over the USB device, with virtual
 * hooks for per-model offsets, codes and checks. Print waits for a ready status, sends the first
 * label's settings once, then one SetLabelParameters block per label, and finally the queued blade
 * cuts and the full cut in one write. The task's PrintRowIndex and HalfCutPositions carry a row
 * count across labels, so cut positions count rows from the task's start. GetPrintData reads
 * CurrentPrintTask and the page counters, so it only works inside Print after OnPrintTaskBegin.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.Threading;
using TubeMarking.Models;
using Utils;

namespace Print.Printers
{
    /// <summary>
    /// 适用于旧的P800硬件，用刀片半切；所有型号的基类
    /// </summary>
    public class P800
    {
        /// <summary>
        /// The device opens on its first write, not here; the virtual initializer runs before a
        /// model's own constructor body.
        /// </summary>
        public P800(string vpath)
        {
            UsbDevice = new UsbDevice(vpath);
            InitializeDefaultProperty();
        }

        protected UsbDevice UsbDevice { get; private set; }

        public string DefaultName { get; protected set; }
        public double DefaultMargin { get; protected set; }
        public double DefaultMarginLeft { get; protected set; }
        public double DefaultMarginTop { get; protected set; }
        public double DefaultMarginRight { get; protected set; }
        public string IconPath { get; protected set; }
        public double DPI { get; protected set; }
        public double PixelCountPerMM { get; protected set; }
        public double MaxPrintWidth { get; protected set; }

        public PrintTask CurrentPrintTask { get; private set; }
        public int TotalPageCount { get; private set; }
        public int CurrentPageIndex { get; private set; }

        protected virtual void InitializeDefaultProperty()
        {
            DefaultName = "P800";
            DefaultMargin = 1;
            DefaultMarginLeft = 1;
            DefaultMarginTop = 1;
            DefaultMarginRight = 1;
            IconPath = "pack://application:,,,/Print;component/Images/P800.png";
            DPI = 300;
            // About 11.81 pixels per mm at 300 dpi; a model that changes DPI after this line must
            // set it again.
            PixelCountPerMM = DPI / 25.4;
            MaxPrintWidth = 48;
        }

        /// <summary>
        /// Sends every label of the task; false when the printer is not ready.
        /// </summary>
        public bool Print(PrintTask printTask)
        {
            CurrentPrintTask = printTask;
            TotalPageCount = printTask.PrintItems.Count;
            if (!WaitForPrinterReady())
                return false;
            // PrintItems must hold at least one label, and the first one's settings become the
            // task's.
            printTask.PrintItem = printTask.PrintItems[0];
            if (!OnPrintTaskBegin(printTask))
                return false;
            for (CurrentPageIndex = 0; CurrentPageIndex < TotalPageCount; CurrentPageIndex++)
            {
                PrintItem printItem = printTask.PrintItems[CurrentPageIndex];
                printTask.PrintItem = printItem;
                // Only the last label is marked, so GetPrintData queues no cut after it; this
                // changes the caller's item.
                printItem.IsAtTheEnd = CurrentPageIndex == TotalPageCount - 1;
                // One write per label; UsbDevice throws TimeoutException past 10 s.
                UsbDevice.Write(GetPrintData(printItem), 10000);
            }
            OnPrintTaskEnd(printTask);
            return true;
        }

        /// <summary>
        /// A busy printer counts as ready here; only the fault and ribbon bits stop it.
        /// </summary>
        public virtual bool WaitForPrinterReady(int timeOut = 60000)
        {
            return WaitForPrinterReady(false, timeOut);
        }

        /// <summary>
        /// Asks the status until it allows printing; with waitForIdle also until the printer is
        /// no longer busy. False on a fault, or when the time runs out or no answer comes.
        /// </summary>
        protected bool WaitForPrinterReady(bool waitForIdle, int timeOut)
        {
            Stopwatch stopwatch = Stopwatch.StartNew();
            while (stopwatch.ElapsedMilliseconds < timeOut)
            {
                // The write may use the whole timeOut; the read gets only what is left, clamped at
                // 0, and an empty answer ends the loop.
                UsbDevice.Write(CustomCommandBytes.GetStatus, timeOut);
                byte[] answer = UsbDevice.Read(1, (int)Math.Max(0, timeOut - stopwatch.ElapsedMilliseconds));
                if (answer.Length == 0)
                    break;
                if ((answer[0] & 0x04) != 0)
                {
                    LogUtil.Debug("Printer fault, status " + answer[0]);
                    return false;
                }
                if ((answer[0] & 0x02) != 0 && NeedCheckRibbon())
                {
                    LogUtil.Debug("Printer out of ribbon");
                    return false;
                }
                // Example: status 0x01 returns true without waitForIdle; with it the loop asks
                // again every 100 ms until the busy bit clears or time runs out.
                if (!waitForIdle || (answer[0] & 0x01) == 0)
                    return true;
                Thread.Sleep(100);
            }
            LogUtil.Debug("Printer not ready within " + timeOut + " ms");
            return false;
        }

        protected virtual bool NeedCheckRibbon()
        {
            return true;
        }

        protected virtual bool OnPrintTaskBegin(PrintTask printTask)
        {
            SetPrintDensity(printTask.PrintItem.Density);
            SetHalfCutMode(printTask.PrintItem.HalfCutMode);
            SetHalfCutDepth(printTask.PrintItem.HalfCutDepth);
            SetMaterial(printTask.PrintItem.Material);
            // The row count and cut queue start fresh for each task.
            printTask.PrintRowIndex = 0;
            printTask.HalfCutPositions = new Queue<int>();
            return true;
        }

        protected void SetPrintDensity(int density)
        {
            WriteCommand(CustomCommandBytes.SetPrintDensity, (byte)density);
        }

        protected void SetHalfCutMode(HalfCutMode halfCutMode)
        {
            WriteCommand(CustomCommandBytes.SetHalfCutMode, (byte)halfCutMode);
        }

        /// <summary>
        /// Only the low byte is sent: a depth of -3 goes out as 0xFD.
        /// </summary>
        protected virtual void SetHalfCutDepth(int halfCutDepth)
        {
            WriteCommand(CustomCommandBytes.SetHalfCutDepth, (byte)halfCutDepth);
        }

        protected void SetMaterial(Material material)
        {
            // A null code sends no SetMaterial command.
            byte? code = GetMaterial(material);
            if (code != null)
                WriteCommand(CustomCommandBytes.SetMaterial, code.Value);
        }

        private void WriteCommand(byte[] bytes, byte value)
        {
            // The value is written into the shared static array, which keeps it until the next
            // call.
            bytes[bytes.Length - 1] = value;
            UsbDevice.Write(bytes, 10000);
        }

        public virtual byte? GetMaterial(Material material)
        {
            // The enum ordinal: PVC100_9 is 1, PVC300_60 is 10.
            return (byte)material;
        }

        protected virtual double GetImageTopFix(Material material)
        {
            return 0;
        }

        protected virtual double GetImageLeftFix(Material material)
        {
            return 0;
        }

        /// <summary>
        /// mm from the print line to the blade
        /// </summary>
        protected virtual double GetCutRelativePosition(Material material)
        {
            return 20;
        }

        /// <summary>
        /// A copy of the label drawn on white, moved by the model's offsets for its material.
        /// </summary>
        protected PrintItem GetActualPrintItem(PrintItem printItem)
        {
            // 24-bit with no alpha, so transparent label pixels come out white, which GetPrintData
            // treats as blank.
            Bitmap image = new Bitmap(printItem.Image.Width, printItem.Image.Height, PixelFormat.Format24bppRgb);
            using (Graphics graphics = Graphics.FromImage(image))
            {
                graphics.Clear(Color.White);
                // Millimetres become rounded pixels: 0.2 mm × 11.81 = 2.36, so 2. The destination
                // keeps the label's size, so nothing scales; what moves past an edge is cut off
                // and the uncovered strip stays white.
                int left = (int)Math.Round(GetImageLeftFix(printItem.Material) * PixelCountPerMM);
                int top = (int)Math.Round(GetImageTopFix(printItem.Material) * PixelCountPerMM);
                graphics.DrawImage(printItem.Image, new Rectangle(left, top, image.Width, image.Height));
            }
            return new PrintItem
            {
                Image = image,
                IsAtTheEnd = printItem.IsAtTheEnd,
                Density = printItem.Density,
                HalfCutMode = printItem.HalfCutMode,
                HalfCutDepth = printItem.HalfCutDepth,
                Material = printItem.Material
            };
        }

        /// <summary>
        /// NewNewP800's label format without the printed cut lines: the blade cuts at the row
        /// queued in HalfCutPositions instead.
        /// </summary>
        public virtual byte[] GetPrintData(PrintItem printItem)
        {
            Bitmap image = GetActualPrintItem(printItem).Image;
            // Width 16 or 12 both need 2 bytes; unused trailing bits stay 0.
            int byteCount = (int)Math.Ceiling(image.Width / 8.0);
            List<byte> printData = new List<byte>();
            for (int y = 0; y < image.Height; y++)
            {
                byte[] row = new byte[byteCount];
                for (int x = 0; x < image.Width; x++)
                {
                    Color color = image.GetPixel(x, y);
                    // A pixel prints when any channel is below 150. Pixel x sets bit 0x80 >> (x %
                    // 8) of byte x / 8: x = 15 sets 0x01 in byte 1.
                    if (color.R < 150 || color.G < 150 || color.B < 150)
                        row[x / 8] |= (byte)(0x80 >> (x % 8));
                }
                printData.AddRange(CustomCommandBytes.PrintLine);
                printData.Add((byte)byteCount);
                printData.AddRange(row);
                CurrentPrintTask.PrintRowIndex++;
            }
            if (!printItem.IsAtTheEnd && (printItem.HalfCutMode == HalfCutMode.HalfCut || printItem.HalfCutMode == HalfCutMode.HollowCut))
            {
                // The row the label ends on plus the blade distance in rows: 10 rows and 20 mm
                // give 10 + round(236.2) = 246.
                CurrentPrintTask.HalfCutPositions.Enqueue(CurrentPrintTask.PrintRowIndex + (int)Math.Round(GetCutRelativePosition(printItem.Material) * PixelCountPerMM));
            }

            // Page numbers are single bytes: past 255 pages they count within blocks of 255.
            int totalPages = TotalPageCount;
            int pageIndex = CurrentPageIndex;
            if (TotalPageCount > 0xFF)
            {
                // Example, 600 labels: 600 % 255 = 90, so labels 0–509 report 255 pages numbered
                // 1–255 per block, and labels 510–599 report 90 pages numbered 1–90.
                totalPages = CurrentPageIndex < TotalPageCount - TotalPageCount % 0xFF ? 0xFF : TotalPageCount % 0xFF;
                pageIndex = CurrentPageIndex % 0xFF;
            }
            List<byte> bytes = new List<byte>(CustomCommandBytes.SetLabelParameters);
            bytes.AddRange(new byte[] { (byte)(image.Height % 256), (byte)(image.Height / 256), 0, 0, (byte)byteCount, 0, (byte)totalPages, (byte)(pageIndex + 1) });
            // BitConverter uses the host's byte order, lowest first on little-endian machines.
            bytes.AddRange(BitConverter.GetBytes(printData.Count));
            bytes.AddRange(printData);
            return bytes.ToArray();
        }

        protected virtual void OnPrintTaskEnd(PrintTask printTask)
        {
            List<byte> controlBytes = new List<byte>();
            // Cuts go out in queue order; with none queued only the full cut is sent.
            foreach (int halfCutPosition in printTask.HalfCutPositions)
            {
                controlBytes.AddRange(CustomCommandBytes.HalfCut);
                controlBytes.AddRange(BitConverter.GetBytes(halfCutPosition));
            }
            controlBytes.AddRange(CustomCommandBytes.GoToFullCutPosition);
            UsbDevice.Write(controlBytes.ToArray(), 10000);
        }
    }
}
