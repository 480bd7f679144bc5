/*
 * Computes by repeated remainders: a = 12, b = 18 steps through (18, 12), (12, 6), (6, 0) and
 * gives 6.
 */
namespace MyLibrary
{
    public static class MyMethod
    {
        /// <summary>
        /// Euclid's algorithm.
        /// </summary>
        public static int GreatestCommonDivisor(int a, int b)
        {
            while (b != 0)
            {
                int r = a % b;
                a = b;
                b = r;
            }
            return a;
        }
    }
}
