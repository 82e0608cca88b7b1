using System;
using System.Collections.Generic;
using System.Linq;

namespace BLL
{
    public partial class bllBase
    {
        /// <summary>
        /// Maps each item of the sequence with the converter, in order, into a new list.
        /// </summary>
        public static List<TOut> Conv<TIn, TOut>(IEnumerable<TIn> items, Func<TIn, TOut> converter)
        {
            return items.Select(converter).ToList();
        }
    }
}
