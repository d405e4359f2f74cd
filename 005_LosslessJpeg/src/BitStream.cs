/*
 * Reads and writes bits MSB-first over a byte array and applies JPEG byte stuffing: on read, a
 * 0x00 that follows 0xFF is skipped, and on write, a 0x00 is inserted after every 0xFF. For
 * reading, InitReader sets up the stream, GetBitValue and GetOneBitValue consume bits, and Rewind
 * steps back. For writing, InitWriter sets up the stream, SetBitValue adds bits and GetByteArray
 * closes the stream. Both modes share currentBytePos and srcDataRemainedBit, and the reader also
 * uses isFFFlag to recognize stuffed zeros.
 */
using System;

namespace com.bridenia.util.LosslessJpeg
{
    public class BitStream
    {
        private const int BIT_BYTE_LENGTH = 8;

        //----- Member Variables -----

        /// <summary>
        /// StreamData搭配用的array
        /// </summary>
        private byte[] srcDataArray;
        /// <summary>
        /// StreamData搭配用的目前bit位置
        /// </summary>
        private int currentBitPos = 0;

        /// <summary>
        /// StreamData搭配用的目前byte位置
        /// </summary>
        private int currentBytePos = 0;

        /// <summary>
        /// StreamData搭配用的bit長度
        /// </summary>
        private int bitLength;
        /// <summary>
        /// Bits still unread (reader) or unfilled (writer) in the current byte, from 8 down to 1;
        /// reset to 8 whenever the position moves to a new byte. While reading, currentBitPos +
        /// srcDataRemainedBit stays 8.
        /// </summary>
        private int srcDataRemainedBit = BitStream.BIT_BYTE_LENGTH;
        /// <summary>
        /// Set when the current byte, or the byte just finished, is 0xFF; if the position then
        /// lands on 0x00, that byte is skipped as stuffing instead of being read as data.
        /// </summary>
        private bool isFFFlag = false;

        public int CurrentBitPos
        {
            get { return currentBitPos; }
            set { currentBitPos = value; }
        }

        public int CurrentBytePos
        {
            get { return currentBytePos; }
            set { currentBytePos = value; }
        }

        public BitStream()
        {

        }

        //搭配bitStream的函式


        public int GetOneBitValue()
        {

            // A set flag here means the previous byte was 0xFF, so a 0x00 at this position is
            // stuffing and is stepped over before any bit is taken.
            if (isFFFlag)
            {
                if (srcDataArray[currentBytePos] == 0)
                {

                    //以0xff00為值看待，不要當做0xff
                    currentBytePos++;
                    isFFFlag = false;
                }
            }
            else
            {
                if (srcDataArray[currentBytePos] == 0xff)
                {
                    isFFFlag = true;
                }
            }
            // Masks the next unread bit counting from the MSB: with 8 bits left the mask is 0x80,
            // with 1 left it is 0x01. temp holds the masked bit, not 0 or 1, hence the zero test
            // below.
            int temp = srcDataArray[currentBytePos] & (1 << (srcDataRemainedBit - 1));
            srcDataRemainedBit--;
            currentBitPos++;

            if (srcDataRemainedBit == 0)
            {
                srcDataRemainedBit = BitStream.BIT_BYTE_LENGTH;
                currentBitPos = 0;
                currentBytePos++;
                // The length check keeps the read inside the array after the last byte; if the
                // finished byte was 0xFF the flag stays set for the stuffing test on the next
                // call.
                if (currentBytePos < srcDataArray.Length && srcDataArray[currentBytePos] == 0xff)
                {
                    isFFFlag = true;
                }

            }
            if (temp == 0)
            {
                return 0;
            }

            return 1;


        }

