using System.Drawing;

namespace TubeMarking.Models
{
    /// <summary>
    /// One label and the settings it is printed with.
    /// </summary>
    public class PrintItem
    {
        public Bitmap Image { get; set; }
        public bool IsAtTheEnd { get; set; }
        public int Density { get; set; }
        public HalfCutMode HalfCutMode { get; set; }
        public int HalfCutDepth { get; set; }
        public Material Material { get; set; }
    }
}
