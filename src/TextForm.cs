namespace Library
{
    //===============================================================
    // TextForm
    //===============================================================
    public static class TextForm
    {
        //-----------------------------------------------------------
        // Integer with group separators, current culture
        //-----------------------------------------------------------
        public static string SetInteger(long value)
        {
            return value.ToString("N0");
        }

        //-----------------------------------------------------------
        // Real with group separators and a number of decimals
        //-----------------------------------------------------------
        public static string SetReal(decimal value, int decimals)
        {
            return value.ToString("N" + decimals);
        }
    }
}
