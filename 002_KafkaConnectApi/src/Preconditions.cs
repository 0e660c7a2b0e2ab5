/*
 * Throws ArgumentException carrying the given message whenever the checked condition is false;
 * otherwise does nothing.
 */
using System;

namespace KafkaConnectApi
{
    public class Preconditions
    {
        public static void CheckArgument(bool expression, string errorMessage)
        {
            if (!expression)
            {
                throw new ArgumentException(errorMessage);
            }
        }
    }
}
