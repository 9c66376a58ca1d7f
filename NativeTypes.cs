// The native value types that the program reads and writes through pointers: opaque to C#,
// laid out by the native side at the offsets the functions use.

internal struct AFX_MSGMAP { }
/// <summary>
/// Each of these types is empty, so C# gives it a size of 1 and adding n to a pointer of that type
/// moves it n bytes, not a record; callers cast to byte* before adding offsets, as Program does.
/// </summary>
internal struct CArchive { }
internal struct CBitmap { }
internal struct CBrush { }
internal struct CButton { }
internal struct CComboBox { }
internal struct CCriticalSection { }
/// <summary>
/// CDC_Attach writes the DC handle into the 32-bit word at +4; a null handle leaves the object
/// unchanged and returns FALSE.
/// </summary>
internal struct CDC { }
internal struct CDataExchange { }
internal struct CDialog { }
internal struct CEdit { }
internal struct CFont { }
/// <summary>
/// The GDI handle sits in the 32-bit word at +4. CGdiObject_FromHandle allocates an 8-byte block
/// for a handle it has not seen, so such an object holds only those two words, and it is kept for
/// every later lookup of that handle.
/// </summary>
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
internal struct CList
{
    internal struct CNode { }
}
internal struct HBITMAP__ { }
/// <summary>
/// A handle of this kind is a number from Module1's GDI counter, not an address: the first is
/// 0x40004 and each later one is 4 higher, so nothing may be read through it.
/// </summary>
internal struct HDC__ { }
/// <summary>
/// ImageList_ReplaceIcon only compares this pointer with null and never reads through it.
/// </summary>
internal struct HICON__ { }
internal struct HWND__ { }
internal struct _IMAGELIST { }
internal struct _SYSTEMTIME { }
/// <summary>
/// CreateFontIndirectA copies exactly 60 bytes from this address, so the block behind it must hold
/// at least that many.
/// </summary>
internal struct tagLOGFONTA { }
internal struct tagNMHDR { }
/// <summary>
/// Polygon takes an array of these with a count but never reads it; its result depends only on the
/// DC being nonzero.
/// </summary>
internal struct tagPOINT { }
/// <summary>
/// DrawEdge likewise ignores the rectangle and flags, answering 1 for any nonzero DC.
/// </summary>
internal struct tagRECT { }
/// <summary>
/// A block whose first pointer-sized word holds libc's FILE*; each FILE function in Module1 reads
/// that word and passes it to libc.
/// </summary>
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
internal struct QList
{
    internal struct Node { }
}
internal struct QMapNode { }
internal struct QMapData { }
internal struct QHashNode { }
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
/// <summary>
/// Program places one inside the document at +0xB90: the 32-bit word at +0x1128 holds the window to
/// notify, +0x1358 the message number to post (0x464 there), and the 16-bit value at +0x1448 the
/// connection state, read as a ConnectionState.
/// </summary>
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
/// <summary>
/// CVisee_GetCoordinates returns a pointer to doubles whose first three Program prints as X, Y and
/// Z, beside CVisee_IsValid's answer.
/// </summary>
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
internal struct BeamArray { }
internal struct CameraIdArray { }
internal struct TrackLightHandle { }
internal struct IdleAnglesHandle { }
internal struct ServoHandle { }
internal struct TiltCallbackHandle { }
internal struct TiltHandle { }
internal struct ReceiverFilesHandle { }
internal struct ExternalRadioHandle { }
internal struct InternalRadioHandle { }
internal struct PositioningCallbackHandle { }
internal struct ConnectCallbackHandle { }
internal struct SsiSensorHandle { }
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
    /// <summary>
    /// Module1's FILE helpers note that this buffer keeps its FILE pointer in a 32-bit int at +76;
    /// arena blocks, which end below 0x30000000, fit that int.
    /// </summary>
    internal struct FileBuffer
    {
        /// <summary>
        /// The values follow declaration order: _Newfl 0, _Openfl 1, _Closefl 2.
        /// </summary>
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
    internal struct TreeValue { }
    internal struct InputStream
    {
        internal struct sentry { }
    }
    internal struct ColorEntryVector { }
    internal struct atr { }
    internal struct TreeNode { }
    internal struct TreeStorage { }
    internal struct StreamPosition { }
    internal struct TreeNodeAllocator { }
    internal struct TreeCompare { }
    internal struct ColorEntryAllocator { }
    internal struct axq { }
    internal struct TreeAllocatorPair { }
    internal struct StringMapInsertResult { }
    internal struct TreeComparePair { }
    internal struct StringMapTempNode { }
    internal struct StringMapNode { }
    internal struct FacetPointer { }
    internal struct StringMapStorage { }
    internal struct StringMap { }
    internal struct StringMapNodeAllocator { }
    internal struct KeyTuple { }
    internal struct StringMapValue { }
    internal struct AtomicStorage { }
    internal struct ColorEntryBackout { }
    internal struct StringLess { }
    internal struct StringMapComparePair { }
    internal struct KeyTupleValue { }
    internal struct TreeTempNode { }
    internal struct PlyPointAllocator { }
    internal struct PointAllocator { }
    internal struct PointVectorValue { }
    internal struct PointBackout { }
    internal struct false_type { }
    internal struct true_type { }
    internal struct Tree
    {
        internal struct _Copy_tag { }
    }
    internal struct BasicString { }
    internal struct EmptyTuple { }
}

namespace ATL
{
    internal struct COleDateTime
    {
        /// <summary>
        /// The explicit values make error -1 and null 2; the @ lets the keyword null serve as a
        /// member name.
        /// </summary>
        internal enum DateTimeStatus { error = -1, valid = 0, invalid = 1, @null = 2 }
    }
    internal struct CTime { }
    internal struct IAtlStringMgr { }
    internal struct CSimpleStringT { }
    internal struct CStringT { }
}

internal struct __clr_placement_new_t { }
