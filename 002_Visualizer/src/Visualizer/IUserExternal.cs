/*
 * COM-visible user whose login, Fio and role are each read through an out parameter with a bool
 * result.
 */
using System;
using System.Runtime.InteropServices;

namespace Visualizer
{
    [Guid("24833CD7-07E9-47A0-B17E-ADAD7B5B646F")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IUserExternal
    {
        string GetLastError();

        bool GetLogin(out string login);

        bool GetFio(out string fio);

        bool GetRole(out string role);
    }
}
