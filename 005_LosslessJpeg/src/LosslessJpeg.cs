/*
 * Decodes a lossless SOF3 JPEG that uses predictor 1 into an array of sample values, and can write
 * samples back as a new JPEG with the same headers. Decode walks the markers in file order: DHT
 * builds the HuffmanTree objects, SOF3 sets the size and depth, and SOS entropy-decodes every
 * sample through a BitStream. Decode also keeps the input and the offset where the scan data
 * starts. Reencode depends on that state: it encodes with the same tables and prediction, copies
 * the original bytes before the scan data, and appends the new data and an EOI marker.
 */
using System;
using System.Collections.Generic;

namespace com.bridenia.util.LosslessJpeg
{
    public class LosslessJpeg
    {
        //----- Member Variables -----
        HuffmanTree[] huffmanTree = new HuffmanTree[4];
        /// <summary>
        /// Maps a value to its bit count: 0 to 0, ±1 to 1, ±2..±3 to 2, and so on up to
        /// ±16384..±32767 to 15, plus 0x8000 to 16. It serves both as the difference category and
        /// as the length of a marker-prefixed code.
        /// </summary>
        Dictionary<int, int> ssssDictionary = new Dictionary<int, int>();

        byte[] byteDataArray;

        int bitDepth;
        int jpegImageWidth;
        public int ImageHeight
        {
            get { return this.jpegImageHeight; }
        }

        /// <summary>
        /// Samples per row, equal to the width times the component count, which matches the
        /// interleaved layout of the decoded array.
        /// </summary>
        public int ImageWidth
        {
            get { return this.jpegImageWidth * this.numberOfComponent; }
        }
        public int BitDepth
        {
            get { return this.bitDepth; }
        }

        int jpegImageHeight;
        int numberOfComponent = 1;
        int predictor;
        int endOfSelectionValue;
        int ah;
        int al;
        /// <summary>
        /// Offset of the first byte after the SOS header; Reencode copies everything before it
        /// unchanged.
        /// </summary>
        int imageStartPoint;
        int imageEndPoint;

        /// <summary>
        /// Decoded samples, row by row, with the components of each pixel interleaved.
        /// </summary>
        short[] outDataArray;

        SoFComponentData[] soFComponentDataArray;
        SoSComponentData[] soSComponentDataArray;


