namespace Moments
{
    using UnityEngine;

    /// <summary>
    /// set Inspector panel minimum value
    /// </summary>
    public sealed class MinAttribute : PropertyAttribute
    {
        /// <summary>
        /// minimum value
        /// </summary>
        public readonly float min;


        /// <summary>
        /// Initialize attribute
        /// </summary>
        /// <param name="min">minimum value</param>
        public MinAttribute(float min)
        {
            // Set only here, since attribute arguments must be compile-time constants.
            this.min = min;
        }
    }
}
