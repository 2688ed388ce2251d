using System;

namespace Calvalin.CoinKeeper.Logic
{
  /// <summary>
  /// Carries subject, message, attachment and recipients as strings, with Show to present them and
  /// a Finished event.
  /// </summary>
  public interface IMailSender
  {
    event Action Finished;

    string Subject { get; set; }
    string Message { get; set; }
    string Attachment { get; set; }
    string Recipients { get; set; }

    void Show();
  }
}
