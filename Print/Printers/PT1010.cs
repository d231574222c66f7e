/*
 * Presents the original P800 hardware as PT1010 without overriding any print logic. Only the name,
 * icon, zero margins, 300 dpi pixel scale and MaxPrintWidth of 48 change.
 */
using TubeMarking.Models;

namespace Print.Printers
{
    /// <summary>
    /// 适用于旧的P800硬件，型号P800-M(P800-M+仅适用于DR700)
    /// </summary>
    public class PT1010 : P800
    {
        public PT1010(string vpath)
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
