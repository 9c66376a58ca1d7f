// Stand-in for MFC and ATL collections, archives, exceptions and CString.
using System;

/// <summary>CInvalidArgException: an argument out of range or a null pointer.</summary>
internal class CInvalidArgException : ArgumentException { }

/// <summary>CMemoryException: memory ran out.</summary>
internal class CMemoryException : OutOfMemoryException { }

/// <summary>CArchiveException, with MFC's cause (3 = endOfFile).</summary>
internal class CArchiveException : System.IO.IOException
{
    internal CArchiveException(int cause) : base("archive exception, cause " + cause) { Cause = cause; }
    internal int Cause { get; }
}

internal partial class Module1
{
    internal static unsafe void AfxThrowInvalidArgException() => throw new CInvalidArgException();
    internal static unsafe void AfxThrowMemoryException() => throw new CMemoryException();
    internal static unsafe void AfxThrowArchiveException(int cause, int lpszArchiveName) => throw new CArchiveException(cause);

    // CArray / CObArray: data +4 and size +8 as the code reads them; the allocated size at +12
    // and the growth step at +16 complete MFC's layout.
    private static unsafe void ArraySetSize(void* self, int nNewSize, int nGrowBy, int elementSize)
    {
        if (nNewSize < 0)
            AfxThrowInvalidArgException();
        int* array = (int*)self;
        if (nGrowBy >= 0)
            array[4] = nGrowBy;
        byte* data = (byte*)(uint)array[1];
        if (nNewSize == 0)
        {
            delete(data, (uint)(array[3] * elementSize));
            array[1] = array[2] = array[3] = 0;
            return;
        }
        if (nNewSize > array[3])
        {
            // Grows by the step, or by an eighth of the size (4 to 1024) when no step is set.
            int step = array[4] != 0 ? array[4] : Math.Min(1024, Math.Max(4, array[2] / 8));
            int newMax = data == null ? Math.Max(nNewSize, array[4]) : Math.Max(nNewSize, array[3] + step);
            byte* newData = (byte*)@new((uint)(newMax * elementSize));
            memmove(newData, data, (uint)(array[2] * elementSize));
            delete(data, (uint)(array[3] * elementSize));
            array[1] = (int)newData;
            array[3] = newMax;
            data = newData;
        }
        // New elements start cleared, which is what Beam's constructor and the others do.
        for (int i = array[2] * elementSize; i < nNewSize * elementSize; i++)
            data[i] = 0;
        array[2] = nNewSize;
    }

    private static unsafe byte* ArraySetAtGrow(void* self, int nIndex, int elementSize)
    {
        if (nIndex < 0)
            AfxThrowInvalidArgException();
        if (nIndex >= *(int*)((nint)self + 8))
            ArraySetSize(self, nIndex + 1, -1, elementSize);
        return (byte*)(uint)*(int*)((nint)self + 4) + nIndex * elementSize;
    }

    internal static unsafe void BeamArraySetSize(BeamArray* self, int nNewSize, int nGrowBy) => ArraySetSize(self, nNewSize, nGrowBy, 8);
    internal static unsafe void CameraIdArraySetSize(CameraIdArray* self, int nNewSize, int nGrowBy) => ArraySetSize(self, nNewSize, nGrowBy, 4);
    internal static unsafe void BeamArraySetAtGrow(BeamArray* self, int nIndex, CTrimbleVisionDialog.Beam* newElement) => *(long*)ArraySetAtGrow(self, nIndex, 8) = *(long*)newElement;
    internal static unsafe void CameraIdArraySetAtGrow(CameraIdArray* self, int nIndex, CTrimbleVisionDialog.CameraId* newElement) => *(int*)ArraySetAtGrow(self, nIndex, 4) = *(int*)newElement;
    internal static unsafe void CObArray_SetAtGrow(CObArray* self, int nIndex, CObject* newElement) => *(int*)ArraySetAtGrow(self, nIndex, 4) = (int)newElement;

    // SerializeElements of plain values copies their bytes: a CameraId is one 4-byte value, a
    // Beam two (ha, va), as SerializeWordElements moves them.
    internal static unsafe void SerializeBeamElements(CArchive* ar, int pElements, int nCount) => SerializeWordElements(ar, (uint*)(uint)pElements, nCount * 2);
    internal static unsafe void SerializeCameraIdElements(CArchive* ar, int pElements, int nCount) => SerializeWordElements(ar, (uint*)(uint)pElements, nCount);

