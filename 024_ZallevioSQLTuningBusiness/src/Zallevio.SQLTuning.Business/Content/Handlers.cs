namespace App.Content
{
    internal delegate void CombinationHandler(Combination aCombination);
    public delegate bool SqlHandler(string aSQL);
}
