// Stand-in for the Android device plug-in (BravoMex.AndroidGoodies): permissions the host grants
// or denies, a flashlight and vibrator that write a line as they act, and a native dialog that
// stays open until the host presses one of its buttons.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace BravoMex.AndroidGoodies
{
    public static class AGPermissions
    {
        public enum PermissionStatus
        {
            Granted,
            Denied,
            DeniedAndDontAskAgain
        }

        public class PermissionRequestResult
        {
            public string Permission;
            public PermissionStatus Status;
        }

        public static readonly HashSet<string> Granted = new HashSet<string>();
        public static readonly HashSet<string> Denying = new HashSet<string>();

        internal static void ResetState()
        {
            Granted.Clear();
            Denying.Clear();
        }

        /// <summary>
        /// Only permissions granted through RequestPermissions since the last reset count here; on
        /// a device the answer comes from Android's own record.
        /// </summary>
        public static bool IsPermissionGranted(string permission)
        {
            return Granted.Contains(permission);
        }

        /// <summary>
        /// Answers on a later frame: Granted for each permission unless the device denies it.
        /// </summary>
        public static void RequestPermissions(string[] permissions, Action<PermissionRequestResult[]> onRequestPermissionsResults)
        {
            Console.WriteLine("[device] permissions asked: " + string.Join(", ", permissions));
            Engine.CallLater(() =>
            {
                // No system prompt appears, and the status is never DeniedAndDontAskAgain here; on
                // a device the user answers each permission.
                var results = permissions.Select(p => new PermissionRequestResult
                {
                    Permission = p,
                    Status = Denying.Contains(p) ? PermissionStatus.Denied : PermissionStatus.Granted
                }).ToArray();
                foreach (var result in results.Where(r => r.Status == PermissionStatus.Granted))
                    Granted.Add(result.Permission);
                onRequestPermissionsResults(results);
            });
        }
    }

    public static class AGFlashLight
    {
        public static bool Present;
        public static bool IsOn;

        static AGFlashLight()
        {
            ResetState();
        }

        internal static void ResetState()
        {
            Present = true;
            IsOn = false;
        }

        /// <summary>
        /// Returns the host's Present flag, true after a reset, instead of asking the device's
        /// camera hardware.
        /// </summary>
        public static bool HasFlashlight()
        {
            return Present;
        }

        public static void Enable()
        {
            IsOn = true;
            Console.WriteLine("[device] flashlight on");
        }

        public static void Disable()
        {
            IsOn = false;
            Console.WriteLine("[device] flashlight off");
        }
    }

    public static class AGVibrator
    {
        public static void Vibrate(long durationInMillis)
        {
            Console.WriteLine("[device] vibrate " + durationInMillis + " ms");
        }
    }

    public static class AGAlertDialog
    {
        static Dictionary<string, Action> openButtons;

        internal static void ResetState()
        {
            openButtons = null;
        }

        public static void ShowMessageDialog(string title, string message, string positiveButtonText, Action onPositiveButtonClick,
            string negativeButtonText, Action onNegativeButtonClick, string neutralButtonText, Action onNeutralButtonClick)
        {
            openButtons = new Dictionary<string, Action>
            {
                { positiveButtonText, onPositiveButtonClick },
                { negativeButtonText, onNegativeButtonClick },
                { neutralButtonText, onNeutralButtonClick }
            };
            Console.WriteLine("[dialog] " + title + ": " + message + " [" + string.Join("] [", openButtons.Keys) + "]");
        }

        /// <summary>
        /// The host presses a button of the open dialog by its text; false when there is none.
        /// </summary>
        public static bool Press(string buttonText)
        {
            Action action;
            if (openButtons == null || !openButtons.TryGetValue(buttonText, out action))
                return false;
            openButtons = null;
            action();
            return true;
        }
    }
}
