/*
 * Dispatches named events through one lazily created instance. Handlers are listed per event name,
 * and PostEvent calls each handler listed for that name with the given arguments, in registration
 * order.
 */
using System.Collections.Generic;
using UnityEngine;

public class EventManager
{
    public delegate void EventHandler(params object[] all_params);
    private Dictionary<string, List<EventHandler>> event_handlers = new Dictionary<string, List<EventHandler>>();

    static private EventManager instance = null;
    static public EventManager Instance()
    {
        if (instance == null)
        {
            instance = new EventManager();
        }
        return instance;
    }

    /// <summary>
    /// A handler registered twice is called twice per post.
    /// </summary>
    public void RegisterEvent(string event_name, EventHandler event_handler)
    {
        if (!event_handlers.ContainsKey(event_name))
        {
            event_handlers.Add(event_name, new List<EventHandler>());
        }
        List<EventHandler> event_handler_list = event_handlers[event_name];
        event_handler_list.Add(event_handler);
    }

    /// <summary>
    /// Removes only the first matching entry, so a handler registered twice stays registered once;
    /// unknown names are ignored.
    /// </summary>
    public void UnRegisterEvent(string event_name, EventHandler event_hander)
    {
        if (event_handlers.ContainsKey(event_name))
        {
            List<EventHandler> event_handler_list = event_handlers[event_name];
            for (int i = 0; i < event_handler_list.Count; i++)
            {
                if (event_handler_list[i] == event_hander)
                {
                    event_handler_list.RemoveAt(i);
                    break;
                }
            }
        }
    }

    public void PostEvent(string event_name, params object[] all_params)
    {
        if (event_handlers.ContainsKey(event_name))
        {
            // Loops over a copy, so handlers that register or unregister during a post don't
            // disturb this loop; their changes apply from the next post.
            List<EventHandler> event_handler_list = new List<EventHandler>(event_handlers[event_name]);
            for (int i = 0; i < event_handler_list.Count; i++)
            {
                event_handler_list[i](all_params);
            }
        }
    }

    public void Destroy()
    {
        // Drops every handler but keeps the instance.
        event_handlers.Clear();
    }
}
