/*
 * Reads a little-endian TIFF byte array and indexes the 12-byte entries of its first image file
 * directory into dictionaries keyed by tag number. On request it does the same for an Exif
 * directory and a first sub-directory, each into its own dictionaries. Parse runs from each
 * constructor and fills these dictionaries; the getters afterwards read only them and the stored
 * byte array, so the array must not change while the parser is in use. Raw getters return an
 * entry's four-byte value field as stored, while the ValueByteArray getters use the type table to
 * tell inline data from an offset to the data. The static helpers then turn the returned bytes
 * into shorts, ints or rational floats.
 */
using System.Collections.Generic;

namespace com.bridenia.util
{
    /// <summary>
    /// Tiff Parser
    /// </summary>
    /// <remarks>
    /// TIFF parser in C#.
    /// This is a simple Parser for TIFF so;
    /// includes most of TIFF 6.0 specs
    /// not includes Image data parse
    /// </remarks>
    /// <seealso href="http://partners.adobe.com/public/developer/tiff/index.html">TIFF 6.0 Specification Adobe Developers Association</seealso>
    public class TiffParser
    {
        /// <summary>
        /// Bytes per single value for each TIFF field type, indexed by the type code read from an
        /// entry. Code 5 (RATIONAL) is 8 because it holds two 4-byte numbers. A type code above 12
        /// indexes past the end and throws IndexOutOfRangeException in the ValueByteArray getters.
        /// </summary>
        static readonly int[] byteLengthInType = new int[] {
    	    0/* NO TYPE*/,
   		    1/* unsigned BYTE */, 
   		    1/* ASCII */,
            2/* unsigned SHORT*/, 
   		    4/* unsigned long */,
   		    8/* unsigned rational */, 
   		    1/* SBYTE */, 
   		    1/* UNDEFINED */,
   		    2/* SHORT */, 
    	    4/* long */, 
    	    8/* rational */, 
    	    4/* float */, 
    	    8/* double */
        };

        /// <summary>
        /// Size of an entry's value field. Data whose total length is at most this many bytes sits
        /// inline in the field; longer data is stored elsewhere and the field holds its offset from
        /// the start of the array.
        /// </summary>
        private const int NOT_ADDRESS_COUNT = 4;

        /// <summary>
        /// Input byte data from Tiff bytes array
        /// </summary>
        private byte[] inByteArray;

        /// <summary>
        /// Maintenance data structure is Dictionary
        /// To quick search
        /// Dictionary&lt;TagName TagValue&gt;
        /// </summary>
        private Dictionary<int, int> tagTypeDictionary = new Dictionary<int, int>();
        /// <summary>
        /// Value count of each main-directory entry, keyed by tag. GetTagCount returns 0 for a
        /// missing tag, and GetValueByteArray treats a zero count as absent.
        /// </summary>
        private Dictionary<int, int> tagCountDictionary = new Dictionary<int, int>();
        /// <summary>
        /// Raw four-byte value field of each main-directory entry. Parse checks this dictionary
        /// alone to spot a repeated tag.
        /// </summary>
        private Dictionary<int, byte[]> tagValueDictionary = new Dictionary<int, byte[]>();
        /// <summary>
        /// Start offset of each main-directory entry's 12-byte record within the array; only the
        /// main directory keeps these.
        /// </summary>
        private Dictionary<int, int> tagAddressDictionary = new Dictionary<int, int>();
        
        /// <summary>
        /// Maintenance data structure is Dictionary
        /// To quick search
        /// Dictionary&lt;TagName TagValue&gt;
        /// </summary>
        private Dictionary<int, int> exifTagTypeDictionary = new Dictionary<int, int>();
        /// <summary>
        /// Counts and raw value fields for the Exif directory. They are filled only when Exif
        /// parsing is requested and the main directory has tag 0x8769.
        /// </summary>
        private Dictionary<int, int> exifTagCountDictionary = new Dictionary<int, int>();
        private Dictionary<int, byte[]> exifTagValueDictionary = new Dictionary<int, byte[]>();

