/*
 * Holds one scan component's DC and AC table indices.
 */
namespace com.bridenia.util.LosslessJpeg
{
    public class SoSComponentData
    {
        public int DcTableIndex;
        public int AcTableIndex;
    }
}
