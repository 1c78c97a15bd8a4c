/*
 * Integer random helpers over UnityEngine.Random.Range, whose int form excludes its upper bound.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DW
{
    public static class MathUtil
    {
        /// <summary>
        /// 随机整数，包含最大值
        /// </summary>
        public static int GetRandomInt(int min, int max)
        {
            return Random.Range(min, max + 1);
        }

        /// <summary>
        /// 按权重随机取一个值，weights[i] 是 values[i] 的权重
        /// </summary>
        public static int randomArrayByValue(List<int> values, List<int> weights)
        {
            int total = 0;
            for (int i = 0; i < weights.Count; i++)
            {
                total += weights[i];
            }
            // Values {5, 7} with weights {1, 3}: total is 4; ran 0 gives 5, and ran 1 to 3 gives
            // 7, so 7 comes up three times in four.
            int ran = Random.Range(0, total);
            for (int i = 0; i < values.Count; i++)
            {
                if (ran < weights[i])
                {
                    return values[i];
                }
                ran -= weights[i];
            }
            return values[values.Count - 1];
        }
    }
}
