namespace Calvalin.CoinKeeper.Data
{
    /// <summary>
    /// Colour of an expense by how its spending compares with the time gone in the period.
    /// </summary>
    public enum ExpenseColor
    {
        Gray,
        Red,
        Orange,
        Green,
        LightGreen,
        Blue,
    }
}
