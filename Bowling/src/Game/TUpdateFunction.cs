/*
 * Callback type receiving the elapsed time dt for per-frame work.
 */
namespace Bowling.Game
{
    public delegate void TUpdateFunction(float dt);
}
