namespace com.bridenia.RStacker
{
    /// <summary>
    /// Registered active area and CFA of a camera model.
    /// </summary>
    public class ActiveArea
    {
        /// <summary>
        /// Key that IHost.GetActiveArea receives; holds an empty string, not null, until assigned.
        /// </summary>
        public string modelName = "";
        public int startX;
        public int startY;
        public int endX;
        public int endY;
        public int cfaRowDim;
        public int cfaColDim;
        public byte[] cfaArray;
    }
}
