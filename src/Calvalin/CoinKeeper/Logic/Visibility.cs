/*
 * Two states: Visible is 0 and so the type's default, and Hidden is 1.
 */
namespace Calvalin.CoinKeeper.Logic
{
  public enum Visibility
  {
    Visible,
    Hidden,
  }
}
