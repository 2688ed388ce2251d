/*
 * Carries an email, a password and a registration completion handler together as one object.
 */
namespace Calvalin.CoinKeeper.Logic
{
	public class RegisterState
	{
		public string Email { get; set; }

		public string Password { get; set; }

		public RegisterAndroidCompletedEventHandler Callback { get; set; }
	}
}
