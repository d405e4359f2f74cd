/*
 * Loads a CR2 raw file, a little-endian TIFF container, into memory. It decodes the lossless-JPEG
 * main image into a raw sensor grid and exposes the active area as black-level-subtracted values
 * shifted left by 8 bits. Initialize must run before Load, because Load logs through the host and
 * reads the active-area flag, and Load must succeed before SaveAs. SaveAs takes an edited array in
 * the same shifted form and restores the black level. It then writes the values into the raw grid,
 * re-encodes it with the decoder Load kept, and rebuilds the RGB preview from the grid. The output
 * file is the original bytes up to the main image data followed by the new stream. Load fills the
 * slice widths, black levels, active-area offsets and file addresses that SaveAs relies on.
 */
using com.bridenia.util.LosslessJpeg;
using com.bridenia.util;
using com.bridenia.RStacker;
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;

namespace com.bridenia.RStacker.RawImage
{
    /// <summary>
    /// One instance handles one file at a time; Initialize resets the per-file fields so the same
    /// object can load another file.
    /// </summary>
    public class CR2Image : IRawImage
    {
        private const string IMAGE_FORMAT = "CR2";

        /// <summary>
        /// These codes are the values stored in cfaPatternArray and also serve as indices into the
        /// per-color sums built in SaveAs.
        /// </summary>
        private const byte CFA_PLANE_COLOR_RED = 0;
        private const byte CFA_PLANE_COLOR_GREEN = 1;
        private const byte CFA_PLANE_COLOR_BLUE = 2;

        private const short CFA_LAYOUT_RECTANGULAR_LAYOUT = 1;
        private const short CFA_LAYOUT_STAGGERED_LAYOUT_A = 2;
        private const short CFA_LAYOUT_STAGGERED_LAYOUT_B = 3;
        private const short CFA_LAYOUT_STAGGERED_LAYOUT_C = 4;
        private const short CFA_LAYOUT_STAGGERED_LAYOUT_D = 5;
        private const short CFA_LAYOUT_STAGGERED_LAYOUT_E = 6;
        private const short CFA_LAYOUT_STAGGERED_LAYOUT_F = 7;
        private const short CFA_LAYOUT_STAGGERED_LAYOUT_G = 8;
        private const short CFA_LAYOUT_STAGGERED_LAYOUT_H = 9;

        private string fileName = "";

        private int imageWidth;
        private int imageHeight;
        private int rawImageWidth;
        private int rawImageHeight;
        private int bitsPerSample;

        private string modelName = "";
        private int compression;

        /// <summary>
        /// Holds imageWidth*imageHeight active-area pixels in row-major order; each entry is (raw
        /// &lt;&lt; 8) - (black &lt;&lt; 8), clamped at 0.
        /// </summary>
        private uint[] image8bitLeftShiftUintArray;     // in uint, 32bit (image unit might be 16 bit)

        public int ImageWidth
        {
            get { return imageWidth; }
        }
        public int ImageHeight
        {
            get { return imageHeight; }
        }
        public uint[] Image8bitLeftShiftValueUintArray
        {
            get { return image8bitLeftShiftUintArray; }
        }
        public string ImageFilePath
        {
            get { return fileName; }
        }
        public int ImageBitsPerSample
        {
            get { return bitsPerSample; }
        }
        public string ImageFormat
        {
            get { return IMAGE_FORMAT; }
        }

        /// <summary>
        /// Returned as is by WhiteLevel; 16383 is the largest 14-bit value, and no code in this
        /// class replaces it from the file.
        /// </summary>
        int whiteLevel = 16383;
        /// <summary>
        /// Widths of the vertical slices in which the JPEG stream stores the raw grid; Load fills
        /// it and both Load and SaveAs use it to convert between stream order and row-major order.
        /// </summary>
        List<int> cr2SliceList = new List<int>();
        /// <summary>
        /// Indexed as (x % 2) + 2 * (y % 2) with values 0 red, 1 green, 2 blue, so the default
        /// reads green, blue on the first row and red, green on the second.
        /// </summary>
        byte[] cfaPatternArray = {1, 2, 0, 1};             // arrange of color in Bayer CFA
        short[] cfaRepeatPatternDimArray = { 2, 2 };
        short[] blackLevelRepeatDimArray = { 2, 2 };
        /// <summary>
        /// One black level per 2x2 position, indexed (row % 2) * 2 + column % 2 relative to the
        /// active area; Load sets all four as medians.
        /// </summary>
        uint[] blackLevelArray = new uint[4];
	    short blackLevelDimRowCount = 2;
	    short blackLevelDimColCount = 2;


        public int WhiteLevel
        {
            get { return whiteLevel; }
        }

        public short[] CfaRepeatPatternDim
        {
            get { return cfaRepeatPatternDimArray; }
        }
        public byte[] CfaPattern
        {
            get { return cfaPatternArray; }
        }
        public string ModelName
        {
            get { return modelName; }
        }


        /// <summary>
        /// Defaults of 1024 are replaced in Load from the maker note and act as multipliers when
        /// SaveAs scales the preview colors.
        /// </summary>
        int colorBalanceR = 1024;
        int colorBalanceG = 1024;
        int colorBalanceB = 1024;

        //
        // Tiff TAG
        //
        private const int TIFF_TAG_RAWIMAGEDIGEST = 50972;
        private const int TIFF_TAG_NEWRAWIMAGEDIGEST = 51111;
        private const int TIFF_TAG_IMAGEWIDTH = 256;
        private const int TIFF_TAG_IMAGEHEIGHT = 257;
        private const int TIFF_TAG_BITSPERSAMPLE = 258;
        private const int TIFF_TAG_COMPRESSION = 259;
        private const int TIFF_TAG_MODEL = 272;
        private const int TIFF_TAG_STRIPOFFSETS = 273;
        private const int TIFF_TAG_SAMPLE_PER_PIXEL = 277;
        private const int TIFF_TAG_ROW_PER_STRIP = 278;
        private const int TIFF_TAG_STRIPBYTECOUNTS = 279;
        private const int TIFF_TAG_PLANAR_CONFIGURATION = 284;
        private const int TIFF_TAG_SOFTWARE = 305;
        
