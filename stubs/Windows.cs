// Stand-in for the Windows API (user32, kernel32): a table of windows and a queue of posted messages.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;

/// <summary>
/// One window of the table: what user32 keeps for a window and what its control class keeps for
/// the messages the program sends.
/// </summary>
internal sealed class Window
{
    public int Handle;
    public string ClassName;
    public int Id;
    public int Parent;
    public string Text = "";
    public uint Style;
    public int X, Y, Width, Height;
    public bool Enabled = true;
    public bool Visible;
    public int Check;
    public readonly List<string> Items = new List<string>();
    public readonly List<int> ItemImages = new List<int>();
    public readonly SortedSet<int> SelectedItems = new SortedSet<int>();
    public int Selection = -1;
    public int SelStart, SelEnd;
    public int Modified;
    public int RangeMin, RangeMax = 100, Pos, PageSize;
    public int UserData;
    public int Font;
    public readonly Dictionary<int, int> ImageLists = new Dictionary<int, int>();
    public readonly Dictionary<int, int> ColumnWidths = new Dictionary<int, int>();
    public readonly HashSet<uint> Timers = new HashSet<uint>();
    public int Invalidated, Painted;
    /// <summary>The result a dialog ended with, -1 while it runs.</summary>
    public int DialogResult = -1;
    /// <summary>The CWnd attached to this window (MFC's handle map), 0 when none.</summary>
    public int Object;
    /// <summary>Messages sent to the window that its class does not handle itself.</summary>
    public readonly List<WindowMessage> Received = new List<WindowMessage>();
}

internal struct WindowMessage
{
    public int Window;
    public uint Message;
    public uint WParam;
    public int LParam;
}

internal struct MessageBoxRecord
{
    public int Owner;
    public string Text;
    public string Caption;
    public uint Type;
}

internal partial class Module1
{
    internal static readonly Dictionary<int, Window> windows = new Dictionary<int, Window>();
    internal static readonly Queue<WindowMessage> postedMessages = new Queue<WindowMessage>();
    internal static readonly List<MessageBoxRecord> messageBoxes = new List<MessageBoxRecord>();
    private static int nextWindowHandle = 0x10000;

    internal static Window FindWindow(int hWnd)
    {
        lock (windows)
            return windows.TryGetValue(hWnd, out Window window) ? window : null;
    }

    /// <summary>
    /// Unlike CreateWindowExA, which fails for a class that was never registered and uses the
    /// extended style, instance and creation data, this stub accepts any class name, ignores
    /// dwExStyle, hInstance and lpParam, and sends no creation messages.
    /// </summary>
    internal static int CreateWindowExA(uint dwExStyle, string lpClassName, string lpWindowName, uint dwStyle, int x, int y, int nWidth, int nHeight, int hWndParent, int hMenu, int hInstance, int lpParam)
    {
        lock (windows)
        {
            if (hWndParent != 0 && !windows.ContainsKey(hWndParent))
                return 0;
            var window = new Window
            {
                Handle = nextWindowHandle += 4,
                ClassName = lpClassName ?? "",
                Text = lpWindowName ?? "",
                Style = dwStyle,
                X = x, Y = y, Width = nWidth, Height = nHeight,
                Parent = hWndParent,
                Id = hMenu,
                // WS_VISIBLE, WS_DISABLED
                Visible = (dwStyle & 0x10000000u) != 0,
                Enabled = (dwStyle & 0x08000000u) == 0,
            };
            windows.Add(window.Handle, window);
            return window.Handle;
        }
    }

    internal static int DestroyWindow(int hWnd)
    {
        lock (windows)
        {
            if (!windows.ContainsKey(hWnd))
                return 0;
            foreach (Window child in windows.Values.Where(w => w.Parent == hWnd).ToList())
                DestroyWindow(child.Handle);
            windows.Remove(hWnd);
            return 1;
        }
    }

