using System;

namespace BrataRen.MergeKingdom.Controllers
{
    /// <summary>
    /// Easing curves for tweens: Interpolate maps the linear progress p (0..1) of a move to the
    /// eased progress, 0 at the start and 1 at the end.
    /// </summary>
    public static class Easing
    {
        public enum Functions
        {
            Linear,
            QuadraticEaseIn,
            QuadraticEaseInOut,
            CircularEaseOut,
            BackEaseOut
        }

        public static float Interpolate(float p, Functions function)
        {
            switch (function)
            {
                case Functions.QuadraticEaseIn:
                    return p * p;

                case Functions.QuadraticEaseInOut:
                    return p < 0.5f ? 2f * p * p : (-2f * p * p) + (4f * p) - 1f;

                case Functions.CircularEaseOut:
                    return (float)Math.Sqrt((2f - p) * p);

                case Functions.BackEaseOut:
                    float f = 1f - p;
                    return 1f - ((f * f * f) - (f * (float)Math.Sin(f * Math.PI)));

                default:
                    return p;
            }
        }
    }
}