        public void Decode(byte[] inArray)
        {
            int tmpLength = inArray.Length;
            byteDataArray = inArray;

            int tmpPos = 0;

            //SOI
            if ((inArray[tmpPos] == 0xff) && (inArray[tmpPos + 1] == 0xd8))
            {
                tmpPos += 2;
                while (tmpPos < inArray.Length)
                {
                    // Bytes are scanned one at a time for 0xFF, and each marker handler moves
                    // tmpPos past the bytes it consumed.
                    if (inArray[tmpPos] == 0xff)
                    {

                        int sectionLength = 0;

                        switch (inArray[tmpPos + 1])
                        {
                            case 0xc4://Huffman table
                                tmpPos += 2;
                                // Segment lengths are big-endian and include their own two bytes,
                                // hence the subtraction of 2.
                                sectionLength = ((inArray[tmpPos] << 8) | inArray[tmpPos + 1]);
                                tmpPos += 2;
                                sectionLength -= 2;
                                // One DHT segment can hold several tables; each pass reads a
                                // class/index byte, 16 counts, and as many symbols as the counts
                                // add up to, decrementing sectionLength for every byte.
                                while (sectionLength > 0)
                                {
                                    int htTableIndex = inArray[tmpPos] & 0x07;
                                    huffmanTree[htTableIndex] = new HuffmanTree();
                                    // Bit 4 is the class, so a byte of 0x11 fills slot 1 with
                                    // DcAcType 1.
                                    huffmanTree[htTableIndex].DcAcType = (inArray[tmpPos] & 0x10) >> 4;
                                    sectionLength--;
                                    tmpPos++;
                                    int sigmaData = 0;
                                    int[] table1 = new int[16];
                                    for (int i = 0; i < 16; i++)
                                    {
                                        table1[i] = inArray[tmpPos];
                                        sigmaData += inArray[tmpPos];
                                        sectionLength--;
                                        tmpPos++;
                                    }
                                    int[] table2 = new int[sigmaData];
                                    for (int i = 0; i < sigmaData; i++)
                                    {
                                        table2[i] = inArray[tmpPos];
                                        sectionLength--;
                                        tmpPos++;
                                    }
                                    huffmanTree[htTableIndex].CalculateDecodeTree(table1, table2);
                                }
                                break;
                            case 0xc3://SOF3
                                tmpPos += 2;
                                sectionLength = ((inArray[tmpPos] << 8) | inArray[tmpPos + 1]);
                                tmpPos += 2;
                                // The SOF3 fields are read one by one in order, and sectionLength
                                // is not used to skip ahead.
                                bitDepth = inArray[tmpPos];
                                tmpPos++;
                                jpegImageHeight = (inArray[tmpPos] << 8) | inArray[tmpPos + 1];
                                tmpPos += 2;
                                jpegImageWidth = (inArray[tmpPos] << 8) | inArray[tmpPos + 1];
                                tmpPos += 2;
                                //Component number
                                //Grayscale: 1
                                //YCbCr: 3
                                numberOfComponent = inArray[tmpPos];
                                tmpPos++;
                                // kept by order in the segment (1..N); the component id byte is skipped
                                soFComponentDataArray = new SoFComponentData[numberOfComponent + 1];
                                for (int i = 0; i < numberOfComponent; i++)
                                {
                                    tmpPos++;
                                    soFComponentDataArray[i + 1] = new SoFComponentData();
                                    byte tmpValue = inArray[tmpPos];
                                    soFComponentDataArray[i + 1].H = (tmpValue & 0xf0) >> 4;
                                    soFComponentDataArray[i + 1].V = (tmpValue & 0x0f);
                                    tmpPos++;
                                    soFComponentDataArray[i + 1].QuantizationTable = inArray[tmpPos];
                                    tmpPos++;
                                }
                                break;
                            case 0xda://SOS
                                tmpPos += 2;
                                sectionLength = ((inArray[tmpPos] << 8) | inArray[tmpPos + 1]);
                                tmpPos += 2;
                                // The SOS count replaces the SOF count and sets both the size of
                                // outDataArray and the number of interleaved components per pixel.
                                numberOfComponent = inArray[tmpPos];
                                tmpPos++;
                                // kept by order in the segment (1..N); the component id byte is skipped
                                soSComponentDataArray = new SoSComponentData[numberOfComponent + 1];
                                for (int i = 0; i < numberOfComponent; i++)
                                {
                                    tmpPos++;
                                    soSComponentDataArray[i + 1] = new SoSComponentData();
                                    byte tmpValue = inArray[tmpPos];
                                    soSComponentDataArray[i + 1].DcTableIndex = (tmpValue & 0xf0) >> 4;
                                    soSComponentDataArray[i + 1].AcTableIndex = (tmpValue & 0x0f);
                                    tmpPos++;
                                }

                                predictor = inArray[tmpPos];
                                tmpPos++;
                                // Only predictor 1, which predicts each sample from the sample to
                                // its left, is accepted.
                                if (predictor != 1)
                                {
                                    throw new ApplicationException("Unsupport Predictor");
                                }

                                //End of selection
                                //Not Use In lossless
                                endOfSelectionValue = inArray[tmpPos];
                                tmpPos++;

                                byte ahAndAl = inArray[tmpPos];
                                ah = (ahAndAl & 0xf0) >> 4;//Not Use In lossless
                                al = (ahAndAl & 0x0f);//Not Use In lossless
                                tmpPos++;

                                // The scan data is taken from here to the end of the input,
                                // including any trailing marker bytes, and all of it is given to
                                // the BitStream.
                                imageStartPoint = tmpPos;

                                int productWH = jpegImageHeight * jpegImageWidth;
                                int totalProduct = productWH * numberOfComponent;

                                outDataArray = new short[totalProduct];

                                byte[] tempByte = new byte[tmpLength - imageStartPoint];
                                Array.Copy(inArray, imageStartPoint, tempByte, 0, tmpLength - imageStartPoint);

                                BitStream bitInputToValueStream = new BitStream();
                                bitInputToValueStream.InitReader(tempByte);
                                int[] xn_1 = new int[numberOfComponent]; // Last pixel
                                int startPo = 0; //Start Point
                                int lengthPo = 0;
                                for (int i = 0; i < jpegImageHeight; i++)
                                {
                                    startPo = jpegImageWidth * numberOfComponent * (i);
                                    // The first row starts from 2^(bitDepth-1), for example 128
                                    // for 8-bit data; each later row starts from the first pixel
                                    // of the row above. Within a row, each sample is predicted by
                                    // the previous sample of the same component.
                                    if (i == 0)
                                    {
                                        for (int j = 0; j < numberOfComponent; j++)
                                        {
                                            xn_1[j] = (1 << (bitDepth - 1));
                                        }
                                    }
                                    else
                                    {
                                        for (int j = 0; j < numberOfComponent; j++)
                                        {
                                            xn_1[j] = (outDataArray[startPo - numberOfComponent * jpegImageWidth + j]);
                                        }
                                    }
                                    lengthPo = startPo + jpegImageWidth * numberOfComponent;
                                    int z = 0;
                                    while (startPo < lengthPo)
                                    {

                                        for (int j = 0; j < numberOfComponent; j++)
                                        {
                                            int bitLength = -1;
                                            int dcIndex = soSComponentDataArray[j + 1].DcTableIndex;
                                            // Peeks 16 bits and looks up the symbol (the
                                            // difference category) and the real code length, then
                                            // rewinds the unused 16 - length bits so that only the
                                            // code is consumed.
                                            int searchIndex = bitInputToValueStream.GetBitValue(16);
                                            bitLength = huffmanTree[dcIndex].GetBitLengthFromDict(searchIndex);
                                            int bitLengthOfLength = huffmanTree[dcIndex].GetBitLengthOfLengthFromDict(searchIndex);

                                            bitInputToValueStream.Rewind(16 - bitLengthOfLength);

                                            if (bitLength > 0)
                                            {

                                                z = bitInputToValueStream.GetBitValue(bitLength);


                                                // A clear top bit means a negative difference: the 3
                                                // bits 010 (value 2) become -8 | 3 = -5, while 101
                                                // stays 5.
                                                if ((z & (1 << (bitLength - 1))) == 0)
                                                {

                                                    z = (-1 << (bitLength)) | (z + 1);

                                                }

                                                outDataArray[startPo] = (short)(xn_1[j] + z);
                                                xn_1[j] = outDataArray[startPo];
                                                startPo++;
                                            }
                                            else if (bitLength == 0)
                                            {
                                                // Category 0 means a zero difference, so the
                                                // prediction is output and stays the predictor.
                                                outDataArray[startPo] = (short)(xn_1[j]);
                                                startPo++;
                                            }
                                            else
                                            {
                                                throw new ApplicationException("Jpeg Decode Error");
                                            }


                                        }

                                    }
                                }

                                // Moving tmpPos to the end stops the marker loop once the scan has
                                // been decoded.
                                tmpPos = inArray.Length;
                                break;
                            case 0xd9://EOI
                                imageEndPoint = tmpPos - 1;
                                tmpPos++;
                                break;
                            default:
                                // an APPn or COM segment is skipped whole by its length
                                if ((inArray[tmpPos + 1] & 0xf0) == 0xe0 || inArray[tmpPos + 1] == 0xfe)
                                {
                                    // The length includes its two bytes, so 2 + length lands on
                                    // the next marker; for example, FF E0 00 10 skips 18 bytes.
                                    tmpPos += 2 + ((inArray[tmpPos + 2] << 8) | inArray[tmpPos + 3]);
                                }
                                else
                                {
                                    tmpPos++;
                                }
                                break;
                        }
                    }
                    else
                    {
                        tmpPos++;
                    }
                }
            }
            else
            {
                throw new ApplicationException("Invalid image format Exception");
            }
        }

