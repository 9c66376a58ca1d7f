// Stand-in for the OLE date conversions: oleaut32 VariantTimeToSystemTime and ATL's SYSTEMTIME to variant time.
using System;

internal partial class Module1
{
    internal static unsafe int VariantTimeToSystemTime(double vtime, _SYSTEMTIME* lpSystemTime) => throw new NotImplementedException();
    internal static unsafe int fqf(_SYSTEMTIME* systimeSrc, double* pVarDtTm) => throw new NotImplementedException();
}
