// Stand-in for UnityEngine.Random: a xorshift128 generator whose State (s0..s3) can be read, saved
// as JSON and set again to continue the same sequence.
using System;

namespace UnityEngine
{
    public static class Random
    {
        [Serializable]
        public struct State
        {
            [SerializeField] internal int s0, s1, s2, s3;
        }

        static State current = Seeded(Environment.TickCount);

        public static State state { get => current; set => current = value; }

        public static int seed { get => current.s0; set => InitState(value); }

        public static void InitState(int seed) => current = Seeded(seed);

        static State Seeded(int seed)
        {
            var s = new State { s0 = seed };
            s.s1 = s.s0 * 1812433253 + 1;
            s.s2 = s.s1 * 1812433253 + 1;
            s.s3 = s.s2 * 1812433253 + 1;
            return s;
        }

        static uint Next()
        {
            uint t = (uint)current.s0 ^ ((uint)current.s0 << 11);
            uint w = (uint)current.s3;
            current.s0 = current.s1;
            current.s1 = current.s2;
            current.s2 = current.s3;
            w = w ^ (w >> 19) ^ t ^ (t >> 8);
            current.s3 = (int)w;
            return w;
        }

        // min included, max excluded; equal bounds give min.
        public static int Range(int min, int max)
        {
            if (min == max)
                return min;
            if (min < max)
                return min + (int)(Next() % (uint)(max - min));
            return min - (int)(Next() % (uint)(min - max));
        }

        // Both bounds included.
        public static float Range(float min, float max) => min + (max - min) * ((Next() & 0x7FFFFF) / (float)0x7FFFFF);
    }
}
