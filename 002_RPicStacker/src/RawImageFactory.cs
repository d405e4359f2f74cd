using System.IO;

namespace com.bridenia.RStacker.RawImage
{
    /// <summary>
    /// Creates the raw image class for a file name.
    /// </summary>
    public static class RawImageFactory
    {
        public static IRawImage CreateRawImage(string fileName)
        {
            // Only a .dng extension, in any case, gets DngImage; every other name falls back to
            // CR2Image.
            if (Path.GetExtension(fileName).ToLower() == ".dng")
            {
                return new DngImage();
            }
            return new CR2Image();
        }
    }
}
