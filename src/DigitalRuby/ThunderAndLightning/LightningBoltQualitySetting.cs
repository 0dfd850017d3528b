namespace DigitalRuby.ThunderAndLightning
{
    /// <summary>
    /// Quality setting for the lightning bolt segment distance
    /// </summary>
    public enum LightningBoltQualitySetting
    {
        /// <summary>
        /// Use what the code says, ignore user quality settings
        /// </summary>
        UseScript,

        /// <summary>
        /// Limit to quality settings - allows the user to limit how many bolts are displayed and how far away not to display them at all
        /// </summary>
        LimitToQualitySetting
    }
}
