/*
 * Keeps all P900 behaviour, including material codes, corrections and the readiness check, and
 * changes only the display name to M890, reusing the M860 icon image.
 */
using TubeMarking.Models;

namespace Print.Printers
{
    public class M890 : P900
    {
        public M890(string vpath)
            : base(vpath)
        {
        }

        protected override void InitializeDefaultProperty()
        {
            base.InitializeDefaultProperty();
            DefaultName = "M890";
            IconPath = "pack://application:,,,/Print;component/Images/M860.png";
        }
    }
}