        /// <summary>
        /// Re-Encode JPEG to byte array
        /// </summary>
        /// <param name="inShortArray_">predicted error image data</param>
        /// <returns>jpeg file data</returns>
        private byte[] EncodeDataSection(short[] inShortArray_)
        {

            BitStream bitOutputToValueStream = new BitStream();
            // Two bytes per sample are reserved for the output bits.
            bitOutputToValueStream.InitWriter(inShortArray_.Length * 2);

            int[] xn_1 = new int[numberOfComponent]; // lastPixel

            int startPo = 0; //Start Point

            // The prediction mirrors Decode, so decoding the result reproduces these samples.
            for (int i = 0; i < jpegImageHeight; i++)
            {
                startPo = jpegImageWidth * numberOfComponent * i;
                if (i == 0)
                {
                    for (int k = 0; k < numberOfComponent; k++)
                    {
                        xn_1[k] = (1 << (bitDepth - 1));
                    }
                }
                else
                {
                    for (int k = 0; k < numberOfComponent; k++)
                    {
                        xn_1[k] = (inShortArray_[startPo - numberOfComponent * jpegImageWidth + k]);
                    }
                }

                for (int w = 0; w < jpegImageWidth; w++)
                {

                    for (int j = 0; j < numberOfComponent; j++)
                    {

                        int ssss = 0;
                        // Negative differences are decremented after the category lookup and then
                        // masked to ssss bits, giving the form Decode reverses: -5 in category 3
                        // becomes -6 & 0b111 = 0b010.
                        int signedDiff = inShortArray_[startPo] - xn_1[j];

                        if (signedDiff < 0)
                        {
                            ssssDictionary.TryGetValue(signedDiff, out ssss);
                            signedDiff--;

                        }
                        else
                        {
                            ssssDictionary.TryGetValue(signedDiff, out ssss);
                        }
                        signedDiff = signedDiff & ~(-1 << ssss);


                        // The code comes back with its marker bit. Its bit count from
                        // ssssDictionary minus 1 is the code length, so 0b1010 gives 4 - 1 = 3,
                        // and 010 is written before the ssss extra bits.
                        int hListValue = huffmanTree[soSComponentDataArray[j + 1].DcTableIndex].GetValueFromLeafValue(ssss);

                        int bitLengthOfLength = 0;
                        ssssDictionary.TryGetValue(hListValue, out bitLengthOfLength);
                        bitLengthOfLength--;

                        bitOutputToValueStream.SetBitValue((hListValue & ~(-1 << bitLengthOfLength)), bitLengthOfLength);

                        //Sign Bit +(~Sign Bit -)
                        bitOutputToValueStream.SetBitValue(signedDiff, ssss);

                        // The actual sample, not the prediction, becomes the next predictor.
                        xn_1[j] = inShortArray_[startPo];
                        startPo++;
                    }
                }

            }

            return bitOutputToValueStream.GetByteArray();
        }


