// Stand-in for MFC (module state, windows, dialogs, controls, synchronisation) on the Windows stand-in's window table.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading;

internal partial class Module1
{
    private static int moduleState;

    /// <summary>
    /// The module state; m_pCurrentWinApp at +4 is set by the application object's constructor.
    /// </summary>
    internal static unsafe void* AfxGetModuleState()
    {
        lock (windows)
        {
            if (moduleState == 0)
                moduleState = (int)@new(64);
            return (void*)moduleState;
        }
    }

    /// <summary>
    /// Joins a CWnd to a window, as MFC's handle map does: m_hWnd at +32.
    /// </summary>
    internal static unsafe void AttachWindow(CWnd* self, int hWnd)
    {
        *(int*)((byte*)self + 32) = hWnd;
        Window w = FindWindow(hWnd);
        if (w != null)
            w.Object = (int)self;
    }

    internal static unsafe CWnd* FromHandle(int hWnd)
    {
        Window w = FindWindow(hWnd);
        if (w == null)
            return null;
        // A window with no CWnd of its own gets a temporary one, kept for as long as the window.
        if (w.Object == 0)
            AttachWindow((CWnd*)@new(64), hWnd);
        return (CWnd*)w.Object;
    }

    internal static unsafe CWnd* GetDlgItem(CWnd* self, int nID) => FromHandle(GetDlgItem(*(int*)((byte*)self + 32), nID));

    internal static unsafe int ShowWindow(CWnd* self, int nCmdShow) => ShowWindow(*(int*)((byte*)self + 32), nCmdShow);

    internal static unsafe int EnableWindow(CWnd* self, int bEnable) => EnableWindow(*(int*)((byte*)self + 32), bEnable);

    internal static unsafe void SetWindowText(CWnd* self, sbyte* lpszString) => SendMessageA(*(int*)((byte*)self + 32), 12u, 0u, lpszString);

    /// <summary>
    /// CDialog::Create: makes the dialog's window, a child of the parent's, and keeps its handle.
    /// </summary>
    internal static unsafe int CDialog_CreateFromTemplateName(CDialog* self, ushort nIDTemplate, CWnd* pParentWnd)
    {
        int hWnd = CreateWindowExA(0, "#32770", "", 0x10000000u, 0, 0, 0, 0, pParentWnd == null ? 0 : *(int*)((byte*)pParentWnd + 32), 0, 0, 0);
        if (hWnd == 0)
            return 0;
        AttachWindow((CWnd*)self, hWnd);
        return 1;
    }

    /// <summary>
    /// CWnd::DestroyWindow: the window and its children go, and the CWnd is detached.
    /// </summary>
    internal static unsafe int CWnd_DestroyWindow(CWnd* self)
    {
        int result = DestroyWindow(*(int*)((byte*)self + 32));
        *(int*)((byte*)self + 32) = 0;
        return result;
    }

    /// <summary>
    /// CWnd::SubclassDlgItem: joins this CWnd to the parent's item.
    /// </summary>
    internal static unsafe int CWnd_SubclassDlgItem(CWnd* self, uint nID, CWnd* pParent)
    {
        int hWnd = GetDlgItem(*(int*)((byte*)pParent + 32), (int)nID);
        if (hWnd == 0)
            return 0;
        AttachWindow(self, hWnd);
        return 1;
    }

    /// <summary>
    /// CWnd::UnsubclassWindow: the window stays and the CWnd lets go of it.
    /// </summary>
    internal static unsafe void CWnd_UnsubclassWindow(CWnd* self)
    {
        Window w = FindWindow(*(int*)((byte*)self + 32));
        if (w != null && w.Object == (int)self)
            w.Object = 0;
        *(int*)((byte*)self + 32) = 0;
    }

    /// <summary>
    /// DDX_Control: the first exchange joins the control object to the dialog's item. The
    /// CDataExchange keeps the dialog at +4.
    /// </summary>
    internal static unsafe void DDX_Control(CDataExchange* pDX, int nIDC, CWnd* rControl)
    {
        if (*(int*)((byte*)rControl + 32) == 0 && CWnd_SubclassDlgItem(rControl, (uint)nIDC, *(CWnd**)((byte*)pDX + 4)) == 0)
            throw new InvalidOperationException("dialog item " + nIDC + " not found");
    }

    /// <summary>
    /// CWnd::Default: the default window procedure, which answers 0 to the key messages it gets.
    /// </summary>
    internal static unsafe int CWnd_Default(CWnd* self) => 0;

