/*
 * Half-cut setting; SetHalfCutMode sends its ordinal, None 0 to HollowCut 2.
 */
namespace TubeMarking.Models
{
    public enum HalfCutMode
    {
        None,
        HalfCut,
        HollowCut
    }
}
