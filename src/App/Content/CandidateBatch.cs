namespace App.Content
{
    using System.Collections.Generic;

    /// <summary>
    /// The hints of one combination of candidates, in order.
    /// </summary>
    internal class CandidateBatch : List<string>
    {
    }
}
