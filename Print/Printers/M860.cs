/*
 * Keeps all P900 behaviour, including material codes, corrections and the readiness check, and
 * changes only the display name to M860 and its icon.
 */
namespace Print.Printers
{
    public class M860 : P900
    {
        public M860(string vpath)
            : base(vpath)
        {
        }

        protected override void InitializeDefaultProperty()
        {
            base.InitializeDefaultProperty();
            DefaultName = "M860";
            IconPath = "pack://application:,,,/Print;component/Images/M860.png";
        }
    }
}
