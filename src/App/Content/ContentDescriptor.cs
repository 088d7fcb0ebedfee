/*
 * Holds an execution phase, a hint string and an enabled flag, which the constructor sets and
 * callers can only read.
 */
using System;

namespace App.Content
{
    /// <summary>
    /// Модель хранения размеченного хинта
    /// </summary>
    public class ContentDescriptor
    {
        /// <summary>
        /// Stores arguments unchecked, so a null hints string stays null.
        /// </summary>
        public ContentDescriptor(ExecutionPhase type, string hints, bool enabled)
        {
            Type = type;
            Hints = hints;
            Enabled = enabled;
        }

        public ExecutionPhase Type { get; private set; }

        public string Hints { get; private set; }

        public bool Enabled { get; private set; }
    }
}
