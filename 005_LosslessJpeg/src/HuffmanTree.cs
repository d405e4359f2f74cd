/*
 * Builds a JPEG Huffman table from the 16 code-length counts and the symbol list, assigning
 * canonical codes in order of length. Each code is stored as an integer with an extra leading 1
 * bit so that its length is preserved; for example, code 010 is stored as 0b1010 = 10.
 * CalculateDecodeTree fills maps from code to symbol and from symbol to code. It then expands
 * every code belonging to symbols 0 to 16 into all the 16-bit windows that begin with it, so a
 * decoder can find a symbol and its code length from 16 peeked bits.
 */
using System;
using System.Collections.Generic;

namespace com.bridenia.util.LosslessJpeg
{
    public class HuffmanTree
    {
        //----- Member Variables -----

        int dcacType;//DC情況下是0x00つける。AC情況下是0x10つける
        public int DcAcType
        {
            set { dcacType = value; }
            get { return dcacType; }
        }

        Dictionary<int, int> tableContainSymbolsDict = new Dictionary<int, int>();
        Dictionary<int, int> tableContainSymbolsReverseDict = new Dictionary<int, int>();


        Dictionary<int, int> getBitLengthDictionary = new Dictionary<int, int>();
        Dictionary<int, int> getBitLengthOfLengthDictionary = new Dictionary<int, int>();

        public void CalculateDecodeTree(int[] numberOfSymbolCodesOfLength_, int[] tableContainSymbol_)
        {

            // Codes come back as strings with the leading marker 1, which Convert.ToInt32 base 2
            // keeps as the top bit; the j-th code is paired with the j-th symbol.
            List<string> rowList = GetHTList(numberOfSymbolCodesOfLength_);

            for (int j = 0; j < rowList.Count; j++)
            {
                //Hufmann List Convert
                tableContainSymbolsDict[Convert.ToInt32(rowList[j], 2)] = tableContainSymbol_[j];
                tableContainSymbolsReverseDict[tableContainSymbol_[j]] = Convert.ToInt32(rowList[j], 2);
            }

            CalculateGetLengthDict();
        }

        public int GetLeafValue(int inValue_)
        {
            // -1 marks a code value that has no symbol.
            if (tableContainSymbolsDict.ContainsKey(inValue_))
            {
                int tempValue = -1;
                tableContainSymbolsDict.TryGetValue(inValue_, out tempValue);
                return tempValue;
            }
            else
            {
                return -1;
            }
            
        }
        
        public int GetValueFromLeafValue(int inValue_)
        {

            if (tableContainSymbolsReverseDict.ContainsKey(inValue_))
            {
                // 0xffff marks a symbol that has no code; CalculateGetLengthDict relies on this to
                // skip absent symbols.
                int tempValue = 0xffff;
                tableContainSymbolsReverseDict.TryGetValue(inValue_, out tempValue);
                return tempValue;
            }
            else
            {
                return 0xffff;
            }
        }
        public int GetBitLengthFromDict(int key_)
        {
            // TryGetValue leaves 0 when the window starts with no known code.
            int ssss = 0;
            getBitLengthDictionary.TryGetValue(key_, out ssss);
            return ssss;
        }

        public int GetBitLengthOfLengthFromDict(int key_)
        {
            int ssss = 0;
            getBitLengthOfLengthDictionary.TryGetValue(key_, out ssss);
            return ssss;
        }

        //----- Member Methods -----

        private void CalculateGetLengthDict()
        {
            // The inner loop finds the highest set bit; subtracting 1 removes the marker and
            // leaves the code length.
            for (int i = 0; i <= 16; i++)
            {
                int hListValue = GetValueFromLeafValue(i);
                if (hListValue == 0xffff)
                {
                    continue;
                }
                int length = 0;
                int tempHListValue = hListValue;
                for (int j = 1; j <= 16; j++)
                {
                    if ((tempHListValue & 0x01) == 0x01)
                    {
                        length = j;
                    }
                    tempHListValue = (tempHListValue >> 1);
                }
                length--;
                // Shifting by 16 - length and masking with 0xffff drops the marker and left-aligns
                // the code. For 0b1010 with length 3 this gives 0x4000, so keys 0x4000 to 0x5FFF
                // all map to that symbol and to length 3.
                int headPart = (hListValue << (16 - length)) & 0xffff;

                for (int j = 0; j < Math.Pow(2, 16 - length); j++)
                {
                    // Add throws on a duplicate key, so overlapping codes, or a second build on
                    // the same instance, raise an exception.
                    getBitLengthDictionary.Add((headPart | j), i);
                    getBitLengthOfLengthDictionary.Add(headPart | j, length);
                }
            }

        }

        /// <summary>
        /// 從Huffman List取出Symbols
        /// </summary>
        /// <param name="inIntArray">length(index)下對應的code數量</param>
        /// <returns></returns>
        private List<string> GetHTList(int[] inIntArray)
        {

            List<string> symbolsList = new List<string>();
            List<string> htList = new List<string>();
            symbolsList.Add("1");

            // Doubling once before the loop makes the list hold 2-bit codes when i is 1, so
            // inIntArray[i] counts codes of length i + 1 and inIntArray[0] is never read.
            symbolsList = GetNextNodeTreeList(symbolsList);
            for (int i = 1; i < inIntArray.Length; i++)
            {

                symbolsList = GetNextNodeTreeList(symbolsList);
                for (int j = 0; j < inIntArray[i]; j++)
                {

                    // Codes are taken from the front of the list, and the unused ones are doubled
                    // into the next length, which gives canonical order. For example, counts
                    // 0,1,5,1 yield 00, then 010 to 110, then 1110.
                    htList.Add(symbolsList[0]);
                    symbolsList.RemoveAt(0);

                }
            }
            return htList;
        }

        /// <summary>
        /// 將List<String>複製兩次
        /// 且將第一次複製開頭串+"0"，第二次複製串+"1"
        /// </summary>
        /// <param name="inList">要複製的StringList</param>
        /// <returns></returns>
        private List<string> GetNextNodeTreeList(List<string> inList)
        {

            List<string> outList = new List<string>();
            foreach (String list in inList)
            {

                outList.Add(list + "0");
                outList.Add(list + "1");

            }
            return outList;
        }
    }
}
