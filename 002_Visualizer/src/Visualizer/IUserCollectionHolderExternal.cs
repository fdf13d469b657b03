/*
 * COM-visible indexed user list; GetCount and GetUser return a bool success flag, with the result
 * in an out parameter.
 */
using System;
using System.Runtime.InteropServices;

namespace Visualizer
{
    [Guid("334611EB-1747-40D7-AED3-4E0E235B732D")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IUserCollectionHolderExternal
    {
        string GetLastError();

        bool GetCount(out int count);
        
        bool GetUser(int index, out IUserExternal currentUser);
    }
}
