namespace App.Content
{
    using System;

    internal static class Constants
    {
        internal static class Hints
        {
            /// <summary>
            /// Separates the messages of an error and of its inner error.
            /// </summary>
            internal static readonly string C_SEPARATOR = Environment.NewLine;
        }
    }
}
