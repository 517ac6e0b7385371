/*
 * Exception carrying no message or inner exception; only its type names the condition.
 */
using System;

namespace NorlaNor.Windows.App.Exceptions
{
    public class NotAuthenticatedException : Exception
    {
        public NotAuthenticatedException() { }
    }
}
