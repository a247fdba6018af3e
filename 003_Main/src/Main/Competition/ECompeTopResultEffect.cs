using System;

namespace Main.Competition
{
    /// <summary>
    /// Type of system message top result effect.
    /// </summary>
    public enum ECompeTopResultEffect
    {
        /// <summary>
        /// Init.
        /// </summary>
        Init,
        None = Init,
        /// <summary>
        /// Playing.
        /// </summary>
        Playing,
        /// <summary>
        /// Played.
        /// </summary>
        Played,
    }
}
