/*
 * Exception subclass of TmException that adds no members; each constructor forwards its arguments
 * unchanged to the matching base constructor.
 */
using System;

namespace Agilent.TMFramework.ComponentModel.Exceptions
{
    public class InvalidComparisonTypeException : TmException
    {
        public InvalidComparisonTypeException() : base()
        {
        }

        public InvalidComparisonTypeException(string message) : base(message)
        {
        }

        public InvalidComparisonTypeException(string message, Exception inner) : base(message, inner)
        {
        }
    }
}
