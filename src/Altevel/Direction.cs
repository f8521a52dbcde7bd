/*
 * The four directions a step or ship can take on the grid.
 */
namespace Altevel
{
    public enum Direction { Down, Up, Left, Right }
}
