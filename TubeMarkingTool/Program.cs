/*
 * Calls SetClassesRoot with "TubeMarking" for "ptl", then for "ptlx" only when the first call
 * returns true.
 */
namespace TubeMarkingTool
{
    internal class Program
    {
        private static void Main(string[] args)
        {
            if (!Utils.RegEditUtil.SetClassesRoot("TubeMarking", "ptl"))
                return;

            // The result of this second call is not checked.
            Utils.RegEditUtil.SetClassesRoot("TubeMarking", "ptlx");
        }
    }
}
