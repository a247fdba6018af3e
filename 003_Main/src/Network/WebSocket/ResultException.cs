using System;
using UnityEngine;

namespace Network.WebSocket
{
    /// <summary>
    /// Exception carrying a server packet.Result, read back through Result(); no message or inner
    /// exception is set.
    /// </summary>
    public class ResultException : Exception
    {
        private packet.Result result;
        public ResultException(packet.Result result)
        {
            this.result = result;
        }

        public packet.Result Result()
        {
            return this.result;
        }
    }
}