    internal static int GetDlgItem(int hDlg, int nIDDlgItem)
    {
        lock (windows)
            return windows.Values.FirstOrDefault(w => w.Parent == hDlg && w.Id == nIDDlgItem && hDlg != 0)?.Handle ?? 0;
    }

    internal static int PostMessageA(int hWnd, uint Msg, uint wParam, int lParam)
    {
        // A null window posts to the thread's queue; any other handle must name a live window.
        if (hWnd != 0 && FindWindow(hWnd) == null)
            return 0;
        lock (postedMessages)
            postedMessages.Enqueue(new WindowMessage { Window = hWnd, Message = Msg, WParam = wParam, LParam = lParam });
        return 1;
    }

    /// <summary>
    /// Unlike PeekMessageA, this has no message-range filter and no PM_NOREMOVE: a matching message
    /// is always taken out of the one shared queue, which holds the messages of every thread.
    /// </summary>
    internal static bool PeekMessageA(out WindowMessage message, int hWnd)
    {
        lock (postedMessages)
        {
            WindowMessage[] queued = postedMessages.ToArray();
            int index = Array.FindIndex(queued, m => hWnd == 0 || m.Window == hWnd);
            message = index < 0 ? default : queued[index];
            if (index < 0)
                return false;
            postedMessages.Clear();
            for (int i = 0; i < queued.Length; i++)
                if (i != index)
                    postedMessages.Enqueue(queued[i]);
            return true;
        }
    }

    internal static unsafe int SendMessageA(HWND__* hWnd, uint Msg, uint wParam, int lParam) => SendMessageA((int)hWnd, Msg, wParam, lParam);

    internal static unsafe int SendMessageA(int hWnd, uint Msg, uint wParam, sbyte* lParam) => SendMessageA(hWnd, Msg, wParam, (int)lParam);

    internal static unsafe int SendMessageA(int hWnd, uint Msg, int* wParam, int* lParam) => SendMessageA(hWnd, Msg, (uint)wParam, (int)lParam);

