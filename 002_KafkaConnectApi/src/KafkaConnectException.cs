/*
 * Formats failures as, e.g., "StatusCode:404, StatusDescription:Not Found,".
 */
using System;

namespace KafkaConnectApi
{
    public class KafkaConnectException : Exception
    {
        public KafkaConnectException(string message, int code) : base($"StatusCode:{code}, StatusDescription:{message}")
        {
        }
    }
}
