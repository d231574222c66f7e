/*
 * Configures the P800 base for P900 hardware. It sets the P900 name, icon, resolution and margins,
 * sends a one-byte half-cut depth, and looks up per-material values: cut position, top and left
 * image corrections, and the byte code sent for the material. It also waits for readiness through
 * an overload called with true and turns off the ribbon check. M780, M790, M860, M880 and M890
 * derive from this class and change only the name and icon.
 */
using TubeMarking.Models;
using Utils;

namespace Print.Printers
{
    public class P900 : P800
    {
        public P900(string vpath)
            : base(vpath)
        {

        }

        protected override void InitializeDefaultProperty()
        {
            base.InitializeDefaultProperty();
            DefaultName = "P900";
            DefaultMarginLeft = 0;
            DefaultMarginTop = 0;
            DefaultMarginRight = 0;
            IconPath = "pack://application:,,,/Print;component/Images/P900.png";
            // DPI and PixelCountPerMM are set separately: 304.5 / 25.4 would be about 11.99, but
            // the pixel scale is fixed at 12.
            DPI = 304.5;
            PixelCountPerMM = 12;
            MaxPrintWidth = 48;
        }

        /// <summary>
        /// Two's complement encoding of the depth: -1 becomes 0x100 - 1 = 255. The byte goes into
        /// the last position of the SetHalfCutDepth command, which is then written over USB with a
        /// second argument of 10000.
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

        //P900进度的起始点
        protected override double GetCutRelativePosition(Material material)
        {
            // Only three materials return their own value: PVC200_10 gives 21, PVC200_80 gives 22
            // and PVC300_60 gives 20.4. Every other case breaks out of the switch.
            switch (material)
            {
                case Material.PVC100_6:
                    break;
                case Material.PVC100_9:
                    break;
                case Material.PVC100_120Z:
                    break;
                case Material.PVC200_10:
                    return 21;
                case Material.PVC200_20:
                    break;
                case Material.PVC200_40:
                    break;
                case Material.PVC200_60:
                    break;
                case Material.PVC200_80:
                    return 22;
                case Material.PVC300_20:
                    break;
                case Material.PVC300_40:
                    break;
                case Material.PVC300_60:
                    return 20.4;
                case Material.PVC300_80:
                    break;
                case Material.PVC300_100:
                    break;
                case Material.PVC400_40:
                    break;
            }
            // The shared default cut position, reached by every material not returned above.
            return 21.4;
        }
        //P900材料
        protected override double GetImageTopFix(Material material)
        {
            // Top correction per material. For example, PVC200_20 gives -0.8 and PVC200_40 gives
            // 0.4, while PVC200_80 and unlisted materials give 0.
            double fix = 0;
            switch (material)
            {
                case Material.PVC100_6:
                    fix = -0.6;
                    break;
                case Material.PVC100_9:
                    fix = -0.6;
                    break;
                case Material.PVC100_120Z:
                    fix = -0.6;
                    break;
                case Material.PVC200_10:
                    fix = -0.6;
                    break;
                case Material.PVC200_20:
                    fix = -0.8;
                    break;
                case Material.PVC200_40:
                    fix = 0.4;
                    break;
                case Material.PVC200_60:
                    fix = 0.4;
                    break;
                case Material.PVC200_80:
                    break;
                case Material.PVC300_20:
                    break;
                case Material.PVC300_40:
                    break;
                case Material.PVC300_60:
                    fix = -0.6;
                    break;
                case Material.PVC300_80:
                    fix = -0.2;
                    break;
                case Material.PVC300_100:
                    break;
                case Material.PVC400_40:
                    break;
            }
            return fix;
        }
        //P900材料
        protected override double GetImageLeftFix(Material material)
        {
            // Left correction per material. For example, PVC300_60 gives 1.4 and PVC300_20 gives
            // -1, while PVC200_10 and unlisted materials give 0.
            double fix = 0;
            switch (material)
            {
                case Material.PVC100_6:
                    fix = 0.4;
                    break;
                case Material.PVC100_9:
                    fix = 0.8;
                    break;
                case Material.PVC100_120Z:
                    fix = 0.8;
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
                    fix = 0.4;
                    break;
                case Material.PVC300_20:
                    fix = -1;
                    break;
                case Material.PVC300_40:
                    fix = -1;
                    break;
                case Material.PVC300_60:
                    fix = 1.4;
                    break;
                case Material.PVC300_80:
                    fix = -0.8;
                    break;
                case Material.PVC300_100:
                    break;
                case Material.PVC400_40:
                    break;
            }
            return fix;
        }
        //适用于P900材料
        public override byte? GetMaterial(Material material)
        {

            // Maps each listed material to a one-byte code from 0x00 to 0x0c. The return type is
            // nullable, but this override never returns null.
            switch (material)
            {
                case Material.PVC100_6:
                    return 0x00;
                case Material.PVC100_9:
                    return 0x01;
                case Material.PVC100_120Z:
                    return 0x02;
                case Material.PVC200_10:
                    return 0x03;
                case Material.PVC200_20:
                    return 0x04;
                case Material.PVC200_40:
                    return 0x05;
                case Material.PVC200_60:
                    return 0x06;
                case Material.PVC200_80:
                    return 0x07;
                case Material.PVC300_20:
                    return 0x08;
                case Material.PVC300_40:
                    return 0x09;
                case Material.PVC300_60:
                    return 0x0a;
                // PVC300_80 and PVC300_100 fall through to the same code, 0x0b.
                case Material.PVC300_80:
                case Material.PVC300_100:
                    return 0x0b;
                case Material.PVC400_40:
                    return 0x0c;

            }
            // A material not in the switch gets 0x00, the same code as PVC100_6.
            return 0x00;
        }


        //适用于P900的进度方法
        public override bool WaitForPrinterReady(int timeOut = 60000)
        {
            // Forwards to the two-argument overload with true as the first argument and the same
            // timeout, whose default is 60000.
            return WaitForPrinterReady(true, timeOut);
        }

        protected override bool NeedCheckRibbon()
        {
            // The ribbon check is turned off for P900 and for every class derived from it.
            return false;
        }

    }

}
