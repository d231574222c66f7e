/*
 * Drives the newest P800 hardware. At the start of a task it sends density, half-cut mode,
 * half-cut depth and material in that order. GetPrintData then turns each item's image into one
 * USB command: a label header, then one PrintLine record per image row with dark pixels packed
 * MSB-first, then three identical cut-line records unless the item is the last one. After the last
 * item, OnPrintTaskEnd moves the printer to the full-cut position. Image corrections are zero for
 * every material. PrintRowIndex, set to 0 at task start, counts rows as GetPrintData runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using TubeMarking.Models;
using Utils;

namespace Print.Printers
{
    /// <summary>
    /// 适用于新的外观P800型号，不带有半切的最新硬件
    /// </summary>
    public class NewNewP800 : P800
    {
        public NewNewP800(string vpath)
            : base(vpath)
        {
        }

        protected override void InitializeDefaultProperty()
        {
            base.InitializeDefaultProperty();
            // Set after the base initialization so it replaces P800's margin.
            DefaultMargin = 2;
        }
        //最新的半切命令
        protected override void SetHalfCutDepth(int halfCutDepth)
        {
            // Negative depths are sent as two's complement bytes, for example -2 becomes 0x100 - 2
            // = 254. The value goes into the last byte of the SetHalfCutDepth command, which is
            // then written over USB.
            byte depth;
            if (halfCutDepth < 0)
            {
                depth = (byte)(0x100 + halfCutDepth);
            }
            else
            {
                depth = (byte)halfCutDepth;
            }
            byte[] bytes = CustomCommandBytes.SetHalfCutDepth;
            bytes[bytes.Length - 1] = depth;
            UsbDevice.Write(bytes, 10000);
        }
        //适用于新的P800
        protected override double GetImageTopFix(Material material)
        {
            // No top correction for any material on this hardware.
            return 0;
        }
        //适用于新的P800
        protected override double GetImageLeftFix(Material material)
        {
            // No left correction for any material on this hardware.
            return 0;
        }


        //最新的半切位置
        protected override bool OnPrintTaskBegin(PrintTask printTask)
        {
            // The settings are written to the device in this order before any print data. The
            // method always returns true, so it never stops a task from starting.
            SetPrintDensity(printTask.PrintItem.Density);
            SetHalfCutMode(printTask.PrintItem.HalfCutMode);
            SetHalfCutDepth(printTask.PrintItem.HalfCutDepth);
            SetMaterial(printTask.PrintItem.Material);
            // PrintRowIndex is reset here and then incremented once per image row in GetPrintData.
            printTask.PrintRowIndex = 0;
            // The queue is created on CurrentPrintTask, not on the printTask argument.
            CurrentPrintTask.HalfCutPositions = new Queue<int>();

            return true;
        }
        //结束P900打印进度
        protected override void OnPrintTaskEnd(PrintTask printTask)
        {

            // Logged before the full-cut command is written.
            LogUtil.Debug("PrintTaskEnd");

            // Sent once after the last item. The last item carries no half-cut line, because
            // isHalfCut in GetPrintData is false for it.
            //控制P900走到切刀主切位置
            UsbDevice.Write(CustomCommandBytes.GoToFullCutPosition, 10000);

        }


        /// <summary>
        /// 获取单行打印图片的命令
        /// </summary>
        /// <param name="printItem"></param>
        /// <returns></returns>
        public unsafe override byte[] GetPrintData(PrintItem printItem)
        {
            // Pixels and the cut-line width come from the adjusted item returned by
            // GetActualPrintItem. The byte count per row below is taken from the original
            // printItem image.
            PrintItem newPrintItem = GetActualPrintItem(printItem);
            Bitmap newImage = newPrintItem.Image;
            double pixelCountPerByte = 8;
            // Eight pixels per byte, rounded up: a 570-pixel-wide image gives ceil(71.25) = 72
            // bytes per row.
            int byteCountPerRow = (int)Math.Ceiling(printItem.Image.Width / pixelCountPerByte);

            List<byte> bytes = new List<byte>();

            int pageCount = TotalPageCount;
            int pageIndex = CurrentPageIndex;
            // The page fields are one byte each, so larger page counts are split into blocks of
            // 255. With 600 pages, 600 % 255 = 90: pages with index 0 to 509 report a count of
            // 255, and pages 510 to 599 report 90.
            if (TotalPageCount > 0xFF)
            {
                if (CurrentPageIndex < TotalPageCount - (TotalPageCount % 0xFF))
                {
                    pageCount = 0xFF;
                }
                else
                {
                    pageCount = TotalPageCount % 0xFF;
                }
                // The index wraps within its block: page 509 gives 254 (sent as 255), and page 510
                // gives 0 (sent as 1).
                pageIndex = CurrentPageIndex % 0xFF;
            }

            byte stringIndex = 0x00;
            int lineCount = newImage.Height;
            // The line count is the image height split into a low and a high byte: 300 rows gives
            // lineCountLow = 44 and lineCountHigh = 1. It counts image rows only, not the cut lines
            // added below.
            int lineCountHigh = lineCount / 256;
            int lineCountLow = lineCount % 256;

            // The start row is always 0, so both of its bytes are 0.
            int startRow = 0;

            int startRowLow = startRow % 256;
            int startRowHigh = startRow / 256;

            // Header layout: the SetLabelParameters bytes, line count (low, high), start row (low,
            // high), bytes per row, string index, page count, 1-based page index, then a 4-byte
            // length further down.
            bytes.AddRange(CustomCommandBytes.SetLabelParameters);

            bytes.Add((byte)lineCountLow);
            bytes.Add((byte)lineCountHigh);

            //起始行
            bytes.Add((byte)startRowLow);
            bytes.Add((byte)startRowHigh);

            //0x17(1列)  0x2D(3列)
            bytes.Add((byte)byteCountPerRow);
            bytes.Add(stringIndex);

            //打印页
            bytes.Add((byte)pageCount);//0x14 (20)
            // The page index is sent 1-based.
            bytes.Add((byte)(pageIndex + 1));//0x28 (40)

            List<byte> printData = new List<byte>();

            // Pixel k of each byte maps to bit 7 - k, so the leftmost pixel is the most
            // significant bit.
            int[] bitMasks = new int[8] { 0x80, 0x40, 0x20, 0x10, 0x08, 0x04, 0x02, 0x01 };
            // Locking as Format24bppRgb gives 3 bytes per pixel in blue, green, red order in
            // memory, which the reads below rely on.
            System.Drawing.Imaging.BitmapData data = newImage.LockBits(new Rectangle(0, 0, newImage.Width, newImage.Height), System.Drawing.Imaging.ImageLockMode.ReadWrite, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
            byte* scan = (byte*)data.Scan0;


            for (int i = 0; i < newImage.Height; i++)
            {
                // Each image row is its own record: PrintLine command, byte count, then
                // byteCountPerRow data bytes.
                printData.AddRange(CustomCommandBytes.PrintLine);

                printData.Add((byte)byteCountPerRow);

                int rowOffset = 0;
                int pixelIndex = 0;
                for (int j = 0; j < byteCountPerRow; j++)
                {
                    int byteValue = 0;
                    // The pixelIndex check stops at the image width, so the last byte of a row is
                    // padded with zero (blank) bits. For example, a 570-pixel row fills only the
                    // top 2 bits of its 72nd byte.
                    for (int k = 0; k < 8 && pixelIndex < newImage.Width; k++)
                    {
                        pixelIndex = pixelIndex + 1;
                        byte blue = scan[rowOffset];
                        byte green = scan[rowOffset + 1];
                        byte red = scan[rowOffset + 2];
                        // A pixel stays blank only if all three channels are at least 150;
                        // anything darker sets its bit and prints.
                        if (red >= 150 && green >= 150 && blue >= 150)
                        {

                        }
                        else
                        {
                            byteValue += bitMasks[k];
                        }
                        rowOffset += 3;
                    }
                    printData.Add((byte)byteValue);
                }
                // Advancing by Stride rather than width × 3 skips any padding the bitmap keeps at
                // the end of each row.
                scan += data.Stride;
                CurrentPrintTask.PrintRowIndex++;
            }

            // Cut lines are added after every item except the one flagged IsAtTheEnd.
            bool isHalfCut = !printItem.IsAtTheEnd;

            // The first 8 bits (one whole byte) of each cut line are always left clear.
            int halfCutOffset = 8;

            int width = newPrintItem.Image.Width;
            if (isHalfCut)
            {
                if (printItem.HalfCutMode == HalfCutMode.HalfCut || printItem.HalfCutMode == HalfCutMode.HollowCut)
                {
                    // The array holds the 8 offset bits plus one bit per pixel of image width. A
                    // BitArray starts with all bits false.
                    BitArray halfCutBits = new BitArray(halfCutOffset + width);

                    if (printItem.HalfCutMode == HalfCutMode.HalfCut)
                    {
                        // HalfCut sets a solid run of bits across the whole image width.
                        for (int index = halfCutOffset; index < halfCutOffset + width; index++)
                        {
                            halfCutBits[index] = true;
                        }
                    }
                    else if (printItem.HalfCutMode == HalfCutMode.HollowCut)
                    {

                        bool mark = true;
                        int step = 0;
                        // HollowCut alternates 4 set bits and 4 clear bits, starting with set, to
                        // give a dashed line across the width.
                        for (int index = halfCutOffset; index < halfCutOffset + width; index++)
                        {
                            //镂空刀虚线
                            if (mark)
                            {
                                halfCutBits[index] = true;
                            }
                            step++;
                            if (step >= 4)
                            {
                                mark = !mark;
                                step = 0;
                            }
                        }
                    }
                    //打印三行
                    for (int lineIndex = 0; lineIndex < 3; lineIndex++)
                    {
                        printData.AddRange(CustomCommandBytes.PrintLine);

                        // The offset bits are counted in the byte count: a width of 570 gives 578
                        // bits, so ceil(72.25) = 73 bytes per cut line.
                        int halfCutByteCount = (int)Math.Ceiling((double)halfCutBits.Length / 8);
                        printData.Add((byte)halfCutByteCount);
                        for (int byteIndex = 0; byteIndex < halfCutByteCount; byteIndex++)
                        {
                            int byteValue = 0;
                            for (int bitIndex = 0; bitIndex < 8; bitIndex++)
                            {
                                int bitPositionIndex = byteIndex * 8 + bitIndex;
                                if (bitPositionIndex >= halfCutBits.Length)
                                {
                                    break;
                                }
                                if (halfCutBits[bitPositionIndex])
                                {
                                    byteValue += bitMasks[bitIndex];
                                }
                            }

                            printData.Add((byte)byteValue);
                        }
                    }
                }
            }

            // The bitmap is unlocked only after both the image rows and the cut lines are built.
            newImage.UnlockBits(data);
            data = null;
            // Forces a full collection, waits for finalizers, then collects again, so that objects
            // freed by finalizers are reclaimed as well.
            System.GC.Collect();
            System.GC.WaitForPendingFinalizers();
            System.GC.Collect();

            // The payload length is split into 4 little-endian bytes. For example, 70000 bytes
            // (0x11170) gives 0x70, 0x11, 0x01, 0x00.
            int lengthByte3 = printData.Count / 0x1000000;
            int lengthByte2 = (printData.Count - (lengthByte3 * 0x1000000)) / 0x10000;
            int lengthByte1 = ((printData.Count - (lengthByte3 * 0x1000000)) - (lengthByte2 * 0x10000)) / 0x100;
            int lengthByte0 = printData.Count % 0x100;
            //长度
            bytes.Add((byte)lengthByte0);
            bytes.Add((byte)lengthByte1);
            bytes.Add((byte)lengthByte2);
            bytes.Add((byte)lengthByte3);
            // The payload follows the length: image rows first, then any cut-line records.
            bytes.AddRange(printData);
            return bytes.ToArray();
        }

    }
}
