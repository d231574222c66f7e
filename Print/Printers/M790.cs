/*
 * Keeps all P900 behaviour, including material codes, corrections and the readiness check, and
 * changes only the display name to M790 and its icon.
 */
namespace Print.Printers
{
    public class M790 : P900
    {
        public M790(string vpath)
            : base(vpath)
        {
        }

        protected override void InitializeDefaultProperty()
        {
            base.InitializeDefaultProperty();
            DefaultName = "M790";
            IconPath = "pack://application:,,,/Print;component/Images/M790.png";
        }
    }
}
