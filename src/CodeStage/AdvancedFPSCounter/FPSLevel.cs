namespace CodeStage.AdvancedFPSCounter
{
    /// <summary>
    /// Describes FPS counter performance level in case of low FPS or high memory usage.
    /// </summary>
    public enum FPSLevel : byte
    {
        /// <summary>
        /// Everything is fine, FPS is high, memory usage is low.
        /// </summary>
        Normal,
        /// Low FPS or high memory usage.
        Warning,
        /// Really low FPS or critical memory usage.
        Critical
    }
}
