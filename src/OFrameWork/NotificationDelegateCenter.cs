/*
 * Delivers named messages to the handlers registered for that name, through one lazily created
 * shared center or any separate instance. Handlers are kept per name in adding order. Dispatching
 * wraps the name and optional data in a Notification and calls each handler once per registration.
 */
using System.Collections;
using System.Collections.Generic;

namespace OFrameWork
{
    public delegate void NotificationDelegate(Notification notification);

    /// <summary>
    /// Messages by name (MsgEvent) to every listener added for that name, in the order added.
    /// </summary>
    public class NotificationDelegateCenter
    {
        private static NotificationDelegateCenter defaultCenter = null;

        private Dictionary<string, List<NotificationDelegate>> listeners = new Dictionary<string, List<NotificationDelegate>>();

        public static NotificationDelegateCenter DefaultCenter
        {
            get
            {
                if (defaultCenter == null)
                {
                    defaultCenter = new NotificationDelegateCenter();
                }
                return defaultCenter;
            }
        }

        public void addEventListener(string name, NotificationDelegate handler)
        {
            List<NotificationDelegate> list;
            if (!listeners.TryGetValue(name, out list))
            {
                list = new List<NotificationDelegate>();
                listeners.Add(name, list);
            }
            // Duplicates are allowed: a handler added twice is called twice per dispatch.
            list.Add(handler);
        }

        public void removeEventListener(string name, NotificationDelegate handler)
        {
            List<NotificationDelegate> list;
            if (listeners.TryGetValue(name, out list))
            {
                // Removes one registration, the earliest; a handler that was never added is
                // ignored. An emptied list stays in the dictionary.
                list.Remove(handler);
            }
        }

        public void dispatchEvent(string name)
        {
            dispatchEvent(name, null);
        }

        /// <summary>
        /// The listeners are copied first, so one added during the dispatch waits for the next
        /// message.
        /// </summary>
        public void dispatchEvent(string name, Hashtable data)
        {
            List<NotificationDelegate> list;
            if (!listeners.TryGetValue(name, out list))
            {
                // A name with no listener list creates no Notification.
                return;
            }
            Notification notification = new Notification(name, data);
            // Because the copy is taken first, a handler removed during the dispatch still gets
            // this message.
            foreach (NotificationDelegate handler in list.ToArray())
            {
                handler(notification);
            }
        }
    }
}
