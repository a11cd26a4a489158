/*
 * Turns a string into a coded string built from its distinct characters. encode runs a fixed
 * pipeline: it counts each distinct character and orders the characters by count. Each character's
 * code point, plus 4559, is then written as octal digits. After it comes a letter run that spells
 * out where that character sits in the text. The helpers keep no state beyond the two prime
 * fields, but sorDecreasingByValue empties the dictionary it is given, so encode reassigns its
 * variable before later steps read it.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Server
{
    class MyCryptography
    {
        /// <summary>
        /// The two primes are only used as their product, 47 * 97 = 4559, which encode adds to
        /// every code point.
        /// </summary>
        static int firstPrime = 47;
        static int secondPrime = 97;

        public MyCryptography()
        {

        }

        /// <summary>
        /// Worked example for "aba": the counts are a=2 and b=1, and the code points 97 and 98
        /// become 4656 and 4657, written as 11060 and 11061. The position runs are "AAC" (a at 0
        /// and 2) and "AB" (b at 1), so the result is "11060AAC11061AB". Empty text gives an empty
        /// string.
        /// </summary>
        public static string encode(string text)
        {
            // Keys are in first-appearance order and each value is that character's total count,
            // so every value is at least 1.
            Dictionary<Char, int> lettersDict = creatLettersWithCount(text);
            // Every later step reads its order from this sorted copy, so the number groups and the
            // letter runs line up by index.
            lettersDict = sorDecreasingByValue(lettersDict);
            int[] arrayOfLetterUTF8code = transformLettersToUTF8(lettersDict);

            int mutiplyOfTwoPrime = firstPrime * secondPrime;
            int[] moddedPrimedNumbersArray = addPrimeToEachItem(arrayOfLetterUTF8code, mutiplyOfTwoPrime);

            // The octal digits are read back as a decimal int, so 4656 is stored as 11060.
            moddedPrimedNumbersArray = convertDecimalToOctalinArray(moddedPrimedNumbersArray);
            
            // The counter cap equals each character's total count, so every occurrence is
            // recorded, in ascending index order.
            List<int>[] indexOfLetters = collectIndexOfLetterInText(lettersDict,text);
            List<int>[] arrayOfindexUTF8code = convertIndexesarrayToUTFcode(indexOfLetters);
            string[] utf8codeOfArrayOfArray = convertUTFcodeToletter(arrayOfindexUTF8code);

            return mergeCodedLetterWithAbcIndex(moddedPrimedNumbersArray,utf8codeOfArrayOfArray);
        }

        /// <summary>
        /// Appends each number followed by the letter run at the same index, so both arrays must
        /// come from the same sorted dictionary and abcIndexes must be at least as long as
        /// codedLetters.
        /// </summary>
        private static string mergeCodedLetterWithAbcIndex(int[] codedLetters,string[] abcIndexes)
        {
            string result = string.Empty;

            for (int i = 0; i < codedLetters.Length; i++)
            {
                result += codedLetters[i] + abcIndexes[i];
            }

            return result;
        }

        /// <summary>
        /// Each run starts with a 65 ('A') marker, followed by 65 plus each position, so position 0
        /// becomes 65 and position 2 becomes 67. The byte cast wraps any sum above 255 back into
        /// 0..255.
        /// </summary>
        private static List<int>[] convertIndexesarrayToUTFcode(List<int>[] indexOfLetters)
        {
            int ZERO = 65;
            List<int>[] utf8codeOfArrayOfArray = new List<int>[indexOfLetters.Length];

            for (int i = 0; i < indexOfLetters.Length; i++)
            {
                List<int> arrayOfIndex = indexOfLetters[i];
                List<int> utf8codeOfArray = new List<int> { ZERO };

                for (int j = 0; j < arrayOfIndex.Count; j++)
                {
                    int number = arrayOfIndex[j];
                    utf8codeOfArray.Add((byte)(ZERO + number));
                }

                utf8codeOfArrayOfArray[i] = utf8codeOfArray;
            }

            return utf8codeOfArrayOfArray;
        }
        
        /// <summary>
        /// Each code is decoded as a one-byte UTF-8 array, so codes 0..127 give exactly one ASCII
        /// character; for example, [65, 65, 67] becomes "AAC".
        /// </summary>
        private static string[] convertUTFcodeToletter(List<int>[] utf8codeOfArrayOfArray)
        {
            string[] result = new string[utf8codeOfArrayOfArray.Length];

            for (int i = 0; i < utf8codeOfArrayOfArray.Length; i++)
            {
                List<int> numbers = utf8codeOfArrayOfArray[i];
                string temp = string.Empty;
                for (int j = 0; j < numbers.Count; j++)
                {
                    int code = numbers[j];
                    byte[] bytes = new byte[] { (byte)code };
                    temp += System.Text.Encoding.UTF8.GetString(bytes);
                }
                result[i] = temp;
            }

            return result;
        }

        /// <summary>
        /// Scans the whole text once per distinct character, filling one list per dictionary entry
        /// in the dictionary's enumeration order.
        /// </summary>
        private static List<int>[] collectIndexOfLetterInText(Dictionary<char, int> lettersDict, string text)
        {
            List<int>[] listArray = new List<int>[lettersDict.Count];
            int arrayIndex = 0;

            foreach (var item in lettersDict)
            {
                int counter = 0;
                listArray[arrayIndex] = new List<int>();

                for (int i = 0; i < text.Length; i++)
                {
                    if (counter < item.Value && item.Key == text[i])
                    {
                        listArray[arrayIndex].Add(i);
                        counter++;
                    }
                }
                arrayIndex++;
            }

            return listArray;
        }

        /// <summary>
        /// Adds the same offset to every item; for example, 97 + 4559 = 4656.
        /// </summary>
        private static int[] addPrimeToEachItem(int[] array, int prime)
        {
            int[] result = new int[array.Length];
            for (int i = 0; i < array.Length; i++)
            { result[i] = (prime + array[i]); }

            return result;
        }

        private static int[] convertDecimalToOctalinArray(int[] decimalArray)
        {
            int[] octalArray = new int[decimalArray.Length];
            for (int i = 0; i < decimalArray.Length; i++)
            {
                octalArray[i] = int.Parse(toOctal(decimalArray[i]));
            }
            return octalArray;
        }

        /// <summary>
        /// Builds base-8 digits by repeated division, putting each remainder in front. For 4656 the
        /// remainders are 0, 6, 0, 1, 1, giving "11060". An input of zero yields an empty string,
        /// but inputs here are always at least 4559.
        /// </summary>
        private static String toOctal(int number)
        {
            string temp = string.Empty;

            while (number != 0)
            {
                int quotient = number / 8;
                int remainder = number - (quotient * 8);
                temp = remainder + "" + temp;
                number = quotient;
            }

            return temp;
        }

        /// <summary>
        /// Collects the code point of each key, keeping the dictionary's current order.
        /// </summary>
        private static int[] transformLettersToUTF8(Dictionary<Char, int> dict)
        {
            int[] arrayOfLettersIUTFcode = new Int32[dict.Count];
            int arrayIndex = 0;

            foreach (var item in dict)
            {
                arrayOfLettersIUTFcode[arrayIndex] = toUTF8(item.Key.ToString());
                arrayIndex++;
            }

            return arrayOfLettersIUTFcode;
        }

        /// <summary>
        /// Scans left to right, and lettersList records characters already seen. Each character is
        /// therefore counted once, when it first appears, and Add never receives a duplicate key.
        /// </summary>
        private static Dictionary<char, int> creatLettersWithCount(string text)
        {
            int count, index;
            char letter;
            
            List<char> lettersList = new List<char>();
            Dictionary<char, int> lettersDict = new Dictionary<char, int>();

            for (int i = 0; i < text.Length; i++)
            {
                letter = text[i];
                index = lettersList.IndexOf(letter);
                if (index == -1)
                {
                    count = countLetter(text, letter);
                    lettersDict.Add(letter, count);
                    lettersList.Add(letter);
                }
            }

            return lettersDict;
        }

        /// <summary>
        /// This is a selection sort: each pass finds the largest count, copies that entry into
        /// sortedDict and removes it from dict, so the argument is empty on return. Because the
        /// test is &lt;=, a tie goes to the tied entry enumerated last. Starting max at 0 is enough
        /// because every count is at least 1.
        /// </summary>
        private static Dictionary<char, int> sorDecreasingByValue(Dictionary<char, int> dict)
        {
            char selectedKey = ' ';
            Dictionary<char, int> sortedDict = new Dictionary<char, int>();

            while (dict.Count != 0)
            {
                int max = 0;
                foreach (var item in dict)
                {
                    if (max <= item.Value)
                    {
                        max = item.Value;
                        selectedKey = item.Key;
                    }
                }
                sortedDict.Add(selectedKey, dict[selectedKey]);
                dict.Remove(selectedKey);
            }

            return sortedDict;
        }

        private static int countLetter(string text, Char c)
        {
            int count = 0;
            for (int i = 0; i < text.Length; i++)
            {
                if (text[i] == c) { count++; }
            }
            return count;
        }

        /// <summary>
        /// Rebuilds the code point from the lead byte's range and the low six bits of each
        /// continuation byte. For example, 'é' encodes as 195, 169 and gives (195 - 192) * 64 +
        /// (169 - 128) = 233. Only the first encoded character of letter is decoded.
        /// </summary>
        private static int toUTF8(string letter)
        {
            byte[] utf8Bytes = System.Text.Encoding.UTF8.GetBytes(letter);
            if (utf8Bytes[0] >= 0 && utf8Bytes[0] <= 127)
            { return utf8Bytes[0]; }
            else if (utf8Bytes[0] >= 192 && utf8Bytes[0] <= 223)
            { return (utf8Bytes[0] - 192) * 64 + (utf8Bytes[1] - 128); }
            else if (utf8Bytes[0] >= 224 && utf8Bytes[0] <= 239)
            { return (utf8Bytes[0] - 224) * 4096 + (utf8Bytes[1] - 128) * 64 + (utf8Bytes[2] - 128); }
            else if (utf8Bytes[0] >= 240 && utf8Bytes[0] <= 247)
            { return (utf8Bytes[0] - 240) * 262144 + (utf8Bytes[1] - 128) * 4096 + (utf8Bytes[2] - 128) * 64 + (utf8Bytes[3] - 128); }
            else if (utf8Bytes[0] >= 248 && utf8Bytes[0] <= 251)
            { return (utf8Bytes[0] - 248) * 16777216 + (utf8Bytes[1] - 128) * 262144 + (utf8Bytes[2] - 128) * 4096 + (utf8Bytes[3] - 128) * 64 + (utf8Bytes[4] - 128); }
            else if (utf8Bytes[0] >= 252 && utf8Bytes[0] <= 253)
            { return (utf8Bytes[0] - 252) * 1073741824 + (utf8Bytes[1] - 128) * 16777216 + (utf8Bytes[2] - 128) * 262144 + (utf8Bytes[3] - 128) * 4096 + (utf8Bytes[4] - 128) * 64 + (utf8Bytes[5] - 128); }
            else if (utf8Bytes[0] >= 254 && utf8Bytes[0] <= 255)
            { throw new Exception("Error"); }
            return 0;
        }
    }
}
