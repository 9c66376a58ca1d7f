// Stand-in for the Qt container internals (QList, QMap, QString).
using System;

internal partial class Module1
{
    // Qt's 32-bit layouts: a QString is a pointer to its shared data, whose reference count is
    // the first word (-1 for static data that is never freed, 0 for data that is not shared);
    // a QMapNodeBase is the parent with the colour in bit 0 (+0), left (+4), right (+8); a
    // QMapData holds its node count at +4 and its leftmost node at +20.

    /// <summary>
    /// QMapData::createNode: a cleared 32-byte node holding copies of the key (+12) and the
    /// 16-byte value (+16), hung under `parent` on the side `left` says, and counted.
    /// </summary>
    internal static unsafe QMapNode* QMapData_CreateNode(QMapData* d, QString* key, QVariant* value, int parent, bool left)
    {
        byte* node = (byte*)@new(32u);
        for (int i = 0; i < 32; i++)
            node[i] = 0;
        *(int*)((nint)d + 4) += 1;
        if (parent != 0)
        {
            *(int*)((nint)parent + (left ? 4 : 8)) = (int)node;
            if (left && *(int*)((nint)d + 20) == parent)
                *(int*)((nint)d + 20) = (int)node;
            QMapNodeBase_SetParent((QMapNodeBase*)node, (QMapNodeBase*)parent);
        }
        // QString's copy shares the data and counts the new reference.
        int* data = (int*)(uint)*(int*)key;
        ShareData(data);
        *(int*)(node + 12) = (int)data;
        // QVariant's copy: the value's bytes, and one more reference when it points at shared
        // data (bit 30 of the word at +8; the shared block counts at +4), or when it holds one of
        // the implicitly shared types inline (types 8 to 13: map, list, QString, QStringList,
        // QByteArray, QBitArray, each a pointer to data that counts as a QString's does), as
        // copying that type does.
        memmove(node + 16, value, 16u);
        uint type = *(uint*)((nint)value + 8);
        if ((type & 0x40000000u) != 0u)
            *(int*)((nint)(uint)*(int*)value + 4) += 1;
        else if ((type & 0x3FFFFFFFu) - 8u <= 5u)
            ShareData((int*)(uint)*(int*)value);
        return (QMapNode*)node;
    }

    /// <summary>One more reference on implicitly shared data; static and unsharable data have none.</summary>
    private static unsafe void ShareData(int* data)
    {
        if (*data != -1 && *data != 0)
            *data += 1;
    }

    /// <summary>~QString: the last reference frees the data; static data stays.</summary>
    internal static unsafe void QString_Destroy(QString* self)
    {
        int* data = (int*)(uint)*(int*)self;
        if (*data == -1)
            return;
        if (*data == 0 || --*data == 0)
            delete(data, 0u);
    }

    internal static unsafe int QMapNodeBase_Color(QMapNodeBase* self) => *(int*)self & 1;

    internal static unsafe void QMapNodeBase_SetColor(QMapNodeBase* self, int color) => *(int*)self = (*(int*)self & ~1) | (color & 1);

    internal static unsafe void QMapNodeBase_SetParent(QMapNodeBase* self, QMapNodeBase* parent) => *(int*)self = (*(int*)self & 3) | (int)parent;

    /// <summary>QListData::dispose: frees the list block once its elements are gone.</summary>
    internal static unsafe void QListData_Dispose(QListData.Data* d) => delete(d, 0u);
}
