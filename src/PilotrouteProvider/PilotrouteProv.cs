/*
 * Holds the currently selected course and announces each new selection through a static event
 * whose delegate carries the Course itself. setPilotroute ignores null, clears the shared opponent
 * list first, which fires that provider's own change event, and then stores the course and
 * notifies subscribers. Subscription uses a compare-and-swap loop so concurrent add and remove
 * calls do not overwrite each other.
 */
using System;
using System.Collections.Generic;

namespace PilotrouteProvider
{
    /// <summary>
    /// Announces the newly selected course.
    /// </summary>
    public delegate void EventHandler(object sender, TacxCourseInfo.NET.Course e);

    public class PilotrouteProv
    {
        private TacxCourseInfo.NET.Course course;

        /// <summary>
        /// Inside this namespace EventHandler names the delegate declared above, taking a Course,
        /// not System.EventHandler.
        /// </summary>
        private static EventHandler pilotrouteChangedImpl;
        public static event EventHandler pilotrouteChanged
        {
            add
            {
                EventHandler oldHandler;
                EventHandler newHandler;
                do
                {
                    oldHandler = pilotrouteChangedImpl;
                    newHandler = (EventHandler)Delegate.Combine(oldHandler, value);
                }
                while (System.Threading.Interlocked.CompareExchange<EventHandler>(
                    ref pilotrouteChangedImpl, newHandler, oldHandler) != oldHandler);
            }
            remove
            {
                EventHandler oldHandler;
                EventHandler newHandler;
                do
                {
                    oldHandler = pilotrouteChangedImpl;
                    newHandler = (EventHandler)Delegate.Remove(oldHandler, value);
                }
                while (System.Threading.Interlocked.CompareExchange<EventHandler>(
                    ref pilotrouteChangedImpl, newHandler, oldHandler) != oldHandler);
            }
        }

        protected virtual void OnPilotrouteChanged(TacxCourseInfo.NET.Course e)
        {
            // The course is stored first and subscribers are passed that stored value.
            course = e;
            if (pilotrouteChangedImpl != null)
                pilotrouteChangedImpl(this, course);

        }

        public void setPilotroute(TacxCourseInfo.NET.Course course)
        {
            if (course == null)
                return;
            // Opponents are cleared before the route event, so opponent listeners are notified
            // first and route listeners then see an empty opponent list.
            OpponentProvider.OpponentProv.getInstance().clearList();
            OnPilotrouteChanged(course);

        }
    }
}
