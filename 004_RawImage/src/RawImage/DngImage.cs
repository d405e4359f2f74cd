/*
 * Loads an uncompressed DNG raw image into memory, turns the active-area pixels into
 * black-level-subtracted values scaled up by 256, and can write a changed pixel set back into a
 * copy of the source file. Initialize must run first. It binds the host used for logging and for
 * the Software name, and resets all state. Load then calls OpenAndParseTiffFile, which reads the
 * tags through TiffParser, gathers the strips into imageShortArray, fills the per-pixel output and
 * sets isParsed. SaveAs needs that parsed state: it adds the black level back, overwrites the
 * active region, recomputes the raw image digest, rewrites the Software tag and writes the patched
 * file bytes.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

using com.bridenia.util;

namespace com.bridenia.RStacker.RawImage
{
    /// <summary>
    /// Image handling class DNG format image.
    /// </summary>
    public class DngImage : IRawImage
    {
        /// <summary>
        /// Value returned by the ImageFormat property.
        /// </summary>
        private const string IMAGE_FORMAT = "DNG";
        /// <summary>
        /// Active-area width, computed as activeEndX - activeStartX; it is also the row stride of
        /// image8bitLeftShiftUintArray and of the array passed to SaveAs.
        /// </summary>
        private int imageWidth;
        private int imageHeight;
        /// <summary>
        /// Full raw frame width from the sub-IFD ImageWidth tag; used as the row stride when
        /// indexing imageShortArray, which holds the whole frame rather than just the active area.
        /// </summary>
        private int rawImageWidth;
        private int rawImageHeight;
        /// <summary>
        /// Read as a 16-bit value; SaveAs clamps written samples to 2^bitsPerSample - 1.
        /// </summary>
        private int bitsPerSample;
        /// <summary>
        /// Only the value 1 (uncompressed) gets past the parse; any other value stops loading
        /// before pixel data is read.
        /// </summary>
        private int compression;
        /// <summary>
        /// Output pixels in row-major order with imageWidth stride: each active-area sample shifted
        /// left by 8 minus the black level, floored at 0.
        /// </summary>
        private uint[] image8bitLeftShiftUintArray;
        /// <summary>
        /// Every strip's bytes decoded as little-endian 16-bit samples for the whole raw frame;
        /// SaveAs overwrites the active region and writes the array back into the strips.
        /// </summary>
        private short[] imageShortArray;

        private string fileName = "";
        /// <summary>
        /// Digest bytes read from the RawImageDigest tag or, if that is absent, from
        /// NewRawImageDigest; null when neither exists, in which case SaveAs leaves the digest
        /// untouched.
        /// </summary>
        private byte[] messageDigest = null;
        /// <summary>
        /// True when the digest came from NewRawImageDigest; selects the block-wise digest
        /// calculation in SaveAs.
        /// </summary>
        private bool isUseNewRawImageDigest = false;
        private string modelName="";

        private int whiteLevel;

        /// <summary>
        /// Two entries, rows then columns, giving the size of the repeating black level pattern.
        /// </summary>
        private short[] blackLevelRepeatDimArray = null;
        /// <summary>
        /// Black level for each cell of the repeat pattern, multiplied by 256 to match the shifted
        /// pixel values; a pixel uses cell (y % rows) * cols + x % cols.
        /// </summary>
        private uint[] blackLevelArray = null;
        /// <summary>
        /// Extra black level per column, multiplied by 256; when the tag is absent this is a zero
        /// array of imageWidth entries, so the per-pixel sums can always index it by xIndex.
        /// </summary>
        private uint[] blackLevelDeltaH = null;
        /// <summary>
        /// Extra black level per row, multiplied by 256; when the tag is absent it is a zero array
        /// of imageHeight entries.
        /// </summary>
        private uint[] blackLevelDeltaV = null;
        /// <summary>
        /// Copies of blackLevelRepeatDimArray used as the moduli when picking a black level cell.
        /// </summary>
        private short blackLevelDimRowCount;
        private short blackLevelDimColCount;

        /// <summary>
        /// CFA colour codes for each cell of the repeat pattern; the parse fails with the CFA error
        /// code unless its length equals rows times columns.
        /// </summary>
        private byte[] cfaPatternArray = null;
        private short[] cfaRepeatPatternDimArray = null;
        private short cfaPatternDimRowCount;
        private short cfaPatternDimColCount;

        /// <summary>
        /// Active area bounds read from the ActiveArea tag in the order top, left, bottom, right;
        /// the end values are exclusive, because width and height are end minus start and the loops
        /// stop before them.
        /// </summary>
        private int activeStartX;
        private int activeStartY;
        private int activeEndX;
        private int activeEndY;

        /// <summary>
        /// File offset of each strip, read as 4-byte little-endian values; imageDataLengths holds
        /// the matching byte counts, and SaveAs writes the new bytes back into these same ranges in
        /// the same order.
        /// </summary>
        private int[] imageDataAddress;
        private int[] imageDataLengths;
        /// <summary>
        /// Rows per strip from the sub-IFD; SaveAs also uses it as one dimension of the block grid
        /// for the new-style digest.
        /// </summary>
        private int rawImageRowPerStrip;

        /// <summary>
        /// Set only at the very end of a successful parse; SaveAs refuses to run while it is false,
        /// and Initialize clears it.
        /// </summary>
        private bool isParsed = false;


        /// <summary>
        /// CFAPlaneColor codes; the parse requires the first three plane colours to be exactly
        /// these values in this order.
        /// </summary>
        const byte CFA_PLANE_COLOR_RED = 0;
        const byte CFA_PLANE_COLOR_GREEN = 1;
        const byte CFA_PLANE_COLOR_BLUE = 2;

        /// <summary>
        /// Only the rectangular value passes the CFALayout check; the staggered values are defined
        /// here but are not accepted.
        /// </summary>
        const short CFA_LAYOUT_RECTANGULAR_LAYOUT = 1;
        const short CFA_LAYOUT_STAGGERED_LAYOUT_A = 2;
        const short CFA_LAYOUT_STAGGERED_LAYOUT_B = 3;
        const short CFA_LAYOUT_STAGGERED_LAYOUT_C = 4;
        const short CFA_LAYOUT_STAGGERED_LAYOUT_D = 5;
        const short CFA_LAYOUT_STAGGERED_LAYOUT_E = 6;
        const short CFA_LAYOUT_STAGGERED_LAYOUT_F = 7; 
        const short CFA_LAYOUT_STAGGERED_LAYOUT_G = 8;
        const short CFA_LAYOUT_STAGGERED_LAYOUT_H = 9;
 
        /// <summary>
        /// Tag numbers. Model and both digest tags are read from the main IFD; the other image tags
        /// are read from the sub-IFD. SaveAs patches the digest and Software tags.
        /// </summary>
        const int TIFF_TAG_RAWIMAGEDIGEST = 0xC6BC;

        const int TIFF_TAG_NEWRAWIMAGEDIGEST = 0xC7A7;
        const int TIFF_TAG_IMAGEWIDTH = 0x100;
        const int TIFF_TAG_IMAGEHEIGHT = 0x101;
        const int TIFF_TAG_BITSPERSAMPLE = 0x102;
        const int TIFF_TAG_COMPRESSION = 0x103;
        const int TIFF_TAG_MODEL = 0x110;
        const int TIFF_TAG_STRIPOFFSETS = 0x0111;
        const int TIFF_TAG_ROW_PER_STRIP = 0x0116;
        const int TIFF_TAG_STRIPBYTECOUNTS = 0x0117;
        const int TIFF_TAG_PLANAR_CONFIGURATION = 0x011C;

        const int TIFF_TAG_SOFTWARE = 0x131;

        const int TIFF_TAG_CFAPLANECOLOR = 0xC616;
        const int TIFF_TAG_CFALAYOUT = 0xC617;
        const int TIFF_TAG_BLACKLEVELREPEATDIM = 0xC619;
        const int TIFF_TAG_BLACKLEVEL = 0xC61A;
        const int TIFF_TAG_BLACKLEVELDELTAH = 0xC61B;
        const int TIFF_TAG_BLACKLEVELDELTAV = 0xC61C;

        const int TIFF_TAG_WHITELEVEL = 0xC61D;
        const int TIFF_TAG_ACTIVEAREA = 0xC68D;

        const int TIFF_TAG_CFAREPEATPATTERNDIM = 0x828D;
        const int TIFF_TAG_CFAPATTERN = 0x828E;


        /// <summary>
        /// TIFF field type codes; byteLengthInType gives the byte size of one value for each code,
        /// with index 0 unused.
        /// </summary>
        const int TIFF_TAG_TYPE_BYTE = 1;
        const int TIFF_TAG_TYPE_ASCII = 2;
        const int TIFF_TAG_TYPE_SHORT = 3;
        const int TIFF_TAG_TYPE_LONG = 4;
        const int TIFF_TAG_TYPE_RATIONAL = 5;
        const int TIFF_TAG_TYPE_SBYTE = 6;
        const int TIFF_TAG_TYPE_UNDEFINED = 7;
        const int TIFF_TAG_TYPE_SSHORT = 8;
        const int TIFF_TAG_TYPE_SLONG = 9;
        const int TIFF_TAG_TYPE_SRATIONAL = 10;
        const int TIFF_TAG_TYPE_FLOAT = 11;
        const int TIFF_TAG_TYPE_DOUBLE = 12;

        private static readonly int[] byteLengthInType = { 0, 1, 1, 2, 4, 8, 1, 1, 2, 4, 8, 4, 8 };

        /// <summary>
        /// Result codes shared by Load and OpenAndParseTiffFile; SaveAs returns its own 0, 1 and 2.
        /// </summary>
        const int LOAD_SUCCESS = 0;
        const int LOAD_ERROR_FILE_NOT_FOUND = 1;
        const int LOAD_ERROR_UNSUPPORTED_FILE_TYPE = 2;
        const int LOAD_ERROR_CANNOT_GET_RAW_IMAGE_SIZE = 3;
        const int LOAD_ERROR_CFA_PARAM = 7;
        const int LOAD_ERROR_UNSUPPORTED_COMPRESSION_METHOD = 8;
        const int LOAD_ERROR_MISMATCH_INNER_CHECK = 90;
        const int LOAD_ERROR_UNKNOWN = 99;

        /// <summary>
        /// DNG format image data width.
        /// </summary>
        public int ImageWidth
        {
            get
            {
                return imageWidth;
            }
        }

        /// <summary>
        /// DNG format image data height.
        /// </summary>
        public int ImageHeight
        {
            get
            {
                return imageHeight;
            }
        }

        /// <summary>
        /// 8bit left shifted pixel value as uint array
        /// </summary>
        public uint[] Image8bitLeftShiftValueUintArray
        {
            get
            {
                // Returns the array held by this instance, so changes a caller makes are seen by
                // later readers of the property.
                return image8bitLeftShiftUintArray;
            }
        }

        /// <summary>
        /// fileName property. loaded DNG file path.
        /// </summary>
        public string ImageFilePath
        {
            get { return fileName; }
        }

        /// <summary>
        /// ImageFormat property. image format 'DNG'
        /// </summary>
        public string ImageFormat
        {
            get { return IMAGE_FORMAT; }
        }

        /// <summary>
        /// ImageBitsPerSample property
        /// </summary>
        public int ImageBitsPerSample
        {
            get { return bitsPerSample; }
        }

        /// <summary>
        /// WhiteLevel property.
        /// </summary>
        public int WhiteLevel
        {
            get { return whiteLevel; }
        }

        /// <summary>
        /// CfaRepeatPatternDim property.
        /// </summary>
        public short[] CfaRepeatPatternDim
        {
            get { return cfaRepeatPatternDimArray; }
        }

        /// <summary>
        /// CfaPattern property.
        /// </summary>
        public byte[] CfaPattern
        {
            get { return cfaPatternArray; }
        }

        /// <summary>
        /// ModelName property.
        /// </summary>
        public string ModelName
        {
            get { return modelName; }
        }

        /// <summary>
        /// ActiveAreaStartX property.
        /// </summary>
        public int ActiveAreaStartX
        {
            get
            {
                return activeStartX;
            }
        }

        /// <summary>
        /// ActiveAreaStartY
        /// </summary>
        public int ActiveAreaStartY
        {
            get
            {
                return activeStartY;
            }
        }

        /// <summary>
        /// ActiveAreaEndX
        /// </summary>
        public int ActiveAreaEndX
        {
            get { return activeEndX; }
        }

        /// <summary>
        /// ActiveAreaEndY
        /// </summary>
        public int ActiveAreaEndY
        {
            get { return activeEndY; }
        }

        /// <summary>
        /// Host set by Initialize; it supplies the logging switch, the application name and the
        /// version. The WARN messages in SaveAs call it without checking isLoggingEnable.
        /// </summary>
        private IHost host;
        private bool isLoggingEnable;
        /// <summary>
        /// Name and version written into the Software tag when saving.
        /// </summary>
        private string hostAppName;
        private string hostVersion;

        /// <summary>
        /// Constructor
        /// </summary>
        public DngImage()
        {
        }

        /// <summary>
        /// initialize process.
        /// </summary>
        /// <param name="host_">IHost object</param>
        /// <returns></returns>
        public void Initialize(IHost host_,bool isUseRegisteredActiveArea_)
        {
            // host_ is read right away, so it must not be null. Modelname, compression,
            // rawImageRowPerStrip and isUseNewRawImageDigest are not reset here; a parse assigns
            // each of them before it uses them.
            host = host_;
            isLoggingEnable = host.IsLoggingEnable;
            hostAppName = host.AppName;
            hostVersion = host.Version;
            imageWidth = 0;
            imageHeight = 0;
            rawImageWidth = 0;
            rawImageHeight = 0;
            bitsPerSample = 0;
            fileName = "";
            image8bitLeftShiftUintArray = null;
            imageShortArray = null;
            messageDigest = null;
            whiteLevel = 0;
            blackLevelRepeatDimArray = null;
            blackLevelArray = null;
            blackLevelDeltaH = null;
            blackLevelDeltaV = null;
            blackLevelDimRowCount = 0;
            blackLevelDimColCount = 0;
            cfaPatternArray = null;
            cfaRepeatPatternDimArray = null;
            cfaPatternDimRowCount = 0;
            cfaPatternDimColCount = 0;
            activeStartX = 0;
            activeStartY = 0;
            activeEndX = 0;
            activeEndY = 0;
            imageDataAddress = null;
            imageDataLengths = null;

            // Forces a new successful Load before SaveAs can run on this instance again.
            isParsed = false;
        }

        /// <summary>
        /// Load DNG file
        /// </summary>
        /// <param name="fname">DNG file path</param>
        /// <returns>int resultValue</returns>
        /// <returns>0 = Normal - SUCCESS</returns>
        /// <returns>1 = ERROR - File Not Found</returns>
        /// <returns>7 = ERROR - CFA parameter error.</returns>
        /// <returns>8 = ERROR - Compression method is not supported.</returns>
        /// <returns>99 = Unknown error.</returns>
        public int Load(string fname)
        {
            // Stored before validation, so ImageFilePath reports the requested path even when
            // loading fails; SaveAs later rereads this path as its template.
            fileName = fname;

            // A null name passes this test, but File.Exists returns false for null, so it also
            // ends as code 1.
            if (fileName == "")
            {
                if (isLoggingEnable)
                {
                    host.Logging(Loglevel.ERROR, "File name is not set.");
                }
                return LOAD_ERROR_FILE_NOT_FOUND;
            }

            int result = OpenAndParseTiffFile(fileName);
            if (result != LOAD_SUCCESS)
            {
                // Parse codes other than 1, 7 and 8 collapse to 99; exceptions thrown while
                // parsing are not caught here and reach the caller.
                switch (result)
                {
                    case LOAD_ERROR_FILE_NOT_FOUND:
                        if (isLoggingEnable)
                        {
                            host.Logging(Loglevel.ERROR, "Failed to Open and Parse.(File not found)");
                        }
                        return LOAD_ERROR_FILE_NOT_FOUND;
                    case LOAD_ERROR_CFA_PARAM:
                        if (isLoggingEnable)
                        {
                            host.Logging(Loglevel.ERROR, "Failed to Open and Parse.(CFA parameter)");
                        }
                        return LOAD_ERROR_CFA_PARAM;
                    case LOAD_ERROR_UNSUPPORTED_COMPRESSION_METHOD:
                        if (isLoggingEnable)
                        {
                            host.Logging(Loglevel.ERROR, "Failed to Open and Parse.(Unsupported Compression method)");
                        }
                        return LOAD_ERROR_UNSUPPORTED_COMPRESSION_METHOD;
                    default:
                        if (isLoggingEnable)
                        {
                            host.Logging(Loglevel.ERROR, "Failed to Open and Parse.(Unknown error)");
                        }
                        return LOAD_ERROR_UNKNOWN;
                }
            }

            return LOAD_SUCCESS;
        }

        /// <summary>
        /// Save DNG RAW image data to a file.
        /// </summary>
        /// <param name="newFilePath">Output file path.</param>
        /// <param name="newImageArray"> Calibrated blackLevel image data.</param>
        /// <returns>0 = Normal - SUCCESS</returns>
        /// <returns>1 = ERROR - Not Parsed yet.</returns>
        /// <returns>2 = ERROR - MessageDigest length is mismatch.</returns>
        public int SaveAs(string newFilePath, uint[] newImageArray)
        {
            // Needs the strip layout, black levels and imageShortArray from a successful parse.
            if( ! isParsed )
            {
                if (isLoggingEnable)
                {
                    host.Logging(Loglevel.ERROR, "Not Parsed yet.");
                }
                return 1;
            }

			// Subtracting bracklevel and create image bit sets.
			int maxPixelValue = (int)Math.Pow(2, bitsPerSample) - 1;
			for (int yIndex = 0; yIndex < imageHeight; yIndex++)
			{
				for (int xIndex = 0; xIndex < imageWidth; xIndex++)
				{

					// Rebuilds the same black level that was subtracted at load time; the two
					// deltas are added in the other order, but the sum is the same.
					uint blackLevelValue = blackLevelArray[(yIndex % blackLevelDimRowCount) * blackLevelDimColCount + xIndex % blackLevelDimColCount] + blackLevelDeltaV[yIndex] + blackLevelDeltaH[xIndex];
					// Reverses the load transform. Example: a loaded value of 25600 with a black
					// level of 128 * 256 = 32768 gives (25600 + 32768) >> 8 = 228, the original
					// sample. Pixels floored to 0 at load come back as the black level.
					int imageValue = (int)((newImageArray[xIndex + yIndex * imageWidth] + blackLevelValue) >> 8);
					if( imageValue > maxPixelValue)
                    {
						imageValue = maxPixelValue;
					}

					// Writes into the full frame at the active-area offset; samples outside the
					// active area keep their loaded values.
					imageShortArray[ xIndex + activeStartX + (yIndex + activeStartY) * rawImageWidth] = (short)imageValue;

				}
			}


            // DNG image raw data.
            byte[] rawImageByteArray = new byte[imageShortArray.Length * 2];
            // Splits each sample into little-endian bytes, matching the order in which the parse
            // decoded them.
            for (int indexI = 0; indexI < rawImageByteArray.Length; indexI += 2)
            {
                rawImageByteArray[indexI] = (byte)(imageShortArray[indexI >> 1] & 0xFF);
                rawImageByteArray[indexI + 1] = (byte)(imageShortArray[indexI >> 1] >> 8);
            }

            // calcurate MessageDigest
            byte[] md = new byte[16];
            if( messageDigest != null )
            {
                if (!isUseNewRawImageDigest)
                {
                    // Old-style digest: one MD5 over all pixel bytes.
                    MD5CryptoServiceProvider md5Provider = new MD5CryptoServiceProvider();
                    md = md5Provider.ComputeHash(rawImageByteArray);
                    // This length check runs after hashing; on a mismatch SaveAs returns 2 without
                    // writing any file.
                    if (messageDigest.Length != 16)
                    {
                        if (isLoggingEnable)
                        {
                            host.Logging(Loglevel.ERROR, "MessageDigest length is mismatch.");
                        }
                        return 2;
                    }
                }
                else
                {
                    // ---- Use New RawImageDigest
                    // strip length.
                    int fileLength = rawImageByteArray.Length;
                    // Treats the byte buffer as rawImageRowPerStrip lanes of rowNumberForStrip
                    // bytes each. Example: 1,000,000 bytes with 500 rows per strip gives 2000
                    // bytes per lane.
                    int rowNumberForStrip = fileLength / rawImageRowPerStrip;

                    int simdSize = 256;
                    int rowNumberForLine = rowNumberForStrip / simdSize;
                    // Number of blocks of up to 256 by 256 bytes. Continuing the example,
                    // ceil(500/256) = 2 times ceil(2000/256) = 8 gives 16 blocks, so
                    // md5ResultArray holds 256 bytes.
                    int digestResultSize = ((rawImageRowPerStrip + simdSize - 1) / simdSize) * ((rowNumberForStrip + simdSize - 1) / simdSize);

                    MD5CryptoServiceProvider md5Provider = new MD5CryptoServiceProvider();
                    byte[] md5ResultArray = new byte[digestResultSize * 16];
                    byte[] rawImageArray = new byte[simdSize * simdSize];

                    int targetIndex = 0;

                    // Outer loop walks groups of lanes and inner loop walks byte offsets; this
                    // order fixes the order in which the block hashes are concatenated.
                    for (int strpi = 0; strpi < rawImageRowPerStrip; strpi += simdSize)
                        for (int linej = 0; linej < rowNumberForStrip; linej += simdSize)
                        {
                            // a block at the right or bottom edge holds only the rows and bytes left there
                            int laneCount = Math.Min(simdSize, rawImageRowPerStrip - strpi);
                            int laneLength = Math.Min(simdSize, rowNumberForStrip - linej);
                            // Packs the block's lane slices one after another, so the hash covers
                            // only laneCount * laneLength bytes.
                            for (int lanek = 0; lanek < laneCount; lanek++)
                            {
                                // Source offset is the start of lane strpi + lanek plus linej.
                                // Example: strpi 256, lanek 1, linej 512 with 2000-byte lanes
                                // gives 512 + 257 * 2000 = 514512.
                                Array.Copy(
                                    rawImageByteArray, linej + ((strpi + lanek) * rowNumberForStrip),
                                    rawImageArray, lanek * laneLength,
                                    laneLength);
                            }
                            // Each block's 16-byte MD5 goes into the next slot of md5ResultArray.
                            Array.Copy(md5Provider.ComputeHash(rawImageArray, 0, laneCount * laneLength),
                                0,
                                md5ResultArray,
                                targetIndex,
                                16);
                            targetIndex += 16;
                        }
                    // The final digest is the MD5 of all concatenated block digests.
                    md = md5Provider.ComputeHash(md5ResultArray);
                    // new ----- Use new raw image digest

                }
            }

            // Patches a fresh copy of the loaded file, so the source must still be readable at
            // that path; every byte not patched below is kept as is.
            byte[] fileByteArray = File.ReadAllBytes(fileName);
            TiffParser tiff = new TiffParser(fileByteArray, false);

            int index = 0;
            if (messageDigest != null)
            {
                int tagnumber;
                int tagType;
                int tagCount;
                byte[] tagValueBytes;

                if (!isUseNewRawImageDigest)
                {
                    tagnumber = TIFF_TAG_RAWIMAGEDIGEST;
                    tagType = tiff.GetTagType(tagnumber);
                    tagCount = tiff.GetTagCount(tagnumber);
                    tagValueBytes = tiff.GetTagRawValueByteArray(tagnumber);
                }
                else
                {
                    tagnumber = TIFF_TAG_NEWRAWIMAGEDIGEST;
                    tagType = tiff.GetTagType(tagnumber);
                    tagCount = tiff.GetTagCount(tagnumber);
                    tagValueBytes = tiff.GetTagRawValueByteArray(tagnumber);
                }

                // Patches only when the tag holds 16 BYTE values. Such a value is too long for the
                // 4-byte value field, so those bytes hold a little-endian file offset to the
                // stored digest.
                if (tagType == TIFF_TAG_TYPE_BYTE && tagCount == 16)
                {
                    int position = tagValueBytes[0] + (tagValueBytes[1] << 8) + (tagValueBytes[2] << 16) + (tagValueBytes[3] << 24);
                    index = 0;
                    for (int indexI = position; indexI < position + 16; indexI++)
                    {
                        fileByteArray[indexI] = md[index];
                        index++;
                    }
                }
                else
                {
                    // The save continues with the old digest bytes left in place.
                    host.Logging(Loglevel.WARN, "Cannot find message digest tag");
                }
            }

            // The new Software string is padded to the existing tag count, so the file layout and
            // all offsets stay unchanged.
            string nameOrVersion = "";
            string nameAndVersion = hostAppName + " " + hostVersion;
            int nameLength = hostAppName.Length;
            int nameAndVersionLength = nameAndVersion.Length;

            int tagnumberForVersion = TIFF_TAG_SOFTWARE;
            int tagTypeForVersion = tiff.GetTagType(tagnumberForVersion);
            int tagCountForVersion = tiff.GetTagCount(tagnumberForVersion);
            byte[] tagValueBytesForVersion = tiff.GetTagRawValueByteArray(tagnumberForVersion);

            // update Software
            if (tagTypeForVersion == TIFF_TAG_TYPE_ASCII && tagCountForVersion > 4)
            {

                // Example: "App 1.2" is 7 characters; with a tag count of 20 it gets 12 spaces and
                // a NUL to fill exactly 20. With a count of 8 only "App" fits (4 spaces and a
                // NUL). If neither fits, the tag is left unchanged.
                if (nameAndVersionLength + 1 < tagCountForVersion)
                {
                    nameOrVersion = nameAndVersion + new string(' ', tagCountForVersion - nameAndVersionLength - 1) + '\0';
                    byte[] nameOrVersionBytes = System.Text.Encoding.GetEncoding(932).GetBytes(nameOrVersion);
                    // Because the check requires more than 4 characters, the value field holds an
                    // offset rather than the text itself.
                    int position = tagValueBytesForVersion[0] + (tagValueBytesForVersion[1] << 8) + (tagValueBytesForVersion[2] << 16) + (tagValueBytesForVersion[3] << 24);
                    index = 0;
                    for (int indexI = position; indexI < position + tagCountForVersion; indexI++)
                    {
                        fileByteArray[indexI] = nameOrVersionBytes[index];
                        index++;
                    }
                }
                else if( nameLength + 1 < tagCountForVersion)
                {
                    nameOrVersion = hostAppName + new string(' ', tagCountForVersion - nameLength - 1) + '\0';
                    byte[] nameOrVersionBytes = System.Text.Encoding.GetEncoding(932).GetBytes(nameOrVersion);
                    int position = tagValueBytesForVersion[0] + (tagValueBytesForVersion[1] << 8) + (tagValueBytesForVersion[2] << 16) + (tagValueBytesForVersion[3] << 24);
                    index = 0;
                    for (int indexI = position; indexI < position + tagCountForVersion; indexI++)
                    {
                        fileByteArray[indexI] = nameOrVersionBytes[index];
                        index++;
                    }
                }
            }
            else
            {
                host.Logging(Loglevel.WARN, "Cannot find software tag");
            }

            // Refills the strips in tag order, consuming rawImageByteArray from the start in the
            // same order the parse read them, so each byte goes back to its source location.
            index = 0;
            for (int strpi = 0; strpi < imageDataAddress.Length; strpi++)
            {
                for (int indexI = imageDataAddress[strpi]; indexI < imageDataAddress[strpi] + imageDataLengths[strpi]; indexI++)
                {
                    fileByteArray[indexI] = rawImageByteArray[index];
                    index++;
                }
            }

            // Writes the whole patched file and reuses the success code 0.
            File.WriteAllBytes(newFilePath, fileByteArray);
            return LOAD_SUCCESS;
        }

        /// <summary>
        /// Reads the file and its tags, then the strips, sizes, black levels and CFA settings, and
        /// finally builds image8bitLeftShiftUintArray. An early return leaves the fields set so far
        /// in place and isParsed false.
        /// </summary>
        private int OpenAndParseTiffFile(string fname)
        {
            // A missing file is reported as code 1 before anything is read.
            if (!File.Exists(fname))
            {
                return LOAD_ERROR_FILE_NOT_FOUND;
            }
            // Open file
            byte[] fileByteArray = File.ReadAllBytes(fname);

            // Parser init.
            TiffParser tiff = new TiffParser(fileByteArray, true, true);

            // Get Model name
            byte[] modelNameArray = tiff.GetValueByteArray(TIFF_TAG_MODEL);
            // Model text with trailing NUL bytes removed.
            modelName = Encoding.ASCII.GetString(modelNameArray).TrimEnd('\0');

            // Get MessageDigest
            messageDigest = tiff.GetValueByteArray(TIFF_TAG_RAWIMAGEDIGEST);
            if (messageDigest != null)
            {
                isUseNewRawImageDigest = false;
            }
            else
            {
                // check NewRawImageDigest.
                messageDigest = tiff.GetValueByteArray(TIFF_TAG_NEWRAWIMAGEDIGEST);
                if (messageDigest != null)
                {
                    isUseNewRawImageDigest = true;
                }
            }

            // Compression
            byte[] compressionBytes = tiff.GetSubIfdValueByteArray(TIFF_TAG_COMPRESSION);
            // Read as 16-bit little-endian; anything but 1 stops the parse before any strip is
            // read.
            compression = compressionBytes[0] | compressionBytes[1] << 8;
            if (compression != 1)
            {
                if (isLoggingEnable)
                {
                    host.Logging(Loglevel.ERROR, "This tiff is Compressed. Not supported.");
                }
                return LOAD_ERROR_UNSUPPORTED_COMPRESSION_METHOD;
            }

            // Image RAW data.
            // STRIP OFFSET (image data address)
            int tagType = tiff.GetSubIfdTagType(TIFF_TAG_STRIPOFFSETS);
            int tagCount = tiff.GetSubIfdTagCount(TIFF_TAG_STRIPOFFSETS);
            byte[] cfaStripOffsetsBytes = tiff.GetSubIfdValueByteArray(TIFF_TAG_STRIPOFFSETS);
            imageDataAddress = new int[tagCount];
            for (int index = 0; index < tagCount; index++)
            {
                // Each offset is taken as 4 little-endian bytes.
                imageDataAddress[index] = cfaStripOffsetsBytes[index * 4] | cfaStripOffsetsBytes[index * 4 + 1] << 8 | cfaStripOffsetsBytes[index * 4 + 2] << 16 | cfaStripOffsetsBytes[index * 4 + 3] << 24;
            }

            // STRIP BYTE COUNTS
            tagType = tiff.GetSubIfdTagType(TIFF_TAG_STRIPBYTECOUNTS);
            tagCount = tiff.GetSubIfdTagCount(TIFF_TAG_STRIPBYTECOUNTS);
            byte[] cfaStripByteCountsBytes = tiff.GetSubIfdValueByteArray(TIFF_TAG_STRIPBYTECOUNTS);

            // Total bytes over all strips; sets the size of the combined pixel buffer.
            int imageDataLength = 0;
            imageDataLengths = new int[tagCount];
            for (int index = 0; index < tagCount; index++)
            {
                imageDataLengths[index] = cfaStripByteCountsBytes[index * 4] | cfaStripByteCountsBytes[index * 4 + 1] << 8 | cfaStripByteCountsBytes[index * 4 + 2] << 16 | cfaStripByteCountsBytes[index * 4 + 3] << 24;
                imageDataLength += imageDataLengths[index];
            }

            // ROW PER STRIP
            rawImageRowPerStrip = 0;
            byte[] rowPerStripBytes = tiff.GetSubIfdValueByteArray(TIFF_TAG_ROW_PER_STRIP);
            // Decodes a 2- or 4-byte little-endian value. For 4 bytes the loop runs at index 0 and
            // 2, adding b0 + b1 * 2^8 and then b2 * 2^16 + b3 * 2^24. For 2 bytes only index 0
            // runs.
            for (int index = 0; index <= rowPerStripBytes.Length / 2; index += 2)
            {
                rawImageRowPerStrip += rowPerStripBytes[index] * (1 << (8 * index)) + rowPerStripBytes[index + 1] * (1 << (8 * (index + 1)));
            }

            // Get Raw Image Data.
            byte[] rawImageBytes = new byte[imageDataLength];
            int loopCount = 0;
            // Concatenates the strips in tag order into one buffer.
            for (int strpi = 0; strpi < imageDataAddress.Length; strpi++)
            {
                for (int linej = imageDataAddress[strpi]; linej < imageDataAddress[strpi] + imageDataLengths[strpi]; linej++)
                {
                    rawImageBytes[loopCount] = fileByteArray[linej];
                    loopCount++;
                }
            }

            // Pairs of bytes become little-endian samples, and an odd trailing byte is dropped.
            // Values of 32768 and above become negative shorts; the later ushort casts restore
            // them.
            imageShortArray = new short[imageDataLength >> 1];
            for (int index = 0; index < imageShortArray.Length; index++)
            {
                imageShortArray[index] = (short)(rawImageBytes[index * 2] | rawImageBytes[index * 2 + 1] << 8);
            }

            // RAW Image informaition
            byte[] rawImageWidthBytes = tiff.GetSubIfdValueByteArray(TIFF_TAG_IMAGEWIDTH);
            rawImageWidth = rawImageWidthBytes[0] | rawImageWidthBytes[1] << 8 | rawImageWidthBytes[2] << 16 | rawImageWidthBytes[3] << 24;

            byte[] rawImageHeightBytes = tiff.GetSubIfdValueByteArray(TIFF_TAG_IMAGEHEIGHT);
            rawImageHeight = rawImageHeightBytes[0] | rawImageHeightBytes[1] << 8 | rawImageHeightBytes[2] << 16 | rawImageHeightBytes[3] << 24;

            byte[] bitsPerSampleBytes = tiff.GetSubIfdValueByteArray(TIFF_TAG_BITSPERSAMPLE);
            // Only the first BitsPerSample value is used.
            bitsPerSample = bitsPerSampleBytes[0] | bitsPerSampleBytes[1] << 8;

            // Get ACTIVE AREA
            byte[] activeAreaBytes = tiff.GetSubIfdValueByteArray(TIFF_TAG_ACTIVEAREA);
            tagType = tiff.GetSubIfdTagType(TIFF_TAG_ACTIVEAREA);

            // SHORT values take 2 bytes each; any other type is decoded as 4-byte values.
            switch (tagType)
            {
                case TIFF_TAG_TYPE_SHORT: // short type
                    activeStartY = activeAreaBytes[0] | activeAreaBytes[1] << 8;
                    activeStartX = activeAreaBytes[2] | activeAreaBytes[3] << 8;
                    activeEndY = activeAreaBytes[4] | activeAreaBytes[5] << 8;
                    activeEndX = activeAreaBytes[6] | activeAreaBytes[7] << 8;
                    break;
                case TIFF_TAG_TYPE_LONG: // long type
                default:
                    activeStartY = activeAreaBytes[0] | activeAreaBytes[1] << 8 | activeAreaBytes[2] << 16 | activeAreaBytes[3] << 24;
                    activeStartX = activeAreaBytes[4] | activeAreaBytes[5] << 8 | activeAreaBytes[6] << 16 | activeAreaBytes[7] << 24;
                    activeEndY = activeAreaBytes[8] | activeAreaBytes[9] << 8 | activeAreaBytes[10] << 16 | activeAreaBytes[11] << 24;
                    activeEndX = activeAreaBytes[12] | activeAreaBytes[13] << 8 | activeAreaBytes[14] << 16 | activeAreaBytes[15] << 24;
                    break;
            }

            // Active area
            imageWidth = activeEndX - activeStartX;
            imageHeight = activeEndY - activeStartY;

            // get White Level
            byte[] whiteLevelBytes = tiff.GetSubIfdValueByteArray(TIFF_TAG_WHITELEVEL);
            // A 2-byte value is read as SHORT; otherwise the first 4 bytes are read as one 32-bit
            // value.
            if (whiteLevelBytes.Length == 2)
            {
                whiteLevel = whiteLevelBytes[0] | whiteLevelBytes[1] << 8;
            }
            else
            {
                whiteLevel = whiteLevelBytes[0] | whiteLevelBytes[1] << 8 | whiteLevelBytes[2] << 16 | whiteLevelBytes[3] << 24;
            }

            // Get blackLevelRepeatDim
            byte[] blackLevelRepeatDimBytes = tiff.GetSubIfdValueByteArray(TIFF_TAG_BLACKLEVELREPEATDIM);
            tagType = tiff.GetSubIfdTagType(TIFF_TAG_BLACKLEVELREPEATDIM);
            // For LONG values only the low 2 bytes of each entry are kept; other types leave both
            // entries at 0.
            blackLevelRepeatDimArray = new short[2];
            switch (tagType)
            {
                case TIFF_TAG_TYPE_SHORT: // type short
                    blackLevelRepeatDimArray[0] = (short)(blackLevelRepeatDimBytes[0] | blackLevelRepeatDimBytes[1] << 8);
                    blackLevelRepeatDimArray[1] = (short)(blackLevelRepeatDimBytes[2] | blackLevelRepeatDimBytes[3] << 8);
                    break;
                case TIFF_TAG_TYPE_LONG:
                    blackLevelRepeatDimArray[0] = (short)(blackLevelRepeatDimBytes[0] | blackLevelRepeatDimBytes[1] << 8);
                    blackLevelRepeatDimArray[1] = (short)(blackLevelRepeatDimBytes[4] | blackLevelRepeatDimBytes[5] << 8);
                    break;
            }
            blackLevelDimRowCount = blackLevelRepeatDimArray[0];
            blackLevelDimColCount = blackLevelRepeatDimArray[1];

            // Get blackLevel
            byte[] blackLevelBytes = tiff.GetSubIfdValueByteArray(TIFF_TAG_BLACKLEVEL);
            tagType = tiff.GetSubIfdTagType(TIFF_TAG_BLACKLEVEL);
            tagCount = tiff.GetSubIfdTagCount(TIFF_TAG_BLACKLEVEL);
            blackLevelArray = new uint[tagCount];

            // Every type is scaled by 256. A RATIONAL entry uses integer numerator * 256 /
            // denominator; for example, 1025/4 gives 65600, which is 256.25 * 256. Other types
            // leave the entries at 0.
            switch (tagType)
            {
                case TIFF_TAG_TYPE_SHORT: // Type short
                    for (int i = 0; i < tagCount; i++)
                    {
                        blackLevelArray[i] = ((uint)(blackLevelBytes[i * 2] | blackLevelBytes[i * 2 + 1] << 8)) << 8;
                    }
                    break;
                case TIFF_TAG_TYPE_LONG: // Type long
                    for (int i = 0; i < tagCount; i++)
                    {
                        blackLevelArray[i] = ((uint)(blackLevelBytes[i * 4] | blackLevelBytes[i * 4 + 1] << 8 | blackLevelBytes[i * 4 + 2] << 16 | blackLevelBytes[i * 4 + 3] << 24)) << 8;
                    }
                    break;
                case TIFF_TAG_TYPE_RATIONAL: // Type rational
                    for (int i = 0; i < tagCount; i++)
                    {
                        blackLevelArray[i] = (uint)(
                            (((ulong)blackLevelBytes[i * 8 + 0] | (ulong)blackLevelBytes[i * 8 + 1] << 8 | (ulong)blackLevelBytes[i * 8 + 2] << 16 | (ulong)blackLevelBytes[i * 8 + 3] << 24) << 8) /
                            ((ulong)blackLevelBytes[i * 8 + 4] | (ulong)blackLevelBytes[i * 8 + 5] << 8 | (ulong)blackLevelBytes[i * 8 + 6] << 16 | (ulong)blackLevelBytes[i * 8 + 7] << 24)
                            );
                    }
                    break;
            }

            // Get blackLevelDeltaH
            byte[] blackLevelDeltaHBytes = tiff.GetSubIfdValueByteArray(TIFF_TAG_BLACKLEVELDELTAH);
            // Each delta is decoded as an 8-byte numerator and denominator pair, scaled by 256
            // like a RATIONAL black level.
            if (blackLevelDeltaHBytes != null)
            {
                int numberOfDeltaH = tiff.GetSubIfdTagCount(TIFF_TAG_BLACKLEVELDELTAH);
                blackLevelDeltaH = new uint[numberOfDeltaH];

                for (int i = 0; i < numberOfDeltaH; i++)
                {
                    blackLevelDeltaH[i] = (uint)(
                        (((ulong)blackLevelDeltaHBytes[i * 8 + 0] | (ulong)blackLevelDeltaHBytes[i * 8 + 1] << 8 | (ulong)blackLevelDeltaHBytes[i * 8 + 2] << 16 | (ulong)blackLevelDeltaHBytes[i * 8 + 3] << 24) << 8)
                        / ((ulong)blackLevelDeltaHBytes[i * 8 + 4] | (ulong)blackLevelDeltaHBytes[i * 8 + 5] << 8 | (ulong)blackLevelDeltaHBytes[i * 8 + 6] << 16 | (ulong)blackLevelDeltaHBytes[i * 8 + 7] << 24)
                        );
                }
            }
            else
            {
                blackLevelDeltaH = new uint[imageWidth];
            }

            // Get blackLevelDeltaV
            byte[] blackLevelDeltaVBytes = tiff.GetSubIfdValueByteArray(TIFF_TAG_BLACKLEVELDELTAV);
            if (blackLevelDeltaVBytes != null)
            {
                int numberOfDeltaV = tiff.GetSubIfdTagCount(TIFF_TAG_BLACKLEVELDELTAV);
                blackLevelDeltaV = new uint[numberOfDeltaV];

                for (int i = 0; i < numberOfDeltaV; i++)
                {
                    blackLevelDeltaV[i] = (uint)(
                        (((ulong)blackLevelDeltaVBytes[i * 8 + 0] | (ulong)blackLevelDeltaVBytes[i * 8 + 1] << 8 | (ulong)blackLevelDeltaVBytes[i * 8 + 2] << 16 | (ulong)blackLevelDeltaVBytes[i * 8 + 3] << 24) << 8)
                        / ((ulong)blackLevelDeltaVBytes[i * 8 + 4] | (ulong)blackLevelDeltaVBytes[i * 8 + 5] << 8 | (ulong)blackLevelDeltaVBytes[i * 8 + 6] << 16 | (ulong)blackLevelDeltaVBytes[i * 8 + 7] << 24)
                        );
                }
            }
            else
            {
                blackLevelDeltaV = new uint[imageHeight];
            }

            // Get CFA Repeat Pattern Dim
            byte[] cfaPatternDimBytes = tiff.GetSubIfdValueByteArray(TIFF_TAG_CFAREPEATPATTERNDIM);
            // Rows then columns of the CFA repeat pattern.
            cfaRepeatPatternDimArray = TiffParser.ByteArrayToShortArray(cfaPatternDimBytes);
            cfaPatternDimRowCount = cfaRepeatPatternDimArray[0];
            cfaPatternDimColCount = cfaRepeatPatternDimArray[1];

            // Get CFA Pattern
            cfaPatternArray = tiff.GetSubIfdValueByteArray(TIFF_TAG_CFAPATTERN);
            if (cfaPatternArray.Length != cfaPatternDimColCount * cfaPatternDimRowCount)
            {
                if (isLoggingEnable)
                {
                    host.Logging(Loglevel.ERROR, "CFA Array length is mismatch.");
                }
                return LOAD_ERROR_CFA_PARAM;
            }

            // Get CFAPlaneColor
            byte[] cfaPlaneColorBytes = tiff.GetSubIfdValueByteArray(TIFF_TAG_CFAPLANECOLOR);
            // Requires plane colours 0, 1 and 2 in that order; this check returns without logging.
            if (cfaPlaneColorBytes[0] != CFA_PLANE_COLOR_RED ||
                cfaPlaneColorBytes[1] != CFA_PLANE_COLOR_GREEN ||
                cfaPlaneColorBytes[2] != CFA_PLANE_COLOR_BLUE)
            {
                return LOAD_ERROR_CFA_PARAM;
            }

            // Get CFALayout
            byte[] cfaLayoutBytes = tiff.GetSubIfdValueByteArray(TIFF_TAG_CFALAYOUT);
            int cfaLayout = cfaLayoutBytes[0] | cfaLayoutBytes[1] << 8;
            // Non-rectangular layouts return the CFA error code without logging.
            if (cfaLayout != CFA_LAYOUT_RECTANGULAR_LAYOUT)
            {
                return LOAD_ERROR_CFA_PARAM;
            }

            // Create 8bit left shift value array.
            image8bitLeftShiftUintArray = new uint[imageWidth * imageHeight];

            // Calibrating and create uint array.
            for (int yIndex = 0; yIndex < imageHeight; yIndex++)
            {
                for (int xIndex = 0; xIndex < imageWidth; xIndex++)
                {
                    uint blackLevelValue = blackLevelArray[(yIndex % blackLevelDimRowCount) * blackLevelDimColCount + xIndex % blackLevelDimColCount] + blackLevelDeltaH[xIndex] + blackLevelDeltaV[yIndex];
                    // black level > input value ?
                    if ((uint)((ushort)imageShortArray[xIndex + activeStartX + (yIndex + activeStartY) * rawImageWidth] << 8) < blackLevelValue)
                    {
                        image8bitLeftShiftUintArray[xIndex + yIndex * imageWidth] = 0;
                    }
                    else
                    {
                        image8bitLeftShiftUintArray[xIndex + yIndex * imageWidth] =   ((uint)((ushort)imageShortArray[xIndex + activeStartX + (yIndex + activeStartY) * rawImageWidth] << 8)) - blackLevelValue;
                    }
                }
            }

            // finished.
            // clear variable.
            isParsed = true;

            // Drops the local file buffer and parser; the values SaveAs needs are already kept in
            // fields.
            fileByteArray = null;
            tiff = null;
            return LOAD_SUCCESS;
        }
    }
}
