using UnityEngine;
 
namespace DockStation
{
    public static class GeneralEx
    {
        public static string ToTimeFormat(this float time) //Extension in float class.
        {
            string str = null;
 
            int minutes = (int)(time / 60f);
            int secs = (int)(time % 60f);
 
            str = (minutes < 10 ? "0" : string.Empty) + minutes + " : " + (secs < 10 ? "0" : string.Empty) + secs;
            return str;
        }
    }
}
