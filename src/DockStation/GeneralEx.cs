/*
 * Formats a seconds count as zero-padded minutes and seconds text.
 */
using UnityEngine;
 
namespace DockStation
{
    public static class GeneralEx
    {
        public static string ToTimeFormat(this float time) //Extension in float class.
        {
            int minutes = (int)(time / 60f);
            int secs = (int)(time % 60f);
 
            // Example: 125.7f gives minutes 2 and secs 5, so the result is "02 : 05".
            return (minutes < 10 ? "0" : string.Empty) + minutes + " : " + (secs < 10 ? "0" : string.Empty) + secs;
        }
    }
}
