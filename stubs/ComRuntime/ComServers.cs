// Stand-in for Windows' COM class registration (what an installer writes under HKCR\CLSID) and the class factory that
// CoCreateInstance uses: stand-in objects are registered by CLSID; libole32.so (ole32.c) calls back Create, which
// makes the object and hands out its COM interface, so `new` of an interop coclass gives an RCW over it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Stubs.ComRuntime
{
	public static class ComServers
	{
		private const int REGDB_E_CLASSNOTREG = unchecked((int)0x80040154);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		private delegate int ClassFactory(ref Guid rclsid, ref Guid riid, out IntPtr ppv);

		[DllImport("ole32", CallingConvention = CallingConvention.Cdecl)]
		private static extern void ComRuntime_SetClassFactory(ClassFactory pfnFactory);

		[DllImport("libdl.so.2")]
		private static extern IntPtr dlopen(string strFile, int nMode);

		private static readonly Dictionary<Guid, Func<object>> s_dicServers = new Dictionary<Guid, Func<object>>();
		private static ClassFactory s_pfnFactory;

		public static void Register(Guid clsid, Func<object> create)
		{
			lock (s_dicServers)
			{
				if (s_pfnFactory == null)
				{
					LoadOle32();
					ClassFactory pfnFactory = Create;
					SetClassFactory(pfnFactory);
					s_pfnFactory = pfnFactory;
				}
				s_dicServers[clsid] = create;
			}
		}

		// libole32.so lies beside ComRuntime.dll (copied there by the build). Loading it once by its full path lets every
		// later lookup of "ole32" / "ole32.dll" (mscorlib's CoCreateInstance included) find it by its soname, also when
		// the assembly runs from a shadow copy (test runners) or the library is not on LD_LIBRARY_PATH.
		private static void LoadOle32()
		{
			const int RTLD_NOW = 2, RTLD_GLOBAL = 0x100;
			foreach (string strDir in new[] { Path.GetDirectoryName(new Uri(typeof(ComServers).Assembly.CodeBase).LocalPath), AppDomain.CurrentDomain.BaseDirectory })
			{
				string strPath = Path.Combine(strDir, "libole32.so");
				if (File.Exists(strPath) && dlopen(strPath, RTLD_NOW | RTLD_GLOBAL) != IntPtr.Zero)
					return;
			}
		}

		// Kept out of Register so that Mono resolves "ole32" only after LoadOle32 has run.
		[MethodImpl(MethodImplOptions.NoInlining)]
		private static void SetClassFactory(ClassFactory pfnFactory)
		{
			ComRuntime_SetClassFactory(pfnFactory);
		}

		private static int Create(ref Guid rclsid, ref Guid riid, out IntPtr ppv)
		{
			ppv = IntPtr.Zero;
			Func<object> create;
			lock (s_dicServers)
			{
				if (!s_dicServers.TryGetValue(rclsid, out create))
					return REGDB_E_CLASSNOTREG;
			}
			try
			{
				IntPtr pUnk = Marshal.GetIUnknownForObject(create());
				try
				{
					return Marshal.QueryInterface(pUnk, ref riid, out ppv);
				}
				finally
				{
					Marshal.Release(pUnk);
				}
			}
			catch (Exception ex)
			{
				return Marshal.GetHRForException(ex);
			}
		}
	}
}
