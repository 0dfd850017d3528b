using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using BravoMex.AndroidGoodies;
using DockStation;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// A player's input and the device's answers, one typed command a line; everything the game and the
/// stand-ins do is written to standard output.
/// </summary>
public class CommandRunner
{
    static readonly CultureInfo Invariant = CultureInfo.InvariantCulture;

    /// <summary>
    /// Runs one command; false for quit.
    /// </summary>
    public bool Execute(string line)
    {
        var words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0 || words[0].StartsWith("#"))
            return true;
        string rest = string.Join(" ", words.Skip(1));
        try
        {
            switch (words[0])
            {
                case "quit":
                    return false;
                case "wait":
                    Engine.Run(float.Parse(words[1], Invariant));
                    break;
                case "click":
                    Click(rest);
                    break;
                case "down":
                case "up":
                    Pointer(rest, words[0] == "down");
                    break;
                case "toggle":
                    Find(rest).GetComponent<Toggle>().isOn = true;
                    break;
                case "call":
                    Call(Find(words[1]), words[2], words.Skip(3).FirstOrDefault());
                    break;
                case "tilt":
                    Input.acceleration = new Vector3(float.Parse(words[1], Invariant), float.Parse(words[2], Invariant), float.Parse(words[3], Invariant));
                    break;
                case "show":
                    Show(Find(rest));
                    break;
                case "prefs":
                    foreach (var pref in PlayerPrefs.All)
                        Console.WriteLine("[prefs] " + pref.Key + " = " + Convert.ToString(pref.Value, Invariant));
                    break;
                case "grant":
                    AGPermissions.Granted.Add(rest);
                    break;
                case "deny":
                    AGPermissions.Denying.Add(rest);
                    break;
                case "noflashlight":
                    AGFlashLight.Present = false;
                    break;
                case "device":
                    AndroidJavaObject.DeviceId = rest;
                    break;
                case "install":
                    AndroidJavaObject.InstalledPackages.Add(rest);
                    break;
                case "offline":
                case "online":
                    Application.internetReachability = words[0] == "online" ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
                    break;
                case "remote":
                    RemoteSettings.Set(words[1], string.Join(" ", words.Skip(2)));
                    break;
                case "adresult":
                    Advertisement.NextResult = (ShowResult)Enum.Parse(typeof(ShowResult), rest);
                    break;
                case "dialog":
                    if (!AGAlertDialog.Press(rest))
                        Console.WriteLine("no open dialog has a button \"" + rest + "\"");
                    break;
                case "prebuild":
                    foreach (var module in PreBuildConfig.CallUpdateParameters())
                    {
                        foreach (var group in module.Value)
                            Console.WriteLine("[prebuild] " + module.Key.Name + " " + group.Key + ": " + string.Join(", ", group.Value.Select(p => p.Key + "=" + p.Value)));
                    }
                    break;
                default:
                    Console.WriteLine("unknown command: " + words[0]);
                    break;
            }
        }
        catch (CommandException e)
        {
            Console.WriteLine(e.Message);
        }
        catch (Exception e)
        {
            Debug.LogError((e.InnerException ?? e).GetType().Name + ": " + (e.InnerException ?? e).Message);
        }
        return true;
    }

    /// <summary>
    /// An object by name (active ones first) or by a path "name/child/...".
    /// </summary>
    static GameObject Find(string path)
    {
        var names = path.Split(new[] { '/' }, 2);
        var found = Resources.FindObjectsOfTypeAll<GameObject>().Where(g => g.name == names[0]).OrderByDescending(g => g.activeInHierarchy).FirstOrDefault();
        if (found != null && names.Length > 1)
            found = found.transform.Find(names[1])?.gameObject;
        if (found == null)
            throw new CommandException("no object " + path);
        return found;
    }

    static void Click(string name)
    {
        var button = Find(name).GetComponent<Button>();
        if (button == null || !button.isActiveAndEnabled)
            Console.WriteLine(name + " cannot be clicked now");
        else
            button.onClick.Invoke();
    }

    static void Pointer(string name, bool down)
    {
        foreach (var handler in Find(name).GetComponents<Behaviour>().Where(b => b.isActiveAndEnabled))
        {
            if (down && handler is IPointerDownHandler press)
                press.OnPointerDown(new PointerEventData());
            if (!down && handler is IPointerUpHandler release)
                release.OnPointerUp(new PointerEventData());
        }
    }

    static void Call(GameObject go, string methodName, string argument)
    {
        foreach (var component in go.GetComponents<Component>())
        {
            var method = component.GetType().GetMethods().FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == (argument == null ? 0 : 1));
            if (method == null)
                continue;
            var arguments = argument == null ? null : new[] { Convert.ChangeType(argument, method.GetParameters()[0].ParameterType, Invariant) };
            method.Invoke(component, arguments);
            return;
        }
        throw new CommandException(go.name + " has no method " + methodName);
    }

    const string DefaultLayout = "anchors (0.00, 0.00)-(1.00, 1.00) position (0.00, 0.00, 0.00) scale (1.00, 1.00, 1.00)";

    static string F(float value)
    {
        return value.ToString("0.###", Invariant);
    }

    /// <summary>
    /// What a player would see of the object.
    /// </summary>
    static void Show(GameObject go)
    {
        var parts = new List<string> { go.activeInHierarchy ? "active" : "inactive" };
        foreach (var component in go.GetComponents<Component>())
        {
            switch (component)
            {
                case RectTransform rect:
                    var layout = "anchors " + rect.anchorMin + "-" + rect.anchorMax + " position " + rect.localPosition + " scale " + rect.localScale;
                    if (layout != DefaultLayout)
                        parts.Add(layout);
                    break;
                case Text text:
                    parts.Add("text \"" + text.text + "\" alpha " + F(text.color.a));
                    break;
                case Image image:
                    parts.Add("image " + (image.sprite != null ? image.sprite.name : "-") + " fill " + F(image.fillAmount) + " alpha " + F(image.color.a));
                    break;
                case _2dxFX_HSV hsv:
                    parts.Add("hsv " + F(hsv._HueShift) + "/" + F(hsv._Saturation) + "/" + F(hsv._ValueBrightness) + " alpha " + F(hsv._Alpha));
                    break;
                case _2dxFX_EnergyBar bar:
                    parts.Add("bar " + F(bar.BarProgress));
                    break;
                case _2dxFX_DesintegrationFX dust:
                    parts.Add("desintegration " + F(dust.Desintegration));
                    break;
                case AudioSource audio:
                    parts.Add(audio.isPlaying ? "playing " + audio.clip.name : "silent");
                    break;
                case Animation animation:
                    parts.Add(animation.isPlaying ? "animating " + animation.playing.name : "still");
                    break;
                case a_Switcher switcher:
                    parts.Add("option " + switcher.variable + " \"" + switcher.varText.text + "\"");
                    break;
                case Button button:
                    parts.Add("button " + (button.enabled ? "enabled" : "disabled"));
                    break;
                case Toggle toggle:
                    parts.Add(toggle.isOn ? "on" : "off");
                    break;
                case Slider slider:
                    parts.Add("slider " + F(slider.value));
                    break;
                case AWeaponController weapon:
                    parts.Add(weapon.IsActive ? "weapon on" : "weapon off");
                    break;
                case Renderer renderer:
                    foreach (var material in renderer.materials)
                    {
                        foreach (var property in Enum.GetNames(typeof(RFX4_ShaderProperties)).Where(material.HasProperty))
                            parts.Add(property + " " + material.GetColor(property) + " hue " + F(RFX4_ColorHelper.ColorToHSV(material.GetColor(property)).H));
                    }
                    break;
                case RFX4_TransformMotion aura:
                    parts.Add("aura hue " + F(aura.HUE));
                    break;
                case RFX4_RaycastCollision hit:
                    parts.Add("hit hue " + F(hit.HUE));
                    break;
            }
        }
        Console.WriteLine("[show] " + go.name + ": " + string.Join("; ", parts));
    }
}

/// <summary>
/// A command that names nothing there: told to the player, not logged.
/// </summary>
public class CommandException : Exception
{
    public CommandException(string message) : base(message)
    {
    }
}
