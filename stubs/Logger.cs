// Replacement of the maker's logger library, which is not to be had: only the members that src/
// uses.
using System;

namespace Obravel.Logger
{
    public static class Log
    {
        /// <summary>
        /// Writes a warning line to the console.
        /// </summary>
        public static void w(string format, params object[] args)
        {
            Console.WriteLine("W: " + string.Format(format, args));
        }
    }
}
