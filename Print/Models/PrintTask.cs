using System.Collections.Generic;

namespace TubeMarking.Models
{
    public class PrintTask
    {
        /// <summary>
        /// The labels in the order they are printed.
        /// </summary>
        public List<PrintItem> PrintItems { get; set; } = new List<PrintItem>();

        /// <summary>
        /// The label being printed; the task's settings are its first label's.
        /// </summary>
        public PrintItem PrintItem { get; set; }

        public int PrintRowIndex { get; set; }
        public Queue<int> HalfCutPositions { get; set; }
    }
}
