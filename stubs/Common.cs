// Replacement of the maker's common helpers library, which is not to be had: only the members that
// src/ uses.
using System;

namespace Obravel.Common
{
    public static class CustomDate
    {
        /// <summary>
        /// The current time in Unix seconds.
        /// </summary>
        public static long Now
        {
            get { return DateTimeOffset.UtcNow.ToUnixTimeSeconds(); }
        }
    }
}
