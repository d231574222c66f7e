/*
 * Keeps all P900 behaviour, including material codes, corrections and the readiness check, and
 * changes only the display name to M880 and its icon.
 */
namespace Print.Printers
{
    public class M880 : P900
    {
        public M880(string vpath)
            : base(vpath)
        {
        }

        protected override void InitializeDefaultProperty()
        {
            base.InitializeDefaultProperty();
            DefaultName = "M880";
            IconPath = "pack://application:,,,/Print;component/Images/M880.png";
        }
    }
}
