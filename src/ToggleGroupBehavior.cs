/*
 * Maps each toggle in a ToggleGroup to a string and exposes the selected string as value.
 * AddToggleToGroup keeps toggles and strings in two parallel lists. When a toggle turns on, the
 * string of the first toggle found on becomes value and onValueChanged fires. Setting value moves
 * the toggles to match without raising the event.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

[RequireComponent(typeof(ToggleGroup))]
public class ToggleGroupBehavior : MonoBehaviour {
    [Serializable]
    public class MyStringEvent : UnityEngine.Events.UnityEvent<string> { }

    private ToggleGroup group;
    private List<Toggle> lstToggles;
    private List<string> lstValues;
    private bool busy = false;
    private string value_ = string.Empty;
    public MyStringEvent onValueChanged = new MyStringEvent();
    public string value {
        get { return value_; }
        set { SetValue(value); }
    }

    void Awake() {
        // The lists are private, so they are rebuilt here when missing; AddToggleToGroup needs
        // Awake to have run first.
        if (lstValues == null || lstToggles == null)
            CreateLists();
    }

    void Reset() {
        CreateLists();
    }

    private void CreateLists() {
        if (onValueChanged == null)
            onValueChanged = new MyStringEvent();
        group = GetComponent<ToggleGroup>();
        lstToggles = new List<Toggle>();
        lstValues = new List<string>();
        value_ = string.Empty;
    }

    public void AddToggleToGroup(Toggle toggle, string value) {
        toggle.group = group;
        toggle.onValueChanged.AddListener(ToggleChanged);
        lstValues.Add(value);
        lstToggles.Add(toggle);
    }

    private void ToggleChanged(bool value) {
        // Set during SetValue, so the toggle callbacks it triggers raise no onValueChanged.
        if (busy)
            return;
        // Only turn-on events report, because an off event carries no new selection.
        if (value) {
            for (int i = 0; i < lstToggles.Count; ++i) {
                if (lstToggles[i].isOn) {
                    value_ = lstValues[i];
                    break;
                }
            }
            onValueChanged.Invoke(value_);
        }
    }

    private void SetValue(string value) {
        busy = true;
        value_ = value;
        for (int i = 0; i < lstToggles.Count; ++i)
            lstToggles[i].isOn = lstValues[i] == value;
        busy = false;
    }
}
