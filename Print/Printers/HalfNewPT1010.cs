/*
 * Presents the half-cut P800 hardware as PT1010. It keeps HalfNewP800's depth command and
 * correction tables and changes only the name, icon, margins, pixel scale and maximum print width.
 */
using TubeMarking.Models;

namespace Print.Printers
{
    /// <summary>
    /// 适用于新的外观PT1010，型号P800-M(P800-M+仅适用于DR700)，带有半切的硬件
    /// </summary>
    public class HalfNewPT1010 : HalfNewP800
    {
        public HalfNewPT1010(string vpath)
            : base(vpath)
        {
        }

        protected override void InitializeDefaultProperty()
        {
            base.InitializeDefaultProperty();
            DefaultName = "PT1010";
            DefaultMarginLeft = 0;
            DefaultMarginTop = 0;
            DefaultMarginRight = 0;
            IconPath = "pack://application:,,,/Print;component/Images/P800.png";
            int dpi = 300;
            // The int dpi divided by the double 25.4 gives a fractional result: 300 / 25.4 ≈ 11.81
            // pixels per millimetre.
            PixelCountPerMM = dpi / 25.4;
            MaxPrintWidth = 48;

        }

    }
}
