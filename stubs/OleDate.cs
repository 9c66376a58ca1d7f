// Stand-in for the OLE date conversions: oleaut32 VariantTimeToSystemTime and ATL's SYSTEMTIME to variant time.
using System;

internal partial class Module1
{
    /// <summary>
    /// An OLE date counts days from 30 December 1899; before it, the whole part counts back and
    /// the fraction is still the time of day. Dates from the year 100 to 9999 convert, rounded to
    /// the nearest second (milliseconds 0); any other value answers FALSE.
    /// </summary>
    internal static unsafe int VariantTimeToSystemTime(double vtime, _SYSTEMTIME* lpSystemTime)
    {
        if (!(vtime > -657435.0 && vtime < 2958466.0))
            return 0;
        long ticks = (DateTime.FromOADate(vtime).Ticks + TimeSpan.TicksPerSecond / 2) / TimeSpan.TicksPerSecond * TimeSpan.TicksPerSecond;
        if (ticks > DateTime.MaxValue.Ticks)
            return 0;
        DateTime time = new DateTime(ticks);
        // SYSTEMTIME: year, month, day of week (Sunday 0), day, hour, minute, second, milliseconds.
        ushort* st = (ushort*)lpSystemTime;
        st[0] = (ushort)time.Year;
        st[1] = (ushort)time.Month;
        st[2] = (ushort)time.DayOfWeek;
        st[3] = (ushort)time.Day;
        st[4] = (ushort)time.Hour;
        st[5] = (ushort)time.Minute;
        st[6] = (ushort)time.Second;
        st[7] = 0;
        return 1;
    }

    /// <summary>
    /// AtlConvertSystemTimeToVariantTime: the day of the week and the milliseconds are not read. A
    /// date or time that does not exist, or a year outside 100 to 9999, answers FALSE and writes
    /// nothing.
    /// </summary>
    internal static unsafe int AtlConvertSystemTimeToVariantTime(_SYSTEMTIME* systimeSrc, double* pVarDtTm)
    {
        ushort* st = (ushort*)systimeSrc;
        if (st[0] < 100 || st[0] > 9999 || st[1] < 1 || st[1] > 12 || st[3] < 1 || st[3] > DateTime.DaysInMonth(st[0], st[1])
            || st[4] > 23 || st[5] > 59 || st[6] > 59)
            return 0;
        *pVarDtTm = new DateTime(st[0], st[1], st[3], st[4], st[5], st[6]).ToOADate();
        return 1;
    }
}
