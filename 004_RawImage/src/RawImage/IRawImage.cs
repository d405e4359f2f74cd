/*
 * Declares what the stacker needs from a raw file reader: set-up with a host, loading and saving
 * by path with an int status, and the image size, white level, CFA layout, model name and pixel
 * values.
 */
namespace com.bridenia.RStacker.RawImage
{
    /// <summary>
    /// Common interface of raw image classes (DNG, CR2).
    /// </summary>
    public interface IRawImage
    {
        int ImageWidth { get; }
        int ImageHeight { get; }
        uint[] Image8bitLeftShiftValueUintArray { get; }
        int WhiteLevel { get; }
        short[] CfaRepeatPatternDim { get; }
        byte[] CfaPattern { get; }
        string ModelName { get; }

        void Initialize(IHost host, bool isUseRegisteredActiveArea);
        int Load(string path);
        int SaveAs(string path, uint[] image8bitLeftShiftValues);
    }
}
