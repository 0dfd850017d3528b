/*
 * Acts as a name-keyed event bus. Each event name maps to one BDData entry, which holds a
 * UnityEvent, the object that registered the event and readable labels for its subscribers.
 * SubscribeOnEvent registers an event if it does not exist yet. The unsubscribe, button and invoke
 * methods expect the event to be registered already. Each step is reported through the
 * messageOutput callback.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.UI;
using System;
using Object = UnityEngine.Object;

/// <summary>
/// Class to interact between objects as a game event.
/// Рабочая область:
/// 1. Registration event.
/// 2. Subscription on event.
/// 3. Call event.
/// </summary>
public class CMenu : IMenuManager
{
    /// <summary>
    /// Logging sink for every method. The default constructor sets a no-op so no call needs a null
    /// check, and the other constructor needs a non-null value for the same reason.
    /// </summary>
    private Action<string> messageOutput;
    private Dictionary<string, BDData> dicEvents;

    /// <summary>
    /// Per-event record: the listeners live in uevent, and subscribers only keeps text labels for
    /// inspection through GetEventsDB.
    /// </summary>
    public class BDData
    {
        public BDData(Object registrator)
        {
            // Stores the registrator with its runtime type read once at construction, so a null
            // registrator throws NullReferenceException here.
            this.registrator = new KeyValuePair<Object, System.Type>(registrator, registrator.GetType());
            this.uevent = new UnityEvent();
            this.subscribers = new List<string>();
        }

        public KeyValuePair<Object, System.Type> registrator { get; private set; }
        public UnityEvent uevent { get; private set; }
        /// <summary>
        /// Labels are plain strings, so duplicates are kept and removal deletes only the first
        /// equal string.
        /// </summary>
        public List<string> subscribers { get; private set; }

        public void AddSubscriber(string subscriber)
        {
            subscribers.Add(subscriber);
        }

        public void RemoveSubscriber(string subscriber)
        {
            subscribers.Remove(subscriber);
        }

        public void AddListener(UnityAction action)
        {
            uevent.AddListener(action);
        }

        public void RemoveListener(UnityAction action)
        {
            uevent.RemoveListener(action);
        }
    }

    public CMenu()
    {
        dicEvents = new Dictionary<string, BDData>();
        messageOutput = (msg) => { };
    }

    public CMenu(Action<string> messageOutput)
    {
        dicEvents = new Dictionary<string, BDData>();
        this.messageOutput = messageOutput;
    }

    /// <summary>
    /// Метод регистрации глобального игрового события
    /// </summary>
    /// <param name="eventName"></param>
    public void RegistrateEvent(string eventName, Object registrator)
    {
        // A second registration of the same name keeps the first registrator and only logs, so
        // registering is idempotent.
        if (!dicEvents.ContainsKey(eventName))
        {
            messageOutput(string.Format("Created event with name \"{0}\".", eventName));
            dicEvents.Add(eventName, new BDData(registrator));
        }
        else
            messageOutput(string.Format("Event with name \"{0}\" alredy exist.", eventName));
    }

    /// <summary>
    /// // Подписаться на событие
    /// </summary>
    /// <param name="eventName"></param>
    /// <param name="action"></param>
    public void SubscribeOnEvent(string eventName, UnityAction action, Object subscriber)
    {
        // The subscriber becomes the registrator when it is the first to touch this event name.
        if (!dicEvents.ContainsKey(eventName))
            RegistrateEvent(eventName, subscriber);

        dicEvents[eventName].AddListener(action);
        // Label format is "subscriber: DeclaringType.Method()", and UnsubscribeFromEvent must
        // rebuild the same text to remove it, so both calls need the same subscriber and method.
        dicEvents[eventName].AddSubscriber(subscriber + ": " + action.Method.ReflectedType + "." + action.Method.Name + "()");
        messageOutput(string.Format("Action \"{0}\" attached to event \"{1}\".", action.ToString(), eventName));
    }

    /// <summary>
    /// Отписывается от указанного события
    /// </summary>
    /// <param name="eventName"></param>
    /// <param name="action"></param>
    public void UnsubscribeFromEvent(string eventName, UnityAction action, Object subscriber)
    {
        // Throws KeyNotFoundException when the event name was never registered, and does so before
        // any listener or label is touched.
        dicEvents[eventName].RemoveListener(action);
        dicEvents[eventName].RemoveSubscriber(subscriber + ": " + action.Method.ReflectedType + "." + action.Method.Name + "()");
        messageOutput(string.Format("Action \"{0}\" detached from event \"{1}\".", action.ToString(), eventName));
    }

    /// <summary>
    /// Привязывает метод вызова события к указанной кнопке.
    /// </summary>
    /// <param name="button"></param>
    /// <param name="eventName"></param>
    public void AttachEventToButton(string eventName, Button button)
    {
        // Wires the click to the event's Invoke, so every listener subscribed now or later runs on
        // click; the name must already be registered.
        button.onClick.AddListener(dicEvents[eventName].uevent.Invoke);
        messageOutput(string.Format("Event \"{0}\" attached to button \"{1}\".", eventName, button.name));
    }

    /// <summary>
    /// Отвязывает событие от нажатия на кнопку.
    /// </summary>
    /// <param name="eventName"></param>
    /// <param name="button"></param>
    public void DetachEventFromButton(string eventName, Button button)
    {
        // The new delegate to the same uevent.Invoke compares equal to the one added in
        // AttachEventToButton, which lets RemoveListener find it.
        button.onClick.RemoveListener(dicEvents[eventName].uevent.Invoke);
        messageOutput(string.Format("Event \"{0}\" detached from button \"{1}\".", eventName, button.name));
    }

    /// <summary>
    /// Возвращает метод вызова события.
    /// </summary>
    /// <param name="eventName"></param>
    /// <returns></returns>
    public UnityAction GetEventInvoke(string eventName)
    {
        // Lets callers fire the event directly without a button; an unknown name throws
        // KeyNotFoundException.
        return dicEvents[eventName].uevent.Invoke;
    }

    public Dictionary<string, BDData> GetEventsDB()
    {
        // Returns the live dictionary, not a copy, so changes by callers affect this manager.
        return dicEvents;
    }
}