        private const int TIFF_TAG_CFAPLANECOLOR = 50710;
        private const int TIFF_TAG_CFALAYOUT = 50711;
        private const int TIFF_TAG_BLACKLEVELREPEATDIM = 50713;
        private const int TIFF_TAG_BLACKLEVEL = 50714;
        private const int TIFF_TAG_BLACKLEVELDELTAH = 50715;
        private const int TIFF_TAG_BLACKLEVELDELTAV = 50716;
        private const int TIFF_TAG_WHITELEVEL = 50717;
        private const int TIFF_TAG_ACTIVEAREA = 50829;
        private const int TIFF_TAG_CFAREPEATPATTERNDIM = 33421;
        private const int TIFF_TAG_CFAPATTERN = 33422;

        private const int EXIF_TAG_MAKERNOTE = 0x927c;

        private const int MAKERNOTE_TAG_SENSOR_INFO = 0x00e0;
        private const int MAKERNOTE_TAG_PROCESSING_INFO = 0x00a0;
        private const int MAKERNOTE_TAG_COLOR_BALANCE = 0x4001;
        private const int MAKERNOTE_VIGNETTING_CORR2 = 0x4016;
        private const int MAKERNOTE_LIGHTING_OPT = 0x4018;

        //
        // TIFF TAG INFO
        //
        private const int TIFF_TAG_TYPE_BYTE = 1;
        private const int TIFF_TAG_TYPE_ASCII = 2;
        private const int TIFF_TAG_TYPE_SHORT = 3;
        private const int TIFF_TAG_TYPE_LONG = 4;
        private const int TIFF_TAG_TYPE_RATIONAL = 5;
        private const int TIFF_TAG_TYPE_SBYTE = 6;
        private const int TIFF_TAG_TYPE_UNDEFINED = 7;
        private const int TIFF_TAG_TYPE_SSHORT = 8;
        private const int TIFF_TAG_TYPE_SLONG = 9;
        private const int TIFF_TAG_TYPE_SRATIONAL = 10;
        private const int TIFF_TAG_TYPE_FLOAT = 11;
        private const int TIFF_TAG_TYPE_DOUBLE = 12;
        /// <summary>
        /// Byte size of one value for each TIFF field type code, so index 0 has no type and holds
        /// 0.
        /// </summary>
        private static readonly int[] byteLengthInType = { 0, 1, 1, 2, 4, 8,
				                                        1, 1, 2, 4, 8,
				                                        4, 8 };

	    /// <summary>
	    /// When true, Load replaces the sensor-reported crop and CFA pattern with the host's
	    /// registered values for the model and fails if none is registered.
	    /// </summary>
	    private bool isUseRegisteredActiveArea = false;

        /// <summary>
        /// Crop actually used for the exposed image; it starts equal to the official* values read
        /// from the sensor info and may be replaced by the registered area.
        /// </summary>
        private int activeStartX = 0;
        private int activeStartY = 0;
        private int activeEndX = 0;
        private int activeEndY = 0;
        private int officialActiveStartX = 0;
        private int officialActiveStartY = 0;
        private int officialActiveEndX = 0;
        private int officialActiveEndY = 0;

        /// <summary>
        /// Width and height of the sensor-reported crop, kept so SaveAs can still match the preview
        /// size when a registered crop is in use.
        /// </summary>
        int officialImageWidth = 0;
        int officialImageHeight = 0;

        /// <summary>
        /// File offset of the main image stream; SaveAs keeps every byte before it and replaces
        /// everything from it onward.
        /// </summary>
        int imageDataOffsetAddress = 0;
        /// <summary>
        /// File address of the main IFD's StripByteCounts entry, where SaveAs writes the new stream
        /// length.
        /// </summary>
        int stripCountAddress = 0;
        /// <summary>
        /// Absolute file offsets of flag bytes that SaveAs overwrites; 0 means the maker note
        /// lacked the tag and the write is skipped.
        /// </summary>
        int autoLightingOptimizeFlagAddress1 = 0;
        int autoLightingOptimizeFlagAddress2 = 0;
        int pictureStyleAddress = 0;

        /// <summary>
        /// File offset of the uncompressed RGB preview's first strip; SaveAs overwrites the preview
        /// in place from here.
        /// </summary>
        int smallImageDataOffsetAddress = 0;
        /// <summary>
        /// Holds the preview's total strip byte count, not a number of strips; SaveAs writes a new
        /// preview only if it is exactly this long.
        /// </summary>
        int smallStripCount = 0;
        int smallImageWidth;
        int smallImageHeight;
        int smallImageBitDepth;
        int smallImageSamplePerPixel;

        /// <summary>
        /// Set only at the end of a successful Load; SaveAs refuses to run while it is false.
        /// </summary>
        bool isParsed = false;

        /// <summary>
        /// Samples in the decoder's stream order, slice by slice, rather than row-major order.
        /// </summary>
        short[] jpegRawByteArray;

        /// <summary>
        /// Kept after Load because SaveAs re-encodes through this same instance.
        /// </summary>
        private LosslessJpeg losslessJpegData;

        /// <summary>
        /// Full raw grid of rawImageWidth*rawImageHeight samples in row-major order, masked borders
        /// included.
        /// </summary>
        short[] imageShortArray;

        //
        // logging
        //
        private IHost host;
        private bool isLoggingEnable;
        private string hostAppName;
        private string hostVersion;

        public CR2Image()
        {
        }
        

        /// <summary>
        /// The host must not be null, since its properties are read at once. Fields not reset here
        /// are rewritten by Load before use, including the slice list, black levels, color balance
        /// and preview fields.
        /// </summary>
        public void Initialize(IHost host_, bool isUseRegisteredActiveArea_)
        {
		    host = host_;
		    isLoggingEnable = host.IsLoggingEnable;
		    hostAppName = host.AppName;
		    hostVersion = host.Version;

		    isUseRegisteredActiveArea = isUseRegisteredActiveArea_;
		    imageWidth = 0;
		    imageHeight = 0;
		    rawImageWidth = 0;
		    rawImageHeight = 0;
		    bitsPerSample = 0;
		    fileName = "";

		    image8bitLeftShiftUintArray = null;
		    // A fresh array is assigned because Load modifies the pattern in place; a reference
		    // obtained earlier from CfaPattern keeps its old values.
		    cfaPatternArray = new byte[] {1, 2, 0, 1};

            imageShortArray = null;

            activeStartX = 0;
            activeStartY = 0;
            activeEndX = 0;
            activeEndY = 0;
            officialActiveStartX = 0;
            officialActiveStartY = 0;
            officialActiveEndX = 0;
            officialActiveEndY = 0;
            officialImageHeight = 0;
            officialImageWidth = 0;
            imageDataOffsetAddress = 0;
            autoLightingOptimizeFlagAddress1 = 0;
            autoLightingOptimizeFlagAddress2 = 0;

            isParsed = false;
        }

