namespace com.bridenia.util.LosslessJpeg
{
    public class SoFComponentData
    {
        /// <summary>
        /// Horizontal and vertical sampling factors of this component from the frame header.
        /// </summary>
        public int H;
        public int V;

        /// <summary>
        /// Quantization Table num
        /// </summary>
        public int QuantizationTable;
    }
}
