/// <summary>
/// Numeric helpers shared by the command writers.
/// </summary>
internal class Define
{
    /// <summary>
    /// Clamps value to min..max, e.g. LimitNumber(300, 0, 255) gives 255.
    /// </summary>
    public static int LimitNumber(int value, int min, int max)
    {
        if (value < min)
        {
            value = min;
        }
        if (value > max)
        {
            value = max;
        }
        return value;
    }
}
