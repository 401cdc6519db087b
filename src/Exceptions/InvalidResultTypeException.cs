/*
 * TmException subclass with no added state, whose three constructors pass nothing, a message, or a
 * message and inner exception straight to the base.
 */
using System;

namespace Agilent.TMFramework.ComponentModel.Exceptions
{
    public class InvalidResultTypeException : TmException
    {
        public InvalidResultTypeException() : base()
        {
        }

        public InvalidResultTypeException(string message) : base(message)
        {
        }

        public InvalidResultTypeException(string message, Exception inner) : base(message, inner)
        {
        }
    }
}
