/*
 * Declares three parameterless calls that refresh recurring or missed notifications or change the
 * missed-notification language.
 */
namespace Calvalin.CoinKeeper.Logic
{
  public interface INotificationService
  {
    void UpdateRecurringNotifications();
    void UpdateMissedNotifications();
    void ChangeMissedNotificationsLanguage();
  }
}
