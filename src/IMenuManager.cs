/*
 * Contract for named menu events: an object registers a name, which buttons can be attached to,
 * subscribers can add UnityAction handlers to, and callers can fetch as one invokable action.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using UnityEngine.Events;

public interface IMenuManager {

	void RegistrateEvent(string eventName, UnityEngine.Object registrator);
    void AttachEventToButton(string eventName, Button button);
    void DetachEventFromButton(string eventName, Button button);
    void SubscribeOnEvent(string eventName, UnityAction action, UnityEngine.Object subscriber);
    void UnsubscribeFromEvent(string eventName, UnityAction action, UnityEngine.Object subscriber);
    UnityAction GetEventInvoke(string eventName);
}
