/* Stand-in for Windows' shlwapi.dll SHCreateStreamOnFile, built into libshlwapi.so by stubs/IMAPI2/IMAPI2.csproj.
   The stream itself is managed (Stubs.IMAPI2.ShellStreams, registered once through Shlwapi_SetStreamOpener); this
   file wraps it in a native IStream that forwards every call, so the caller gets a real COM object (an RCW that
   Marshal.ReleaseComObject accepts) rather than the managed object back. */
#include <stdint.h>
#include <stdlib.h>
#include <string.h>

typedef int (*StreamOpener)(const uint16_t *pszFile, unsigned int grfMode, void **ppstm);
typedef struct IStreamVtbl IStreamVtbl;
typedef struct { const IStreamVtbl *lpVtbl; } IStream;
struct IStreamVtbl
{
	int (*QueryInterface)(IStream *, const void *, void **);
	unsigned int (*AddRef)(IStream *);
	unsigned int (*Release)(IStream *);
	int (*Read)(IStream *, void *, unsigned int, unsigned int *);
	int (*Write)(IStream *, const void *, unsigned int, unsigned int *);
	int (*Seek)(IStream *, int64_t, unsigned int, uint64_t *);
	int (*SetSize)(IStream *, uint64_t);
	int (*CopyTo)(IStream *, IStream *, uint64_t, uint64_t *, uint64_t *);
	int (*Commit)(IStream *, unsigned int);
	int (*Revert)(IStream *);
	int (*LockRegion)(IStream *, uint64_t, uint64_t, unsigned int);
	int (*UnlockRegion)(IStream *, uint64_t, uint64_t, unsigned int);
	int (*Stat)(IStream *, void *, unsigned int);
	int (*Clone)(IStream *, IStream **);
};

typedef struct { IStream base; unsigned int cRef; IStream *pInner; } Wrapper;

static StreamOpener s_pfnOpener;

static const unsigned char IID_IUnknown[16] = { 0,0,0,0, 0,0, 0,0, 0xC0,0,0,0,0,0,0,0x46 };
static const unsigned char IID_ISequentialStream[16] = { 0x30,0x3a,0x73,0x0c, 0x1c,0x2a, 0xce,0x11, 0xad,0xe5,0x00,0xaa,0x00,0x44,0x77,0x3d };
static const unsigned char IID_IStream[16] = { 0x0c,0,0,0, 0,0, 0,0, 0xC0,0,0,0,0,0,0,0x46 };

#define INNER(p) (((Wrapper *)(p))->pInner)

static int W_QueryInterface(IStream *p, const void *riid, void **ppv)
{
	if (!memcmp(riid, IID_IUnknown, 16) || !memcmp(riid, IID_ISequentialStream, 16) || !memcmp(riid, IID_IStream, 16))
	{
		__sync_add_and_fetch(&((Wrapper *)p)->cRef, 1);
		*ppv = p;
		return 0;
	}
	*ppv = 0;
	return (int)0x80004002; /* E_NOINTERFACE */
}
static unsigned int W_AddRef(IStream *p) { return __sync_add_and_fetch(&((Wrapper *)p)->cRef, 1); }
static unsigned int W_Release(IStream *p)
{
	Wrapper *w = (Wrapper *)p;
	unsigned int c = __sync_sub_and_fetch(&w->cRef, 1);
	if (c == 0)
	{
		w->pInner->lpVtbl->Release(w->pInner);
		free(w);
	}
	return c;
}
static int W_Read(IStream *p, void *pv, unsigned int cb, unsigned int *pcb) { return INNER(p)->lpVtbl->Read(INNER(p), pv, cb, pcb); }
static int W_Write(IStream *p, const void *pv, unsigned int cb, unsigned int *pcb) { return INNER(p)->lpVtbl->Write(INNER(p), pv, cb, pcb); }
static int W_Seek(IStream *p, int64_t d, unsigned int o, uint64_t *pn) { return INNER(p)->lpVtbl->Seek(INNER(p), d, o, pn); }
static int W_SetSize(IStream *p, uint64_t n) { return INNER(p)->lpVtbl->SetSize(INNER(p), n); }
static int W_CopyTo(IStream *p, IStream *t, uint64_t cb, uint64_t *pr, uint64_t *pw) { return INNER(p)->lpVtbl->CopyTo(INNER(p), t, cb, pr, pw); }
static int W_Commit(IStream *p, unsigned int f) { return INNER(p)->lpVtbl->Commit(INNER(p), f); }
static int W_Revert(IStream *p) { return INNER(p)->lpVtbl->Revert(INNER(p)); }
static int W_LockRegion(IStream *p, uint64_t o, uint64_t cb, unsigned int t) { return INNER(p)->lpVtbl->LockRegion(INNER(p), o, cb, t); }
static int W_UnlockRegion(IStream *p, uint64_t o, uint64_t cb, unsigned int t) { return INNER(p)->lpVtbl->UnlockRegion(INNER(p), o, cb, t); }
static int W_Stat(IStream *p, void *s, unsigned int f) { return INNER(p)->lpVtbl->Stat(INNER(p), s, f); }
static int W_Clone(IStream *p, IStream **pp) { return INNER(p)->lpVtbl->Clone(INNER(p), pp); }

static const IStreamVtbl s_vtbl = { W_QueryInterface, W_AddRef, W_Release, W_Read, W_Write, W_Seek, W_SetSize,
	W_CopyTo, W_Commit, W_Revert, W_LockRegion, W_UnlockRegion, W_Stat, W_Clone };

void Shlwapi_SetStreamOpener(StreamOpener pfnOpener)
{
	s_pfnOpener = pfnOpener;
}

int SHCreateStreamOnFile(const uint16_t *pszFile, unsigned int grfMode, IStream **ppstm)
{
	IStream *pInner = 0;
	Wrapper *w;
	int hr;
	*ppstm = 0;
	if (!s_pfnOpener)
		return (int)0x80004005; /* E_FAIL */
	hr = s_pfnOpener(pszFile, grfMode, (void **)&pInner);
	if (hr < 0)
		return hr;
	w = (Wrapper *)malloc(sizeof(Wrapper));
	if (!w)
	{
		pInner->lpVtbl->Release(pInner);
		return (int)0x8007000E; /* E_OUTOFMEMORY */
	}
	w->base.lpVtbl = &s_vtbl;
	w->cRef = 1;
	w->pInner = pInner;
	*ppstm = &w->base;
	return 0;
}
