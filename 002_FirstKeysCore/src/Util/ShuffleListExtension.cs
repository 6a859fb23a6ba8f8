/*
 * Shuffles a list in place and guarantees that its order changes. It reshuffles until the new
 * order differs element by element from the starting order, using a single shared Random.
 */
using System;
using System.Linq;
using System.Collections.Generic;

// ReSharper disable once CheckNamespace
namespace FirstKeysCore.Util
{
    static class ShuffleListExtension
    {
        static Random random = new Random();

        public static void Shuffle<T>(this IList<T> list)
        {

            // Lists with fewer than two distinct values are left alone, because no order different
            // from the current one exists and the loop would never end. [x, x] is one such case.
            if (list.Count() < 2) return;
            if (list.Distinct().Count() < 2) return;
            
            List<T> tmp = new List<T>(list);
            List<T> copy = new List<T>(list);

            // tmp first equals copy, so at least one shuffle always runs. Each pass empties tmp
            // while picking items at random into list, then refills tmp from list for the
            // comparison.
            while (InSameOrder<T>(copy, tmp))
            {

                list.Clear();
                while (tmp.Count() > 0)
                {

                    int index = random.Next(tmp.Count());

                    T temp = tmp[index];

                    list.Add(temp);
                    // Remove deletes the first equal item, which is the same value, so duplicates
                    // are still counted correctly.
                    tmp.Remove(temp);

                }

                tmp = new List<T>(list);

            }

        }

        private static bool InSameOrder<T>(List<T> checkList, List<T> tempList)
        {
            if (checkList.Count() != tempList.Count()) return false;
            for (int i = 0; i < checkList.Count(); i++)
            {
                if (!checkList[i].Equals(tempList[i])) return false;
            }
            return true;

        }
    }
}
