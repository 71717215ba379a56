using System;
using System.Collections.Generic;

namespace PerfTuneCommon
{
    /// <summary>
    /// Extensions over lists.
    /// </summary>
    public static class ListExtensions
    {
        /// <summary>
        /// Whether any element of the list matches the predicate.
        /// </summary>
        public static bool Contains<T>(this List<T> list, Predicate<T> match)
        {
            return list.Exists(match);
        }
    }
}
