/*
 * Carries an email, a password and a login completion handler together as one object.
 */
namespace Calvalin.CoinKeeper.Logic
{
	public class LoginState
	{
		public string Email { get; set; }

		public string Password { get; set; }

		public LoginAndroidCompletedEventHandler Callback { get; set; }
	}
}
