// Stands in for the FastMath package: sine and cosine in radians.
namespace FastMath
{
    public static class FastTrig
    {
        public static float Sin(float radians)
        {
            return (float)System.Math.Sin(radians);
        }

        public static float Cos(float radians)
        {
            return (float)System.Math.Cos(radians);
        }
    }
}
