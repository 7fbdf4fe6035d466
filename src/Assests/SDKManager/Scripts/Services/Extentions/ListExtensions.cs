/*
 * Adds a random in-place shuffle to any IList.
 */
using System.Collections.Generic;

namespace Assests.SDKManager.Scripts.Services.Extentions
{
    public static class ListExtensions
    {
        /// <summary>
        /// Shuffles in place (Fisher-Yates) with UnityEngine.Random.
        /// </summary>
        public static void Shuffle<T>(this IList<T> list)
        {
            for (int i = list.Count - 1; i > 0; i--)
            {
                // The int Range excludes its maximum, hence i + 1, so j can equal i; lists of zero
                // or one item are left unchanged.
                int j = UnityEngine.Random.Range(0, i + 1);
                T tmp = list[i];
                list[i] = list[j];
                list[j] = tmp;
            }
        }
    }
}