        //
        // LOAD_ERROR CODE
        //
	    const int LOAD_SUCCESS = 0;
	    const int LOAD_ERROR_FILE_NOT_FOUND = 1;
	    const int LOAD_ERROR_UNSUPPORTED_FILE_TYPE = 2;
	    const int LOAD_ERROR_CANNOT_GET_RAW_IMAGE_SIZE = 3;
	    const int LOAD_ERROR_CFA_PARAM = 7;
	    const int LOAD_ERROR_UNSUPPORTED_COMPRESSION_METHOD = 8;
        const int LOAD_ERROR_CANNOT_FIND_REGISTERED_DATA = 80;
        const int LOAD_ERROR_MISMATCH_INNER_CHECK = 90;
	    const int LOAD_ERROR_UNKNOWN = 99;


        //
        // CR2 Slice
        //
	    const int CR2_SLICE = 0xc640;

        /// <summary>
        /// Returns 0 on success or an error code after logging it. Any code the switch does not
        /// name is logged as unknown and returned as LOAD_ERROR_CANNOT_FIND_REGISTERED_DATA.
        /// Exceptions raised while parsing are not caught here and reach the caller.
        /// </summary>
        public int Load(string filePath)
        {
            fileName = filePath;
            // An empty path is rejected before the file system is touched; a null path fails
            // File.Exists inside OpenAndParseTiffFile and yields LOAD_ERROR_FILE_NOT_FOUND.
            if ("" == fileName)
            {
                if (isLoggingEnable) host.Logging(Loglevel.ERROR, "File name is not set.");
                return LOAD_ERROR_FILE_NOT_FOUND;
            }

            int result = OpenAndParseTiffFile(fileName);
            if (LOAD_SUCCESS != result)
            {
                switch (result)
                {
                    case LOAD_ERROR_FILE_NOT_FOUND:
                        if (isLoggingEnable) host.Logging(Loglevel.ERROR, "Failed to Open and Parse. (File not found)");
                        return LOAD_ERROR_FILE_NOT_FOUND;
                    case LOAD_ERROR_UNSUPPORTED_FILE_TYPE:
                        if (isLoggingEnable) host.Logging(Loglevel.ERROR, "Failed to Open and Parse. (Unsupported File type)");
                        return LOAD_ERROR_UNSUPPORTED_FILE_TYPE;
                    case LOAD_ERROR_UNSUPPORTED_COMPRESSION_METHOD:
                        if (isLoggingEnable) host.Logging(Loglevel.ERROR, "Failed to Open and Parse. (Unsupported Compression method)");
                        return LOAD_ERROR_UNSUPPORTED_COMPRESSION_METHOD;
                    case LOAD_ERROR_CANNOT_FIND_REGISTERED_DATA:
                        if (isLoggingEnable) host.Logging(Loglevel.ERROR, "Failed to Open and Parse. (Cannot find registered data)");
                        return LOAD_ERROR_CANNOT_FIND_REGISTERED_DATA;
                    case LOAD_ERROR_MISMATCH_INNER_CHECK:
                        if (isLoggingEnable) host.Logging(Loglevel.ERROR, "Failed to Open and Parse. (Mismatch inner check)");
                        return LOAD_ERROR_MISMATCH_INNER_CHECK;
                    default:
                        if (isLoggingEnable) host.Logging(Loglevel.ERROR, "Failed to Open and Parse. (Unknown error)");
                        return LOAD_ERROR_CANNOT_FIND_REGISTERED_DATA;
                }
            }

            return LOAD_SUCCESS;
        }