    /// <summary>
    /// Answers the messages that the program sends from the window table; a message that the
    /// window's class does not handle is kept in its Received list and answers 0.
    /// </summary>
    internal static unsafe int SendMessageA(int hWnd, uint Msg, uint wParam, int lParam)
    {
        Window w = FindWindow(hWnd);
        if (w == null)
            return 0;
        lock (w)
        {
            int index = (int)wParam;
            switch (w.ClassName.ToUpperInvariant())
            {
                case "MSCTLS_TRACKBAR32":
                    switch (Msg)
                    {
                        case 1024u: return w.Pos;                                                   // TBM_GETPOS
                        case 1025u: return w.RangeMin;                                              // TBM_GETRANGEMIN
                        case 1026u: return w.RangeMax;                                              // TBM_GETRANGEMAX
                        case 1029u: w.Pos = Math.Max(w.RangeMin, Math.Min(w.RangeMax, lParam)); return 0; // TBM_SETPOS
                        case 1031u: w.RangeMin = lParam; w.Pos = Math.Max(w.Pos, lParam); return 0; // TBM_SETRANGEMIN
                        case 1032u: w.RangeMax = lParam; w.Pos = Math.Min(w.Pos, lParam); return 0; // TBM_SETRANGEMAX
                        case 1045u: { int old = w.PageSize; w.PageSize = lParam; return old; }     // TBM_SETPAGESIZE
                    }
                    break;
                case "MSCTLS_UPDOWN32":
                    if (Msg == 1125u) // UDM_SETRANGE: upper in the low word, lower in the high word
                    {
                        w.RangeMax = (short)(lParam & 0xFFFF);
                        w.RangeMin = (short)(lParam >> 16);
                        return 0;
                    }
                    break;
            }
            switch (Msg)
            {
                case 12u: w.Text = lParam == 0 ? "" : new string((sbyte*)lParam); return 1;        // WM_SETTEXT
                case 13u:                                                                           // WM_GETTEXT
                {
                    byte[] text = Encoding.Default.GetBytes(w.Text);
                    int count = Math.Max(0, Math.Min(text.Length, index - 1));
                    if (index > 0)
                    {
                        Marshal.Copy(text, 0, (IntPtr)lParam, count);
                        ((byte*)lParam)[count] = 0;
                    }
                    return count;
                }
                case 14u: return Encoding.Default.GetByteCount(w.Text);                             // WM_GETTEXTLENGTH
                case 48u: w.Font = index; return 0;                                                 // WM_SETFONT
                case 49u: return w.Font;                                                            // WM_GETFONT
                case 176u:                                                                          // EM_GETSEL
                    if (wParam != 0) *(int*)wParam = w.SelStart;
                    if (lParam != 0) *(int*)lParam = w.SelEnd;
                    return (w.SelEnd << 16) | (w.SelStart & 0xFFFF);
                case 177u:                                                                          // EM_SETSEL
                {
                    int length = w.Text.Length;
                    int start = index < 0 ? -1 : Math.Min(index, length);
                    int end = lParam < 0 ? length : Math.Min(lParam, length);
                    if (start < 0)
                        start = end = w.SelStart;
                    w.SelStart = Math.Min(start, end);
                    w.SelEnd = Math.Max(start, end);
                    return 0;
                }
                case 183u: return 1;                                                                // EM_SCROLLCARET
                case 184u: return w.Modified;                                                       // EM_GETMODIFY
                case 185u: w.Modified = index; return 0;                                            // EM_SETMODIFY
                case 194u:                                                                          // EM_REPLACESEL
                {
                    string insert = lParam == 0 ? "" : new string((sbyte*)lParam);
                    int start = Math.Min(w.SelStart, w.Text.Length), end = Math.Min(w.SelEnd, w.Text.Length);
                    w.Text = w.Text.Substring(0, start) + insert + w.Text.Substring(end);
                    w.SelStart = w.SelEnd = start + insert.Length;
                    w.Modified = 1;
                    return 0;
                }
                case 240u: return w.Check;                                                          // BM_GETCHECK
                case 241u: w.Check = index; return 0;                                               // BM_SETCHECK
                case 323u: case 384u:                                                               // CB_ADDSTRING, LB_ADDSTRING
                    w.Items.Add(new string((sbyte*)lParam));
                    return w.Items.Count - 1;
                case 327u: case 392u: return w.Selection;                                           // CB_GETCURSEL, LB_GETCURSEL
                case 331u: case 388u: w.Items.Clear(); w.Selection = -1; return 0;                  // CB_RESETCONTENT, LB_RESETCONTENT
                case 334u: case 390u:                                                               // CB_SETCURSEL, LB_SETCURSEL
                    w.Selection = index >= 0 && index < w.Items.Count ? index : -1;
                    return index >= 0 && w.Selection == index ? (Msg == 334u ? index : 0) : -1;
                case 344u:                                                                          // CB_FINDSTRINGEXACT
                {
                    string find = new string((sbyte*)lParam);
                    for (int i = 1; i <= w.Items.Count; i++)
                    {
                        int at = (index + i) % w.Items.Count;
                        if (index < -1 || index >= w.Items.Count)
                            at = i - 1;
                        if (string.Equals(w.Items[at], find, StringComparison.OrdinalIgnoreCase))
                            return at;
                    }
                    return -1;
                }
                case 4099u:                                                                         // LVM_SETIMAGELIST
                {
                    w.ImageLists.TryGetValue(index, out int old);
                    w.ImageLists[index] = lParam;
                    return old;
                }
                case 4108u:                                                                         // LVM_GETNEXTITEM
                    for (int i = index + 1; i < w.Items.Count; i++)
                        if ((lParam & 2) == 0 || w.SelectedItems.Contains(i))                       // LVNI_SELECTED
                            return i;
                    return -1;
                // LVSCW_AUTOSIZE (-1) and LVSCW_AUTOSIZE_USEHEADER (-2) end up stored as 65535 and
                // 65534 here, where a list view would size the column to its contents or header.
                case 4126u: w.ColumnWidths[index] = (ushort)lParam; return 1;                       // LVM_SETCOLUMNWIDTH
            }
            w.Received.Add(new WindowMessage { Window = hWnd, Message = Msg, WParam = wParam, LParam = lParam });
            return 0;
        }
    }

