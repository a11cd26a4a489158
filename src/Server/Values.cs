/*
 * Converts between objects and a JSON-like text format by scanning strings character by character.
 * stringToObject first removes every double quote, then picks a shape from the characters it
 * finds: scalar, string array, list of flat dictionaries, flat dictionary, or dictionary of flat
 * dictionaries. objectToString goes the other way for strings, numbers, lists and flat
 * dictionaries, quoting keys and string values. Nesting is read only one level deep, and parsed
 * leaf values stay strings except top-level scalars.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Server
{
    static class Values
    {
        /// <summary>
        /// Order of checks matters. The scalar branch needs no comma and no brace, arrays are
        /// tested before dictionaries, and a flat dictionary is chosen whenever
        /// isDictionary_Dictionary fails. Examples: "\"42\"" gives int 42, "3.5" gives float 3.5,
        /// and "{\"a\":\"1\"}" gives a dictionary mapping a to 1.
        /// </summary>
        public static object stringToObject(string values)
        {
            // With quotes gone, keys and values are read bare, and a string made only of quotes
            // counts as empty.
            values = values.Replace("\"", string.Empty);

            if (isEmpty(values))
            { return null; }
            else if (isSimpleDataStructure(values, ",") && isSimpleDataStructure(values, "{") && !isArray(values))
            {
                values = values.Trim();

                int intTemp;
                // int is tried first so whole numbers come back as int. The float parse uses
                // invariant culture, so '.' is always the decimal separator, and text that parses
                // as neither number is returned as a string.
                if (int.TryParse(values, out intTemp))
                { return intTemp; }

                float floatTemp;
                if (float.TryParse(values, NumberStyles.Float, CultureInfo.InvariantCulture, out floatTemp))
                { return floatTemp; }

                return values;
            }
            else if (isArray(values))
            {
                if (isContainsObjectInArray(values))
                { return stringToArray_dictionary(values); }
                else
                { return stringToArray(values); }
            }
            else if (!isDictionary_Dictionary(values))
            { return stringToAssocArray(values); }
            else
            { return stringToDictionary_dictionary(values); }
        }

        /// <summary>
        /// Any opening and closing brace anywhere in the array text makes it a list of
        /// dictionaries.
        /// </summary>
        private static bool isContainsObjectInArray(string values)
        {
            if (values.Contains("{") && values.Contains("}"))
            {
                return true;
            }
            return false;
        }

        private static bool isEmpty(string values)
        {
            if (values == string.Empty)
            { return true; }

            return false;
        }

        private static bool isSimpleDataStructure(string values, string seperator)
        {
            if (!values.Contains(seperator))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// '[' must be the very first character and a ']' must follow, so leading whitespace makes
        /// the text not an array.
        /// </summary>
        private static bool isArray(string values)
        {
            int fIndex = values.IndexOf('[');
            int lIndex = values.IndexOf(']');

            if (fIndex == 0 && lIndex > -1 && values[fIndex] == '[' && values[lIndex] == ']')
            { return true; }
            return false;
        }

        /// <summary>
        /// Decides whether the first top-level entry holds a nested {...} or [...]. For "{x:{a:1}}"
        /// the entry becomes "x#{a:1}" and splits into key x and "{a:1}", which parses, giving
        /// true. For "{a:1,b:2}" no '#' is inserted, so reading keyAndValues[1] throws and the
        /// catch returns false.
        /// </summary>
        private static bool isDictionary_Dictionary(string values)
        {
            try
            {
                int fIndex = values.IndexOf('{');
                int lIndex = values.IndexOf('}');

                if (fIndex == -1 || lIndex <= 0)
                { return false; }

                // Drops everything up to the first '{' and also the final character, which is
                // taken to be the closing '}'.
                values = values.Substring(fIndex + 1);
                values = values.Substring(0, values.Length - 1);

                // Turning "]," and "}," into ';' marks the boundaries between top-level entries,
                // so Split(';') separates them.
                values = myReplace(values, "],", "];");
                values = myReplace(values, "},", "};");

                string[] splitedValues = values.Split(';');

                splitedValues[0] = myReplace(splitedValues[0], ":[", "#[");
                splitedValues[0] = myReplace(splitedValues[0], ":{", "#{");

                string[] keyAndValues = splitedValues[0].Split('#');

                string key = keyAndValues[0].Trim();
                string values2 = keyAndValues[1].Trim();

                Dictionary<string, string> tempDict = stringToAssocArray(values2);

                if (tempDict == null)
                { return false; }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// isArray has already put '[' at index 0, so after the first cut the ']' sits at lIndex -
        /// 1 and the second cut keeps exactly the text between the brackets. "[1, 2]" gives ["1",
        /// "2"] and "[]" gives an empty array.
        /// </summary>
        private static string[] stringToArray(string values)
        {
            int fIndex = values.IndexOf('[');
            int lIndex = values.IndexOf(']');

            values = values.Substring(fIndex + 1);
            values = values.Substring(0, lIndex - 1);

            string[] splitedValues = values.Trim() == string.Empty ? new string[0] : values.Split(',');

            for (int i = 0; i < splitedValues.Length; i++)
            {
                splitedValues[i] = splitedValues[i].Trim();
            }

            return splitedValues;
        }

        /// <summary>
        /// Uses the same bracket trimming, then mySplit cuts at each "}," and each piece is parsed
        /// as a flat dictionary. "[{a:1},{b:2}]" gives two dictionaries.
        /// </summary>
        private static List<Dictionary<string, string>> stringToArray_dictionary(string values)
        {
            int fIndex = values.IndexOf('[');
            int lIndex = values.IndexOf(']');

            values = values.Substring(fIndex + 1);
            values = values.Substring(0, lIndex - 1);



            List<string> splitedValues = mySplit(values, "},");
            List<Dictionary<string, string>> temp = new List<Dictionary<string, string>>();

            for (int i = 0; i < splitedValues.Count; i++)
            {
                Dictionary<string, string> tempDict = stringToAssocArray(splitedValues[i]);
                temp.Add(tempDict);
            }

            return temp;
        }

        /// <summary>
        /// Trims to the text between the first '{' and the last '}', splits it into entries, and
        /// parses each entry's value with stringToAssocArray. For "{x:{a:1},y:[]}" the result maps
        /// x to a dictionary holding a:1 and y to an empty dictionary. Each entry must contain ":{"
        /// or ":[", and a repeated key makes Add throw.
        /// </summary>
        private static Dictionary<string, Dictionary<string, string>> stringToDictionary_dictionary(string values)
        {
            int fIndex = values.IndexOf('{');
            int lIndex = values.LastIndexOf('}');

            if (fIndex == -1 || lIndex <= 0)
            { return null; }

            values = values.Substring(fIndex + 1);
            values = values.Substring(0, lIndex - fIndex - 1);

            values = myReplace(values, "],", "];");
            values = myReplace(values, "},", "};");

            string[] splitedValues = values.Split(';');

            Dictionary<string, string> tempDict = null;
            Dictionary<string, Dictionary<string, string>> splitedDict = new Dictionary<string, Dictionary<string, string>>();

            for (int i = 0; i < splitedValues.Length; i++)
            {
                splitedValues[i] = myReplace(splitedValues[i], ":[", "#[");
                splitedValues[i] = myReplace(splitedValues[i], ":{", "#{");

                string[] keyAndValues = splitedValues[i].Split('#');

                string key = keyAndValues[0].Trim();
                string values2 = keyAndValues[1].Trim();

                tempDict = stringToAssocArray(values2);

                splitedDict.Add(key, tempDict);
            }

            return splitedDict;
        }

        /// <summary>
        /// Reads only the first {...} span, so it handles flat objects. "{a:1, b:x}" gives a to 1
        /// and b to x. Pieces without a colon are skipped, a value keeps only the text between its
        /// first and second colon, and a repeated key makes Add throw. Text without braces returns
        /// null, which isDictionary_Dictionary uses as its test, while "[]" gives an empty
        /// dictionary.
        /// </summary>
        private static Dictionary<string, string> stringToAssocArray(string values)
        {
            Dictionary<string, string> tempDict = new Dictionary<string, string>();

            if (values == "[]")
            { return tempDict; }

            int fIndex = values.IndexOf('{');
            int lIndex = values.IndexOf('}');

            if (fIndex == -1 || lIndex <= 0)
            { return null; }

            values = values.Substring(fIndex + 1);
            values = values.Substring(0, lIndex - fIndex - 1);

            string[] splitedValues = values.Split(',');

            for (int i = 0; i < splitedValues.Length; i++)
            {
                string[] keyAndValue = splitedValues[i].Split(':');
                if (keyAndValue.Length < 2)
                { continue; }
                string key = keyAndValue[0].Trim();
                string value = keyAndValue[1].Trim();
                tempDict.Add(key, value);
            }

            return tempDict;
        }

        /// <summary>
        /// Only oldString[0] and oldString[1] form the pattern. After a match the loop skips the
        /// pattern's second character, and the last character is appended after the loop, so value
        /// must not be empty.
        /// </summary>
        private static string myReplace(string value, string oldString, string newString)
        {
            string temp = string.Empty;

            for (int i = 0; i < value.Length - 1; i++)
            {
                if (value[i] == oldString[0] && value[i + 1] == oldString[1])
                {
                    temp += newString;
                    i++;
                }
                else
                {
                    temp += value[i];
                }
            }
            temp += value[value.Length - 1];
            return temp;
        }

        /// <summary>
        /// Splits at each two-character separator, dropping both characters and adding '}' back to
        /// every piece; the final piece loses its own last character before '}' is added. For
        /// example, "{a:1},{b:2}" gives "{a:1}" and "{b:2}".
        /// </summary>
        private static List<string> mySplit(string stringValue, string separator)
        {
            List<string> splitedValues = new List<string>();

            string temp = string.Empty;
            int n = 0;

            for (int i = 0; i < stringValue.Length - 1; i++)
            {
                if (stringValue[i] == separator[0] && stringValue[i + 1] == separator[1])
                {
                    temp = stringValue.Substring(n, i - n);
                    n = i + 2;
                    splitedValues.Add(temp + "}");
                }
            }

            temp = stringValue.Substring(n, stringValue.Length - 1 - n);
            splitedValues.Add(temp + "}");

            return splitedValues;
        }

        /// <summary>
        /// null becomes an empty string, which stringToObject reads back as null. Any type not
        /// listed here returns null.
        /// </summary>
        public static string objectToString(object obj)
        {
            if (obj == null)
            {
                return string.Empty;
            }
            else if (obj is string)
            {
                return "\"" + obj.ToString() + "\"";
            }
            else if (obj is int)
            {
                return obj.ToString();
            }
            else if (obj is float)
            {
                // A current-culture ToString can write a decimal comma, and replacing it keeps
                // '.', which the invariant-culture parse reads.
                return obj.ToString().Replace(",", ".");
            }
            else if (obj is List<string>)
            {
                return objectToList("string", obj);
            }
            else if (obj is List<float>)
            {
                return objectToList("float", obj);
            }
            else if (obj is List<int>)
            {
                return objectToList("int", obj);
            }
            else if (obj is Dictionary<string, string>)
            {
                return objectToDictionary(obj);
            }
            else if (obj is List<Dictionary<string, string>>)
            {
                return objectToListDictionary(obj);
            }
            else
            { return null; }
        }

        /// <summary>
        /// Copies the keys into a list so they can be indexed next to the count, and writes every
        /// key and value in quotes with commas between. For example, a mapped to 1 gives {"a":"1"},
        /// and an empty dictionary gives "{}".
        /// </summary>
        private static string objectToDictionary(object obj)
        {
            var temp = obj as Dictionary<string, string>;

            string stringValue = "{";

            var keys = getDictionaryKeys(temp.Keys);

            for (int i = 0; i < temp.Count; i++)
            {
                if (i != temp.Count - 1)
                {
                    stringValue += "\"" + keys[i] + "\"" + ":" + "\"" + temp[keys[i]] + "\"" + ",";
                }
                else
                {
                    stringValue += "\"" + keys[i] + "\"" + ":" + "\"" + temp[keys[i]] + "\"";
                }
            }

            stringValue += "}";

            return stringValue;
        }

        /// <summary>
        /// Joins each dictionary's text with commas inside square brackets, and an empty list gives
        /// "[]".
        /// </summary>
        private static string objectToListDictionary(object obj)
        {
            var temp = obj as List<Dictionary<string, string>>;

            string stringValue = "[";

            for (int i = 0; i < temp.Count; i++)
            {
                if (i != temp.Count - 1)
                {
                    stringValue += objectToDictionary(temp[i]) + ",";
                }
                else
                {
                    stringValue += objectToDictionary(temp[i]);
                }
            }
            stringValue += "]";

            return stringValue;
        }

        private static List<string> getDictionaryKeys(Dictionary<string, string>.KeyCollection keys)
        {
            List<string> tempList = new List<string>();

            foreach (var item in keys)
            {
                tempList.Add(item);
            }

            return tempList;
        }
        
        /// <summary>
        /// int lists are copied into float lists and written through the float path; a whole number
        /// such as 3 prints as "3".
        /// </summary>
        private static string objectToList(string type, object obj)
        {
            if (type == "string")
            {
                return objectToList_string(obj);
            }
            else if (type == "float")
            {
                return objectToList_float(obj);
            }
            else if (type == "int")
            {
                var intList = obj as List<int>;
                var floatList = new List<float>();
                for (int i = 0; i < intList.Count; i++)
                {
                    floatList.Add(intList[i]);
                }
                return objectToList_float(floatList);
            }
            else
            { return null; }
        }

        /// <summary>
        /// Elements are separated by commas with no trailing comma; each is written by
        /// ConvertToType.
        /// </summary>
        private static string objectToList_float(object obj)
        {
            var temp = obj as List<float>;

            string stringValue = "[";

            for (int i = 0; i < temp.Count; i++)
            {
                if (i != temp.Count - 1)
                {
                    stringValue += ConvertToType(temp[i]) + ",";
                }
                else
                {
                    stringValue += ConvertToType(temp[i]);
                }
            }
            stringValue += "]";

            return stringValue;
        }

        private static string objectToList_string(object obj)
        {
            var temp = obj as List<string>;

            string stringValue = "[";

            for (int i = 0; i < temp.Count; i++)
            {
                if (i != temp.Count - 1)
                {
                    stringValue += ConvertToType(temp[i]) + ",";
                }
                else
                {
                    stringValue += ConvertToType(temp[i]);
                }
            }
            stringValue += "]";

            return stringValue;
        }

        /// <summary>
        /// Strings are wrapped in quotes, floats are written with '.' as the decimal separator, and
        /// any other type gives null.
        /// </summary>
        private static string ConvertToType<T>(T obj)
        {
            if (obj is string)
            {
                return "\"" + obj.ToString() + "\"";
            }
            else if (obj is float)
            {
                if (obj.ToString().Contains(","))
                {
                    return obj.ToString().Replace(",", ".");
                }
                else
                {
                    return obj.ToString();
                }
            }
            else
            { return null; }
        }
    }
}
