using System;

namespace Brimeto.Ssi.Driver.CSharpDrivers.XSeries.Implementation
{
    /// <summary>
    /// A name holds characters a file or folder name must not hold; the message lists them.
    /// </summary>
    internal class InvalidCharacterException : ArgumentException
    {
        public InvalidCharacterException(string invalidCharacters)
            : base("The value holds characters that are not allowed: " + invalidCharacters)
        {
            InvalidCharacters = invalidCharacters;
        }

        public string InvalidCharacters { get; }
    }
}
