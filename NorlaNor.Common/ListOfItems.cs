/*
 * Wraps a non-null list as an API payload; the list is kept by reference, not copied.
 */
using System;
using System.Collections.Generic;

namespace NorlaNor.Common
{
    public class ListOfItems<T> : IApiReturnData
    {
        public readonly List<T> Items;

        public ListOfItems(List<T> items)
        {
            if (items == null)
                throw new ArgumentNullException("items");

            Items = items;
        }
    }
}
