/*
 * Adapts the P800 base to newer P800 hardware. It sets a default margin of 2, sends the half-cut
 * depth as a one-byte USB command, and supplies top and left image corrections for each material.
 * Each lookup starts at 0, so materials not listed, or listed with only a break, get no
 * correction. NewDR700 and NewPT1010 derive from this class and keep these tables.
 */
using TubeMarking.Models;
using Utils;

namespace Print.Printers
{
    public class NewP800 : P800
    {
        public NewP800(string vpath)
            : base(vpath)
        {
        }

        protected override void InitializeDefaultProperty()
        {
            base.InitializeDefaultProperty();
            // Set after the base initialization so it replaces P800's margin.
            DefaultMargin = 2;

        }

        /// <summary>
        /// Two's complement encoding of the depth: -4 becomes 0x100 - 4 = 252, while positive
        /// values are cast directly. The byte is written into the last position of the
        /// SetHalfCutDepth command, which is then sent over USB.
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
            byte[] bytes = CustomCommandBytes.SetHalfCutDepth;
            bytes[bytes.Length - 1] = depth;
            UsbDevice.Write(bytes, 10000);
        }
        //新的P800参数的起始点
        protected override double GetImageTopFix(Material material)
        {
            // Top correction per material. For example, PVC200_10 gives -4.6 and PVC300_60 gives
            // -0.6, while PVC200_20, PVC300_80 and unlisted materials give 0.
            double fix = 0;
            switch (material)
            {
                case Material.PVC100_6:
                    fix = -2.4;
                    break;
                case Material.PVC100_9:
                    fix = -1.4;
                    break;
                case Material.PVC100_120Z:
                    fix = -1.4;
                    break;
                case Material.PVC200_10:
                    fix = -4.6;
                    break;
                case Material.PVC200_20:
                    break;
                case Material.PVC200_40:
                    fix = -2;
                    break;
                case Material.PVC200_60:
                    fix = -1.4;
                    break;
                case Material.PVC200_80:
                    break;
                case Material.PVC300_20:
                    fix = -1.4;
                    break;
                case Material.PVC300_40:
                    fix = -1;
                    break;
                case Material.PVC300_60:
                    fix = -0.6;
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
        //新的P800参数的起始点
        protected override double GetImageLeftFix(Material material)
        {
            // Left correction per material. The values can be positive or negative: PVC100_6 gives
            // 0.6 and PVC200_60 gives -0.6.
            double fix = 0;
            switch (material)
            {
                case Material.PVC100_6:
                    fix = 0.6;
                    break;
                case Material.PVC100_9:
                    fix = 0.4;
                    break;
                case Material.PVC100_120Z:
                    fix = 0.2;
                    break;
                case Material.PVC200_10:
                    break;
                case Material.PVC200_20:
                    break;
                case Material.PVC200_40:
                    break;
                case Material.PVC200_60:
                    fix = -0.6;
                    break;
                case Material.PVC200_80:
                    break;
                case Material.PVC300_20:
                    break;
                case Material.PVC300_40:
                    break;
                case Material.PVC300_60:
                    fix = 0.2;
                    break;
                case Material.PVC300_80:
                    break;
                case Material.PVC300_100:
                    break;
                case Material.PVC400_40:
                    break;

            }
            // Materials not assigned in the switch return the initial 0.
            return fix;
        }


    }
}
