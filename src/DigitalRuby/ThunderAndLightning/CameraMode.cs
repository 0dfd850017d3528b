namespace DigitalRuby.ThunderAndLightning
{
    /// <summary>
    /// Camera mode
    /// </summary>
    public enum CameraMode
    {
        /// <summary>
        /// Automatic (supports all 3 main camera modes - default)
        /// </summary>
        Auto,

        /// <summary>
        /// Perspective
        /// </summary>
        Perspective,

        /// <summary>
        /// Orthographic XY
        /// </summary>
        OrthographicXY,

        /// <summary>
        /// Orthographic XZ
        /// </summary>
        OrthographicXZ,

        /// <summary>
        /// Unknown
        /// </summary>
        Unknown
    }
}
