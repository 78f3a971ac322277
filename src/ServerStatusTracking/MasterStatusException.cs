using System;

namespace Torrimex.Navsuite.ServerStatusTracking
{
    /// <summary>
    /// Thrown where a change needs the master station and this station is not it.
    /// </summary>
    public class MasterStatusException : Exception
    {
    }
}
