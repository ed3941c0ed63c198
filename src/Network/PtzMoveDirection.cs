/*
 * Names the four single pan and tilt steps a move can take.
 */
namespace MobileMonitor.Network
{
    public enum PtzMoveDirection
    {
        Up,
        Down,
        Left,
        Right
    }
}
