/*
 * Splits an array into consecutive chunks of a fixed size, in order, each copied into a new array;
 * any leftover elements form a shorter final chunk.
 */
using System.Collections.Generic;
using System.Linq;

namespace Common.Tools
{
    public class ArrayTool
    {
        /// <summary>
        /// 劃分陣列
        /// </summary>
        /// <param name="array">陣列</param>
        /// <param name="thresholdValue">劃分數量</param>
        public static List<TArray[]> PartitonArray<TArray>(TArray[] array, int thresholdValue)
        {
            // For 10 elements and threshold 3, nCount is 3 and nRemain is 1, giving chunks of 3,
            // 3, 3 and 1; an empty array gives an empty list, and a threshold of zero throws
            // DivideByZeroException.
            int nCount = array.Length / thresholdValue, nRemain = array.Length % thresholdValue;

            List<TArray[]> arrayList = new List<TArray[]>();

            for (int i = 0; i < nCount; i++)
            {
                arrayList.Add(array.Skip(i * thresholdValue).Take(thresholdValue).ToArray());
            }

            // The remainder, when there is one, is the last partition.
            if (nRemain > 0)
                arrayList.Add(array.Skip(nCount * thresholdValue).Take(nRemain).ToArray());

            return arrayList;
        }
    }
}
