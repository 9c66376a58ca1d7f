// Stand-in for the Qt container internals (QList, QMap, QString).
using System;

internal partial class Module1
{
    internal static unsafe ayc* fji(awi* d, QString* key, QVariant* value, int parent, bool left) => throw new NotImplementedException();
    internal static unsafe void gun(QString* self) => throw new NotImplementedException();
    internal static unsafe int guq(QMapNodeBase* self) => throw new NotImplementedException();
    internal static unsafe void gur(QMapNodeBase* self, int color) => throw new NotImplementedException();
    internal static unsafe void gus(QMapNodeBase* self, QMapNodeBase* parent) => throw new NotImplementedException();
    internal static unsafe void guy(QListData.Data* d) => throw new NotImplementedException();
}