        /// <summary>
        /// 透過BitStream作出的要求抓取某byte中特定的bitLength
        /// </summary>
        /// <param name="bitLength_">bitLength_要求的長度</param>
        /// <returns>bgtLength_長度的byte中的Value值</returns>
        public int GetBitValue(int bitLength_)
        {
            // Bits are accumulated big-endian: each step shifts getValue left by the count taken
            // and ORs the new bits in, so reading 12 bits from 0xAB, 0xCD at bit 0 gives 0xAB,
            // then 0xAB << 4 | 0xC = 0xABC.
            int getValue = 0;
            int tmpLength = bitLength_;

            if (isFFFlag)
            {
                if (srcDataArray[currentBytePos] == 0)
                {

                    //以0xff00為值看待，不要當做0xff
                    currentBytePos++;
                    isFFFlag = (srcDataArray[currentBytePos] == 0xff);
                }
            }
            else
            {
                if (srcDataArray[currentBytePos] == 0xff)
                {
                    isFFFlag = true;
                }
            }
            while (tmpLength > 0)
            {
                if (srcDataRemainedBit >= tmpLength)
                {
                    if (srcDataRemainedBit == tmpLength)
                    {
                        // Shifting left by currentBitPos and masking with 0xff drops the bits
                        // already read; shifting right by 8 - n keeps the top n. For example, byte
                        // 0xB4 at bit 2 taking 3 bits gives 0xD0 >> 5 = 6.
                        int tmpBitValue = (((srcDataArray[currentBytePos] << currentBitPos)) & 0xff) >> (BitStream.BIT_BYTE_LENGTH - tmpLength);
                        getValue = getValue << tmpLength | tmpBitValue;
                        tmpLength = 0;
                        srcDataRemainedBit = BitStream.BIT_BYTE_LENGTH;
                        currentBitPos = 0;
                        currentBytePos++;

                        if (currentBytePos < srcDataArray.Length && srcDataArray[currentBytePos] == 0xff)
                        {
                            isFFFlag = true;
                        }


                        // If the finished byte was 0xFF and the next one is its stuffed 0x00, step
                        // past it so the following read starts on data.
                        if (isFFFlag)
                        {
                            if (srcDataArray[currentBytePos] == 0)
                            {

                                currentBytePos++;
                                isFFFlag = false;
                            }
                        }
                    }
                    else
                    {
                        int tmpBitValue = (((srcDataArray[currentBytePos] << currentBitPos)) & 0xff) >> (BitStream.BIT_BYTE_LENGTH - tmpLength);
                        getValue = getValue << tmpLength | tmpBitValue;
                        srcDataRemainedBit -= tmpLength;
                        currentBitPos += tmpLength;
                        tmpLength = 0;
                    }

                }
                else
                {
                    // The request is longer than what is left in this byte: take all remaining
                    // bits, advance, and loop again with the rest of the length.
                    int tmpBitValue = (((srcDataArray[currentBytePos] << currentBitPos)) & 0xff) >> (BitStream.BIT_BYTE_LENGTH - srcDataRemainedBit);
                    getValue = getValue << srcDataRemainedBit | tmpBitValue;
                    tmpLength -= srcDataRemainedBit;

                    srcDataRemainedBit = BitStream.BIT_BYTE_LENGTH;
                    currentBitPos = 0;

                    currentBytePos++;

                    if (isFFFlag)
                    {
                        if (srcDataArray[currentBytePos] == 0)
                        {

                            currentBytePos++;
                            isFFFlag = false;
                        }
                    }

                    if (srcDataArray[currentBytePos] == 0xff)
                    {
                        isFFFlag = true;
                    }
                    else
                    {
                        isFFFlag = false;
                    }
                }

            }
            return getValue;
        }



        /// <summary>
        /// 設定可讀取的來源array並將位置歸零
        /// </summary>
        /// <param name="inArray">可參考的array的來源array</param>
        public void InitReader(byte[] inArray)
        {
            // The first byte is read for the flag test, so inArray must hold at least one byte.
            srcDataArray = inArray;
            bitLength = inArray.Length * BitStream.BIT_BYTE_LENGTH;
            currentBitPos = 0;
            currentBytePos = 0;
            srcDataRemainedBit = BitStream.BIT_BYTE_LENGTH;
            if (srcDataArray[currentBytePos] == 0xff)
            {
                isFFFlag = true;
            }
            else
            {
                isFFFlag = false;
            }
        }

        public void InitWriter(int bufferSize)
        {
            // The new buffer starts zeroed, and SetBitValue relies on that because it only ORs
            // bits in; bufferSize must cover every written byte plus any stuffed zeros.
            srcDataArray = new byte[bufferSize];
            currentBitPos = 0;
            currentBytePos = 0;
            srcDataRemainedBit = BitStream.BIT_BYTE_LENGTH;
            bitLength = 0;
        }

        public void Reset()
        {
            currentBytePos = 0;
            currentBitPos = 0;
            srcDataRemainedBit = BitStream.BIT_BYTE_LENGTH;
            isFFFlag = false;
        }

