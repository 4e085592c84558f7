/*
 * Declares a serializable exception type whose three constructors pass an optional message and
 * inner exception straight to Exception.
 */
using System;

namespace lanviNix.Webservice
{
    [Serializable]
    class AcquireTokenException : Exception
    {
        public AcquireTokenException() : base()
        {   
        }

        public AcquireTokenException(String message) : base(message)
        {
        }

        public AcquireTokenException(String message, Exception innerException) :base(message, innerException)
        {  
        }
    }
}
