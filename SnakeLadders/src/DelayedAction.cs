/*
 * Runs a callback once, on the WPF dispatcher thread, after a delay in milliseconds. The
 * constructor wires a DispatcherTimer to the tick handler and Start enables it. The tick disables
 * the timer before calling the callback with the stored argument, and logs any exception instead
 * of rethrowing it. DelayedCall builds and starts one in a single call.
 */
using Microsoft.Win32;
using NLog;
using System;
using System.Windows;
using System.Windows.Threading;

namespace SnakeLadders
{
    public class DelayedAction
    {
        private static Logger logger = LogManager.GetCurrentClassLogger();
        DispatcherTimer mTimer;
        Action<object> mFunc;
        object mArg;


        public DelayedAction(Action<object> aFunc, object aArg, int aMs)
        {
            mFunc = aFunc;
            mArg = aArg;
            mTimer = new DispatcherTimer();
            mTimer.Tick += new EventHandler(DelayedActionTick);
            // The delay counts from when Start enables the timer, not from construction.
            mTimer.Interval = TimeSpan.FromMilliseconds(aMs);
        }

        public void Start()
        {
            mTimer.IsEnabled = true;
        }


        private void DelayedActionTick(object sender, EventArgs e)
        {
            // Disable so the action runs only once
            mTimer.IsEnabled = false;
            try
            {
                mFunc(mArg);
            } catch (Exception ex)
            {
                logger.Error("DelayedActionTick: got ex: " + ex);
            }
        }

        public static void DelayedCall(Action<object> aFunc, object aArg, int aMs)
        {
            DelayedAction d = new DelayedAction(aFunc, aArg, aMs);
            d.Start();
        }

    }
}
