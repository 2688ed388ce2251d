// Stands in for the billing library's key interface, which the app project defines: the store's RSA public key.
namespace Calvalin.Droid.BillingV3
{
    public interface ISecurityKey
    {
    }
}
