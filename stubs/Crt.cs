// Stand-in for the C runtime (operator new/delete, FILE functions, string and memory helpers).
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

internal partial class Module1
{
    // A FILE here is the C runtime's opaque FILE { void* _Placeholder; }: one arena block whose
    // word holds the machine's libc FILE*. The program keeps FILE pointers in 32-bit ints (the
    // file buffer's +76), and libc's own FILE objects live above 2 GiB.
    private static unsafe IntPtr LibcFile(_iobuf* stream) => *(IntPtr*)stream;

    [DllImport("libc", EntryPoint = "fgetc")] private static extern int libc_fgetc(IntPtr stream);
    [DllImport("libc", EntryPoint = "fputc")] private static extern int libc_fputc(int c, IntPtr stream);
    [DllImport("libc", EntryPoint = "fclose")] private static extern int libc_fclose(IntPtr stream);
    [DllImport("libc", EntryPoint = "ungetc")] private static extern int libc_ungetc(int c, IntPtr stream);
    [DllImport("libc", EntryPoint = "setvbuf")] private static extern unsafe int libc_setvbuf(IntPtr stream, sbyte* buffer, int mode, UIntPtr size);
    [DllImport("libc", EntryPoint = "flockfile")] private static extern void libc_flockfile(IntPtr stream);
    [DllImport("libc", EntryPoint = "funlockfile")] private static extern void libc_funlockfile(IntPtr stream);
    [DllImport("libc", EntryPoint = "memmove")] private static extern unsafe void* libc_memmove(void* dest, void* src, UIntPtr count);
    [DllImport("libc", EntryPoint = "strcmp")] private static extern unsafe int libc_strcmp(byte* s1, byte* s2);
    [DllImport("libc", EntryPoint = "strncpy")] private static extern unsafe byte* libc_strncpy(byte* dest, byte* src, UIntPtr count);

    internal static unsafe int fgetc(_iobuf* stream) => libc_fgetc(LibcFile(stream));
    internal static unsafe int fputc(int c, _iobuf* stream) => libc_fputc(c, LibcFile(stream));
    internal static unsafe int fclose(_iobuf* stream) => libc_fclose(LibcFile(stream));
    internal static unsafe int ungetc(int c, _iobuf* stream) => libc_ungetc(c, LibcFile(stream));
    internal static unsafe void _lock_file(_iobuf* stream) => libc_flockfile(LibcFile(stream));
    internal static unsafe void _unlock_file(_iobuf* stream) => libc_funlockfile(LibcFile(stream));
    internal static unsafe void* memmove(void* dest, void* src, uint count) => libc_memmove(dest, src, new UIntPtr(count));

    /// <summary>
    /// The modes are the Windows ones (_IOFBF 0, _IOLBF 64, _IONBF 4), handed on as libc's (0, 1,
    /// 2). As on Windows, a buffered mode needs a size from 2 to INT_MAX; anything else fails.
    /// </summary>
    internal static unsafe int setvbuf(_iobuf* stream, sbyte* buffer, int mode, uint size)
    {
        int libcMode = mode == 0 ? 0 : mode == 64 ? 1 : mode == 4 ? 2 : -1;
        if (libcMode < 0 || (libcMode != 2 && (size < 2u || size > int.MaxValue)))
            return -1;
        return libc_setvbuf(LibcFile(stream), buffer, libcMode, new UIntPtr(size));
    }

    // The program is built for multibyte strings in the "C" locale, where no byte leads a
    // two-byte character: _mbscmp and _mbsnbcpy are then strcmp and strncpy (which also pads
    // the rest of `count` with zeros).
    internal static unsafe int _mbscmp(byte* s1, byte* s2) => libc_strcmp(s1, s2);
    internal static unsafe byte* _mbsnbcpy(byte* dest, byte* src, uint count) => libc_strncpy(dest, src, new UIntPtr(count));

