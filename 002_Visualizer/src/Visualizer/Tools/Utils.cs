using System;

namespace Visualizer.Tools
{
    /// <summary>
    /// этот код позаимствован из редактора.
    /// </summary>
    public static class Utils
    {
        /// <summary>
        /// Этот код позаимствован из редактора, нам нужно сделать сравнение из "login" с "id"
        /// </summary>
        public static Guid LoginToGuid(string login)
        {
            // string.GetHashCode is not stable across runtimes or processes on every platform, so
            // two sides comparing ids only agree when both hash in the same environment. A null
            // login throws here.
            int hashCode = login.GetHashCode();

            // The low 16 bits go into the third Guid field and the high 16 bits into the second.
            // For hashCode 0x12345678, h1 = 0x5678 and h2 = 0x1234, giving
            // ffffffff-1234-5678-0000-000000000000.
            ushort h1 = (ushort)(hashCode & 0xFFFF);
            // The shift is arithmetic, so a negative hash fills with ones before the mask. The
            // mask keeps only 16 bits, so the result still fits a ushort.
            ushort h2 = (ushort)(hashCode >> 16 & 0xFFFF);
            // Only 32 bits of the Guid vary, so different logins with equal hash codes map to the
            // same id.
            return new Guid(uint.MaxValue, h2, h1, 0, 0, 0, 0, 0, 0, 0, 0);
        }

    }

}
