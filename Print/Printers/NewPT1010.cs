/*
 * Presents NewP800 hardware as PT1010. It keeps that class's depth command and correction tables,
 * sets the left, top and right margins to zero, sets MaxPrintWidth to 48 and uses a 300 dpi pixel
 * scale.
 */
using TubeMarking.Models;

namespace Print.Printers
{
    /// <summary>
    /// 新的P800机器硬件，型号P800-M(P800-M+仅适用于DR700)
    /// </summary>
    public class NewPT1010 : NewP800
    {
        public NewPT1010(string vpath)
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
            // The int 300 divided by 25.4 is computed in double, giving about 11.81 pixels per
            // millimetre.
            PixelCountPerMM = dpi / 25.4;
            MaxPrintWidth = 48;

        }

    }
}
