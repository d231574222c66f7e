/*
 * Presents NewP800 hardware as DR700. It keeps that class's half-cut depth command and correction
 * tables, sets the left, top and right margins to zero, sets MaxPrintWidth to 48 and uses a 300
 * dpi pixel scale.
 */
using TubeMarking.Models;

namespace Print.Printers
{
    /// <summary>
    /// 适用于新外观PT1010
    /// </summary>
    public class NewDR700 : NewP800
    {
        public NewDR700(string vpath)
            : base(vpath)
        {
        }

        protected override void InitializeDefaultProperty()
        {
            base.InitializeDefaultProperty();
            DefaultName = "DR700";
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
