/*
 * Declares two callback signatures: an internal one taking a CandidateBatch, and a public one
 * taking SQL text and returning a bool.
 */
namespace App.Content
{
    internal delegate void CombinationHandler(CandidateBatch aCombination);
    public delegate bool SqlHandler(string aSQL);
}
