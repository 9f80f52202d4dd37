// Stand-in for FairyGUI (UI package runtime): event callbacks, the event context and the listener lists
// (onClick, onChanged, onClickItem, stage events). Plain: callbacks run in the order they were added.
using System;
using System.Collections.Generic;

namespace FairyGUI
{
    public delegate void EventCallback0();

    public delegate void EventCallback1(EventContext context);

    public class EventContext
    {
        internal EventContext(object sender, object data)
        {
            this.sender = sender;
            this.data = data;
        }

        /// <summary>The object whose listener fired.</summary>
        public object sender { get; }

        /// <summary>The event's data; for onClickItem the clicked row.</summary>
        public object data { get; }
    }

    public class EventListener
    {
        private readonly object owner;
        private readonly List<Delegate> callbacks = new List<Delegate>();

        internal EventListener(object owner)
        {
            this.owner = owner;
        }

        public void Add(EventCallback0 callback)
        {
            if (callback != null)
            {
                callbacks.Add(callback);
            }
        }

        public void Add(EventCallback1 callback)
        {
            if (callback != null)
            {
                callbacks.Add(callback);
            }
        }

        public void Remove(EventCallback0 callback)
        {
            callbacks.Remove(callback);
        }

        public void Remove(EventCallback1 callback)
        {
            callbacks.Remove(callback);
        }

        public void Clear()
        {
            callbacks.Clear();
        }

        public void Call()
        {
            Call(null);
        }

        /// <summary>Runs a copy of the list, so a callback may add, remove or clear listeners.</summary>
        public void Call(object data)
        {
            var context = new EventContext(owner, data);
            foreach (var callback in callbacks.ToArray())
            {
                if (callback is EventCallback0 callback0)
                {
                    callback0();
                }
                else
                {
                    ((EventCallback1)callback)(context);
                }
            }
        }
    }
}