    /// <summary>
    /// Ends a dialog: it is hidden and keeps the result its caller gets back.
    /// </summary>
    internal static int EndDialog(int hDlg, int nResult)
    {
        Window w = FindWindow(hDlg);
        if (w == null)
            return 0;
        w.DialogResult = nResult;
        w.Visible = false;
        return 1;
    }

    internal static int GetParent(int hWnd) => FindWindow(hWnd)?.Parent ?? 0;

    /// <summary>
    /// GW_CHILD (5): the first child window; GW_HWNDNEXT (2): the next sibling. Windows are in
    /// the order they were made.
    /// </summary>
    internal static int GetWindow(int hWnd, uint uCmd)
    {
        lock (windows)
        {
            Window w = FindWindow(hWnd);
            // Other commands, such as GW_HWNDFIRST, GW_HWNDPREV or GW_OWNER, give 0 here, though
            // user32 answers them, and siblings follow creation order rather than Z order.
            if (w == null || (uCmd != 5u && uCmd != 2u))
                return 0;
            int parent = uCmd == 5u ? hWnd : w.Parent;
            int after = uCmd == 5u ? 0 : hWnd;
            return windows.Values.Where(c => c.Parent == parent && c.Handle > after).Select(c => c.Handle).DefaultIfEmpty(0).Min();
        }
    }

    internal static int EnableWindow(int hWnd, int bEnable)
    {
        Window w = FindWindow(hWnd);
        if (w == null)
            return 0;
        // The result tells whether the window was disabled before the call.
        bool wasDisabled = !w.Enabled;
        w.Enabled = bEnable != 0;
        return wasDisabled ? 1 : 0;
    }

    internal static int ShowWindow(int hWnd, int nCmdShow)
    {
        Window w = FindWindow(hWnd);
        if (w == null)
            return 0;
        // The result tells whether the window was visible before the call. SW_HIDE is 0.
        bool wasVisible = w.Visible;
        w.Visible = nCmdShow != 0;
        return wasVisible ? 1 : 0;
    }

    /// <summary>
    /// The client rectangle here is the full size given at creation, with nothing taken off for
    /// borders, caption or menu as user32 would.
    /// </summary>
    internal static unsafe int GetClientRect(int hWnd, tagRECT* lpRect)
    {
        Window w = FindWindow(hWnd);
        if (w == null)
            return 0;
        *(int*)lpRect = 0;
        *(int*)((byte*)lpRect + 4) = 0;
        *(int*)((byte*)lpRect + 8) = w.Width;
        *(int*)((byte*)lpRect + 12) = w.Height;
        return 1;
    }

    /// <summary>
    /// The origin sums the X and Y of the window and its ancestors, with no offset for any
    /// non-client area, so it matches user32 only for windows without borders or caption.
    /// </summary>
    private static bool ScreenOrigin(int hWnd, out int x, out int y)
    {
        x = y = 0;
        for (Window w = FindWindow(hWnd); w != null; w = FindWindow(w.Parent))
        {
            x += w.X;
            y += w.Y;
        }
        return FindWindow(hWnd) != null;
    }

    internal static unsafe int ClientToScreen(int hWnd, tagPOINT* lpPoint)
    {
        if (!ScreenOrigin(hWnd, out int x, out int y))
            return 0;
        *(int*)lpPoint += x;
        *(int*)((byte*)lpPoint + 4) += y;
        return 1;
    }

