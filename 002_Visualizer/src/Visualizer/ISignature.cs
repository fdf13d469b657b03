/*
 * COM-visible read-only view of one signature: signer Fio and Role, signed, valid and mine flags,
 * and SignDate with a HaveSignDate flag.
 */
using System;
using System.Runtime.InteropServices;

namespace Visualizer
{
    [Guid("A87F0BC0-CC06-42B7-893E-1852BB7D32AB")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface ISignature
    {
        string Fio { get; }

        string Role { get; }

        bool IsSigned { get; }

        bool HaveSignDate { get; }

        DateTime SignDate { get; }

        bool IsValid { get; }

        bool IsMine { get; }
    }
}
