/*
 * Contract for named input axes: read a value directly, or subscribe per Unity object to axis
 * values or named axis events, unsubscribing with that object.
 */
using System;
using UnityEngine;

public interface IInputManager {
    float GetAxisValue(string axisName);
    void SubscribeOnAxis(string axisName, Action<string, float> callback, UnityEngine.Object subscriber);
    void UnsubscribeFromAxis(string axisName, UnityEngine.Object subscriber);
    void SubscribeOnEvent(string axisName, string eventName, Action callback, UnityEngine.Object subscriber);
    void UnsubscribeFromEvent(string axisName, string eventName, UnityEngine.Object subscriber);
}
