/*
 * Helpers that treat MLogLevel values as bit flags combined into an int mask.
 */
using System;


namespace QuadaRa
{
    public static class MLogLevelExtention
    {
        public static int getAllLevelCode()
        {
            int code = 0;
            foreach (MLogLevel level in Enum.GetValues(typeof(MLogLevel)))
            {
                code += (int)level;
            }

            return code;
        }

        public static bool Contains(this MLogLevel level, int levelSum)
        {
            // True when every bit of level is set in levelSum; level 4 with sum 5 gives 4 & 5 = 4,
            // so true.
            return (((int)level & levelSum) == (int)level) ? true : false;
        }
    }
}
