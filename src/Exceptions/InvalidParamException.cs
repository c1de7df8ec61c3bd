/*
 * Exception carrying only a message, which is passed unchanged to the base Exception.
 */
using System;
namespace VallaVo
{
    public class InvalidParamException : Exception
    {
        public InvalidParamException(string message) : base(message)
        {
        }
    }
}
