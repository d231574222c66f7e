/*
 * Calibrates the half-cut P800 variant. It sets a default margin of 2, sends the half-cut depth to
 * the device as a one-byte USB command, and supplies top and left image corrections for each
 * material. Each correction lookup starts at 0, so a material left out of a switch, or listed with
 * only a break, gets no correction. HalfNewPT1010 derives from this class and keeps its depth
 * command and correction tables.
 */
using TubeMarking.Models;
using Utils;

namespace Print.Printers
{
    /// <summary>
    /// 适用于P800外观及型号，带有半切的硬件
    /// </summary>
    public class HalfNewP800 : P800
    {
        public HalfNewP800(string vpath)
            : base(vpath)
        {
        }

        protected override void InitializeDefaultProperty()
        {
            base.InitializeDefaultProperty();
            // Set after the base initialization so it replaces whatever margin P800 assigned.
            DefaultMargin = 2;

        }
        /// <summary>
        /// Encodes the depth as one signed byte in two's complement, puts it in the last byte of
        /// the SetHalfCutDepth command and writes the command over USB with a second argument of
        /// 10000. For example, -3 becomes 0x100 - 3 = 253 (0xFD), while 5 stays 5.
        /// </summary>
        protected override void SetHalfCutDepth(int halfCutDepth)
        {
            byte depth;
            if (halfCutDepth < 0)
            {
                depth = (byte)(0x100 + halfCutDepth);
            }
            else
            {
                depth = (byte)halfCutDepth;
            }
            // Only the final byte of the command array is overwritten with the depth; the bytes
            // before it are sent as CustomCommandBytes provides them.
            byte[] bytes = CustomCommandBytes.SetHalfCutDepth;
            bytes[bytes.Length - 1] = depth;
            UsbDevice.Write(bytes, 10000);
        }
        //半切的P800型号
        protected override double GetImageTopFix(Material material)
        {
            // Top correction per material. For example, PVC200_10 gives -2.6 and PVC200_40 gives
            // -1.2, while PVC200_20, PVC300_40 and any material not listed give 0.
            double fix = 0;
            switch (material)
            {
                case Material.PVC100_6:
                    fix = -2;
                    break;
                case Material.PVC100_9:
                    fix = -2;
                    break;
                case Material.PVC100_120Z:
                    fix = -2;
                    break;
                case Material.PVC200_10:
                    fix = -2.6;
                    break;
                case Material.PVC200_20:
                    break;
                case Material.PVC200_40:
                    fix = -1.2;
                    break;
                case Material.PVC200_60:
                    fix = -0.6;
                    break;
                case Material.PVC200_80:
                    break;
                case Material.PVC300_20:
                    fix = -2;
                    break;
                case Material.PVC300_40:
                    fix = 0;
                    break;
                case Material.PVC300_60:
                    fix = 0;
                    break;
                case Material.PVC300_80:
                    break;
                case Material.PVC300_100:
                    break;
                case Material.PVC400_40:
                    break;
            }
            return fix;
        }
        //半切的P800型号
        protected override double GetImageLeftFix(Material material)
        {
            // Only PVC100_6 and PVC100_120Z get a left correction, 0.6 each; every other material
            // returns 0.
            double fix = 0;
            switch (material)
            {
                case Material.PVC100_6:
                    fix = 0.6;
                    break;
                case Material.PVC100_9:
                    break;
                case Material.PVC100_120Z:
                    fix = 0.6;
                    break;
                case Material.PVC200_10:
                    break;
                case Material.PVC200_20:
                    break;
                case Material.PVC200_40:
                    break;
                case Material.PVC200_60:
                    break;
                case Material.PVC200_80:
                    break;
                case Material.PVC300_20:
                    break;
                case Material.PVC300_40:
                    break;
                case Material.PVC300_60:
                    break;
                case Material.PVC300_80:
                    break;
                case Material.PVC300_100:
                    break;
                case Material.PVC400_40:
                    break;

            }
            return fix;
        }
    }
}
