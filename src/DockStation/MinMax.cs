using System;
using UnityEngine;

namespace DockStation
{
    /// <summary>
    /// Values in range.
    /// </summary>
    /// <typeparam name="T">Type value of the range.</typeparam>
    [Serializable]
    public class MinMax<T>
    {
        // min of range.
        public T min;

        // max of range.
        public T max;

        /// <summary>
        /// Constructor of the MinMax class.
        /// </summary>
        /// <param name="min">Initialization min of range.</param>
        /// <param name="max">Initialization max of range.</param>
        public MinMax(T min, T max)
        {
            this.min = min;
            this.max = max;
        }

        /// <summary>
        /// Returns the minimum and maximum values of the range in string format.
        /// </summary>
        /// <returns>Return range in string format.</returns>
        public override string ToString()
        {
            return "min: " + min + ", max: " + max;
        }
    }

    /// <summary>
    /// Class for working with range extensions.
    /// </summary>
    public static class RandomEx
    {
        /// <summary>
        /// Returns a random number within the specified range.
        /// </summary>
        /// <param name="minMax">Range of a number to be returned.</param>
        /// <returns>Return the random value in the range.</returns>
        public static float Range(MinMax<float> minMax) //generate range
        {
            return UnityEngine.Random.Range(minMax.min, minMax.max);
        }

        /// <summary>
        /// Returns a random number within the specified range.
        /// </summary>
        /// <param name="minMax">Range of a number to be returned.</param>
        /// <returns>Return the random value in the range.</returns>
        public static int Range(MinMax<int> minMax) //generate range
        {
            return UnityEngine.Random.Range(minMax.min, minMax.max);
        }
    }
}