        public void Rewind(int bitLength_)
        {
            // Adds the rewound count to the remaining bits and steps back one byte for each 8
            // above 8. For example, from byte 5 with 3 bits left, Rewind(10) gives 13, then 5 bits
            // left in byte 4, so currentBitPos becomes 3.
            srcDataRemainedBit += bitLength_;
            while (srcDataRemainedBit > BitStream.BIT_BYTE_LENGTH)
            {
                isFFFlag = false;
                srcDataRemainedBit -= BitStream.BIT_BYTE_LENGTH;
                currentBytePos--;

                // Landing on a 0x00 that follows 0xFF moves back one more byte, so the 0xFF
                // becomes current again with the flag set, as a forward read would leave it.
                if ((srcDataArray[currentBytePos] == 0) && (currentBytePos > 0 && srcDataArray[currentBytePos - 1] == 0xff))
                {
                    currentBytePos--;
                    isFFFlag = true;
                }
            }
            currentBitPos = BitStream.BIT_BYTE_LENGTH - srcDataRemainedBit;
        }
        /// <summary>
        /// 將bitValue_寫入
        /// </summary>
        /// <param name="bitValue_">要寫回的bit值</param>
        /// <param name="bitLength_">bitValue_的bit長度</param>
        public void SetBitValue(int bitValue_, int bitLength_)
        {
            // Writes the low bitLength_ bits MSB-first. Bits above bitLength_ must be zero,
            // because the fitting case ORs the value in without masking.
            int tmpLength = bitLength_;
            int tmpBitValue = bitValue_;
            while (tmpLength > 0)
            {
                if (srcDataRemainedBit >= tmpLength)
                {
                    if (srcDataRemainedBit != tmpLength)
                    {
                        // The value fits with room to spare, so it is shifted to sit just below
                        // the bits already written; 3 bits written into 6 free bits are shifted by
                        // 3 to occupy bits 5 to 3.
                        srcDataArray[currentBytePos] |= (byte)(tmpBitValue << (srcDataRemainedBit - tmpLength));

                        srcDataRemainedBit -= tmpLength;
                        tmpLength = 0;
                    }
                    else
                    {
                        srcDataArray[currentBytePos] |= (byte)tmpBitValue;
                        // A byte completed as 0xFF gets a 0x00 after it, which is the stuffing the
                        // reader skips.
                        if (srcDataArray[currentBytePos] == 0xff)
                        {
                            currentBytePos++;
                            srcDataArray[currentBytePos] = 0x00;
                        }
                        tmpLength = 0;
                        srcDataRemainedBit = BitStream.BIT_BYTE_LENGTH;
                        currentBytePos++;
                    }
                }
                else
                {
                    // The value crosses a byte: the top srcDataRemainedBit bits fill this byte.
                    // For example, 0b10110 (5 bits) with 3 bits free writes 0b101 here, and 0b10
                    // is masked below and carried into the next byte's top bits.
                    srcDataArray[currentBytePos] |= (byte)(tmpBitValue >> (tmpLength - srcDataRemainedBit));
                    tmpLength -= srcDataRemainedBit;

                    tmpBitValue = tmpBitValue & ~(-1 << tmpLength);

                    if (srcDataArray[currentBytePos] == 0xff)
                    {
                        currentBytePos++;
                        srcDataArray[currentBytePos] = 0x00;
                    }
                    srcDataRemainedBit = BitStream.BIT_BYTE_LENGTH;
                    currentBytePos++;
                }
            }
        }



        public byte[] GetByteArray()
        {
            // With 8 bits left, currentBytePos already points past the last written byte, so
            // stepping back makes it the last index.
            if (srcDataRemainedBit == BitStream.BIT_BYTE_LENGTH)
            {
                currentBytePos--;
            }
            else
            {
                SetBitValue(~(-1 << srcDataRemainedBit), srcDataRemainedBit); // 1-bit padding, stuffed as any full byte
                // SetBitValue has moved past the completed byte, or past its stuffed 0x00, so
                // stepping back gives the last written index.
                currentBytePos--;
            }
            // Copies bytes 0 through currentBytePos; if nothing was written the position is -1 and
            // the result is empty.
            byte[] tmpArray = new byte[currentBytePos + 1];
            Array.Copy(srcDataArray, 0, tmpArray, 0, (currentBytePos + 1));
            return tmpArray;
        }
    }
}
