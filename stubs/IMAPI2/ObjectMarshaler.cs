// Stand-in for the SAFEARRAY and IEnumVARIANT marshalling of the IMAPI2 interop (VolumePathNames,
// MultisessionInterfaces, _NewEnum): Mono on Linux has neither, so these values cross the COM call as a handle
// to the managed object itself (caller and stand-in live in the same process).
using System;
using System.Runtime.InteropServices;

namespace IMAPI2.Interop
{
    public sealed class ObjectMarshaler : ICustomMarshaler
    {
        static readonly ObjectMarshaler s_instance = new ObjectMarshaler();

        public static ICustomMarshaler GetInstance(string cookie)
        {
            return s_instance;
        }

        public IntPtr MarshalManagedToNative(object managedObj)
        {
            return managedObj == null ? IntPtr.Zero : GCHandle.ToIntPtr(GCHandle.Alloc(managedObj));
        }

        public object MarshalNativeToManaged(IntPtr pNativeData)
        {
            return pNativeData == IntPtr.Zero ? null : GCHandle.FromIntPtr(pNativeData).Target;
        }

        public void CleanUpNativeData(IntPtr pNativeData)
        {
            if (pNativeData != IntPtr.Zero)
                GCHandle.FromIntPtr(pNativeData).Free();
        }

        public void CleanUpManagedData(object managedObj)
        {
        }

        public int GetNativeDataSize()
        {
            return IntPtr.Size;
        }
    }
}
