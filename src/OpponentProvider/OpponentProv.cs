/*
 * Keeps one shared list of opponent names, capped at five, and raises a static change event after
 * every add, remove or clear. Callers reach the object through getInstance, which creates it on
 * first call; the constructor is what creates the static list. The event's add and remove
 * accessors swap the handler chain with a compare-and-swap loop. Handlers receive only
 * EventArgs.Empty and call getOpponetsList to read the current names.
 */
using System;
using System.Collections.Generic;

namespace OpponentProvider
{
    public class OpponentProv
    {
        private static EventHandler opponentsChangedImpl;
        public static event EventHandler opponentsChanged
        {
            add
            {
                EventHandler oldHandler;
                EventHandler newHandler;
                do
                {
                    oldHandler = opponentsChangedImpl;
                    newHandler = (EventHandler)Delegate.Combine(oldHandler, value);
                }
                // If another thread replaced the chain between the read and this write, the
                // exchange returns a different value and the loop retries with the fresh chain, so
                // no subscription is lost.
                while (System.Threading.Interlocked.CompareExchange<EventHandler>(
                    ref opponentsChangedImpl, newHandler, oldHandler) != oldHandler);
            }
            remove
            {
                EventHandler oldHandler;
                EventHandler newHandler;
                do
                {
                    oldHandler = opponentsChangedImpl;
                    // Removing a handler that is not in the chain leaves the chain unchanged.
                    newHandler = (EventHandler)Delegate.Remove(oldHandler, value);
                }
                while (System.Threading.Interlocked.CompareExchange<EventHandler>(
                    ref opponentsChangedImpl, newHandler, oldHandler) != oldHandler);
            }
        }
        private static OpponentProv instance = null;
        private static List<String> list = null;

        protected OpponentProv()
        {
            list = new List<String>();
        }

        public static OpponentProv getInstance()
        {
            if (instance == null)
            {
                instance = new OpponentProv();
            }
            return instance;
        }

        /// <summary>
        /// The list argument is not forwarded; subscribers get EventArgs.Empty.
        /// </summary>
        protected virtual void OnOpponentsChanged(List<String> e)
        {
            if (opponentsChangedImpl != null)
                opponentsChangedImpl(this, EventArgs.Empty);

        }

        public void addOpponent(String opponent)
        {
            // Null is ignored silently and raises no event.
            if (opponent == null)
                return;
            // The limit is checked before adding, so with five names the sixth call throws and the
            // list stays unchanged; duplicate names count toward the limit.
            if (list.Count >= 5)
                throw new ArgumentException("max. Anzahl Gegner überschritten");

            list.Add(opponent);
            OnOpponentsChanged(list);

        }
        public void removeOpponent(String opponent)
        {
            if (opponent == null)
                return;
            // Only the first matching entry is removed, and the event fires even when the name was
            // not present.
            list.Remove(opponent);
            OnOpponentsChanged(list);
        }

        public List<String> getOpponetsList()
        {
            // Returns the live list rather than a copy, so changes made through it raise no event.
            return list;
        }

        public void clearList()
        {
            list.Clear();
            OnOpponentsChanged(list);
        }
    }
}
