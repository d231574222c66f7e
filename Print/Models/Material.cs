namespace TubeMarking.Models
{
    /// <summary>
    /// The tube materials, in the order of the P900 material codes.
    /// </summary>
    public enum Material
    {
        PVC100_6,
        PVC100_9,
        PVC100_120Z,
        PVC200_10,
        PVC200_20,
        PVC200_40,
        PVC200_60,
        PVC200_80,
        PVC300_20,
        PVC300_40,
        PVC300_60,
        PVC300_80,
        PVC300_100,
        PVC400_40
    }
}
