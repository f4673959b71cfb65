/*
 * Event data that carries one error message string, set once in the constructor.
 */
using System;

namespace Devart.SytaTor.FindInvalidObjects.Srategies
{
    public class ErrorEventArgs : EventArgs
    {
        private readonly string _errorMessage;

        public ErrorEventArgs(string errorMessage)
        {
            _errorMessage = errorMessage;
        }

        public string ErrorMessage
        {
            get { return _errorMessage; }
        }
    }
}
