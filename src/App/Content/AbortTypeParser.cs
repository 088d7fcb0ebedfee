namespace App.Content
{
    using System;

    internal static class AbortTypeParser
    {
        /// <summary>
        /// Reads the abort type that a cancellation carries in its message; the default value when it carries none.
        /// </summary>
        internal static T Parse<T>(string aText) where T : struct
        {
            T value;
            return Enum.TryParse(aText, out value) ? value : default(T);
        }
    }
}
