// The native value types that the program reads and writes through pointers: opaque to C#,
// laid out by the native side at the offsets the functions use.

internal struct AFX_MSGMAP { }
internal struct CArchive { }
internal struct CBitmap { }
internal struct CBrush { }
internal struct CButton { }
internal struct CComboBox { }
internal struct CCriticalSection { }
internal struct CDC { }
internal struct CDataExchange { }
internal struct CDialog { }
internal struct CEdit { }
internal struct CFont { }
internal struct CGdiObject { }
internal struct CImageList { }
internal struct CListBox { }
internal struct CListCtrl { }
internal struct CObArray { }
internal struct CObject { }
internal struct CPoint { }
internal struct CRect { }
internal struct CRgn { }
internal struct CSingleLock { }
internal struct CSliderCtrl { }
internal struct CSpinButtonCtrl { }
internal struct CStringArray { }
internal struct CWinApp { }
internal struct CWnd { }
internal struct __POSITION { }
internal struct bcu
{
    internal struct CNode { }
}
internal struct HBITMAP__ { }
internal struct HDC__ { }
internal struct HICON__ { }
internal struct HWND__ { }
internal struct _IMAGELIST { }
internal struct _SYSTEMTIME { }
internal struct tagLOGFONTA { }
internal struct tagNMHDR { }
internal struct tagPOINT { }
internal struct tagRECT { }
internal struct _iobuf { }
internal struct QListData
{
    internal struct Data { }
}
internal struct QHashData
{
    internal struct Node { }
}
internal struct QString { }
internal struct QVariant { }
internal struct QMapNodeBase { }
internal struct mr
{
    internal struct Node { }
}
internal struct ayc { }
internal struct awi { }
internal struct bgr { }
internal struct GDALColorEntry { }
internal struct CPLString { }
internal struct AudioData { }
internal struct BitmapRegistry { }
internal struct CCRS { }
internal struct CChoixTargetTrimble { }
internal struct CConfigureTargetTrimble { }
internal struct CConnectTrimbleDialog { }
internal struct CDialogPlageDeRecherche { }
internal struct CFolderDialog { }
internal struct CGPSTrimbleBaseDialog { }
internal struct CGPSTrimbleEnregistrerPosDialog { }
internal struct CGPSTrimbleFileSystemDialog { }
internal struct CGPSTrimbleRTKDialog { }
internal struct CJoystickTrimble5600Dialog { }
internal struct CJoystickTrimbleDialog { }
internal struct CNivelleTrimbleDialog { }
internal struct CRS232 { }
internal struct CRecepThreadInfo { }
internal struct CSatellite { }
internal struct CSearchTrimbleDialog { }
internal struct CSensorStatut { }
internal struct CStationTopo { }
internal struct CTarget { }
internal struct CTemperaturePressionDialog { }
internal struct CTopoApp { }
internal struct CTopoDoc { }
internal struct CTrimbleVisionDialog
{
    internal struct Beam { }
    internal struct CameraId { }
}
internal struct CVisee { }
internal struct GDialog { }
internal struct GEntryFieldCluster { }
internal struct GenericSensorProperties { }
internal struct PlyPoint { }
internal struct VideoCtrl { }
internal struct XAngle { }
internal struct XBubbleData { }
internal struct XCadApp { }
internal struct XEntity { }
internal struct XExtendedDialog { }
internal struct bzf { }
internal struct cbe { }
internal struct bzr { }
internal struct bzs { }
internal struct bzt { }
internal struct bzu { }
internal struct bzv { }
internal struct bzw { }
internal struct bzx { }
internal struct bzy { }
internal struct bzz { }
internal struct caa { }
internal struct cac { }
internal struct FocusFeatureHandle { }
internal struct FrameHandle { }
internal struct JoystickControlHandle { }
internal struct JoystickHandle { }
internal struct SearchDelegateHandle { }
internal struct SearchHandle { }
internal struct SensorHandle { }
internal struct VideoFeatureHandle { }
internal struct VisionDelegateHandle { }

namespace std
{
    internal struct CodeConvert { }
    internal struct FileBuffer
    {
        internal enum _Initfl { _Newfl, _Openfl, _Closefl }
    }
    internal struct InputFileStream { }
    internal struct IosBase { }
    internal struct PlyPointVector { }
    internal struct PlyPointVectorValue { }
    internal struct PointVector { }
    internal struct StreamBuffer { }
    internal struct _Exact_args_t { }
    internal struct _Facet_base { }
    internal struct _One_then_variadic_args_t { }
    internal struct _Zero_then_variadic_args_t { }
    internal struct codecvt_base { }
    internal struct forward_iterator_tag { }
    internal struct locale { }
    internal struct piecewise_construct_t { }
    internal struct alq { }
    internal struct asw
    {
        internal struct sentry { }
    }
    internal struct ath { }
    internal struct ato { }
    internal struct atr { }
    internal struct avr { }
    internal struct avs { }
    internal struct awd { }
    internal struct awv { }
    internal struct aww { }
    internal struct axn { }
    internal struct axq { }
    internal struct ayr { }
    internal struct ben { }
    internal struct bep { }
    internal struct bfd { }
    internal struct bfe { }
    internal struct bfr { }
    internal struct bfz { }
    internal struct bga { }
    internal struct bgb { }
    internal struct bgv { }
    internal struct bgz { }
    internal struct bhb { }
    internal struct bhi { }
    internal struct biy { }
    internal struct bjb { }
    internal struct bjf { }
    internal struct bjg { }
    internal struct bzo { }
    internal struct cav { }
    internal struct caz { }
    internal struct cbh { }
    internal struct en { }
    internal struct eo { }
    internal struct fo
    {
        internal struct _Copy_tag { }
    }
    internal struct ir { }
    internal struct jb { }
}

namespace ATL
{
    internal struct COleDateTime
    {
        internal enum DateTimeStatus { error = -1, valid = 0, invalid = 1, @null = 2 }
    }
    internal struct CTime { }
    internal struct IAtlStringMgr { }
    internal struct avg { }
    internal struct gi { }
}

namespace ad
{
    internal struct __clr_placement_new_t { }
}
