// Stand-in for the C runtime (operator new/delete, FILE functions, string and memory helpers).
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

internal partial class Module1
{
    internal static unsafe int _atexit_m(delegate*<void> func) => throw new NotImplementedException();
    internal static unsafe void dzq() => throw new NotImplementedException();
    internal static unsafe int fgetc(_iobuf* stream) => throw new NotImplementedException();
    internal static unsafe int fputc(int c, _iobuf* stream) => throw new NotImplementedException();
    internal static unsafe int fqd(void* dest, uint destMax, void* src, uint count) => throw new NotImplementedException();
    internal static unsafe void fsg() => throw new NotImplementedException();
    internal static unsafe void _invalid_parameter_noinfo_noreturn() => throw new NotImplementedException();
    internal static unsafe void _lock_file(_iobuf* stream) => throw new NotImplementedException();
    internal static unsafe int _mbscmp(byte* s1, byte* s2) => throw new NotImplementedException();
    internal static unsafe byte* _mbsnbcpy(byte* dest, byte* src, uint count) => throw new NotImplementedException();
    internal static unsafe void* memmove(void* dest, void* src, uint count) => throw new NotImplementedException();
    internal static unsafe int setvbuf(_iobuf* stream, sbyte* buffer, int mode, uint size) => throw new NotImplementedException();
    internal static unsafe int ungetc(int c, _iobuf* stream) => throw new NotImplementedException();
    internal static unsafe void _unlock_file(_iobuf* stream) => throw new NotImplementedException();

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
