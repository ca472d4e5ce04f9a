namespace CodeStage.AdvancedFPSCounter
{
    /// <summary>
    /// FPS counter operation mode.
    /// </summary>
    public enum OperationMode : byte
    {
        /// <summary>
        /// Completely removes counter labels from the scene and stops internal calculations.
        /// </summary>
        Disabled,
        /// <summary>
        /// Creates counter labels on scene start and continues its background operation.
        /// </summary>
        Background,
        /// <summary>
        /// Creates and removes counter labels and continues it's operation when you need to show or hide it.
        /// </summary>
        Normal
    }
}
