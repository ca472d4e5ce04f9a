namespace CodeStage.AdvancedFPSCounter.Labels
{
    /// <summary>
    /// Describes anchoring options for FPS counter labels.
    /// </summary>
    public enum LabelAnchor : byte
    {
        /// <summary>
        /// Sets anchor to the upper left side of the screen.
        /// </summary>
        UpperLeft,
        /// <summary>
        /// Sets anchor to the upper right side of the screen.
        /// </summary>
        UpperRight,
        /// <summary>
        /// Sets anchor to the bottom left side of the screen.
        /// </summary>
        LowerLeft,
        /// <summary>
        /// Sets anchor to the bottom right side of the screen.
        /// </summary>
        LowerRight,
        /// <summary>
        /// Sets anchor to the upper middle position.
        /// </summary>
        UpperCenter,
        /// <summary>
        /// Sets anchor to the lower middle position.
        /// </summary>
        LowerCenter
    }
}
