namespace Utils
{
    /// <summary>
    /// The commands the printers are sent. Where a value follows, it goes in the last byte.
    /// </summary>
    public static class CustomCommandBytes
    {
        public static byte[] SetPrintDensity = { 0x1B, 0x44, 0x00 };
        public static byte[] SetHalfCutMode = { 0x1B, 0x4D, 0x00 };
        public static byte[] SetHalfCutDepth = { 0x1B, 0x48, 0x00 };
        public static byte[] SetMaterial = { 0x1B, 0x54, 0x00 };
        // Followed by the 8 header bytes, the 4 length bytes and the data.
        public static byte[] SetLabelParameters = { 0x1B, 0x4C };
        // Followed by a byte count and one row, leftmost pixel in the top bit.
        public static byte[] PrintLine = { 0x16 };
        // Followed by the row position in 4 bytes, lowest first.
        public static byte[] HalfCut = { 0x1B, 0x43 };
        public static byte[] GoToFullCutPosition = { 0x1B, 0x46 };
        // Answered with one byte: 0x01 busy printing, 0x02 out of ribbon, 0x04 any other fault.
        public static byte[] GetStatus = { 0x10, 0x04 };
    }
}