        /// <summary>
        /// Reads the whole file into one array and works on absolute offsets within it. It fills
        /// every field SaveAs needs, and it sets isParsed only if all checks pass.
        /// </summary>
        private int OpenAndParseTiffFile(string fname)
        {
            if (!File.Exists(fname))
            {
                return LOAD_ERROR_FILE_NOT_FOUND;
            }
            byte[] allByteArray = File.ReadAllBytes(fname);
            
            // Requires the "II" little-endian byte order, the TIFF magic 42 and, at offset 8, the
            // characters 'C' and 'R' followed by the byte 2; a file shorter than 11 bytes throws
            // here.
            if (allByteArray[0] != 'I' || allByteArray[1] != 'I'
                || allByteArray[2] != 0x2a || allByteArray[3] != 0
                || allByteArray[8] != 'C' || allByteArray[9] != 'R'
                || allByteArray[10] != 2)
            {
                return LOAD_ERROR_UNSUPPORTED_FILE_TYPE;
            }

            // will be next IFD address
            int[] ifdStartAddress = new int[4];

            // will contain dir number of each IFD (direntory in IFD)
            int[] ifdCount = new int[4];

            int nextIfdAddress = 0;

            // Bytes 4 to 7 hold the offset of the first IFD as a little-endian 32-bit value.
            nextIfdAddress = allByteArray[4]
                           | (allByteArray[5] << 8)
                           | (allByteArray[6] << 16)
                           | (allByteArray[7] << 24);

            // Read each IFD
            for (int ifdIndex = 0; ifdIndex < 3; ifdIndex++)
            {
                // Each IFD is a 2-byte entry count, 12 bytes per entry, then a 4-byte offset of
                // the next IFD; for example, an IFD at 16 with 14 entries has its next pointer at
                // 16 + 2 + 168 = 186.
                ifdStartAddress[ifdIndex] = nextIfdAddress;
                ifdCount[ifdIndex] = allByteArray[nextIfdAddress] | (allByteArray[nextIfdAddress + 1] << 8);

                nextIfdAddress += 2 + ifdCount[ifdIndex] * 12;
                nextIfdAddress = allByteArray[nextIfdAddress]
                               | (allByteArray[nextIfdAddress + 1] << 8)
                               | (allByteArray[nextIfdAddress + 2] << 16)
                               | (allByteArray[nextIfdAddress + 3] << 24);
            }
            // The main image IFD is taken from header bytes 12 to 15 instead of following the
            // chain past the third IFD.
            ifdStartAddress[3] = allByteArray[12] | (allByteArray[13] << 8) | (allByteArray[14] << 16) | (allByteArray[15] << 24);

            TiffParser firstIfdParser = new TiffParser(allByteArray, true, false, ifdStartAddress[0]);

            byte[] modelByteArray;

            modelByteArray = firstIfdParser.GetValueByteArray(TIFF_TAG_MODEL);

            // Trailing NUL padding is removed so the model checks and the host lookup compare
            // against plain text.
            modelName = System.Text.Encoding.ASCII.GetString(modelByteArray).TrimEnd(new char[]{'\0'});


            // The first four bytes of the MakerNote entry's raw value are read as the
            // little-endian file offset of the maker note's own IFD.
            byte[] makerNoteByteArray = firstIfdParser.GetExifTagRawValueByteArray(EXIF_TAG_MAKERNOTE);
		    int makerNoteStartByteIndex = makerNoteByteArray[0]
                                        | (makerNoteByteArray[1] << 8)
				                        | (makerNoteByteArray[2] << 16)
				                        | (makerNoteByteArray[3] << 24);

            TiffParser makerNoteTiffParser = new TiffParser(allByteArray, false, false, makerNoteStartByteIndex);


            // MakerNote Canon Processing Info
            byte[] processingInfoTagRawValueByteArray = makerNoteTiffParser.GetTagRawValueByteArray(MAKERNOTE_TAG_PROCESSING_INFO);
            // Each of the three addresses is the tag's data offset plus a fixed offset inside that
            // data, and each is left at its previous value when the tag is missing.
            if (processingInfoTagRawValueByteArray != null)
    		    pictureStyleAddress = 0x14
					        + processingInfoTagRawValueByteArray[0]
					        + (processingInfoTagRawValueByteArray[1] << 8)
					        + (processingInfoTagRawValueByteArray[2] << 16)
					        + (processingInfoTagRawValueByteArray[3] << 24);

            byte[] VIGNETCORR2TagRawValueByteArray = makerNoteTiffParser.GetTagRawValueByteArray(MAKERNOTE_VIGNETTING_CORR2);
		    if ( VIGNETCORR2TagRawValueByteArray != null)
			    autoLightingOptimizeFlagAddress1 = 0x10
					        + VIGNETCORR2TagRawValueByteArray[0]
					        + (VIGNETCORR2TagRawValueByteArray[1] << 8)
					        + (VIGNETCORR2TagRawValueByteArray[2] << 16)
					        + (VIGNETCORR2TagRawValueByteArray[3] << 24);

            byte[] lightingOptTagRawValueByteArray = makerNoteTiffParser.GetTagRawValueByteArray(MAKERNOTE_LIGHTING_OPT);
		    if ( lightingOptTagRawValueByteArray != null)
			    autoLightingOptimizeFlagAddress2 = 0x10
					        + lightingOptTagRawValueByteArray[0]
					        + (lightingOptTagRawValueByteArray[1] << 8)
					        + (lightingOptTagRawValueByteArray[2] << 16)
					        + (lightingOptTagRawValueByteArray[3] << 24);


            // MakerNote Canon SensorInfo
            byte[] sensorInfoByteArray = makerNoteTiffParser.GetValueByteArray(MAKERNOTE_TAG_SENSOR_INFO);
            // The sensor info is read as little-endian 16-bit values: entries 1 and 2 give the raw
            // size and entries 5 to 8 the inclusive corners of the active area.
            int sensorInfoType = makerNoteTiffParser.GetTagType(MAKERNOTE_TAG_SENSOR_INFO);
            int sensorInfoCount = makerNoteTiffParser.GetTagCount(MAKERNOTE_TAG_SENSOR_INFO);
            ushort[] sensorInfo = new ushort[sensorInfoCount];
            for ( int sensorInfoIndex = 0; sensorInfoIndex < sensorInfoCount; sensorInfoIndex++)
			    sensorInfo[sensorInfoIndex] =  (ushort)(sensorInfoByteArray[sensorInfoIndex * 2]
											            | (sensorInfoByteArray[sensorInfoIndex * 2 + 1] << 8));

            rawImageWidth = sensorInfo[1];
            rawImageHeight = sensorInfo[2];

            officialActiveStartX = sensorInfo[5];
            officialActiveStartY = sensorInfo[6];
            officialActiveEndX = sensorInfo[7];
            officialActiveEndY = sensorInfo[8];

            activeStartX = officialActiveStartX;
            activeStartY = officialActiveStartY;
            activeEndX = officialActiveEndX;
            activeEndY = officialActiveEndY;

            // Corners are inclusive here, so a start of 100 and an end of 5283 give a width of
            // 5184.
            imageWidth = activeEndX - activeStartX + 1;
            imageHeight = activeEndY - activeStartY + 1;
            officialImageWidth = imageWidth;
            officialImageHeight = imageHeight;

            // A registered area uses an exclusive end, so its width is end - start; any exception
            // from the host lookup is reported the same way as an unregistered model.
            if (isUseRegisteredActiveArea)
            {
                try
                {
                    ActiveArea activeArea = host.GetActiveArea(modelName);

                    if (activeArea.modelName != "")
                    {
                        activeStartX = activeArea.startX;
                        activeStartY = activeArea.startY;
                        activeEndX = activeArea.endX;
                        activeEndY = activeArea.endY;

                        imageWidth = activeEndX - activeStartX;
                        imageHeight = activeEndY - activeStartY;

			            cfaPatternArray[0] = activeArea.cfaArray[0];
			            cfaPatternArray[1] = activeArea.cfaArray[1];
			            cfaPatternArray[2] = activeArea.cfaArray[2];
                        cfaPatternArray[3] = activeArea.cfaArray[3];

                    }
                    else
                    {
                        if (isLoggingEnable) host.Logging(Loglevel.ERROR, "Active Area of this model is not registered.");
                        return LOAD_ERROR_CANNOT_FIND_REGISTERED_DATA;
                    }
                }
                catch (Exception)
                {
                    if (isLoggingEnable) host.Logging(Loglevel.ERROR, "Active Area of this model is not registered.");
                    return LOAD_ERROR_CANNOT_FIND_REGISTERED_DATA;
                }
            }
            else if (modelName.Contains("EOS 6D") || modelName.Contains("EOS 5D"))
            {
			    cfaPatternArray[0] = 0;			// red
			    cfaPatternArray[1] = 1;			// green
			    cfaPatternArray[2] = 1;			// green
			    cfaPatternArray[3] = 2;			// blue
            }

            // MakerNote Canon ColorBalance
            int colorBalanceType = makerNoteTiffParser.GetTagType(MAKERNOTE_TAG_COLOR_BALANCE);
            int colorBalanceCount = makerNoteTiffParser.GetTagCount(MAKERNOTE_TAG_COLOR_BALANCE);
            byte[] colorBalanceByteArray = makerNoteTiffParser.GetValueByteArray(MAKERNOTE_TAG_COLOR_BALANCE);
            int[] colorBalance = new int[colorBalanceCount];
            for ( int colorBalanceIndex = 0; colorBalanceIndex < colorBalanceCount; colorBalanceIndex++)
                colorBalance[colorBalanceIndex] = colorBalanceByteArray[colorBalanceIndex * 2]
                                                | (colorBalanceByteArray[colorBalanceIndex * 2 + 1] << 8);

            colorBalanceR = colorBalance[63];
		    colorBalanceG = colorBalance[64];
		    colorBalanceB = colorBalance[66];
		    

            // Small Image
            TiffParser smallImageTiffParser = new TiffParser(allByteArray, false, false, ifdStartAddress[2]);

            // Image Width
            byte[] tmpByteArray = smallImageTiffParser.GetValueByteArray(TIFF_TAG_IMAGEWIDTH);
            smallImageWidth = tmpByteArray[0] | (tmpByteArray[1] << 8);

            // Image Height
            tmpByteArray = smallImageTiffParser.GetValueByteArray(TIFF_TAG_IMAGEHEIGHT);
            smallImageHeight = tmpByteArray[0] | (tmpByteArray[1] << 8);

            // Image BitDepth
            tmpByteArray = smallImageTiffParser.GetValueByteArray(TIFF_TAG_BITSPERSAMPLE);
            smallImageBitDepth = tmpByteArray[0] | (tmpByteArray[1] << 8);

            // Compression Method
            tmpByteArray = smallImageTiffParser.GetValueByteArray(TIFF_TAG_COMPRESSION);
            compression = tmpByteArray[0] | (tmpByteArray[1] << 8);
            // TIFF compression 1 means uncompressed, which SaveAs needs in order to write preview
            // pixels directly.
            if (compression != 1)
            {
                if (isLoggingEnable) host.Logging(Loglevel.ERROR, "This tiff is Compressed. Not supported.(IFD#2)");
                return LOAD_ERROR_UNSUPPORTED_COMPRESSION_METHOD;
            }

            // Image Layout
            int imageLayoutType = smallImageTiffParser.GetTagType(TIFF_TAG_STRIPOFFSETS);
            int imageLayoutCount = smallImageTiffParser.GetTagCount(TIFF_TAG_STRIPOFFSETS);
            byte[] imageLayoutByteArray = smallImageTiffParser.GetValueByteArray(TIFF_TAG_STRIPOFFSETS);
            int[] imageAddress = new int[imageLayoutCount];
            for ( int addressIndex = 0; addressIndex < imageLayoutCount; addressIndex++)
                imageAddress[addressIndex] = imageLayoutByteArray[addressIndex * 4]
                                           | (imageLayoutByteArray[addressIndex * 4 + 1] << 8)
                                           | (imageLayoutByteArray[addressIndex * 4 + 2] << 16)
                                           | (imageLayoutByteArray[addressIndex * 4 + 3] << 24);
            // Only the first strip offset is kept, so SaveAs writes the preview as one contiguous
            // block starting there.
            smallImageDataOffsetAddress = imageAddress[0];

            // Sample Per Pixel
            tmpByteArray = smallImageTiffParser.GetValueByteArray(TIFF_TAG_SAMPLE_PER_PIXEL);
            smallImageSamplePerPixel = tmpByteArray[0] | (tmpByteArray[1] << 8);
            // The preview must have three samples per pixel to match the six bytes per pixel
            // SaveAs writes; the compression error code is reused for this case.
            if (smallImageSamplePerPixel != 3)
            {
                if (isLoggingEnable) host.Logging(Loglevel.ERROR, "This tiff is Compressed. Not supported.(IFD#2)");
                return LOAD_ERROR_UNSUPPORTED_COMPRESSION_METHOD;
            }

            // Strip length
	        int stripByteCountType = smallImageTiffParser.GetTagType(TIFF_TAG_STRIPBYTECOUNTS);
	        int stripByteCountCount = smallImageTiffParser.GetTagCount(TIFF_TAG_STRIPBYTECOUNTS);
	        byte[] stripByteCountByteArray = smallImageTiffParser.GetValueByteArray(TIFF_TAG_STRIPBYTECOUNTS);
	        int totalByteCount = 0;
	        int[] stripByteCount = new int[stripByteCountCount];
	        for ( int i = 0; i < stripByteCountCount; i++)
            {
		        stripByteCount[i] = stripByteCountByteArray[i * 4]
                                  | (stripByteCountByteArray[i * 4 + 1] << 8)
				                  | (stripByteCountByteArray[i * 4 + 2] << 16)
				                  | (stripByteCountByteArray[i * 4 + 3] << 24);
		        totalByteCount += stripByteCount[i];
	        }
	        // The total of all preview strip lengths, later compared with the size of the rebuilt
	        // preview.
	        smallStripCount = totalByteCount;

            // Main Image Parse
	        TiffParser mainImageTiffParser = new TiffParser(allByteArray, false, false, ifdStartAddress[3]);

            tmpByteArray = mainImageTiffParser.GetValueByteArray(TIFF_TAG_COMPRESSION);
            compression = tmpByteArray[0] | (tmpByteArray[1] << 8);
            // TIFF compression 6 marks JPEG data in the older TIFF style; here that data is the
            // lossless JPEG stream.
            if (compression != 6)
            {
                if (isLoggingEnable) host.Logging(Loglevel.ERROR, "This tiff is not OLD JPEG. Not supported.");
                return LOAD_ERROR_UNSUPPORTED_COMPRESSION_METHOD;
            }

            imageLayoutType = mainImageTiffParser.GetTagType(TIFF_TAG_STRIPOFFSETS);
            imageLayoutCount = mainImageTiffParser.GetTagCount(TIFF_TAG_STRIPOFFSETS);
            imageLayoutByteArray = mainImageTiffParser.GetValueByteArray(TIFF_TAG_STRIPOFFSETS);
            imageAddress = new int[imageLayoutCount];
            for (int addressIndex = 0; addressIndex < imageLayoutCount; addressIndex++)
                imageAddress[addressIndex] = imageLayoutByteArray[addressIndex * 4]
                                           | (imageLayoutByteArray[addressIndex * 4 + 1] << 8)
                                           | (imageLayoutByteArray[addressIndex * 4 + 2] << 16)
                                           | (imageLayoutByteArray[addressIndex * 4 + 3] << 24);

            imageDataOffsetAddress = imageAddress[0];

            byte[] tmpStripByteCountRawValueByteArray = mainImageTiffParser.GetTagRawValueByteArray(TIFF_TAG_STRIPBYTECOUNTS);
            stripByteCountType = mainImageTiffParser.GetTagType(TIFF_TAG_STRIPBYTECOUNTS);
            stripByteCountCount = mainImageTiffParser.GetTagCount(TIFF_TAG_STRIPBYTECOUNTS);
            stripByteCountByteArray = mainImageTiffParser.GetValueByteArray(TIFF_TAG_STRIPBYTECOUNTS);
	        totalByteCount = 0;
	        stripByteCount = new int[stripByteCountCount];
            for (int i = 0; i < stripByteCountCount; i++)
            {
                stripByteCount[i] = stripByteCountByteArray[i * 4]
                                  | (stripByteCountByteArray[i * 4 + 1] << 8)
                                  | (stripByteCountByteArray[i * 4 + 2] << 16)
                                  | (stripByteCountByteArray[i * 4 + 3] << 24);
                totalByteCount += stripByteCount[i];
            }
            // SaveAs writes the new length 8 bytes past this address, which is the value field of
            // a 12-byte IFD entry.
            stripCountAddress = mainImageTiffParser.GetTagAddress(TIFF_TAG_STRIPBYTECOUNTS);

            // The three values are the number of full slices, the width of each full slice and the
            // width of the last one; for example {2, 1728, 1736} gives the list [1728, 1728, 1736]
            // and a total of 5192.
            int cr2SliceType = mainImageTiffParser.GetTagType(CR2_SLICE);
            int cr2SliceCount = mainImageTiffParser.GetTagCount(CR2_SLICE);
            byte[] cr2SliceByteArray = mainImageTiffParser.GetValueByteArray(CR2_SLICE);
            int[] cr2Slice = new int[cr2SliceCount];
            for (int sliceIndex = 0;  sliceIndex < cr2SliceCount; sliceIndex++)
                cr2Slice[sliceIndex] = cr2SliceByteArray[sliceIndex * 2]
                                     | (cr2SliceByteArray[sliceIndex * 2 + 1] << 8);

            int cr2TotalSliceCount = 0;
            cr2SliceList.Clear();
            for (int i = 0; i < cr2Slice[0]; i++)
            {
                cr2TotalSliceCount += cr2Slice[1];
                cr2SliceList.Add(cr2Slice[1]);
            }
            cr2TotalSliceCount += cr2Slice[2];
            cr2SliceList.Add(cr2Slice[2]);

            // The slice total wins over the sensor-info width, because it describes how the
            // decoded stream is actually laid out.
            if (cr2TotalSliceCount != rawImageWidth)
            {
                if (isLoggingEnable) host.Logging(Loglevel.WARN, "RAW Image width mismatch between sensorInfo and CR2Slice");
                rawImageWidth = cr2TotalSliceCount;
            }

            
            //
            // Jpeg decode ( lossless )
            //
            byte[] jpegSourceByteArray = new byte[totalByteCount];

            // The main image strips are treated as one contiguous run of totalByteCount bytes
            // starting at the first strip offset.
            Array.Copy(allByteArray, imageDataOffsetAddress, jpegSourceByteArray, 0, totalByteCount);

            losslessJpegData = new LosslessJpeg();
            losslessJpegData.Decode(jpegSourceByteArray);

            // If the decoder's frame width is a whole multiple of the raw width, the frame is
            // folded into rows of raw width. For example, a frame 10384 wide and 1730 high with a
            // raw width of 5192 gives a factor of 2 and a raw height of 3460. A frame width that
            // is not a multiple fails the inner check.
            if (rawImageWidth != losslessJpegData.ImageWidth)
            {
		        if (losslessJpegData.ImageWidth % rawImageWidth == 0)
                {
			        int tmpWidth = losslessJpegData.ImageWidth / rawImageWidth;
			        rawImageHeight = losslessJpegData.ImageHeight * tmpWidth;
			        rawImageWidth = losslessJpegData.ImageWidth / tmpWidth;
		        }
                else
                {
			        return LOAD_ERROR_MISMATCH_INNER_CHECK;
                }
	        }
	        else
            {
		        rawImageHeight = losslessJpegData.ImageHeight;
            }

            // The decoder's bit depth is also the ceiling SaveAs clamps restored values to.
            bitsPerSample = losslessJpegData.BitDepth;
            

	        jpegRawByteArray = losslessJpegData.GetDecodeData();

            imageShortArray = new short[rawImageWidth * rawImageHeight];
            image8bitLeftShiftUintArray = new uint[imageWidth * imageHeight];

            // load data to imageShortArray
            int readIndex = 0;
	        int cr2SliceStartX = 0;
            // The stream holds every row of slice 0, then every row of slice 1, and so on. With
            // slices [1728, 1728, 1736], the first 1728*height samples fill columns 0 to 1727 row
            // by row.
            for (int sliceIndex = 0; sliceIndex < cr2SliceList.Count; sliceIndex++)
            {
		        for ( int row = 0; row < rawImageHeight; row++)
                    for ( int column = 0; column < cr2SliceList[sliceIndex]; column++)
                    {
                        imageShortArray[column + cr2SliceStartX + rawImageWidth * row] = jpegRawByteArray[readIndex];
				        readIndex++;
                    }
                cr2SliceStartX += cr2SliceList[sliceIndex];
            }

            // Get black level
	        List<short> blackLevel1stArray = new List<short>();
	        List<short> blackLevel2ndArray = new List<short>();
	        List<short> blackLevel3rdArray = new List<short>();
	        List<short> blackLevel4thArray = new List<short>();
	        int blackLevelRowIndex = 0;

	        for ( int row = activeStartY; row < activeEndY - 1; row = row + 2)
	        {
		        blackLevel1stArray.Add(imageShortArray[2 + row * rawImageWidth]);
		        blackLevel2ndArray.Add(imageShortArray[3 + row * rawImageWidth]);
		        blackLevel3rdArray.Add(imageShortArray[2 + (row + 1) * rawImageWidth]);
		        blackLevel4thArray.Add(imageShortArray[3 + (row + 1) * rawImageWidth]);
		        blackLevelRowIndex++;
	        }

	        blackLevel1stArray.Sort();
	        blackLevel2ndArray.Sort();
	        blackLevel3rdArray.Sort();
	        blackLevel4thArray.Sort();

	        blackLevelArray[0] = (uint) blackLevel1stArray[blackLevelRowIndex >> 1];
	        blackLevelArray[1] = (uint) blackLevel2ndArray[blackLevelRowIndex >> 1];
	        blackLevelArray[2] = (uint) blackLevel3rdArray[blackLevelRowIndex >> 1];
	        blackLevelArray[3] = (uint) blackLevel4thArray[blackLevelRowIndex >> 1];

	        // Subtraction is done in the shifted domain and clamped at 0; a raw value of 2100 with
	        // a black level of 2048 stores (2100 - 2048) << 8 = 13312.
	        for (int row = 0; row < imageHeight; row++)
                for (int column = 0; column < imageWidth; column++)
                {
                    uint blackLevel = blackLevelArray[row % blackLevelDimRowCount * blackLevelDimColCount + column % blackLevelDimColCount] << 8;
                    if ( (uint)(imageShortArray[column + activeStartX + (row + activeStartY) * rawImageWidth] << 8) < blackLevel)
                    {
                        image8bitLeftShiftUintArray[column + row * imageWidth] = 0;
                    }
                    else
                    {
				        image8bitLeftShiftUintArray[column + row * imageWidth] = (uint)(imageShortArray[column + activeStartX + (row + activeStartY) * rawImageWidth] << 8) - blackLevel;
                    }
                }

            // Final
            isParsed = true;

            return LOAD_SUCCESS;
        }
        
        