        /// <summary>
        /// 重新編碼
        /// </summary>
        /// <param name="inShortArray_">要寫回的predictiveError比對value</param>
        ///使用此函式之前已將素材讀出
        public byte[] Reencode(short[] inShortArray_)
        {

            // The dictionary is built only on the first call.
            CalculateSSSSDict();

            byte[] dataByte = EncodeDataSection(inShortArray_);
            int dataByteLength = dataByte.Length;
            // Decode must have run first, since byteDataArray, imageStartPoint and the tables come
            // from it; the two extra bytes hold FF D9.
            byte[] jpegByte = new byte[this.imageStartPoint + dataByteLength + 2];
            //Copy原檔影像資料之前的部分
            Array.Copy(this.byteDataArray, 0, jpegByte, 0, this.imageStartPoint);

            Array.Copy(dataByte, 0, jpegByte, this.imageStartPoint, dataByteLength);


            //EOI
            jpegByte[imageStartPoint + dataByteLength] = 0xff;
            jpegByte[imageStartPoint + dataByteLength + 1] = 0xd9;

            return jpegByte;


        }

        /// <summary>
        /// Decode Data
        /// </summary>
        /// <returns>predictive Error Data</returns>
        public short[] GetDecodeData()
        {
            // Returns the array that Decode filled, which is null until an SOS segment has been
            // decoded.
            return this.outDataArray;
        }

        /// <summary>
        /// Calculate Length of inValue_, not includes Sign Bit
        /// Sign Bit is MSB
        /// </summary>
        /// <param name="inValue_">target Value</param>
        /// <returns>Bit Length</returns>
        private static int GetBitLength(int inValue_)
        {
            // Shifts the value left until bit 14 is set, counting down from 15, so only the low 15
            // bits count: 5 (0b101) returns 3 after 12 shifts, and 0 returns 0.
            int tempValue = inValue_;
            for (int i = 15; i >= 1; i--)
            {
                if ((tempValue & 0x4000) == 0x4000)
                {
                    return i;
                }
                tempValue = tempValue << 1;
            }
            return 0;
        }

        private void CalculateSSSSDict()
        {
            // The Count check builds the dictionary only once per instance, because Add would
            // throw on keys that are already present.
            if (ssssDictionary.Count == 0)
            {
                ssssDictionary.Add(0, 0);
                for (int i = 0; i < 15; i++)
                {
                    // For each i, the values 2^i to 2^(i+1)-1 and their negatives map to i+1, so 5
                    // and -5 both map to 3.
                    for (int j = (int)Math.Pow(2, i); j < Math.Pow(2, i + 1); j++)
                    {
                        ssssDictionary.Add(j, i + 1);
                        ssssDictionary.Add(-1 * j, i + 1);
                    }
                }
                ssssDictionary.Add(0x8000, 16);
            }
        }
    }
}
