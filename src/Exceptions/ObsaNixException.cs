/*
 * Exception type carrying only a message string, which is forwarded unchanged to Exception.
 */
using System;
namespace VallaVo
{
    public class ObsaNixException : Exception
    {
        public ObsaNixException(string message) : base(message)
        {
        }
    }
}
