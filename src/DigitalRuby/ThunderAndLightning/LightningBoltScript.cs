using System;
using UnityEngine;
using Random = UnityEngine.Random;

namespace DigitalRuby.ThunderAndLightning
{
    /// <summary>
    /// This is a struct, so a segment read from an array or list is a copy. Changes take effect
    /// only once the copy is written back.
    /// </summary>
    public struct LightningBoltSegment
    {
        public Vector3 Start;
        public Vector3 End;

        public override string ToString()
        {
            return Start.ToString() + ", " + End.ToString();
        }
    }

    /// <summary>
    /// Maximum quality for the lightning
    /// </summary>
    public class LightningQualityMaximum
    {
        /// <summary>
        /// Maximum generations property override
        /// </summary>
        public int MaximumGenerations { get; set; }

        /// <summary>
        /// Maximum light percent override
        /// </summary>
        public float MaximumLightPercent { get; set; }

        /// <summary>
        /// Maximum shadow percent override
        /// </summary>
        public float MaximumShadowPercent { get; set; }
    }
}
