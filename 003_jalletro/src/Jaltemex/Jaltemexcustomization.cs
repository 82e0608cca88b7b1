/*
 * Declares one part of a partial class with an empty parameterless constructor.
 */
namespace Jaltemex
{
    public partial class Jaltemexcustomization
    {
        /// <summary>
        /// Runs no setup of its own.
        /// </summary>
        public Jaltemexcustomization() { }
    }
}