        /// <summary>
        /// Maintenance data structure is Dictionary
        /// To quick search
        /// Dictionary&lt;TagName TagValue&gt;
        /// </summary>
        private Dictionary<int, int> subIfdTagTypeDictionary = new Dictionary<int, int>();
        /// <summary>
        /// Counts and raw value fields for the first sub-directory. They are filled only when
        /// sub-directory parsing is requested and the main directory has tag 0x014A.
        /// </summary>
        private Dictionary<int, int> subIfdTagCountDictionary = new Dictionary<int, int>();
        private Dictionary<int, byte[]> subIfdTagValueDictionary = new Dictionary<int, byte[]>();

        /// <summary>
        /// Parses only the main directory that the file header points to.
        /// </summary>
        public TiffParser(byte[] inByteArray_)
        {
            Parse(inByteArray_, false, false, 0);
        }

        /// <summary>
        /// Same as the single-argument form, but also reads the Exif directory when isParseExif is
        /// true.
        /// </summary>
        public TiffParser(byte[] inByteArray_, bool isParseExif)
        {
            Parse(inByteArray_, isParseExif, false, 0);
        }

        /// <summary>
        /// Adds reading of the first sub-directory when isParseSubIFD is true.
        /// </summary>
        public TiffParser(byte[] inByteArray_, bool isParseExif, bool isParseSubIFD)
        {
            Parse(inByteArray_, isParseExif, isParseSubIFD, 0);
        }

        /// <summary>
        /// A nonzero subAddress skips the header check and reads a directory starting at that array
        /// offset; zero means use the header.
        /// </summary>
        public TiffParser(byte[] inByteArray_, bool isParseExif, bool isParseSubIFD, int subAddress)
        {
            Parse(inByteArray_, isParseExif, isParseSubIFD, subAddress);
        }