    // An archive over a buffer, a plain layout of our own beside the mode at +24: buffer start
    // +0, current position +4, end +8 (of the data when loading, of the room when storing).
    internal static unsafe void CArchive_Write(CArchive* ar, void* lpBuf, uint nMax)
    {
        int* a = (int*)ar;
        if ((uint)(a[2] - a[1]) < nMax)
        {
            // A full buffer doubles, as a memory file grows.
            uint used = (uint)(a[1] - a[0]);
            uint room = Math.Max((uint)(a[2] - a[0]) * 2u, used + nMax);
            byte* buffer = (byte*)@new(room);
            memmove(buffer, (void*)(uint)a[0], used);
            delete((void*)(uint)a[0], (uint)(a[2] - a[0]));
            a[0] = (int)buffer;
            a[1] = (int)buffer + (int)used;
            a[2] = (int)buffer + (int)room;
        }
        memmove((void*)(uint)a[1], lpBuf, nMax);
        a[1] += (int)nMax;
    }

    /// <summary>Reads up to `nMax` bytes and answers how many there were.</summary>
    internal static unsafe uint CArchive_Read(CArchive* ar, void* lpBuf, uint nMax)
    {
        int* a = (int*)ar;
        uint count = Math.Min(nMax, (uint)(a[2] - a[1]));
        memmove(lpBuf, (void*)(uint)a[1], count);
        a[1] += (int)count;
        return count;
    }

    /// <summary>
    /// A count below 0xFFFF is one 2-byte word; a larger one is the word 0xFFFF and 4 bytes.
    /// </summary>
    internal static unsafe void CArchive_WriteCount(CArchive* ar, uint dwCount)
    {
        byte* value = (byte*)@new(6u);
        *(ushort*)value = dwCount < 0xFFFFu ? (ushort)dwCount : (ushort)0xFFFF;
        *(uint*)(value + 2) = dwCount;
        CArchive_Write(ar, value, dwCount < 0xFFFFu ? 2u : 6u);
        delete(value, 6u);
    }

    internal static unsafe uint CArchive_ReadCount(CArchive* ar)
    {
        byte* value = (byte*)@new(4u);
        try
        {
            if (CArchive_Read(ar, value, 2u) != 2u)
                AfxThrowArchiveException(3, 0);
            if (*(ushort*)value != 0xFFFF)
                return *(ushort*)value;
            if (CArchive_Read(ar, value, 4u) != 4u)
                AfxThrowArchiveException(3, 0);
            return *(uint*)value;
        }
        finally
        {
            delete(value, 4u);
        }
    }

    // A CString is a 4-byte pointer to its characters, 0 for an empty string. The characters sit
    // in a block from the string manager: its 8-byte header holds the manager and the room for
    // characters (without the closing zero).
    private static unsafe ATL.IAtlStringMgr* stringManager;

    internal static unsafe ATL.IAtlStringMgr* AfxGetStringManager()
    {
        if (stringManager == null)
            stringManager = (ATL.IAtlStringMgr*)@new(4u);
        return stringManager;
    }

    /// <summary>GetBuffer: the characters, with room for at least `nMinBufferLength` of them.</summary>
    internal static unsafe sbyte* CSimpleStringT_GetBuffer(ATL.CSimpleStringT* self, int nMinBufferLength)
    {
        sbyte* chars = (sbyte*)(uint)*(int*)self;
        int length = 0;
        while (chars != null && chars[length] != 0)
            length++;
        if (chars != null && *(int*)((nint)chars - 4) >= nMinBufferLength)
            return chars;
        int room = Math.Max(length, nMinBufferLength);
        byte* block = (byte*)@new((uint)(8 + room + 1));
        *(int*)block = (int)AfxGetStringManager();
        *(int*)(block + 4) = room;
        memmove(block + 8, chars, (uint)length);
        CSimpleStringT_Empty(self);
        *(int*)self = (int)(block + 8);
        return (sbyte*)(block + 8);
    }

    /// <summary>Empty: gives the characters back to the manager.</summary>
    internal static unsafe void CSimpleStringT_Empty(ATL.CSimpleStringT* self)
    {
        int chars = *(int*)self;
        if (chars != 0)
            delete((void*)(uint)(chars - 8), (uint)(8 + *(int*)(chars - 4) + 1));
        *(int*)self = 0;
    }

    internal static unsafe void CStringT_Destroy(ATL.CStringT* self) => CSimpleStringT_Empty((ATL.CSimpleStringT*)self);

    /// <summary>Compare with a C string: below, at or above zero as strcmp.</summary>
    internal static unsafe int CStringT_Compare(ATL.CStringT* self, sbyte* psz)
    {
        byte* chars = (byte*)(uint)*(int*)self;
        if (chars == null)
            return *psz == 0 ? 0 : -1;
        return _mbscmp(chars, (byte*)psz);
    }
}