    /// <summary>
    /// CWnd::PreSubclassWindow: the base class does nothing.
    /// </summary>
    internal static unsafe void BasePreSubclassWindow(CWnd* self)
    {
    }

    internal static unsafe int ModifyStyle(CWnd* self, uint dwRemove, uint dwAdd, uint nFlags)
    {
        Window w = FindWindow(*(int*)((byte*)self + 32));
        if (w == null)
            return 0;
        uint style = (w.Style & ~dwRemove) | dwAdd;
        if (style == w.Style)
            return 0;
        w.Style = style;
        return 1;
    }

    internal static unsafe void SetSliderRange(CSliderCtrl* self, int nMin, int nMax, int bRedraw)
    {
        // TBM_SETRANGEMIN, TBM_SETRANGEMAX
        SendMessageA(*(int*)((byte*)self + 32), 1031u, 0u, nMin);
        SendMessageA(*(int*)((byte*)self + 32), 1032u, (uint)bRedraw, nMax);
    }

    /// <summary>
    /// CListCtrl::InsertItem: the item goes in at nItem (or at the end), with its text and image.
    /// </summary>
    internal static unsafe int CListCtrl_InsertItem(CListCtrl* self, uint nMask, int nItem, sbyte* lpszItem, uint nState, uint nStateMask, int nImage, int lParam)
    {
        Window w = FindWindow(*(int*)((byte*)self + 32));
        if (w == null)
            return -1;
        lock (w)
        {
            int index = Math.Max(0, Math.Min(nItem, w.Items.Count));
            w.Items.Insert(index, (nMask & 1u) != 0 && lpszItem != null ? new string(lpszItem) : "");
            w.ItemImages.Insert(index, (nMask & 2u) != 0 ? nImage : 0);
            var shifted = new List<int>(w.SelectedItems);
            w.SelectedItems.Clear();
            foreach (int i in shifted)
                w.SelectedItems.Add(i >= index ? i + 1 : i);
            return index;
        }
    }

    /// <summary>
    /// CImageList::FromHandle: a temporary CImageList with the handle at +4, or null for none.
    /// </summary>
    internal static unsafe CImageList* CImageList_FromHandle(int hImageList)
    {
        if (hImageList == 0)
            return null;
        CImageList* list = (CImageList*)@new(8);
        *(int*)((byte*)list + 4) = hImageList;
        return list;
    }

    private static readonly Dictionary<int, object> criticalSections = new Dictionary<int, object>();

    private static object CriticalSectionOf(int pObject)
    {
        lock (criticalSections)
        {
            if (!criticalSections.TryGetValue(pObject, out object section))
                criticalSections[pObject] = section = new object();
            return section;
        }
    }

    /// <summary>
    /// CSingleLock's constructor: the object to lock at +0, acquired flag at +8.
    /// </summary>
    internal static unsafe CSingleLock* CSingleLock_Construct(CSingleLock* self, CCriticalSection* pObject, int bInitialLock)
    {
        *(int*)self = (int)pObject;
        *(int*)((byte*)self + 4) = 0;
        *(int*)((byte*)self + 8) = 0;
        if (bInitialLock != 0)
        {
            Monitor.Enter(CriticalSectionOf((int)pObject));
            *(int*)((byte*)self + 8) = 1;
        }
        return self;
    }

    /// <summary>
    /// CSingleLock::Unlock: lets go of the object if this lock holds it.
    /// </summary>
    internal static unsafe int CSingleLock_Unlock(CSingleLock* self)
    {
        if (*(int*)((byte*)self + 8) != 0)
        {
            Monitor.Exit(CriticalSectionOf(*(int*)self));
            *(int*)((byte*)self + 8) = 0;
        }
        return 1;
    }

    private static readonly Dictionary<string, int> messageMaps = new Dictionary<string, int>();

    /// <summary>
    /// A class's message map, as BEGIN_MESSAGE_MAP/END_MESSAGE_MAP lay it out: the base map
    /// function at +0 (none here) and the entries at +4, which hold only the closing entry
    /// (24 zero bytes) because the handlers the native side maps are not in this program's part.
    /// </summary>
    internal static unsafe AFX_MSGMAP* ThisMessageMap([CallerMemberName] string owner = null)
    {
        lock (messageMaps)
        {
            if (!messageMaps.TryGetValue(owner, out int map))
            {
                map = (int)@new(8);
                *(int*)(map + 4) = (int)@new(24);
                messageMaps[owner] = map;
            }
            return (AFX_MSGMAP*)map;
        }
    }
}
