namespace Altevel
{
    /// <summary>
    /// Marks a shot that hit an empty cell.
    /// </summary>
    public class Miss : TacticalObject
    {
    }
}
