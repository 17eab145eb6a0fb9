using System;
using System.Windows;

namespace SnakeLadders
{
    /// <summary>
    /// Wrappers that catch, log and display exceptions so they do not leave UI handlers.
    /// </summary>
    public static class WinCommon
    {
        private static NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();
        #region Error helping code

        /// <summary>
        /// obal public method with a try catch and error handling static code
        /// </summary>
        /// <param name="aMethod"></param>
        /// <param name="aArg"></param>
        /// <param name="aCaller"></param>
        /// <param name="aDesc"></param>
        public static void Arg1ExceptionLogging(Utility.Arg1Action aMethod, Object aArg, string aCaller, string aDesc)
        {
            try
            {
                // Any exception ends here. It is logged with aCaller and shown, and the call
                // returns normally, so the caller cannot tell it failed.
                aMethod(aArg);
            }
            catch (Exception ex)
            {
                logger.Error(aCaller + ": got ex: " + ex);
                // Shows the full exception text including the stack trace.
                MessageBox.Show(aDesc + " got ex: " + ex, "Error");
            }
        }

        /// <summary>
        /// obal public method with a try catch and error handling static code
        /// </summary>
        /// <param name="aMethod"></param>
        /// <param name="aArg1"></param>
        /// <param name="aArg2"></param>
        /// <param name="aCaller"></param>
        /// <param name="aDesc"></param>
        public static void Arg2ExceptionLogging(Utility.Arg2Action aMethod, Object aArg1, Object aArg2, string aCaller, string aDesc)
        {
            try
            {
                aMethod(aArg1, aArg2);
            }
            catch (Exception ex)
            {
                logger.Error(aCaller + ": got ex: " + ex);
                MessageBox.Show(aDesc + " got ex: " + ex, "Error");
            }
        }

        /// <summary>
        /// obal public method with a try catch and error handling static code
        /// </summary>
        /// <param name="aMethod"></param>
        /// <param name="aCaller"></param>
        /// <param name="aDesc"></param>
        public static void ButtonActionExceptionLogging(Utility.ButtonAction aMethod, string aCaller, string aDesc)
        {
            try
            {
                aMethod();
            }
            catch (Exception ex)
            {
                logger.Error(aCaller + ": got ex: " + ex);
                // Unlike the two wrappers above, this dialog shows only the message, while the log
                // keeps the full exception.
                MessageBox.Show(aDesc + " got ex: " + ex.Message, "Error");
            }
        }

        #endregion Error helping code
    }
}
