/*
 * Logger that discards everything except Error, whose text goes to the console; the opt arguments
 * are never used, and GetLog always returns an empty string.
 */
using System;

namespace CoinKeeper.Logic.Logger
{
    public class EmptyLogger : ILog
    {
        public EmptyLogger()
        {
        }

        public void Trace()
        {
          
        }

        public void Debug(string text, params object[] opt)
        {
         
        }

        public void Error(string text, params object[] opt)
        {

            Console.WriteLine(text);
           
        }

        public void Fatal(Exception ex)
        {
            
        }

        public string GetLog()
        {
            return string.Empty;
        }
    }
}