    internal static unsafe int ScreenToClient(int hWnd, tagPOINT* lpPoint)
    {
        if (!ScreenOrigin(hWnd, out int x, out int y))
            return 0;
        *(int*)lpPoint -= x;
        *(int*)((byte*)lpPoint + 4) -= y;
        return 1;
    }

    /// <summary>
    /// A null hWnd finds no window and fails here, where user32 invalidates every window; the
    /// rectangle and the erase flag are ignored.
    /// </summary>
    internal static unsafe int InvalidateRect(int hWnd, tagRECT* lpRect, int bErase)
    {
        Window w = FindWindow(hWnd);
        if (w == null)
            return 0;
        w.Invalidated++;
        return 1;
    }

    internal static int UpdateWindow(int hWnd)
    {
        Window w = FindWindow(hWnd);
        if (w == null)
            return 0;
        // Paints only when part of the window was invalidated since the last paint.
        if (w.Invalidated > 0)
        {
            w.Invalidated = 0;
            w.Painted++;
        }
        return 1;
    }

    /// <summary>
    /// The timer never fires: no WM_TIMER is ever posted, and uElapse is ignored. With a null hWnd
    /// this returns 0, where user32 makes a thread timer with a new id.
    /// </summary>
    internal static uint SetTimer(int hWnd, uint nIDEvent, uint uElapse)
    {
        Window w = FindWindow(hWnd);
        if (w == null)
            return 0;
        w.Timers.Add(nIDEvent);
        return nIDEvent;
    }

    internal static int KillTimer(int hWnd, uint uIDEvent)
    {
        Window w = FindWindow(hWnd);
        return w != null && w.Timers.Remove(uIDEvent) ? 1 : 0;
    }

    internal static unsafe int SetWindowLongA(int hWnd, int nIndex, void* dwNewLong)
    {
        Window w = FindWindow(hWnd);
        if (w == null)
            return 0;
        int old;
        switch (nIndex)
        {
            case -16: old = (int)w.Style; w.Style = (uint)dwNewLong; return old;  // GWL_STYLE
            case -21: old = w.UserData; w.UserData = (int)dwNewLong; return old;   // GWL_USERDATA
            // Indexes other than GWL_STYLE and GWL_USERDATA, such as GWL_ID or GWL_WNDPROC, read
            // and write nothing here and return 0, unlike user32.
            default: return 0;
        }
    }

    internal static int GetWindowLongA(int hWnd, int nIndex)
    {
        Window w = FindWindow(hWnd);
        if (w == null)
            return 0;
        return nIndex == -16 ? (int)w.Style : nIndex == -21 ? w.UserData : 0;
    }

    internal static unsafe int MessageBoxA(int hWnd, string lpText, string lpCaption, uint uType)
    {
        lock (messageBoxes)
            messageBoxes.Add(new MessageBoxRecord { Owner = hWnd, Text = lpText, Caption = lpCaption, Type = uType });
        // Nobody answers the box here: it closes as if its first button were pressed (IDOK).
        return 1;
    }

    private static readonly Dictionary<int, int> standardIcons = new Dictionary<int, int>();

    internal static unsafe HICON__* LoadIconA(int hInstance, sbyte* lpIconName)
    {
        // Only the system's standard icons (hInstance 0, an IDI_ id) are there to load; each id
        // always gives the same shared icon.
        if (hInstance != 0 || (uint)lpIconName > 0xFFFF)
            return null;
        lock (standardIcons)
        {
            if (!standardIcons.TryGetValue((int)lpIconName, out int icon))
                standardIcons[(int)lpIconName] = icon = (int)@new(16);
            return (HICON__*)icon;
        }
    }

    internal static void Sleep(uint dwMilliseconds) => Thread.Sleep((int)dwMilliseconds);
}
