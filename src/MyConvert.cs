/*
 * Converts a boxed value to long or decimal with the invariant culture, so a string such as "2.5"
 * reads the same under any current culture; a null value gives 0, and a fractional number sent to
 * ToInt64 is rounded to the nearest even integer.
 */
using System;
using System.Globalization;

namespace Library
{
    //===============================================================
    // MyConvert
    //===============================================================
    public static class MyConvert
    {
        //-----------------------------------------------------------
        // Boxed numbers converted with the invariant culture
        //-----------------------------------------------------------
        public static long ToInt64(object value)
        {
            return Convert.ToInt64(value, CultureInfo.InvariantCulture);
        }

        public static decimal ToDecimal(object value)
        {
            return Convert.ToDecimal(value, CultureInfo.InvariantCulture);
        }
    }
}