    /// <summary>
    /// memcpy_s: 0 on success; 22 (EINVAL) for a null pointer and 34 (ERANGE) when `count` does
    /// not fit in `destMax`, the destination being cleared in both cases where it exists.
    /// </summary>
    internal static unsafe int memcpy_s(void* dest, uint destMax, void* src, uint count)
    {
        if (count == 0u)
            return 0;
        if (dest == null)
            return 22;
        if (src == null || destMax < count)
        {
            for (uint i = 0; i < destMax; i++)
                ((byte*)dest)[i] = 0;
            return src == null ? 22 : 34;
        }
        memmove(dest, src, count);
        return 0;
    }

    internal static unsafe void _invalid_parameter_noinfo_noreturn() => throw new ArgumentException("invalid parameter passed to a C runtime function");

    // Functions registered with _atexit_m run once, the last registered first, when the process
    // exits.
    internal static readonly List<IntPtr> atExitFunctions = new List<IntPtr>();
    private static bool atExitHooked;

    internal static unsafe int _atexit_m(delegate*<void> func)
    {
        lock (atExitFunctions)
        {
            if (!atExitHooked)
                AppDomain.CurrentDomain.ProcessExit += (sender, e) => RunAtExit();
            atExitHooked = true;
            atExitFunctions.Add((IntPtr)func);
        }
        return 0;
    }

    internal static unsafe void RunAtExit()
    {
        while (true)
        {
            IntPtr func;
            lock (atExitFunctions)
            {
                if (atExitFunctions.Count == 0)
                    return;
                func = atExitFunctions[atExitFunctions.Count - 1];
                atExitFunctions.RemoveAt(atExitFunctions.Count - 1);
            }
            ((delegate*<void>)func)();
        }
    }

    // operator new hands out blocks from one arena reserved below 2 GiB, because the program keeps
    // pointers in 32-bit ints. Every block starts 16 bytes after a header that holds its rounded
    // size; freed blocks are kept per size and handed out again, cleared.
    private const long ArenaBase = 0x10000000;
    private const long ArenaSize = 0x20000000;
    private static readonly object arenaLock = new object();
    private static readonly Dictionary<uint, Stack<long>> freeBlocks = new Dictionary<uint, Stack<long>>();
    private static long arenaNext;

    [DllImport("libc", EntryPoint = "mmap", SetLastError = true)]
    private static extern IntPtr libc_mmap(IntPtr addr, UIntPtr length, int prot, int flags, int fd, IntPtr offset);

    internal static unsafe void* @new(uint size)
    {
        uint rounded = (size + 15u) & ~15u;
        lock (arenaLock)
        {
            if (arenaNext == 0)
            {
                // PROT_READ|PROT_WRITE, MAP_PRIVATE|MAP_ANONYMOUS|MAP_FIXED_NOREPLACE
                IntPtr got = libc_mmap(new IntPtr(ArenaBase), new UIntPtr((ulong)ArenaSize), 3, 0x02 | 0x20 | 0x100000, -1, IntPtr.Zero);
                if (got.ToInt64() != ArenaBase)
                    throw new OutOfMemoryException("the native arena below 2 GiB could not be reserved");
                arenaNext = ArenaBase;
            }
            byte* block;
            if (freeBlocks.TryGetValue(rounded, out Stack<long> free) && free.Count > 0)
            {
                block = (byte*)free.Pop();
                for (uint i = 0; i < rounded; i++)
                    block[i] = 0;
            }
            else
            {
                if (arenaNext + 16 + rounded > ArenaBase + ArenaSize)
                    return null;
                *(uint*)arenaNext = rounded;
                block = (byte*)(arenaNext + 16);
                arenaNext += 16 + rounded;
            }
            return block;
        }
    }

    internal static unsafe void delete(void* block, uint size)
    {
        if (block == null)
            return;
        uint rounded = *(uint*)((byte*)block - 16);
        lock (arenaLock)
        {
            if (!freeBlocks.TryGetValue(rounded, out Stack<long> free))
                freeBlocks[rounded] = free = new Stack<long>();
            free.Push((long)block);
        }
    }
}
