/*
 * randomRemove draws and removes one string at random. randomExchange draws first and only then
 * puts the caller's current item back, so it never hands back the item it just returned.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DW
{
    public static class ListExtensions
    {
        /// <summary>
        /// 随机取出一个并从列表移除，空列表返回null
        /// </summary>
        public static string randomRemove(this List<string> list)
        {
            if (list.Count == 0)
            {
                return null;
            }
            int index = Random.Range(0, list.Count);
            string item = list[index];
            list.RemoveAt(index);
            return item;
        }

        /// <summary>
        /// 随机取出一个，把换下来的放回列表
        /// </summary>
        public static string randomExchange(this List<string> list, string current)
        {
            string item = list.randomRemove();
            if (current != null)
            {
                list.Add(current);
            }
            return item;
        }
    }
}
