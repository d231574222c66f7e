/*
 * Uses the NewNewP800 print path, with its zero image corrections and its per-row print data
 * followed by cut lines. It changes only the display name to MaxTube V and the icon.
 */
using TubeMarking.Models;

namespace Print.Printers
{
    /// <summary>
    /// 适用于新的P800外观和硬件，型号为MaxTubeV
    /// </summary>
    public class MaxTubeV : NewNewP800
    {
        public MaxTubeV(string vpath)
            : base(vpath)
        {
        }

        protected override void InitializeDefaultProperty()
        {
            base.InitializeDefaultProperty();
            DefaultName = "MaxTube V";
            IconPath = "pack://application:,,,/Print;component/Images/MaxTubeV.png";
        }
    }
}
