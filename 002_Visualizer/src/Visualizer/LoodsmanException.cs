/*
 * Exception that carries only a message, handed unchanged to the base Exception.
 */
using System;

namespace Visualizer
{
    internal class LoodsmanException : Exception
    {
        public LoodsmanException(string errorMsg)
            : base(errorMsg)
        { }
    }
}
