/*
 * Small general helpers: a tuple-based swap of two variables, and numeric ranges that include both
 * ends and step by an interval.
 */
namespace galneTra.Platform.Standard.Helpers;

public static class Linq
{
    public static void Swap<T>(ref T lhs, ref T rhs)
    {
        (lhs, rhs) = (rhs, lhs);
    }

    public static IEnumerable<int> Range(int start, int end, int interval = 1)
    {
        // Range(1, 7, 3) yields 1, 4 and 7. Checked arithmetic throws instead of wrapping past
        // int.MaxValue.
        for (var i = start; i <= end; i = checked(i + interval))
            yield return i;
    }

    public static IEnumerable<double> Range(double start, double end, double interval = 1)
    {
        for (var i = start; i <= end; i += interval)
            yield return i;
    }
}
