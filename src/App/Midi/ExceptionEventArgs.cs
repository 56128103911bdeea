/*
 * Carries an exception to event handlers, returning through Exception the same reference passed to
 * the constructor.
 */
using System;

namespace App.Midi
{
    public class ExceptionEventArgs : EventArgs
    {
        private Exception exception;

        public ExceptionEventArgs(Exception ex)
        {
            exception = ex;
        }

        public Exception Exception
        {
            get { return exception; }
        }

    }
}
