/*
 * Holds arrays of objects keyed by name, each growing as needed when a value is set. Names are
 * also kept in a list because dictionary order is not promised, so ListArray reports them in the
 * order each name was first set. Gaps left by setting a high index are filled with null, and
 * reading an unknown name or an index past the end also gives null.
 */
using System.Collections.Generic;

namespace Library
{
    //===============================================================
    // Packet: named arrays of values
    //===============================================================
    public class Packet
    {
        private Dictionary<string, List<object>> Arrays = new Dictionary<string, List<object>>();
        // Names in the order they were first set
        private List<string> Names = new List<string>();

        //-----------------------------------------------------------
        // Names of the arrays
        //-----------------------------------------------------------
        public string[] ListArray()
        {
            return Names.ToArray();
        }

        //-----------------------------------------------------------
        // Length of an array
        //-----------------------------------------------------------
        public int SizeArray(string name)
        {
            List<object> array;
            // An unknown name has length 0, the same as no array.
            return Arrays.TryGetValue(name, out array) ? array.Count : 0;
        }

        //-----------------------------------------------------------
        // A value; null where none was set
        //-----------------------------------------------------------
        public object this[string name, int index]
        {
            get
            {
                List<object> array;
                // Only the upper bound is checked; a negative index reaches the list and throws
                // ArgumentOutOfRangeException.
                if (Arrays.TryGetValue(name, out array) && index < array.Count)
                {
                    return array[index];
                }
                return null;
            }
            set
            {
                List<object> array;
                if (!Arrays.TryGetValue(name, out array))
                {
                    array = new List<object>();
                    Arrays[name] = array;
                    Names.Add(name);
                }
                // Example: setting index 3 on a new array adds four entries, with 0 to 2 left
                // null, so SizeArray then gives 4.
                while (array.Count <= index)
                {
                    array.Add(null);
                }
                array[index] = value;
            }
        }
    }
}
