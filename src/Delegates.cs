/*
 * Declares callback signatures that receive the stopwatch or timer that expired.
 */
using Microsoft.Xna.Framework;

namespace QuareNix
{
    public delegate void StopwatchExpiredHandler(StopwatchTimer timer);
    public delegate void TimerExpiredHandler(Timer timer);
}
