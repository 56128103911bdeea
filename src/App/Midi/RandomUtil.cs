/*
 * Routes the random draws of these helpers through one shared Random. The static constructor
 * creates it, and Generator can replace it, so setting a seeded instance there makes every draw
 * below repeatable.
 */
using System;

namespace App.Midi
{
    public static class RandomUtil
    {
        private static Random random;

        public static Random Generator
        {
            get
            {
                return RandomUtil.random;
            }
            set
            {
                Guard.ThrowIfNullOrEmpty(value);
                RandomUtil.random = value;
            }
        }

        public static int NextInt()
        {
            return RandomUtil.random.Next();
        }

        public static int NextInt(int maxValue)
        {
            // Next excludes maxValue, so NextInt(6) gives 0 to 5.
            return RandomUtil.random.Next(maxValue);
        }

        public static int NextInt(int minValue, int maxValue)
        {
            return RandomUtil.random.Next(minValue, maxValue);
        }

        public static float NextSingle()
        {
            return (float)RandomUtil.random.NextDouble();
        }

        public static float NextSingle(double minValue, double maxValue)
        {
            return (float)RandomUtil.NextDouble(minValue, maxValue);
        }

        public static double NextDouble()
        {
            return RandomUtil.random.NextDouble();
        }

        public static double NextDouble(double minValue, double maxValue)
        {
            // Equal bounds always return minValue.
            if (minValue > maxValue)
                throw new ArgumentOutOfRangeException("at least is greatest than at most.");
            // Scales a draw in [0, 1) onto the range: for 2 and 5, a draw of 0.5 gives 2 + 0.5 × 3
            // = 3.5.
            return minValue + RandomUtil.random.NextDouble() * (maxValue - minValue);
        }

        public static bool RollAboveThreshold()
        {
            // True when the draw is strictly above 0.5, about half of the time.
            return RandomUtil.random.NextDouble() > 0.5;
        }

        static RandomUtil()
        {
            RandomUtil.random = new Random();
        }
    }
}
