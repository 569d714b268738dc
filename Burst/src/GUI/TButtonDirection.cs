namespace Burst.GUI
{
    /// <summary>
    /// Axis along which a button group's focus moves; the other axis moves between groups.
    /// </summary>
    public enum TButtonDirection
    {
        Vertical,
        Horizontal
    }
}
