/*
 * Guard checks that throw ArgumentNullException, ArgumentException or InvalidOperationException
 * when a condition fails. The string and object checks return the value, so they fit inline in
 * assignments.
 */
namespace Brimeto.Ems.Cross
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Argument and state checks that throw when a condition is not met.
    /// </summary>
    [Code(Developers.Peter)]
    public static class Requires
    {
        public static T NotNull<T>(T value, string parameterName) where T : class
        {
            if (value == null)
                throw new ArgumentNullException(parameterName);
            return value;
        }

        public static string NotNullOrEmpty(string value, string parameterName)
        {
            // Null is caught first, so a null string throws ArgumentNullException rather than
            // ArgumentException.
            NotNull(value, parameterName);
            if (value.Length == 0)
                throw new ArgumentException("The value cannot be empty.", parameterName);
            return value;
        }

        public static void NotNullOrEmpty(IEnumerable values, string parameterName)
        {
            NotNull(values, parameterName);
            // Only one step of a fresh enumerator is taken, so just the first element is read.
            if (!values.GetEnumerator().MoveNext())
                throw new ArgumentException("The collection cannot be empty.", parameterName);
        }

        public static string NotNullOrWhiteSpace(string value, string parameterName)
        {
            NotNull(value, parameterName);
            // Trim drops white space, so a string of blanks throws just as an empty one does.
            if (value.Trim().Length == 0)
                throw new ArgumentException("The value cannot be empty or white space.", parameterName);
            return value;
        }

        public static void NotNullEmptyOrNullElements<T>(IEnumerable<T> values, string parameterName) where T : class
        {
            // The collection is enumerated twice: once for the empty check and again by Any.
            NotNullOrEmpty(values, parameterName);
            if (values.Any(v => v == null))
                throw new ArgumentException("The collection cannot contain null elements.", parameterName);
        }

        public static void Argument(bool condition, string parameterName, string message, params object[] args)
        {
            if (!condition)
                throw new ArgumentException(Format(message, args), parameterName);
        }

        /// <summary>
        /// Used for the object's own state rather than an argument, hence
        /// InvalidOperationException.
        /// </summary>
        public static void ValidState(bool condition, string message, params object[] args)
        {
            if (!condition)
                throw new InvalidOperationException(Format(message, args));
        }

        /// <summary>
        /// Runs the same check as Argument under another name.
        /// </summary>
        public static void That(bool condition, string parameterName, string message, params object[] args)
        {
            Argument(condition, parameterName, message, args);
        }

        private static string Format(string message, object[] args)
        {
            // Without args the message is kept as is. With args it is formatted in the current
            // culture, unlike Log, which uses the invariant culture.
            return args == null || args.Length == 0 ? message : string.Format(message, args);
        }
    }
}
