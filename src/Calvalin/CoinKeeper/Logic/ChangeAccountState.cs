/*
 * Carries an email, a password and a change-account completion handler together as one object.
 */
namespace Calvalin.CoinKeeper.Logic
{
    public class ChangeAccountState
    {
        public string Email { get; set; }

        public string Password { get; set; }

        public ChangeAccountInfoCompletedEventHandler Callback { get; set; }
    }
}
