// Stand-in for MFC and ATL collections, archives, exceptions and CString.
using System;

internal partial class Module1
{
    internal static unsafe ATL.IAtlStringMgr* AfxGetStringManager() => throw new NotImplementedException();
    internal static unsafe void AfxThrowArchiveException(int cause, int lpszArchiveName) => throw new NotImplementedException();
    internal static unsafe void AfxThrowInvalidArgException() => throw new NotImplementedException();
    internal static unsafe void AfxThrowMemoryException() => throw new NotImplementedException();
    internal static unsafe void gqp(bzf* self, int nNewSize, int nGrowBy) => throw new NotImplementedException();
    internal static unsafe void gqq(bzf* self, int nIndex, CTrimbleVisionDialog.Beam* newElement) => throw new NotImplementedException();
    internal static unsafe void gqr(cbe* self, int nNewSize, int nGrowBy) => throw new NotImplementedException();
    internal static unsafe void gqs(cbe* self, int nIndex, CTrimbleVisionDialog.CameraId* newElement) => throw new NotImplementedException();
    internal static unsafe void gqu(CArchive* ar, int pElements, int nCount) => throw new NotImplementedException();
    internal static unsafe void gqv(CArchive* ar, int pElements, int nCount) => throw new NotImplementedException();
    internal static unsafe uint gxa(CArchive* ar, void* lpBuf, uint nMax) => throw new NotImplementedException();
    internal static unsafe void gxb(CArchive* ar, void* lpBuf, uint nMax) => throw new NotImplementedException();
    internal static unsafe uint gxc(CArchive* ar) => throw new NotImplementedException();
    internal static unsafe void gxd(CArchive* ar, uint dwCount) => throw new NotImplementedException();
    internal static unsafe void heg(CObArray* self, int nIndex, CObject* newElement) => throw new NotImplementedException();
    internal static unsafe void guu(ATL.gi* self) => throw new NotImplementedException();
    internal static unsafe sbyte* gys(ATL.avg* self, int nMinBufferLength) => throw new NotImplementedException();
    internal static unsafe void gyt(ATL.avg* self) => throw new NotImplementedException();
    internal static unsafe int gzo(ATL.gi* self, sbyte* psz) => throw new NotImplementedException();
}
