// Stand-in for MFC (module state, windows, dialogs, controls, GDI objects).
using System;

internal partial class Module1
{
    internal static unsafe void* AfxGetModuleState() => throw new NotImplementedException();
    internal static unsafe void BasePreSubclassWindow(CWnd* self) => throw new NotImplementedException();
    internal static unsafe void DDX_Control(CDataExchange* pDX, int nIDC, CWnd* rControl) => throw new NotImplementedException();
    internal static unsafe int EnableWindow(CWnd* self, int bEnable) => throw new NotImplementedException();
    internal static unsafe int fue(CDialog* self, ushort nIDTemplate, CWnd* pParentWnd) => throw new NotImplementedException();
    internal static unsafe int fvt(CListCtrl* self, uint nMask, int nItem, sbyte* lpszItem, uint nState, uint nStateMask, int nImage, int lParam) => throw new NotImplementedException();
    internal static unsafe CGdiObject* hak(void* hObject) => throw new NotImplementedException();
    internal static unsafe int hal(CGdiObject* self, void* hObject) => throw new NotImplementedException();
    internal static unsafe int hbj(CDC* self, HDC__* hDC) => throw new NotImplementedException();
    internal static unsafe CImageList* hcd(int hImageList) => throw new NotImplementedException();
    internal static unsafe int hcv(CSingleLock* self) => throw new NotImplementedException();
    internal static unsafe void hdi(CWnd* self) => throw new NotImplementedException();
    internal static unsafe int hdl(CWnd* self, uint nID, CWnd* pParent) => throw new NotImplementedException();
    internal static unsafe int hdn(CWnd* self) => throw new NotImplementedException();
    internal static unsafe int hdw(CWnd* self) => throw new NotImplementedException();
    internal static unsafe int ModifyStyle(CWnd* self, uint dwRemove, uint dwAdd, uint nFlags) => throw new NotImplementedException();
    internal static unsafe void SetSliderRange(CSliderCtrl* self, int nMin, int nMax, int bRedraw) => throw new NotImplementedException();
    internal static unsafe void SetWindowText(CWnd* self, sbyte* lpszString) => throw new NotImplementedException();
    internal static unsafe CWnd* FromHandle(int hWnd) => throw new NotImplementedException();
    internal static unsafe CWnd* GetDlgItem(CWnd* self, int nID) => throw new NotImplementedException();
    internal static unsafe int ShowWindow(CWnd* self, int nCmdShow) => throw new NotImplementedException();
}
