using System.Collections.Generic;

namespace com.bridenia.RStacker
{
    /// <summary>
    /// Average and standard deviation of pixel values (sigma clipping).
    /// </summary>
    internal class AverageAndSigma
    {
        public uint average;
        public uint sigma;
    }

    /// <summary>
    /// Arguments of compositeCalculateWorker: a range of pixels of all images.
    /// </summary>
    internal class CompositeWorkerContainer
    {
        /// <summary>
        /// One array per image. Each worker covers the pixel indexes from startIndex to endIndex in
        /// every array.
        /// </summary>
        public List<uint[]> uintList;
        public int startIndex;
        public int endIndex;
        public int mode;
        public int threadNumber;
    }

    /// <summary>
    /// Arguments of SequentialCompositeCalculateWorker: a run of files read one by one.
    /// </summary>
    internal class SequentialCompositeWorkerContainer
    {
        public int mode;
        public int threadNumber;
        /// <summary>
        /// Files are read one after another in the worker, and rstackerObj is the stacker that
        /// receives the work.
        /// </summary>
        public string[] srcFileArray;
        public int pixelCount;
        public RStacker rstackerObj;
    }

    /// <summary>
    /// Arguments of applyCalculateWorker: light frames, their new names and the normalized flats.
    /// </summary>
    internal class ApplyWorkerContainer
    {
        public string[] SrcRawFileNameArray;
        public string[] newFileNameArray;
        public bool isUseFlat;
        public bool isUseMedianFilter;
        public uint medianFilterParam;
        /// <summary>
        /// One flat array per colour, used only when isUseFlat is set.
        /// </summary>
        public double[] flatRedDoubleArray;
        public double[] flatGreenDoubleArray;
        public double[] flatBlueDoubleArray;
        public IHost iHost;
    }
}