        /// <summary>
        /// Main function to parse Tiff data stream
        /// </summary>
        private void Parse(byte[] inByteArray_, bool isParseExif, bool isParseSubIFD, int subAddress_)
        {
            // Only the reference is kept; the ValueByteArray getters later read data at offsets
            // within this same array.
            inByteArray = inByteArray_;
            tagValueDictionary.Clear();
            tagTypeDictionary.Clear();
            tagValueDictionary.Clear();
            tagAddressDictionary.Clear();

            // Offset of the directory to read, counted from the first byte of the array.
            int ifdAddress = 0;

            // The first two bytes must both be 0x49, the little-endian "II" byte-order mark. On
            // any header failure Parse returns with empty dictionaries, so every getter then
            // returns null or 0.
            if (subAddress_ == 0)
            {
                // バイトオーダ
                if (inByteArray[0] != 0x49 ||
                    inByteArray[1] != 0x49)
                {
                    //ERROR!
                    return;
                }
                // The next two bytes must be 42 as a little-endian 16-bit value. After this check,
                // bytes 4 to 7 give the first directory's offset; 08 00 00 00 means offset 8,
                // right after the header.
                if (inByteArray[2] != 42 ||
                    inByteArray[3] != 0)
                {
                    // TIFFではない！
                    return;
                }

                // 最初のIFD アドレス(先頭から)
                ifdAddress = (inByteArray[4] |
                             (inByteArray[5] << 8) |
                             (inByteArray[6] << 16) |
                             (inByteArray[7] << 24));
            }
            else
            {
                // sub ifd
                ifdAddress = subAddress_;
            }

            //IFDエントリ数
            int entries = (inByteArray[ifdAddress] |
                          (inByteArray[ifdAddress + 1] << 8));

            //先頭から2バイト目
            int beginPos = ifdAddress + 2;
            // Each entry is 12 bytes: tag (2), type (2), count (4) and value field (4), all
            // little-endian. With the directory at offset 8, entry 3 starts at 8 + 2 + 3 * 12 =
            // 46.
            for (int index = 0; index < entries; index++)
            {
                int address = index * 12;
                int tag = (inByteArray[beginPos + address] |
                          (inByteArray[beginPos + 1 + address] << 8));
                int type = (inByteArray[beginPos + address + 2] |
                           (inByteArray[beginPos + address + 3] << 8));
                // The count is assembled as a signed int, so a count with its top bit set comes
                // out negative.
                int count = (inByteArray[beginPos + address + 4] |
                            (inByteArray[beginPos + address + 5] << 8) |
                            (inByteArray[beginPos + address + 6] << 16) |
                            (inByteArray[beginPos + address + 7] << 24));

                // The value field is copied as four raw bytes. Whether it is data or an offset is
                // decided only later, from type and count.
                byte[] value = new byte[] {
                    inByteArray[beginPos + address + 8],
                    inByteArray[beginPos + address + 9],
                    inByteArray[beginPos + address + 10],
                    inByteArray[beginPos + address + 11]};

                // Diccionaryへ追加
                if (!tagValueDictionary.ContainsKey(tag))
                {
                    // If a tag repeats, only its first entry is kept. The four dictionaries are
                    // filled together under one ContainsKey check.
                    tagValueDictionary.Add(tag, value);
                    tagTypeDictionary.Add(tag, type);
                    tagCountDictionary.Add(tag, count);
                    // The recorded offset is the start of the entry, not of its value field, which
                    // lies 8 bytes further on.
                    tagAddressDictionary.Add(tag, beginPos + address);
                }
            }

            // Exif IFD
            if (isParseExif && tagValueDictionary.ContainsKey(0x8769))
            {

                // The raw value field of tag 0x8769 is taken as the little-endian offset of the
                // Exif directory. That directory is then read with the same 12-byte entry layout
                // as the main one.
                byte[] exifByteArray = GetTagRawValueByteArray(0x8769);
                int exifAddress = (exifByteArray[0] | (exifByteArray[1] << 8) | (exifByteArray[2] << 16) | (exifByteArray[3] << 24));
                int exifEntries = (inByteArray[exifAddress] | (inByteArray[exifAddress + 1] << 8));
                int exifBeginPos = exifAddress + 2;

                for (int index = 0; index < exifEntries; index++)
                {
                    int address = index * 12;
                    int tag = (inByteArray[exifBeginPos + address] | (inByteArray[exifBeginPos + 1 + address] << 8));
                    int type = (inByteArray[exifBeginPos + address + 2] | (inByteArray[exifBeginPos + address + 3] << 8));
                    int count = (inByteArray[exifBeginPos + address + 4] | (inByteArray[exifBeginPos + address + 5] << 8) | (inByteArray[exifBeginPos + address + 6] << 16) | (inByteArray[exifBeginPos + address + 7] << 24));
                    byte[] value = new byte[] {
                        inByteArray[exifBeginPos + address + 8],
                        inByteArray[exifBeginPos + address + 9],
                        inByteArray[exifBeginPos + address + 10],
                        inByteArray[exifBeginPos + address + 11]
                    };

                    // As in the main directory, the first entry wins for a repeated tag; no entry
                    // offsets are kept for Exif.
                    if (!exifTagValueDictionary.ContainsKey(tag))
                    {
                        exifTagValueDictionary.Add(tag, value);
                        exifTagTypeDictionary.Add(tag, type);
                        exifTagCountDictionary.Add(tag, count);
                    }
                }
            }

            // Sub IFD for raw and embedded jpeg image
            if (isParseSubIFD && tagValueDictionary.ContainsKey(0x014A))
            {
                // The 0x014A value goes through GetValueByteArray rather than the raw field. When
                // its data is longer than 4 bytes, the bytes come from the offset list elsewhere
                // in the array; only the first 4, the first sub-directory's offset, are used
                // below.
                byte[] subIfdByteArray = this.GetValueByteArray(0x014A);

                int subIfdAddress1 = (subIfdByteArray[0] | (subIfdByteArray[1] << 8) | (subIfdByteArray[2] << 16) | (subIfdByteArray[3] << 24));
                int subIfdEntries = (inByteArray[subIfdAddress1] | (inByteArray[subIfdAddress1 + 1] << 8));
                int subIfdBeginPos = subIfdAddress1 + 2;

                for (int index = 0; index < subIfdEntries; index++)
                {
                    int address = index * 12;
                    int tag = (inByteArray[subIfdBeginPos + address] | (inByteArray[subIfdBeginPos + 1 + address] << 8));
                    int type = (inByteArray[subIfdBeginPos + address + 2] | (inByteArray[subIfdBeginPos + address + 3] << 8));
                    int count = (inByteArray[subIfdBeginPos + address + 4] | (inByteArray[subIfdBeginPos + address + 5] << 8) | (inByteArray[subIfdBeginPos + address + 6] << 16) | (inByteArray[subIfdBeginPos + address + 7] << 24));
                    byte[] value = new byte[] {
                        inByteArray[subIfdBeginPos + address + 8],
                        inByteArray[subIfdBeginPos + address + 9],
                        inByteArray[subIfdBeginPos + address + 10],
                        inByteArray[subIfdBeginPos + address + 11]
                    };

                    // The first entry wins for a repeated tag; no entry offsets are kept for the
                    // sub-directory.
                    if (!subIfdTagValueDictionary.ContainsKey(tag))
                    {
                        subIfdTagValueDictionary.Add(tag, value);
                        subIfdTagTypeDictionary.Add(tag, type);
                        subIfdTagCountDictionary.Add(tag, count);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the four bytes as stored, which for longer data are an offset rather than the
        /// data. Returns null when the main directory lacks the tag.
        /// </summary>
        public byte[] GetTagRawValueByteArray(int tag_)
        {
            byte[] value;
            if (tagValueDictionary.TryGetValue(tag_, out value))
            {
                return value;
            }
            return null;
        }

        /// <summary>
        /// Returns 0 for a missing tag. A found entry starts at least two bytes past its directory
        /// offset, so 0 never matches a real entry.
        /// </summary>
        public int GetTagAddress(int tag_)
        {
            int value;
            if (tagAddressDictionary.TryGetValue(tag_, out value))
            {
                return value;
            }
            return 0;
        }

        /// <summary>
        /// TryGetValue leaves value at 0 for a missing tag, so a missing tag and a zero count look
        /// the same.
        /// </summary>
        public int GetTagCount(int tag_)
        {
            int value;
            tagCountDictionary.TryGetValue(tag_, out value);
            return value;
        }

        /// <summary>
        /// A missing tag gives type 0, the unused slot of the type table.
        /// </summary>
        public int GetTagType(int tag_)
        {
            int value;
            tagTypeDictionary.TryGetValue(tag_, out value);
            return value;
        }

        /// <summary>
        /// Resolves a main-directory tag to its full data bytes. The total length is count times
        /// the per-type size; data is taken from the value field when it fits in four bytes,
        /// otherwise copied from the array at the offset that field holds. Returns null for a
        /// missing tag or zero count.
        /// </summary>
        public byte[] GetValueByteArray(int tag_)
        {
            int count = GetTagCount(tag_);

            if (count == 0)
            {
                return null;
            }

            int type = GetTagType(tag_);
            // For example, SHORT (type 3) with count 2 gives 4 bytes, read inline. One RATIONAL
            // (type 5) gives 8 bytes, read from the offset. Type 0 gives length 0 and an empty
            // array.
            int byteLengthByType = count * byteLengthInType[type];
            byte[] resultByteArray = new byte[byteLengthByType];

            if (byteLengthByType > NOT_ADDRESS_COUNT)
            {
                byte[] value = new byte[4];
                tagValueDictionary.TryGetValue(tag_, out value);
                // The offset is little-endian and measured from the start of the array, like every
                // other offset here.
                int address = (value[0]) | (value[1] << 8) | (value[2] << 16) | (value[3] << 24);

                int counter = 0;
                for (int i = address; i < address + byteLengthByType; i++)
                {
                    resultByteArray[counter] = inByteArray[i];
                    counter++;
                }
            }
            else
            {
                byte[] value = new byte[4];
                tagValueDictionary.TryGetValue(tag_, out value);
                // Inline data fills the field from its first byte. A single SHORT uses bytes 0 and
                // 1, and the rest are ignored.
                for (int i = 0; i < byteLengthByType; i++)
                {
                    resultByteArray[i] = value[i];
                }
            }

            // Each call returns a new array, so changing it leaves the parsed data untouched.
            return resultByteArray;
        }

        /// <summary>
        /// Exif counterparts of the main-directory getters, reading the Exif dictionaries. They
        /// return null or 0 whenever Exif parsing was not requested.
        /// </summary>
        public byte[] GetExifTagRawValueByteArray(int tag_)
        {
            byte[] value;
            if (exifTagValueDictionary.TryGetValue(tag_, out value))
            {
                return value;
            }
            return null;
        }

        public int GetExifTagCount(int tag_)
        {
            int value;
            exifTagCountDictionary.TryGetValue(tag_, out value);

            return value;
        }

        public int GetExifTagType(int tag_)
        {
            int value;
            exifTagTypeDictionary.TryGetValue(tag_, out value);

            return value;
        }

        /// <summary>
        /// Same resolution as GetValueByteArray; offsets in Exif entries also count from the start
        /// of the whole array.
        /// </summary>
        public byte[] GetExifValueByteArray(int tag_)
        {
            int count = GetExifTagCount(tag_);

            if (count == 0)
            {
                return null;
            }

            int type = GetExifTagType(tag_);

            int byteLengthByType = count * byteLengthInType[type];
            byte[] resultByteArray = new byte[byteLengthByType];

            if (byteLengthByType > NOT_ADDRESS_COUNT)
            {
                byte[] value = new byte[4];
                exifTagValueDictionary.TryGetValue(tag_, out value);
                int address = (value[0]) | (value[1] << 8) | (value[2] << 16) | (value[3] << 24);

                int counter = 0;
                for (int i = address; i < address + byteLengthByType; i++)
                {
                    resultByteArray[counter] = inByteArray[i];
                    counter++;
                }
            }
            else
            {
                byte[] value = new byte[4];
                exifTagValueDictionary.TryGetValue(tag_, out value);
                for (int i = 0; i < byteLengthByType; i++)
                {
                    resultByteArray[i] = value[i];
                }
            }

            return resultByteArray;
        }

        /// <summary>
        /// Sub-directory counterparts of the main-directory getters. They return null or 0 whenever
        /// sub-directory parsing was not requested or tag 0x014A was absent.
        /// </summary>
        public byte[] GetSubIfdTagRawValueByteArray(int tag_)
        {
            byte[] value;
            if (subIfdTagValueDictionary.TryGetValue(tag_, out value))
            {
                return value;
            }
            return null;
        }

        public int GetSubIfdTagCount(int tag_)
        {
            int value;
            subIfdTagCountDictionary.TryGetValue(tag_, out value);
            return value;
        }

        public int GetSubIfdTagType(int tag_)
        {
            int value;
            subIfdTagTypeDictionary.TryGetValue(tag_, out value);
            return value;
        }

        /// <summary>
        /// Same resolution as GetValueByteArray, using the sub-directory's count, type and value
        /// field.
        /// </summary>
        public byte[] GetSubIfdValueByteArray(int tag_)
        {
            int count = GetSubIfdTagCount(tag_);

            if (count == 0)
            {
                return null;
            }

            int type = GetSubIfdTagType(tag_);


            int byteLengthByType = count * byteLengthInType[type];
            byte[] resultByteArray = new byte[byteLengthByType];

            if (byteLengthByType > NOT_ADDRESS_COUNT)
            {
                byte[] value = new byte[4];
                subIfdTagValueDictionary.TryGetValue(tag_, out value);
                int address = (value[0]) | (value[1] << 8) | (value[2] << 16) | (value[3] << 24);

                int counter = 0;
                for (int i = address; i < address + byteLengthByType; i++)
                {
                    resultByteArray[counter] = inByteArray[i];
                    counter++;
                }
            }
            else
            {
                byte[] value = new byte[4];
                subIfdTagValueDictionary.TryGetValue(tag_, out value);
                for (int i = 0; i < byteLengthByType; i++)
                {
                    resultByteArray[i] = value[i];
                }
            }

            return resultByteArray;
        }

        /// <summary>
        /// Reads consecutive little-endian 16-bit values and returns null for an empty or
        /// odd-length array. The cast to short makes values above 0x7FFF negative; bytes FF FF give
        /// -1, so unsigned SHORT data needs masking with 0xFFFF.
        /// </summary>
        public static short[] ByteArrayToShortArray(byte[] inByteArray)
        {
            short[] returnArray;
            int inByteArrayLength = inByteArray.Length;
            int tmpCount = inByteArrayLength / 2;
            if (tmpCount < 1 || inByteArrayLength % 2 != 0)
            {
                return null;
            }
            returnArray = new short[tmpCount];
            for (int i = 0; i < tmpCount; i++)
            {
                // i << 1 is i * 2, the first byte of the i-th value; bytes {0x34, 0x12} yield
                // 0x1234.
                returnArray[i] = (short)(
                    (inByteArray[i << 1]) |
                    (inByteArray[(i << 1) + 1] << 8));
            }
            return returnArray;
        }

        /// <summary>
        /// Reads consecutive little-endian 32-bit values and returns null unless the length is a
        /// nonzero multiple of 4. The top byte lands in bits 24 to 31, so LONG values of 0x80000000
        /// and above come out negative.
        /// </summary>
        public static int[] ByteArrayToIntArray(byte[] inByteArray)
        {
            int[] returnArray;
            int inByteArrayLength = inByteArray.Length;
            int tmpCount = inByteArrayLength / 4;
            if (tmpCount < 1 || inByteArrayLength % 4 != 0)
            {
                return null;
            }
            returnArray = new int[tmpCount];
            for (int i = 0; i < tmpCount; i++)
            {
                returnArray[i] = (
                    (inByteArray[i << 2]) | 
                    (inByteArray[(i << 2) + 1] << 8) | 
                    (inByteArray[(i << 2) + 2] << 16) | 
                    (inByteArray[(i << 2) + 3] << 24));
            }
            return returnArray;
        }

        /// <summary>
        /// Every 8 bytes hold a numerator then a denominator, both 32-bit little-endian, divided as
        /// floats. Numerator 72 over denominator 1 gives 72.0. A zero denominator gives infinity or
        /// NaN, not an exception, because float division is used.
        /// </summary>
        public static float[] RationalByteArrayToFloatArray(byte[] inByteArray)
        {
            float[] returnArray;
            int inByteArrayLength = inByteArray.Length;
            int tmpCount = inByteArrayLength / 8;
            if (tmpCount < 1 || (inByteArrayLength % 8) != 0)
            {
                return null; 
            }
            returnArray = new float[tmpCount];
            for (int i = 0; i < tmpCount; i++)
            {
                // Both halves are built as signed ints before conversion, so a half with its top
                // bit set becomes negative. A float keeps about seven significant digits, so large
                // numerators or denominators lose precision.
                returnArray[i] = (float)(
                    (inByteArray[i << 3]) |
                    (inByteArray[(i << 3) + 1] << 8) | 
                    (inByteArray[(i << 3) + 2] << 16) | 
                    (inByteArray[(i << 3) + 3] << 24))
                    /
                    (float)(
                    (inByteArray[(i << 3) + 4]) |
                    (inByteArray[(i << 3) + 5] << 8) | 
                    (inByteArray[(i << 3) + 6] << 16) | 
                    (inByteArray[(i << 3) + 7] << 24));
            }
            return returnArray;
        }   
    }
}
