/*
 * Checks email syntax and turns a completed server call into a success flag or a localized error
 * text. IsValid and GetErrorMessage test the same conditions in the same order: cancellation,
 * error, missing response, then the result code. The two therefore agree on which cases fail.
 */
using System.Net.Mail;

using Calvalin.CoinKeeper.Data;

namespace Calvalin.CoinKeeper.Logic
{
    /// <summary>
    /// Класс устанавливает корректность аргументов подключению.
    /// </summary>
    public static class ResponseValidator
    {
        /// <summary>
        /// Валидация email.
        /// </summary>
        /// <param name="email">Email адрес.</param>
        /// <returns>Email адрес корректен.</returns>
        public static bool IsValidEmail(string email)
        {
            // MailAddress throws for null, empty or badly formed input, and every such exception
            // becomes false. Forms it accepts, such as a display name with an address in angle
            // brackets, also count as valid.
            try
            {
                new MailAddress(email);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Валидация ответа от сервера.
        /// </summary>
        /// <param name="args">Аргументы.</param>
        /// <returns>Ответ валиден.</returns>
        public static bool IsValid(CallCompletedEventArgs args)
        {
            // Returns true only when the call was not cancelled, has no error, has a response, and
            // the result is OK. Result is read only after HasResponse is confirmed.
            if (args.Cancelled)
            {
                return false;
            }

            if (args.Error != null)
            {
                return false;
            }

            if (!args.HasResponse)
            {
                return false;
            }

            return (args.Result == Proto.Result.OK);
        }

        /// <summary>
        /// Текст ошибки по ответу от сервера.
        /// </summary>
        /// <param name="args">Аргументы.</param>
        /// <returns>Текст ошибки.</returns>
        public static string GetErrorMessage(CallCompletedEventArgs args)
        {
            // Cancellation is checked first, so a cancelled call that also carries an error is
            // reported as no internet connection.
            if (args.Cancelled)
            {
                return Text.Current.NoInternetConnection;
            }

            if (args.Error != null)
            {
                return Text.Current.ServerError;
            }

            if (!args.HasResponse)
            {
                return Text.Current.ServerError;
            }

            // Returns an empty string both for OK and for any result not listed below. An empty
            // message alone does not prove success, so IsValid decides that.
            switch (args.Result)
            {
                case Proto.Result.OK:
                    return string.Empty;
                case Proto.Result.Error:
                    return Text.Current.ServerError;
                case Proto.Result.WrongCredential:
                    return Text.Current.WrongCredential;
                case Proto.Result.IncompatibleVersion:
                    return Text.Current.IncompatibleVersion;
                case Proto.Result.EmailExists:
                    return Text.Current.EmailAlreadyInUse;
                case Proto.Result.EmailNotExists:
                    return Text.Current.EmailNotExists;
                case Proto.Result.TooManyDevicesPerUser:
                    return Text.Current.DevicesLimitExceeded;
                default:
                    return string.Empty;
            }
        }
    }
}