        /// <summary>
        /// Returns 0 on success and 1 on any failure. The input must hold imageWidth*imageHeight
        /// values in the form Load produced. The source file at fileName is read again, so it must
        /// still be present and unchanged.
        /// </summary>
        public int SaveAs(string newFilePath, uint[] newImageArray)    // newImageArray is 8bit left shifted array
        {
            // Block size used to shrink the raw grid to the preview; 8 unless the size search
            // below picks another factor.
            int wRatio = 8;
            int hRatio = 8;

            if (!isParsed)
            {
                if (isLoggingEnable) host.Logging(Loglevel.ERROR, "Not Parsed yet.");
                return 1;
            }

            // Calculated image Width/Height is not always same with File's Width/Height

            int max_value = (int)Math.Pow(2, bitsPerSample) - 1;

            // write new image to shortArray
        	for (int row = 0; row < imageHeight; row++)
            {
                for (int column = 0; column < imageWidth; column++)
                {
				    int blackLevelValue = (int)blackLevelArray[row % blackLevelDimRowCount * blackLevelDimColCount + column % blackLevelDimColCount];
				    // This reverses Load: 13312 >> 8 = 52, plus 2048 gives 2100. Values above the
				    // bit-depth maximum are clamped, and pixels outside the active area keep their
				    // loaded values.
				    int imageValue = (int)(newImageArray[column + row * imageWidth] >> 8) + blackLevelValue;
                    if (imageValue > max_value) imageValue = max_value;

                    imageShortArray[activeStartX + column + (row + activeStartY) * rawImageWidth] = (short)imageValue;
                }
            }

            // shortArray to encodeArray
            jpegRawByteArray = new short[rawImageHeight * rawImageWidth];
            int index = 0;
            int sliceStartX = 0;
            for (int sliceIndex = 0; sliceIndex < cr2SliceList.Count; sliceIndex++)
            {
                for (int row = 0; row < rawImageHeight; row++)
                    for (int column = 0; column < cr2SliceList[sliceIndex]; column++)
                    {
                        jpegRawByteArray[index] = imageShortArray[column + sliceStartX + row * rawImageWidth];
                        index++;
                    }
                sliceStartX += cr2SliceList[sliceIndex];
            }

            // Calc Ratio
		    int newWidth = rawImageWidth >> 3;
            int newHeight = rawImageHeight >> 3;
		    int newImageStartX = 0;
		    int newImageStartY = 0;

            if (newWidth != smallImageWidth)
            {
                if (smallImageWidth == imageWidth >> 3)
                {
				    newImageStartX = activeStartX >> 3;
				    newWidth = imageWidth >> 3;
			    }
                else if (smallImageWidth  == officialImageWidth >> 3)
                {
				    newImageStartX = officialActiveStartX >> 3;
				    newWidth = officialImageWidth >> 3;
			    }
                else
                {
				    bool notFound = true;
				    for (int i = 9; i < 17; i++)
                    {
					    if (smallImageWidth * i == imageWidth)
                        {
						    newWidth = imageWidth / i;
						    newImageStartX = activeStartX / i;
						    wRatio = i;
						    notFound = false;
						    break;
					    }
					    else if (smallImageWidth * i == officialImageWidth)
                        {
						    newWidth = officialImageWidth / i;
						    newImageStartX = officialActiveStartX / i;
						    wRatio = i;
						    notFound = false;
						    break;
					    }
					    else if (smallImageWidth * i == rawImageWidth)
                        {
						    newWidth = rawImageWidth / i;
						    wRatio = i;
						    notFound = false;
						    break;
					    }
				    }
				    if ( notFound)
                    {
					    if (isLoggingEnable) host.Logging(Loglevel.ERROR, "Mismatch small image width");
					    return 1;
				    }
			    }
            }

		    // The same search as for the width, applied separately, so the vertical factor can
		    // differ from the horizontal one.
		    if (newHeight != smallImageHeight)
            {
			    if (smallImageHeight == imageHeight >> 3)
                {
				    newImageStartY = activeStartY >> 3;
				    newHeight = imageHeight >> 3;
			    }
                else if (smallImageHeight ==  officialImageHeight >> 3)
                {
				    newImageStartY = officialActiveStartY >> 3;
				    newHeight = officialImageHeight >> 3;
			    }
                else
                {
				    bool notFound = true;
				    for (int i = 9; i < 17; i++)
                    {
					    if (smallImageHeight * i == imageHeight)
                        {
						    newHeight = imageHeight / i;
						    newImageStartY = activeStartY / i;
						    hRatio = i;
						    notFound = false;
						    break;
					    }
					    else if ( smallImageHeight * i == officialImageHeight)
                        {
						    newHeight = officialImageHeight / i;
						    newImageStartY = officialActiveStartY / i;
						    hRatio = i;
						    notFound = false;
						    break;
					    }
					    else if ( smallImageHeight * i == rawImageHeight)
                        {
						    newHeight = rawImageHeight / i;
						    hRatio = i;
						    notFound = false;
						    break;
					    }
				    }
				    if ( notFound)
                    {
					    if (isLoggingEnable) host.Logging(Loglevel.ERROR, "Mismatch small image height");
					    return 1;
				    }
			    }
            }

		    // Make small image data
            byte[] newByteArray = new byte[newWidth * newHeight * 3 * 2];

            if (newByteArray.Length != smallStripCount)
            {
                if (isLoggingEnable) host.Logging(Loglevel.WARN, "Mismatch small image lengtht");
                return 1;
            }
        	
		    int colorOffset = 0;
		    // The CFA row parity is shifted by one when the active area starts on an odd row,
		    // while the column parity uses the raw column directly.
		    if (activeStartY % 2 == 1) colorOffset = 1;

		    // Each color takes the black level of the last CFA position showing it, and 0x800 is
		    // kept for a color absent from the pattern.
		    int bl_r = 0x00000800;
		    int bl_g = 0x00000800;
		    int bl_b = 0x00000800;
		    for (int i = 0; i < 4; i++)
            {
			    switch ( cfaPatternArray[i])
                {
				    case CFA_PLANE_COLOR_RED:
					    bl_r = (int)blackLevelArray[i];
					    break;
				    case CFA_PLANE_COLOR_GREEN:
					    bl_g = (int)blackLevelArray[i];
					    break;
				    case CFA_PLANE_COLOR_BLUE:
					    bl_b = (int)blackLevelArray[i];
					    break;
			    }
            }
		    // The headroom above black, based on 16384, feeds into the scaling below.
		    int wl_r = 16384 - bl_r;
		    int wl_g = 16384 - bl_g;
		    int wl_b = 16384 - bl_b;

		    for (int startRow = 0; startRow < newHeight; startRow++)
            {
			    for (int startColumn = 0; startColumn < newWidth; startColumn++)
                {
				    // Byte offset of the preview pixel: six bytes each, in red, green, blue order,
				    // little-endian.
				    int i = (startColumn + startRow * newWidth) * 6;
				    long[] valueSum = {0, 0, 0};
				    int[] valueCounter = {0, 0, 0};
				    // Raw samples in each wRatio by hRatio block are summed by color. Blocks at
				    // least 2x2 visit every CFA position, so each color in the pattern is counted
				    // at least once.
				    for (int j = 0; j < hRatio; j++)
                    {
					    for (int k = 0; k < wRatio; k++)
                        {
						    int m = (startColumn + newImageStartX) * wRatio + k;
						    int n = (startRow + newImageStartY) * hRatio + j;
						    int p = cfaPatternArray[m % 2 + ((n + colorOffset) % 2 << 1)];
						    valueSum[p] += imageShortArray[m + rawImageWidth * n];
						    valueCounter[p] = valueCounter[p] + 1;
					    }
				    }

				    int avg_r = (int)(valueSum[0] / valueCounter[0]);
				    if (avg_r > bl_r)
                    {
					    // The result is (avg - bl) * balance * headroom >> 24, plus bl. With avg
					    // 3072, bl 2048, balance 2048 and headroom 14336, this gives 2^21 * 14336
					    // >> 24 = 1792, so the value is 3840. The long cast keeps the product of
					    // about 3e10 from overflowing int.
					    avg_r = ((int)((long)(avg_r - bl_r) * colorBalanceR * wl_r >> 24) + bl_r);
				    }
                    else
                    {
					    avg_r = bl_r;
                    }

				    newByteArray[i] = (byte)(avg_r & 0xFF);
				    newByteArray[i + 1] = (byte)(avg_r >> 8);

				    int avg_g = (int)(valueSum[1] / valueCounter[1]);
				    if (avg_g > bl_g)
                    {
					    avg_g = ((int)((long)(avg_g - bl_g) * colorBalanceG * wl_g >> 24) + bl_g);
				    }
                    else
                    {
					    avg_g = bl_g;
				    }

				    newByteArray[i + 2] = (byte)(avg_g & 0xFF);
				    newByteArray[i + 3] = (byte)(avg_g >> 8);

				    int avg_b = (int)(valueSum[2] / valueCounter[2]);
				    if (avg_b > bl_b)
                    {
					    avg_b = ((int)((long)(avg_b - bl_b) * colorBalanceB * wl_b >> 24) + bl_b);
				    }
                    else
                    {
					    avg_b = bl_b;
                    }

				    newByteArray[i + 4] = (byte)(avg_b & 0xFF);
				    newByteArray[i + 5] = (byte)(avg_b >> 8);
                }
            }

            // new jpeg data
            byte[] newJpegOutputArray = losslessJpegData.Reencode(jpegRawByteArray);
		    int newJpegOutputArrayLength = newJpegOutputArray.Length;

            // The preview has the same length as the original, so it is written in place at its
            // old offset.
            byte[] allByteArray = System.IO.File.ReadAllBytes(fileName);

            Array.Copy(newByteArray, 0, allByteArray, smallImageDataOffsetAddress, newByteArray.Length);

            // The new file is the original bytes up to the main image data followed by the new
            // stream; anything after the original image data is dropped.
            byte[] newAllByteArray = new byte[imageDataOffsetAddress + newJpegOutputArrayLength];

            Array.Copy(allByteArray, 0, newAllByteArray, 0, imageDataOffsetAddress);
            Array.Copy(newJpegOutputArray, 0, newAllByteArray, imageDataOffsetAddress, newJpegOutputArrayLength);

            // write new stripByteCount

            newAllByteArray[stripCountAddress + 8] = (byte)(newJpegOutputArrayLength & 0xff);
		    newAllByteArray[stripCountAddress + 9] = (byte)((newJpegOutputArrayLength >> 8) & 0xff);
		    newAllByteArray[stripCountAddress + 10] = (byte)((newJpegOutputArrayLength >> 16) & 0xff);
		    newAllByteArray[stripCountAddress + 11] = (byte)((newJpegOutputArrayLength >> 24) & 0xff);

            // disable auto lighting optimization
		    if (autoLightingOptimizeFlagAddress1 != 0) newAllByteArray[autoLightingOptimizeFlagAddress1] = 0;

		    if (autoLightingOptimizeFlagAddress2 != 0)  newAllByteArray[autoLightingOptimizeFlagAddress2] = 3;	// disable DLO

            // Write
            System.IO.File.WriteAllBytes(newFilePath, newAllByteArray);

            // LOAD_SUCCESS doubles as SaveAs's success code.
            return LOAD_SUCCESS;
        }
    }
}
