/* Stand-in for Windows' ole32.dll (COM runtime), built into libole32.so by ComRuntime.csproj.
   Mono creates a [ComImport] class by calling CoCreateInstance in "ole32"; here it hands the request to the
   managed class factory that Stubs.ComRuntime.ComServers registers once through ComRuntime_SetClassFactory. */

typedef int (*ClassFactory)(const void *rclsid, const void *riid, void **ppv);

static ClassFactory s_pfnFactory;

void ComRuntime_SetClassFactory(ClassFactory pfnFactory)
{
	s_pfnFactory = pfnFactory;
}

int CoCreateInstance(const void *rclsid, void *pUnkOuter, unsigned int dwClsContext, const void *riid, void **ppv)
{
	if (!s_pfnFactory)
	{
		*ppv = 0;
		return (int)0x80040154; /* REGDB_E_CLASSNOTREG */
	}
	return s_pfnFactory(rclsid, riid, ppv);
}
