/*
 * Keeps all P900 behaviour, including material codes, corrections and the readiness check, and
 * changes only the display name to M780 and its icon.
 */
namespace Print.Printers
{
    public class M780 : P900
    {
        public M780(string vpath)
            : base(vpath)
        {
        }

        protected override void InitializeDefaultProperty()
        {
            base.InitializeDefaultProperty();
            DefaultName = "M780";
            IconPath = "pack://application:,,,/Print;component/Images/M780.png";
        }
    }
}
