/*
 * Drives one or two video cameras and the picture built from them, through native structs read at
 * fixed byte offsets. VideoControl methods take the draw device, the serial camera control and two
 * CPreview pointers from the VideoControl struct, then route commands by camera id and device
 * type. A command goes to DrawDevice image settings, to a CPreview, or to SendCamCommand, which
 * writes byte commands to a serial port found by its PnP id. DrawDevice setters keep separate
 * fields for camera 2 and treat any other id as camera 1. They skip work on unchanged values, then
 * rebuild lookup tables, masks, crop and zoom rectangles or clear frame buffers. The rest are
 * string, allocator, COM and ATL helpers, plus GCHandle roots that let native memory hold a
 * managed SerialPort and port name.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO.Ports;
using System.Management;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Cryptography;
using System.Text;
using ATL;
using DirectX;
using std;

internal unsafe partial class Module1
{
	[DllImport("KERNEL32.dll", EntryPoint = "DecodePointer")]
	[SuppressUnmanagedCodeSecurity]
	[SecurityCritical]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	public static extern void* DecodePointer(void* Ptr);

	[DllImport("KERNEL32.dll", EntryPoint = "EncodePointer")]
	[SecurityCritical]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	[SuppressUnmanagedCodeSecurity]
	public static extern void* EncodePointer(void* Ptr);

	/// <summary>
	/// CamControlSend calls this with 50 so the device has time to answer before BytesToRead is
	/// checked; the calling thread is blocked for that time.
	/// </summary>
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void Sleep(uint p0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void ThrowBadAlloc();

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void* @new(uint p0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void cdw(sbyte* p0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void cdx(sbyte* p0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void _CxxThrowException(void* p0, _s__ThrowInfo* p1);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void* memmove(void* p0, void* p1, uint p2);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void* memcpy(void* p0, void* p1, uint p2);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern uint strlen(sbyte* p0);

	/// <summary>
	/// Reached through abs, which DrawDeviceSetAspect uses to turn the size difference between
	/// frame and crop into a non-negative margin.
	/// </summary>
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern int labs(int p0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern int MFGetStrideForBitmapInfoHeader(uint p0, uint p1, int* p2);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void __CxxUnregisterExceptionObject(void* p0, int p1);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern int __CxxQueryExceptionSize();

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern int __CxxDetectRethrow(void* p0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern int __CxxRegisterExceptionObject(void* p0, void* p1);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern int __CxxExceptionFilter(void* p0, void* p1, int p2, void* p3);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void* malloc(uint p0);

	/// <summary>
	/// IsEqualGUID compares all 16 bytes of two GUIDs with this.
	/// </summary>
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern int memcmp(void* p0, void* p1, uint p2);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern IDirect3D9* Direct3DCreate9(uint p0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void cdy(void* p0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void delete(void* p0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void* memset(void* p0, int p1, uint p2);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern int cek(int p0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern int GetSystemMetrics(int p0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern int CoCreateInstance(_GUID* p0, IUnknown* p1, uint p2, _GUID* p3, void** p4);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern HINSTANCE__* LoadLibraryW(char* p0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern int D3DXSaveSurfaceToFileA(sbyte* p0, _D3DXIMAGE_FILEFORMAT p1, IDirect3DSurface9* p2, tagPALETTEENTRY* p3, tagRECT* p4);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern int OffsetRect(tagRECT* p0, int p1, int p2);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern int MFCreateMediaBufferWrapper(IMFMediaBuffer* p0, uint p1, uint p2, IMFMediaBuffer** p3);

	/// <summary>
	/// DXSurfaceRelease, DXHelperRelease and their AddRef partners, as well as PreviewAddRef,
	/// change reference counts through this pair, so a count stays consistent when threads add and
	/// release at the same time.
	/// </summary>
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern int InterlockedDecrement(int* p0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern int InterlockedIncrement(int* p0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void cdz();

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern int _wcsicmp(char* p0, char* p1);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern int MFCreateSourceReaderFromMediaSource(IMFMediaSource* p0, IMFAttributes* p1, IMFSourceReader** p2);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern int MFCreateAttributes(IMFAttributes** p0, uint p1);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern int MFCreateMediaType(IMFMediaType** p0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern int QISearch(void* p0, QITAB* p1, _GUID* p2, void** p3);

	/// <summary>
	/// PreviewCheckDeviceLost enters the CPreview critical section with EnterCriticalSection and
	/// leaves it through this once the link name has been compared.
	/// </summary>
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void LeaveCriticalSection(_RTL_CRITICAL_SECTION* p0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void CoTaskMemFree(void* p0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void EnterCriticalSection(_RTL_CRITICAL_SECTION* p0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void DeleteCriticalSection(_RTL_CRITICAL_SECTION* p0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void InitializeCriticalSection(_RTL_CRITICAL_SECTION* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void delete(void* p0, nothrow_t* p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void* @new(uint p0, nothrow_t* p1);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void __ExceptionPtrCopy(void* p0, void* p1);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern _Lockit* LockitCtor(_Lockit* p0, int p1);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void LockitDtor(_Lockit* p0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void* calloc(uint p0, uint p1);

	/// <summary>
	/// AllocateHeapBuffer grows an existing heap buffer with this, so the added bytes come back
	/// zeroed.
	/// </summary>
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void* _recalloc(void* p0, uint p1, uint p2);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern int MFStartup(uint p0, uint p1);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern int CoInitializeEx(void* p0, uint p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void* cec(uint p0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern int MFEnumDeviceSources(IMFAttributes* p0, IMFActivate*** p1, uint* p2);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern int GetVolumeInformationW(char* p0, char* p1, uint p2, uint* p3, uint* p4, uint* p5, char* p6, uint p7);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern int SystemParametersInfoW(uint p0, uint p1, void* p2, uint p3);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern int MFShutdown();

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void CoUninitialize();

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern int VariantCopy(tagVARIANT* p0, tagVARIANT* p1);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern char* SysAllocStringByteLen(sbyte* p0, uint p1);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern uint SysStringByteLen(char* p0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void* cet(void* p0);

	/// <summary>
	/// Read by W2AInit to learn why a conversion failed and by AtlThrowLastWin32 to build the
	/// HRESULT it throws.
	/// </summary>
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern uint GetLastError();

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern uint wcslen(char* p0);

	/// <summary>
	/// W2AInit calls this at most three times: into its first guessed buffer, once with no output
	/// buffer to learn the needed size, and once more into a buffer of that size.
	/// </summary>
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern int WideCharToMultiByte(uint p0, uint p1, char* p2, int p3, sbyte* p4, int p5, sbyte* p6, int* p7);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void free(void* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void* _getFiberPtrId();

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void _amsg_exit(int p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void __security_init_cookie();

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void _cexit();

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern int __FrameUnwindFilter(_EXCEPTION_POINTERS* p0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void terminate();

	/// <summary>
	/// Camid plays no part here; the command goes to the single serial camera control that a points
	/// to, through the overload without an id.
	/// </summary>
	internal static void SendCamCommand(Tellevio.Vision7Grabber.CamControl* a, byte Camid, Tellevio.Vision7Grabber.eCamCommand command, int value)
	{
		SendCamCommand(a, command, value);
	}

	/// <summary>
	/// Runs three steps that stop at the first failure: CamControlFindPort stores the port name,
	/// CamControlOpenPort opens that port, and CamControlCheckConnection confirms the device
	/// answers. VideoControlStart calls this when either started device has the type DT_CCU5_UART.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool CamControlConnect(Tellevio.Vision7Grabber.CamControl* a)
	{
		bool result;
		if (CamControlFindPort(a) && CamControlOpenPort(a))
		{
			result = CamControlCheckConnection(a);
		}
		else
		{
			result = false;
		}
		return result;
	}

	internal static void CamControlDisconnect(Tellevio.Vision7Grabber.CamControl* a)
	{
		CamControlClosePort(a);
	}

	/// <summary>
	/// The CamControl struct holds a GCHandle for the port name at offset 0 and one for the
	/// SerialPort at offset 4. A closed port counts as not connected, and nothing is sent in that
	/// case.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool CamControlCheckConnection(Tellevio.Vision7Grabber.CamControl* a)
	{
		if (GetSerialPortRoot((SerialPortRoot*)((long)a + 4L)).IsOpen)
		{
			// An empty command writes nothing but, because the receive length is above zero, still
			// waits 50 ms and reads whatever is pending, so stale bytes are drained and cannot be
			// mistaken for the reply to the query below.
			CamControlSend(a, new List<byte>(), 10);
			// The reply is compared as uppercase hex text; when nothing arrives CamControlSend
			// returns null, which never matches, so the method returns false.
			return string.Compare(CamControlSend(a, new List<byte>
			{
				0x88,
				0x30,
				0x01,
				0xFF
			}, 4), "883002FF") == 0;
		}
		return false;
	}

	/// <summary>
	/// A new SerialPort is put into the root before the try, so the root holds this port object
	/// afterwards even if opening throws. The port name comes from the string root that
	/// CamControlFindPort fills; while it is still null, setting PortName throws and the catch
	/// returns false. The port runs at 9600 baud with a 1000 ms read timeout and SerialPort's
	/// defaults for everything else.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool CamControlOpenPort(Tellevio.Vision7Grabber.CamControl* a)
	{
		SetSerialPortRoot((SerialPortRoot*)((long)a + 4L), new SerialPort());
		bool result;
		try
		{
			GetSerialPortRoot((SerialPortRoot*)((long)a + 4L)).PortName = GetStringRoot((StringRoot*)a);
			GetSerialPortRoot((SerialPortRoot*)((long)a + 4L)).BaudRate = 9600;
			GetSerialPortRoot((SerialPortRoot*)((long)a + 4L)).ReadTimeout = 1000;
			if (!GetSerialPortRoot((SerialPortRoot*)((long)a + 4L)).IsOpen)
			{
				GetSerialPortRoot((SerialPortRoot*)((long)a + 4L)).Open();
			}
			result = GetSerialPortRoot((SerialPortRoot*)((long)a + 4L)).IsOpen;
		}
		catch (Exception)
		{
			result = false;
		}
		return result;
	}

	/// <summary>
	/// Needs a port object in the root, which CamControlOpenPort puts there; the object stays in
	/// the root after closing, and the next CamControlOpenPort replaces it with a new one.
	/// </summary>
	internal static void CamControlClosePort(Tellevio.Vision7Grabber.CamControl* a)
	{
		GetSerialPortRoot((SerialPortRoot*)((long)a + 4L)).Close();
	}

	/// <summary>
	/// Asks WMI for every Win32_SerialPort and takes the first whose PNPDeviceID contains the fixed
	/// USB id fragment, storing its DeviceID, a name such as COM3, in the string root for
	/// CamControlOpenPort. Any exception ends the search with false; a port without a PNPDeviceID
	/// throws at the ToString call and so ends it too. The finally block disposes the enumerator,
	/// collection and searcher whether the loop returned early or not.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool CamControlFindPort(Tellevio.Vision7Grabber.CamControl* a)
	{
		ManagementObjectSearcher managementObjectSearcher = null;
		ManagementObjectCollection managementObjectCollection = null;
		string text = null;
		ManagementObjectCollection.ManagementObjectEnumerator managementObjectEnumerator = null;
		ManagementObject managementObject = null;
		try
		{
			managementObjectSearcher = new ManagementObjectSearcher("Select * from Win32_SerialPort");
			managementObjectCollection = managementObjectSearcher.Get();
			text = "";
			managementObjectEnumerator = managementObjectCollection.GetEnumerator();
			while (managementObjectEnumerator.MoveNext())
			{
				managementObject = (ManagementObject)managementObjectEnumerator.Current;
				text = managementObject["PNPDeviceID"].ToString();
				if (text.Contains("USB\\VID_04B4&PID_00F9&MI_02"))
				{
					SetStringRoot((StringRoot*)a, managementObject["DeviceID"].ToString());
					return true;
				}
			}
		}
		catch (Exception)
		{
		}
		finally
		{
			if (managementObjectEnumerator != null)
			{
				((IDisposable)managementObjectEnumerator).Dispose();
			}
			if (managementObjectCollection != null)
			{
				managementObjectCollection.Dispose();
			}
			if (managementObjectSearcher != null)
			{
				managementObjectSearcher.Dispose();
			}
		}
		return false;
	}

	/// <summary>
	/// Sends the command bytes as given and, when Receive_Message_Length is above zero, waits 50 ms
	/// and reads every byte that has arrived by then; the length only switches reading on and does
	/// not limit how many bytes are read. The reply comes back as two uppercase hex digits per
	/// byte, so bytes 0x88 0x30 give "8830". Null is returned when the port is closed, no reply is
	/// wanted, nothing has arrived, or writing or reading throws.
	/// </summary>
	internal static string CamControlSend(Tellevio.Vision7Grabber.CamControl* a, List<byte> Command, int Receive_Message_Length)
	{
		byte[] array = null;
		string text = null;
		byte[] array2 = null;
		try
		{
			if (GetSerialPortRoot((SerialPortRoot*)((long)a + 4L)).IsOpen)
			{
				string text2 = "";
				array = new byte[Command.Count];
				for (int i = 0; i < Command.Count; i++)
				{
					array[i] = Command[i];
					byte b = Command[i];
					text2 += b.ToString("X2");
				}
				GetSerialPortRoot((SerialPortRoot*)((long)a + 4L)).Write(array, 0, array.Length);
				if (Receive_Message_Length > 0)
				{
					Sleep(50U);
					if (GetSerialPortRoot((SerialPortRoot*)((long)a + 4L)).BytesToRead > 0)
					{
						text = "";
						int bytesToRead = GetSerialPortRoot((SerialPortRoot*)((long)a + 4L)).BytesToRead;
						// The buffer has 10 bytes more than reported, and only bytesToRead of them
						// are read and turned into text.
						array2 = new byte[bytesToRead + 10];
						GetSerialPortRoot((SerialPortRoot*)((long)a + 4L)).Read(array2, 0, bytesToRead);
						for (int j = 0; j < bytesToRead; j++)
						{
							byte b2 = array2[j];
							text += b2.ToString("X02");
						}
						return text;
					}
				}
			}
		}
		catch (Exception)
		{
		}
		return null;
	}

	/// <summary>
	/// Every command is a byte sequence ending in 0xFF and is sent without waiting for a reply.
	/// Commands that carry a setting cache the last value sent in the CamControl struct (int at 8
	/// for the shutter, bytes at 12, 13 and 14 for CC_Saettigung, CC_Schaerfe and
	/// CC_Farbverstaerkung, int at 16 for autofocus) and send nothing while the new value equals
	/// the cache. Commands not listed in the switch do nothing.
	/// </summary>
	internal static void SendCamCommand(Tellevio.Vision7Grabber.CamControl* a, Tellevio.Vision7Grabber.eCamCommand command, int value)
	{
		List<byte> list = new List<byte>();
		switch (command)
		{
		case Tellevio.Vision7Grabber.eCamCommand.CC_Zoom_In:
			list.Add(129);
			list.Add(1);
			list.Add(4);
			list.Add(7);
			list.Add(38);
			list.Add(byte.MaxValue);
			CamControlSend(a, list, 0);
			break;
		case Tellevio.Vision7Grabber.eCamCommand.CC_Zoom_Out:
			list.Add(129);
			list.Add(1);
			list.Add(4);
			list.Add(7);
			list.Add(54);
			list.Add(byte.MaxValue);
			CamControlSend(a, list, 0);
			break;
		case Tellevio.Vision7Grabber.eCamCommand.CC_Zoom_Stop:
			list.Add(129);
			list.Add(1);
			list.Add(4);
			list.Add(7);
			list.Add(0);
			list.Add(byte.MaxValue);
			CamControlSend(a, list, 0);
			break;
		case Tellevio.Vision7Grabber.eCamCommand.CC_AE_Shutter_Priority:
			list.Add(129);
			list.Add(1);
			list.Add(4);
			list.Add(57);
			list.Add(10);
			list.Add(byte.MaxValue);
			CamControlSend(a, list, 0);
			break;
		case Tellevio.Vision7Grabber.eCamCommand.CC_Shutter:
			// A zero shutter value is ignored and never reaches the cache. The value is split into
			// two nibble bytes: 42 (0x2A) sends 2 and 10, while 9 sends 0 and 9; only bits 0 to 7
			// take part, so 300 sends the same two bytes as 44.
			if (value != *(int*)((long)a + 8L) && value != 0)
			{
				*(int*)((long)a + 8L) = value;
				byte b = 0;
				byte b2 = 0;
				if (value > 15)
				{
					b = (byte)((value & 240) >> 4);
					b2 = (byte)(value & 15);
				}
				else
				{
					b2 = (byte)value;
				}
				list.Add(129);
				list.Add(1);
				list.Add(4);
				list.Add(74);
				list.Add(0);
				list.Add(0);
				list.Add(b);
				list.Add(b2);
				list.Add(byte.MaxValue);
				CamControlSend(a, list, 0);
			}
			break;
		case Tellevio.Vision7Grabber.eCamCommand.CC_AE_Full_Auto:
			list.Add(129);
			list.Add(1);
			list.Add(4);
			list.Add(57);
			list.Add(0);
			list.Add(byte.MaxValue);
			CamControlSend(a, list, 0);
			break;
		case Tellevio.Vision7Grabber.eCamCommand.CC_Saettigung:
			// The cache is a single byte, so a value above 255 or below 0 never equals it and is
			// sent on every call, with only its low byte in the command: 300 goes out as 44.
			if (value != *(byte*)((long)a + 12L))
			{
				*(sbyte*)((long)a + 12L) = (sbyte)value;
				list.Add(129);
				list.Add(1);
				list.Add(4);
				list.Add(79);
				list.Add(0);
				list.Add(0);
				list.Add(0);
				list.Add((byte)value);
				list.Add(byte.MaxValue);
				CamControlSend(a, list, 0);
			}
			break;
		case Tellevio.Vision7Grabber.eCamCommand.CC_Schaerfe:
			// Same single-byte cache rule as for CC_Saettigung, with the cache at offset 13.
			if (value != *(byte*)((long)a + 13L))
			{
				*(sbyte*)((long)a + 13L) = (sbyte)value;
				list.Add(129);
				list.Add(1);
				list.Add(4);
				list.Add(66);
				list.Add(0);
				list.Add(0);
				list.Add(0);
				list.Add((byte)value);
				list.Add(byte.MaxValue);
				CamControlSend(a, list, 0);
			}
			break;
		case Tellevio.Vision7Grabber.eCamCommand.CC_AutoFocus_On:
			// The int at 16 is the autofocus cache shared with CC_AutoFocus_Off and CC_AutoFocus;
			// the on command goes out only while it reads zero, and the off command only while it
			// is nonzero.
			if (*(int*)((long)a + 16L) == 0)
			{
				*(int*)((long)a + 16L) = 1;
				list.Add(129);
				list.Add(1);
				list.Add(4);
				list.Add(56);
				list.Add(2);
				list.Add(byte.MaxValue);
				CamControlSend(a, list, 0);
			}
			break;
		case Tellevio.Vision7Grabber.eCamCommand.CC_AutoFocus_Off:
			if (*(int*)((long)a + 16L) != 0)
			{
				*(int*)((long)a + 16L) = 0;
				list.Add(129);
				list.Add(1);
				list.Add(4);
				list.Add(56);
				list.Add(3);
				list.Add(byte.MaxValue);
				CamControlSend(a, list, 0);
			}
			break;
		case Tellevio.Vision7Grabber.eCamCommand.CC_Farbverstaerkung:
			// Same single-byte cache rule as for CC_Saettigung, with the cache at offset 14.
			if (value != *(byte*)((long)a + 14L))
			{
				*(sbyte*)((long)a + 14L) = (sbyte)value;
				list.Add(129);
				list.Add(1);
				list.Add(4);
				list.Add(73);
				list.Add(0);
				list.Add(0);
				list.Add(0);
				list.Add((byte)value);
				list.Add(byte.MaxValue);
				CamControlSend(a, list, 0);
			}
			break;
		case Tellevio.Vision7Grabber.eCamCommand.CC_AutoFocus:
			// Here the cache takes the raw value, so going from 1 to 5 sends the on sequence
			// again, while a later CC_AutoFocus_On sends nothing because the cache is already
			// nonzero.
			if (value != *(int*)((long)a + 16L))
			{
				*(int*)((long)a + 16L) = value;
				list.Add(129);
				list.Add(1);
				list.Add(4);
				list.Add(56);
				if (value != 0)
				{
					list.Add(2);
				}
				else
				{
					list.Add(3);
				}
				list.Add(byte.MaxValue);
				CamControlSend(a, list, 0);
			}
			break;
		}
	}

	/// <summary>
	/// StringRootCtor stored a GCHandle as an int at a; changing the handle's Target lets native
	/// memory refer to a managed string that stays reachable for the GC while the handle exists.
	/// </summary>
	[SecurityCritical]
	[DebuggerStepThrough]
	internal static StringRoot* SetStringRoot(StringRoot* a, string t)
	{
		IntPtr value = new IntPtr(*(int*)a);
		GCHandle gchandle = (GCHandle)value;
		gchandle.Target = t;
		return a;
	}

	/// <summary>
	/// Returns null until SetStringRoot has run, because StringRootCtor allocates the handle with a
	/// null target.
	/// </summary>
	[SecuritySafeCritical]
	internal static string GetStringRoot(StringRoot* a)
	{
		IntPtr value = new IntPtr(*(int*)a);
		GCHandle gchandle = (GCHandle)value;
		return (string)gchandle.Target;
	}

	/// <summary>
	/// Same handle scheme as SetStringRoot, here holding the SerialPort of a CamControl.
	/// </summary>
	[SecurityCritical]
	[DebuggerStepThrough]
	internal static SerialPortRoot* SetSerialPortRoot(SerialPortRoot* a, SerialPort t)
	{
		IntPtr value = new IntPtr(*(int*)a);
		GCHandle gchandle = (GCHandle)value;
		gchandle.Target = t;
		return a;
	}

	/// <summary>
	/// Returns null until SetSerialPortRoot has stored a port, so callers such as
	/// CamControlClosePort rely on CamControlOpenPort having run first.
	/// </summary>
	[SecuritySafeCritical]
	internal static SerialPort GetSerialPortRoot(SerialPortRoot* a)
	{
		IntPtr value = new IntPtr(*(int*)a);
		GCHandle gchandle = (GCHandle)value;
		return (SerialPort)gchandle.Target;
	}

	/// <summary>
	/// For camera 1 the ints at 276 and 280 get 0 and 1, the one at 284 gets Vollbilder, and the
	/// int at 264 gets a row size of four bytes per pixel, so width 1280 gives 5120; camera 2 uses
	/// the ints at 464, 468, 472 and 452. Any other Camid writes nothing but still reaches awi,
	/// whose result is returned; m_Hoehe is only passed on to awi.
	/// </summary>
	internal static int DrawDeviceSetVideoFormat(DrawDevice* a, byte Camid, uint m_Breite, uint m_Hoehe, int Vollbilder)
	{
		int num = 0;
		uint width = m_Breite;
		uint height = m_Hoehe;
		if (Camid == 1)
		{
			*(int*)((long)a + 276L) = 0;
			*(int*)((long)a + 280L) = 1;
			*(int*)((long)a + 284L) = Vollbilder;
			*(int*)((long)a + 264L) = (int)width * 4;
		}
		else if (Camid == 2)
		{
			*(int*)((long)a + 464L) = 0;
			*(int*)((long)a + 468L) = 1;
			*(int*)((long)a + 472L) = Vollbilder;
			*(int*)((long)a + 452L) = (int)width * 4;
		}
		num = awi(a, Camid, width, height);
		return num;
	}

	/// <summary>
	/// Each step runs only while its flag is zero, and the first negative HRESULT is returned at
	/// once; otherwise the last result, or 0 when no step ran, comes back. The flag at 12 is read
	/// again after awl, so awf runs both when it was zero from the start and when awl left it zero.
	/// awf gets the int at 4 and the size at 248 and 252; awi gets each camera's frame size when
	/// the flag at 16 or 28 is zero.
	/// </summary>
	internal static int DrawDeviceResetDevice(DrawDevice* a)
	{
		int num = 0;
		if (*(int*)((long)a + 12L) != 0)
		{
			awl(a);
		}
		if (*(int*)((long)a + 12L) == 0)
		{
			num = awf(a, *(int*)((long)a + 4L), *(int*)((long)a + 248L), *(int*)((long)a + 252L));
			if (num < 0)
			{
				return num;
			}
		}
		if (*(int*)((long)a + 16L) == 0)
		{
			num = awi(a, 1, (uint)(*(int*)((long)a + 256L)), (uint)(*(int*)((long)a + 260L)));
			if (num < 0)
			{
				return num;
			}
		}
		if (*(int*)((long)a + 28L) == 0)
		{
			num = awi(a, 2, (uint)(*(int*)((long)a + 444L)), (uint)(*(int*)((long)a + 448L)));
			if (num < 0)
			{
				return num;
			}
		}
		return num;
	}

	/// <summary>
	/// Crops each camera frame to the aspect of its share of the window and then recomputes the
	/// zoom rectangles. The parameters come Height first, then Width; VideoControlSetAspect swaps
	/// its arguments to match. A zero width or height returns before anything changes, including
	/// the stored window size at 644 and 648.
	/// </summary>
	internal static void DrawDeviceSetAspect(DrawDevice* a, int Height, int Width)
	{
		if (Width == 0 || Height == 0)
		{
			return;
		}
		*(int*)((long)a + 644L) = Width;
		*(int*)((long)a + 648L) = Height;
		int num = *(int*)((long)a + 256L);
		int num2 = *(int*)((long)a + 444L);
		int num3 = *(int*)((long)a + 260L);
		int num4 = *(int*)((long)a + 448L);
		bool flag = false;
		// Split mode 1 compares the width against half the height, mode 2 half the width against
		// the height, mode 3 the full window. Mode 0 and other values keep the full frame sizes,
		// so both margins come out zero. flag marks a window relatively wider than the frame,
		// which crops rows instead of columns.
		int num5 = *(int*)((long)a + 25169112L);
		switch (num5)
		{
		case 1:
			if (Width > Height / 2)
			{
				num3 = num * (Height / 2) / Width;
				num4 = num2 * (Height / 2) / Width;
				flag = true;
			}
			else
			{
				num = num3 * Width / (Height / 2);
				num2 = num4 * Width / (Height / 2);
			}
			break;
		case 2:
			if (Width / 2 > Height)
			{
				num3 = num * Height / (Width / 2);
				num4 = num2 * Height / (Width / 2);
				flag = true;
			}
			else
			{
				num = num3 * (Width / 2) / Height;
				num2 = num4 * (Width / 2) / Height;
			}
			break;
		case 3:
			if (Width > Height)
			{
				num3 = num * Height / Width;
				num4 = num2 * Height / Width;
				flag = true;
			}
			else
			{
				num = num3 * Width / Height;
				num2 = num4 * Width / Height;
			}
			break;
		}
		// Crop rectangles are left, top, right and bottom, at 328 to 340 for camera 1 and 516 to
		// 528 for camera 2. Example for mode 3, a 1920x1080 window and a 640x480 frame: the kept
		// height is 640*1080/1920 = 360, the top margin (480-360)/2 = 60, and camera 1's rectangle
		// becomes 0, 60, 640, 420.
		if (flag)
		{
			*(int*)((long)a + 328L) = 0;
			*(int*)((long)a + 332L) = abs(*(int*)((long)a + 260L) - num3) / 2;
			*(int*)((long)a + 336L) = *(int*)((long)a + 256L) - *(int*)((long)a + 328L);
			*(int*)((long)a + 340L) = *(int*)((long)a + 260L) - *(int*)((long)a + 332L);
			*(int*)((long)a + 516L) = 0;
			*(int*)((long)a + 520L) = abs(*(int*)((long)a + 448L) - num4) / 2;
			*(int*)((long)a + 524L) = *(int*)((long)a + 444L) - *(int*)((long)a + 516L);
			*(int*)((long)a + 528L) = *(int*)((long)a + 448L) - *(int*)((long)a + 520L);
		}
		else
		{
			*(int*)((long)a + 328L) = abs(*(int*)((long)a + 256L) - num) / 2;
			*(int*)((long)a + 332L) = 0;
			*(int*)((long)a + 336L) = *(int*)((long)a + 256L) - *(int*)((long)a + 328L);
			*(int*)((long)a + 340L) = *(int*)((long)a + 260L) - *(int*)((long)a + 332L);
			*(int*)((long)a + 516L) = abs(*(int*)((long)a + 444L) - num2) / 2;
			*(int*)((long)a + 520L) = 0;
			*(int*)((long)a + 524L) = *(int*)((long)a + 444L) - *(int*)((long)a + 516L);
			*(int*)((long)a + 528L) = *(int*)((long)a + 448L) - *(int*)((long)a + 520L);
		}
		// Must follow the crop update, since the zoom rectangles are derived from the crop
		// rectangles and equal them at zoom level 0.
		DrawDeviceUpdateZoomRect(a);
	}

	internal static void StringDtor(StdString* a)
	{
		StringTidy(a, true, 0U);
	}

	internal static StdString* StringAssignOperator(StdString* a, sbyte* _Ptr)
	{
		return StringAssign(a, _Ptr);
	}

	/// <summary>
	/// The length comes from CharLength, which uses strlen, so _Ptr must be NUL-terminated.
	/// </summary>
	internal static StdString* StringAssign(StdString* a, sbyte* _Ptr)
	{
		return StringAssign(a, _Ptr, CharLength(_Ptr));
	}

	/// <summary>
	/// The char allocator carries no state, so constructing, copying and selecting it only return
	/// the pointer, and AllocatorsEqual answers true for any pair.
	/// </summary>
	internal static CharAllocator* AllocatorCtor(CharAllocator* a)
	{
		return a;
	}

	internal static z* StringValCtor(z* a, CharAllocator* A_0)
	{
		StringValInit((ad*)a);
		return a;
	}

	internal static aa* StringGetAllocator(z* a, aa* b)
	{
		StringAllocCtor(b);
		aa* result = b;
		return result;
	}

	internal static void StringAllocDeallocate(aa* a, sbyte* _Ptr, uint _Count)
	{
		AllocatorDeallocate((CharAllocator*)a, _Ptr, _Count);
	}

	/// <summary>
	/// Size at 16 and capacity at 20 start at zero; a capacity below 16 means the characters sit in
	/// the first 16 bytes of the struct itself, as StringPtr shows.
	/// </summary>
	internal static ad* StringValInit(ad* a)
	{
		*(int*)((long)a + 16L) = 0;
		*(int*)((long)a + 20L) = 0;
		return a;
	}

	/// <summary>
	/// Copies up to _Count characters of _Right starting at _Roff; a count past the end is clipped,
	/// so npos copies the rest. Example: from "abcdef" with _Roff 2 and _Count 3 the result is
	/// "cde". When a and _Right are the same string nothing is copied: the tail after _Roff+num is
	/// erased first, then the first _Roff characters, which leaves the same "cde" in place. An
	/// _Roff beyond the size goes to StringThrowOutOfRange.
	/// </summary>
	internal static StdString* StringAssignRange(StdString* a, StdString* _Right, uint _Roff, uint _Count)
	{
		if (StringSize(_Right) < _Roff)
		{
			StringThrowOutOfRange(a);
		}
		uint num = StringSize(_Right) - _Roff;
		if (_Count < num)
		{
			num = _Count;
		}
		if (a == _Right)
		{
			StringErase(a, _Roff + num);
			StringErase(a, 0U, _Roff);
		}
		else if (StringGrow(a, num, false))
		{
			CharCopy(StringPtr((ad*)a), StringPtrConst((ad*)_Right) + (int)_Roff, num);
			StringEos(a, num);
		}
		return a;
	}

	/// <summary>
	/// A capacity smaller than _Newsize is enlarged through StringCopy, which also receives the
	/// current size; a trimmed request below 16 lets StringTidy move back to the inline buffer
	/// keeping at most _Newsize characters; a request for zero just ends the string at 0. The
	/// result tells the caller whether there is anything to copy, so assigning an empty range skips
	/// CharCopy.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool StringGrow(StdString* a, uint _Newsize, [MarshalAs(UnmanagedType.U1)] bool _Trim)
	{
		if (StringMaxSize(a) < _Newsize)
		{
			StringThrowLengthError(a);
		}
		if ((uint)(*(int*)((long)a + 20L)) < _Newsize)
		{
			StringCopy(a, _Newsize, (uint)(*(int*)((long)a + 16L)));
		}
		else if (_Trim && _Newsize < 16U)
		{
			uint num;
			if (_Newsize < (uint)(*(int*)((long)a + 16L)))
			{
				num = _Newsize;
			}
			else
			{
				num = (uint)(*(int*)((long)a + 16L));
			}
			StringTidy(a, true, num);
		}
		else if (_Newsize == 0U)
		{
			StringEos(a, 0U);
		}
		return 0U < _Newsize;
	}

	/// <summary>
	/// True only when _Ptr points into the current characters, from the first one up to but not
	/// including the end.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool StringInside(StdString* a, sbyte* _Ptr)
	{
		if (_Ptr != null)
		{
			if ((ulong)((long)_Ptr) >= (ulong)((long)StringPtr((ad*)a)))
			{
				return (ulong)((long)_Ptr) < (ulong)((long)StringPtr((ad*)a) + *(int*)((long)a + 16L));
			}
		}
		return false;
	}

	/// <summary>
	/// The count plays no part; the block goes straight to delete.
	/// </summary>
	internal static void AllocatorDeallocate(CharAllocator* a, sbyte* _Ptr, uint __unnamed001)
	{
		delete((void*)_Ptr);
	}

	internal static aa* StringAllocCtor(aa* a)
	{
		AllocatorCtor((CharAllocator*)a);
		return a;
	}

	/// <summary>
	/// The int at offset 20 is the capacity: from 16 on, the first four bytes hold a pointer to
	/// heap characters; below 16 the characters are stored inline from the start of the struct.
	/// StringPtrConst follows the same rule.
	/// </summary>
	internal static sbyte* StringPtr(ad* a)
	{
		sbyte* result;
		if (16U <= (uint)(*(int*)((long)a + 20L)))
		{
			result = PointerOf((sbyte*)(*(int*)a));
		}
		else
		{
			result = (sbyte*)a;
		}
		return result;
	}

	/// <summary>
	/// Keeps the first _Off characters; _Off equal to the size leaves the text as it is, and a
	/// larger one goes to StringThrowOutOfRange.
	/// </summary>
	internal static StdString* StringErase(StdString* a, uint _Off)
	{
		if ((uint)(*(int*)((long)a + 16L)) < _Off)
		{
			StringThrowOutOfRange(a);
		}
		StringEos(a, _Off);
		return a;
	}

	/// <summary>
	/// A count that reaches the end truncates at _Off; otherwise the tail is moved left with
	/// memmove, since source and target overlap. Example: size 10, _Off 2, _Count 3 gives num 7,
	/// moves 5 characters from index 5 to index 2 and ends the string at 7. A zero count changes
	/// nothing.
	/// </summary>
	internal static StdString* StringErase(StdString* a, uint _Off, uint _Count)
	{
		if ((uint)(*(int*)((long)a + 16L)) < _Off)
		{
			StringThrowOutOfRange(a);
		}
		uint num;
		if ((uint)(*(int*)((long)a + 16L) - (int)_Off) <= _Count)
		{
			StringEos(a, _Off);
		}
		else if (0U < _Count)
		{
			sbyte* ptr = StringPtr((ad*)a) + (int)_Off;
			num = (uint)(*(int*)((long)a + 16L)) - _Count;
			CharMove(ptr, ptr + (int)_Count, num - _Off);
			StringEos(a, num);
		}
		return a;
	}

	internal static uint StringSize(StdString* a)
	{
		return (uint)(*(int*)((long)a + 16L));
	}

	internal static sbyte* StringPtrConst(ad* a)
	{
		sbyte* result;
		if (16U <= (uint)(*(int*)((long)a + 20L)))
		{
			result = PointerOf((sbyte*)(*(int*)a));
		}
		else
		{
			result = (sbyte*)a;
		}
		return result;
	}

	internal static sbyte* StringAllocAllocate(aa* a, uint _Count)
	{
		return AllocatorAllocate((CharAllocator*)a, _Count);
	}

	internal static uint StringAllocMaxSize(aa* a)
	{
		return AllocatorTraitsMaxSize((CharAllocator*)a);
	}

	internal static sbyte* AllocatorAllocate(CharAllocator* a, uint _Count)
	{
		return AllocateBytes(_Count, null);
	}

	internal static uint AllocatorTraitsMaxSize(CharAllocator* _Al)
	{
		return AllocatorMaxSize(_Al);
	}

	internal static uint AllocatorMaxSize(CharAllocator* a)
	{
		return uint.MaxValue;
	}

	internal static void StringAllocDestroy(aa* a, sbyte** _Ptr)
	{
		AllocatorTraitsDestroy((CharAllocator*)a, _Ptr);
	}

	internal static sbyte* PointerOf(sbyte* _Val)
	{
		return _Val;
	}

	internal static void StringAllocConstruct(aa* a, sbyte** _Ptr, sbyte** _V0)
	{
		AllocatorTraitsConstruct((CharAllocator*)a, _Ptr, ForwardPtr(_V0));
	}

	/// <summary>
	/// A zero count returns null without calling new; a null result from new goes to ThrowBadAlloc.
	/// </summary>
	internal static sbyte* AllocateBytes(uint _Count, sbyte* __unnamed001)
	{
		void* result = null;
		if (_Count != 0U)
		{
			if (uint.MaxValue < _Count || (result = @new(_Count)) == null)
			{
				ThrowBadAlloc();
			}
		}
		return (sbyte*)result;
	}

	internal static void AllocatorTraitsDestroy(CharAllocator* _Al, sbyte** _Ptr)
	{
		AllocatorDestroy(_Al, _Ptr);
	}

	internal static sbyte** ForwardPtr(sbyte** _Arg)
	{
		return _Arg;
	}

	internal static void AllocatorTraitsConstruct(CharAllocator* _Al, sbyte** _Ptr, sbyte** _V0)
	{
		AllocatorConstruct(_Al, _Ptr, ForwardPtr(_V0));
	}

	/// <summary>
	/// Destroying a char needs no work; AllocatorDeallocate frees the memory.
	/// </summary>
	internal static void AllocatorDestroy(CharAllocator* a, sbyte** _Ptr)
	{
	}

	internal static void delete(void* A_0, void* A_1)
	{
	}

	/// <summary>
	/// Placement form: returns the given address and allocates nothing; the matching two-pointer
	/// delete does nothing.
	/// </summary>
	internal static void* @new(uint __unnamed000, void* _Where)
	{
		return _Where;
	}

	/// <summary>
	/// A zero count returns the destination without calling memmove; memmove is needed because
	/// erasing moves characters within one buffer.
	/// </summary>
	internal static sbyte* CharMove(sbyte* _First1, sbyte* _First2, uint _Count)
	{
		sbyte* result;
		if (_Count == 0U)
		{
			result = _First1;
		}
		else
		{
			result = (sbyte*)memmove(_First1, _First2, _Count);
		}
		return result;
	}

	internal static void CharAssign(sbyte* _Left, sbyte* _Right)
	{
		*_Left = *_Right;
	}

	/// <summary>
	/// Like CharMove but with memcpy, for source and target in different buffers; StringAssignRange
	/// copies only when the two strings differ.
	/// </summary>
	internal static sbyte* CharCopy(sbyte* _First1, sbyte* _First2, uint _Count)
	{
		sbyte* result;
		if (_Count == 0U)
		{
			result = _First1;
		}
		else
		{
			result = (sbyte*)memcpy(_First1, _First2, _Count);
		}
		return result;
	}

	/// <summary>
	/// An empty string returns 0 without calling strlen.
	/// </summary>
	internal static uint CharLength(sbyte* _First)
	{
		int result;
		if (*_First == 0)
		{
			result = 0;
		}
		else
		{
			result = (int)strlen(_First);
		}
		return (uint)result;
	}

	internal static int abs(int _X)
	{
		return labs(_X);
	}

	/// <summary>
	/// The 64-bit value packs two 32-bit halves, high half first: 0x00000500000002D0 gives HI32
	/// 1280 and LO32 720.
	/// </summary>
	internal static uint HI32(ulong unPacked)
	{
		return (uint)(unPacked >> 32);
	}

	internal static uint LO32(ulong unPacked)
	{
		return (uint)unPacked;
	}

	internal static void Unpack2UINT32AsUINT64(ulong unPacked, uint* punHigh, uint* punLow)
	{
		*punHigh = HI32(unPacked);
		*punLow = LO32(unPacked);
	}

	internal static int MFGetAttributeSize(IMFAttributes* pAttributes, _GUID* guidKey, uint* punWidth, uint* punHeight)
	{
		return MFGetAttribute2UINT32asUINT64(pAttributes, guidKey, punWidth, punHeight);
	}

	/// <summary>
	/// Returns 1 when all 16 bytes match and 0 otherwise, as an int; GuidEquals turns that into a
	/// bool.
	/// </summary>
	internal static int IsEqualGUID(_GUID* rguid1, _GUID* rguid2)
	{
		int result;
		if (memcmp(rguid1, rguid2, 16U) == 0)
		{
			result = 1;
		}
		else
		{
			result = 0;
		}
		return result;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool GuidEquals(_GUID* guidOne, _GUID* guidOther)
	{
		int num = IsEqualGUID(guidOne, guidOther);
		return 0 != num;
	}

	/// <summary>
	/// Clamps into 0 to 255 before the cast so a value cannot wrap: -5 gives 0, 300 gives 255, 77
	/// stays 77.
	/// </summary>
	internal static byte Clip(int clr)
	{
		int num;
		if (clr < 0)
		{
			num = 0;
		}
		else
		{
			int num2;
			if (clr > 255)
			{
				num2 = 255;
			}
			else
			{
				num2 = clr;
			}
			num = num2;
		}
		return (byte)num;
	}

	/// <summary>
	/// Stores the split mode at 25169112 and picks this camera's screen part: mode 0 full screen;
	/// mode 1 right for camera 1 and left for any other id; mode 2 bottom and top; mode 3 a corner
	/// chosen by the position at 25169124 (0 to 3 map to the LO, LU, RO and RU variants), where
	/// camera 1 gets the Haupt_ variant. The stored window size is then passed to
	/// DrawDeviceSetAspect, height first, so the crop follows the new layout.
	/// </summary>
	internal static void DrawDeviceSetKameraTeilung(DrawDevice* a, byte Camid, DrawDevice.eKameraTeilung kt)
	{
		*(int*)((long)a + 25169112L) = (int)kt;
		switch (*(int*)((long)a + 25169112L))
		{
		case 0:
			DrawDeviceSetTeilungsPos(a, DrawDevice.eTeilungsPos.Teilung_Voll);
			break;
		case 1:
			if (Camid == 1)
			{
				DrawDeviceSetTeilungsPos(a, DrawDevice.eTeilungsPos.Teilung_Rechts);
			}
			else
			{
				DrawDeviceSetTeilungsPos(a, DrawDevice.eTeilungsPos.Teilung_Links);
			}
			break;
		case 2:
			if (Camid == 1)
			{
				DrawDeviceSetTeilungsPos(a, DrawDevice.eTeilungsPos.Teilung_Unten);
			}
			else
			{
				DrawDeviceSetTeilungsPos(a, DrawDevice.eTeilungsPos.Teilung_Oben);
			}
			break;
		case 3:
			switch (*(int*)((long)a + 25169124L))
			{
			case 0:
				if (Camid == 1)
				{
					DrawDeviceSetTeilungsPos(a, DrawDevice.eTeilungsPos.Teilung_Haupt_LO);
				}
				else
				{
					DrawDeviceSetTeilungsPos(a, DrawDevice.eTeilungsPos.Teilung_LO);
				}
				break;
			case 1:
				if (Camid == 1)
				{
					DrawDeviceSetTeilungsPos(a, DrawDevice.eTeilungsPos.Teilung_Haupt_LU);
				}
				else
				{
					DrawDeviceSetTeilungsPos(a, DrawDevice.eTeilungsPos.Teilung_LU);
				}
				break;
			case 2:
				if (Camid == 1)
				{
					DrawDeviceSetTeilungsPos(a, DrawDevice.eTeilungsPos.Teilung_Haupt_RO);
				}
				else
				{
					DrawDeviceSetTeilungsPos(a, DrawDevice.eTeilungsPos.Teilung_RO);
				}
				break;
			case 3:
				if (Camid == 1)
				{
					DrawDeviceSetTeilungsPos(a, DrawDevice.eTeilungsPos.Teilung_Haupt_RU);
				}
				else
				{
					DrawDeviceSetTeilungsPos(a, DrawDevice.eTeilungsPos.Teilung_RU);
				}
				break;
			}
			break;
		}
		DrawDeviceSetAspect(a, *(int*)((long)a + 648L), *(int*)((long)a + 644L));
	}

	/// <summary>
	/// Stores the corner used by mode 3 and reruns the same layout choice as
	/// DrawDeviceSetKameraTeilung; in other modes the corner is kept for later and the layout stays
	/// as it was.
	/// </summary>
	internal static void DrawDeviceSetPipPosition(DrawDevice* a, byte Camid, DrawDevice.eKT_PIP pipPos)
	{
		*(int*)((long)a + 25169124L) = (int)pipPos;
		switch (*(int*)((long)a + 25169112L))
		{
		case 0:
			DrawDeviceSetTeilungsPos(a, DrawDevice.eTeilungsPos.Teilung_Voll);
			break;
		case 1:
			if (Camid == 1)
			{
				DrawDeviceSetTeilungsPos(a, DrawDevice.eTeilungsPos.Teilung_Rechts);
			}
			else
			{
				DrawDeviceSetTeilungsPos(a, DrawDevice.eTeilungsPos.Teilung_Links);
			}
			break;
		case 2:
			if (Camid == 1)
			{
				DrawDeviceSetTeilungsPos(a, DrawDevice.eTeilungsPos.Teilung_Unten);
			}
			else
			{
				DrawDeviceSetTeilungsPos(a, DrawDevice.eTeilungsPos.Teilung_Oben);
			}
			break;
		case 3:
			switch (*(int*)((long)a + 25169124L))
			{
			case 0:
				if (Camid == 1)
				{
					DrawDeviceSetTeilungsPos(a, DrawDevice.eTeilungsPos.Teilung_Haupt_LO);
				}
				else
				{
					DrawDeviceSetTeilungsPos(a, DrawDevice.eTeilungsPos.Teilung_LO);
				}
				break;
			case 1:
				if (Camid == 1)
				{
					DrawDeviceSetTeilungsPos(a, DrawDevice.eTeilungsPos.Teilung_Haupt_LU);
				}
				else
				{
					DrawDeviceSetTeilungsPos(a, DrawDevice.eTeilungsPos.Teilung_LU);
				}
				break;
			case 2:
				if (Camid == 1)
				{
					DrawDeviceSetTeilungsPos(a, DrawDevice.eTeilungsPos.Teilung_Haupt_RO);
				}
				else
				{
					DrawDeviceSetTeilungsPos(a, DrawDevice.eTeilungsPos.Teilung_RO);
				}
				break;
			case 3:
				if (Camid == 1)
				{
					DrawDeviceSetTeilungsPos(a, DrawDevice.eTeilungsPos.Teilung_Haupt_RU);
				}
				else
				{
					DrawDeviceSetTeilungsPos(a, DrawDevice.eTeilungsPos.Teilung_RU);
				}
				break;
			}
			break;
		}
		DrawDeviceSetAspect(a, *(int*)((long)a + 648L), *(int*)((long)a + 644L));
	}

	/// <summary>
	/// Size 1 sets the inset to a third of the dimensions at 248 and 252, size 2 to two fifths, any
	/// other value to a quarter: with 1920x1080 that is 640x360, 768x432 or 480x270. The layout and
	/// crop are then recomputed as in DrawDeviceSetKameraTeilung.
	/// </summary>
	internal static void DrawDeviceSetPipSize(DrawDevice* a, byte Camid, byte size)
	{
		int num = (int)size;
		if (num == 1)
		{
			*(int*)((long)a + 25169116L) = *(int*)((long)a + 248L) / 3;
			*(int*)((long)a + 25169120L) = *(int*)((long)a + 252L) / 3;
		}
		else if (num != 2)
		{
			*(int*)((long)a + 25169116L) = *(int*)((long)a + 248L) / 4;
			*(int*)((long)a + 25169120L) = *(int*)((long)a + 252L) / 4;
		}
		else
		{
			*(int*)((long)a + 25169116L) = *(int*)((long)a + 248L) * 2 / 5;
			*(int*)((long)a + 25169120L) = *(int*)((long)a + 252L) * 2 / 5;
		}
		switch (*(int*)((long)a + 25169112L))
		{
		case 0:
			DrawDeviceSetTeilungsPos(a, DrawDevice.eTeilungsPos.Teilung_Voll);
			break;
		case 1:
			if (Camid == 1)
			{
				DrawDeviceSetTeilungsPos(a, DrawDevice.eTeilungsPos.Teilung_Rechts);
			}
			else
			{
				DrawDeviceSetTeilungsPos(a, DrawDevice.eTeilungsPos.Teilung_Links);
			}
			break;
		case 2:
			if (Camid == 1)
			{
				DrawDeviceSetTeilungsPos(a, DrawDevice.eTeilungsPos.Teilung_Unten);
			}
			else
			{
				DrawDeviceSetTeilungsPos(a, DrawDevice.eTeilungsPos.Teilung_Oben);
			}
			break;
		case 3:
			switch (*(int*)((long)a + 25169124L))
			{
			case 0:
				if (Camid == 1)
				{
					DrawDeviceSetTeilungsPos(a, DrawDevice.eTeilungsPos.Teilung_Haupt_LO);
				}
				else
				{
					DrawDeviceSetTeilungsPos(a, DrawDevice.eTeilungsPos.Teilung_LO);
				}
				break;
			case 1:
				if (Camid == 1)
				{
					DrawDeviceSetTeilungsPos(a, DrawDevice.eTeilungsPos.Teilung_Haupt_LU);
				}
				else
				{
					DrawDeviceSetTeilungsPos(a, DrawDevice.eTeilungsPos.Teilung_LU);
				}
				break;
			case 2:
				if (Camid == 1)
				{
					DrawDeviceSetTeilungsPos(a, DrawDevice.eTeilungsPos.Teilung_Haupt_RO);
				}
				else
				{
					DrawDeviceSetTeilungsPos(a, DrawDevice.eTeilungsPos.Teilung_RO);
				}
				break;
			case 3:
				if (Camid == 1)
				{
					DrawDeviceSetTeilungsPos(a, DrawDevice.eTeilungsPos.Teilung_Haupt_RU);
				}
				else
				{
					DrawDeviceSetTeilungsPos(a, DrawDevice.eTeilungsPos.Teilung_RU);
				}
				break;
			}
			break;
		}
		DrawDeviceSetAspect(a, *(int*)((long)a + 648L), *(int*)((long)a + 644L));
	}

	/// <summary>
	/// Recomputes the screen part and crop from the stored mode and corner for the given camera,
	/// then calls bat for it; VideoControlSelectCamera calls this in split mode after changing the
	/// selection.
	/// </summary>
	internal static void DrawDeviceUpdateTeilung(DrawDevice* a, byte Camid)
	{
		switch (*(int*)((long)a + 25169112L))
		{
		case 0:
			DrawDeviceSetTeilungsPos(a, DrawDevice.eTeilungsPos.Teilung_Voll);
			break;
		case 1:
			if (Camid == 1)
			{
				DrawDeviceSetTeilungsPos(a, DrawDevice.eTeilungsPos.Teilung_Rechts);
			}
			else
			{
				DrawDeviceSetTeilungsPos(a, DrawDevice.eTeilungsPos.Teilung_Links);
			}
			break;
		case 2:
			if (Camid == 1)
			{
				DrawDeviceSetTeilungsPos(a, DrawDevice.eTeilungsPos.Teilung_Unten);
			}
			else
			{
				DrawDeviceSetTeilungsPos(a, DrawDevice.eTeilungsPos.Teilung_Oben);
			}
			break;
		case 3:
			switch (*(int*)((long)a + 25169124L))
			{
			case 0:
				if (Camid == 1)
				{
					DrawDeviceSetTeilungsPos(a, DrawDevice.eTeilungsPos.Teilung_Haupt_LO);
				}
				else
				{
					DrawDeviceSetTeilungsPos(a, DrawDevice.eTeilungsPos.Teilung_LO);
				}
				break;
			case 1:
				if (Camid == 1)
				{
					DrawDeviceSetTeilungsPos(a, DrawDevice.eTeilungsPos.Teilung_Haupt_LU);
				}
				else
				{
					DrawDeviceSetTeilungsPos(a, DrawDevice.eTeilungsPos.Teilung_LU);
				}
				break;
			case 2:
				if (Camid == 1)
				{
					DrawDeviceSetTeilungsPos(a, DrawDevice.eTeilungsPos.Teilung_Haupt_RO);
				}
				else
				{
					DrawDeviceSetTeilungsPos(a, DrawDevice.eTeilungsPos.Teilung_RO);
				}
				break;
			case 3:
				if (Camid == 1)
				{
					DrawDeviceSetTeilungsPos(a, DrawDevice.eTeilungsPos.Teilung_Haupt_RU);
				}
				else
				{
					DrawDeviceSetTeilungsPos(a, DrawDevice.eTeilungsPos.Teilung_RU);
				}
				break;
			}
			break;
		}
		DrawDeviceSetAspect(a, *(int*)((long)a + 648L), *(int*)((long)a + 644L));
		bat(a, Camid);
	}

	/// <summary>
	/// Camera 2 keeps this flag at 568, any other id at 380; baq runs only when the flag changed,
	/// but bat runs on every call.
	/// </summary>
	internal static void DrawDeviceSetGraustufen(DrawDevice* a, byte Camid, int value)
	{
		if (Camid == 2)
		{
			if (value != *(int*)((long)a + 568L))
			{
				*(int*)((long)a + 568L) = value;
				baq(a, Camid);
			}
		}
		else if (value != *(int*)((long)a + 380L))
		{
			*(int*)((long)a + 380L) = value;
			baq(a, Camid);
		}
		bat(a, Camid);
	}

	/// <summary>
	/// Byte fields at 580 for camera 2 and 392 otherwise; DrawDeviceSetSteilheit uses the byte
	/// right after each. baq runs only on a change.
	/// </summary>
	internal static void DrawDeviceSetSchwelle(DrawDevice* a, byte Camid, byte value)
	{
		if (Camid == 2)
		{
			if (value != *(byte*)((long)a + 580L))
			{
				*(byte*)((long)a + 580L) = value;
				baq(a, Camid);
			}
		}
		else if (value != *(byte*)((long)a + 392L))
		{
			*(byte*)((long)a + 392L) = value;
			baq(a, Camid);
		}
	}

	internal static void DrawDeviceSetSteilheit(DrawDevice* a, byte Camid, byte value)
	{
		if (Camid == 2)
		{
			if (value != *(byte*)((long)a + 581L))
			{
				*(byte*)((long)a + 581L) = value;
				baq(a, Camid);
			}
		}
		else if (value != *(byte*)((long)a + 393L))
		{
			*(byte*)((long)a + 393L) = value;
			baq(a, Camid);
		}
	}

	/// <summary>
	/// Brightness sits at 592 for camera 2 and 404 otherwise; a change rebuilds the whole colour
	/// table of over a million entries through DrawDeviceUpdateColorTables, so unchanged values
	/// return at once.
	/// </summary>
	internal static void DrawDeviceSetHelligkeit(DrawDevice* a, byte Camid, int value)
	{
		if (Camid == 2)
		{
			if (value != *(int*)((long)a + 592L))
			{
				*(int*)((long)a + 592L) = value;
				DrawDeviceUpdateColorTables(a, Camid);
			}
		}
		else if (value != *(int*)((long)a + 404L))
		{
			*(int*)((long)a + 404L) = value;
			DrawDeviceUpdateColorTables(a, Camid);
		}
	}

	/// <summary>
	/// Contrast sits at 596 for camera 2 and 408 otherwise; DrawDeviceUpdateColorTables needs it
	/// below 259 to keep its factor finite and positive.
	/// </summary>
	internal static void DrawDeviceSetKontrast(DrawDevice* a, byte Camid, int value)
	{
		if (Camid == 2)
		{
			if (value != *(int*)((long)a + 596L))
			{
				*(int*)((long)a + 596L) = value;
				DrawDeviceUpdateColorTables(a, Camid);
			}
		}
		else if (value != *(int*)((long)a + 408L))
		{
			*(int*)((long)a + 408L) = value;
			DrawDeviceUpdateColorTables(a, Camid);
		}
	}

	/// <summary>
	/// Grey-scale brightness at 608 for camera 2 and 420 otherwise; baq runs only on a change.
	/// </summary>
	internal static void DrawDeviceSetHelligkeitGraustufen(DrawDevice* a, byte Camid, int value)
	{
		if (Camid == 2)
		{
			if (value != *(int*)((long)a + 608L))
			{
				*(int*)((long)a + 608L) = value;
				baq(a, Camid);
			}
		}
		else if (value != *(int*)((long)a + 420L))
		{
			*(int*)((long)a + 420L) = value;
			baq(a, Camid);
		}
	}

	/// <summary>
	/// Grey-scale contrast at 612 for camera 2 and 424 otherwise; baq runs only on a change.
	/// </summary>
	internal static void DrawDeviceSetKontrastGraustufen(DrawDevice* a, byte Camid, int value)
	{
		if (Camid == 2)
		{
			if (value != *(int*)((long)a + 612L))
			{
				*(int*)((long)a + 612L) = value;
				baq(a, Camid);
			}
		}
		else if (value != *(int*)((long)a + 424L))
		{
			*(int*)((long)a + 424L) = value;
			baq(a, Camid);
		}
	}

	/// <summary>
	/// Pseudo-colour brightness at 600 for camera 2 and 412 otherwise; baq runs only on a change.
	/// </summary>
	internal static void DrawDeviceSetHelligkeitPseudo(DrawDevice* a, byte Camid, int value)
	{
		if (Camid == 2)
		{
			if (value != *(int*)((long)a + 600L))
			{
				*(int*)((long)a + 600L) = value;
				baq(a, Camid);
			}
		}
		else if (value != *(int*)((long)a + 412L))
		{
			*(int*)((long)a + 412L) = value;
			baq(a, Camid);
		}
	}

	/// <summary>
	/// Pseudo-colour contrast at 604 for camera 2 and 416 otherwise; baq runs only on a change.
	/// </summary>
	internal static void DrawDeviceSetKontrastPseudo(DrawDevice* a, byte Camid, int value)
	{
		if (Camid == 2)
		{
			if (value != *(int*)((long)a + 604L))
			{
				*(int*)((long)a + 604L) = value;
				baq(a, Camid);
			}
		}
		else if (value != *(int*)((long)a + 416L))
		{
			*(int*)((long)a + 416L) = value;
			baq(a, Camid);
		}
	}

	/// <summary>
	/// The value is stored only when it differs, but the camera's three frame buffers (536, 540 and
	/// 544 for camera 2; 348, 352 and 356 otherwise), width times height bytes each, are zeroed on
	/// every call, and bat always runs.
	/// </summary>
	internal static void DrawDeviceSetStabilisator(DrawDevice* a, byte Camid, int value)
	{
		if (Camid == 2)
		{
			if (value != *(int*)((long)a + 480L))
			{
				*(int*)((long)a + 480L) = value;
			}
			memset((void*)(*(int*)((long)a + 536L)), 0, (uint)(*(int*)((long)a + 444L) * *(int*)((long)a + 448L)));
			memset((void*)(*(int*)((long)a + 540L)), 0, (uint)(*(int*)((long)a + 444L) * *(int*)((long)a + 448L)));
			memset((void*)(*(int*)((long)a + 544L)), 0, (uint)(*(int*)((long)a + 444L) * *(int*)((long)a + 448L)));
		}
		else
		{
			if (value != *(int*)((long)a + 292L))
			{
				*(int*)((long)a + 292L) = value;
			}
			memset((void*)(*(int*)((long)a + 348L)), 0, (uint)(*(int*)((long)a + 256L) * *(int*)((long)a + 260L)));
			memset((void*)(*(int*)((long)a + 352L)), 0, (uint)(*(int*)((long)a + 256L) * *(int*)((long)a + 260L)));
			memset((void*)(*(int*)((long)a + 356L)), 0, (uint)(*(int*)((long)a + 256L) * *(int*)((long)a + 260L)));
		}
		bat(a, Camid);
	}

	/// <summary>
	/// The tolerance scales with the frame: value/50*0.25 is the share of pixels, so for 640x480 a
	/// value of 50 stores 76800 and 200 stores 307200, every pixel; values above 200 exceed the
	/// pixel count. The result is rounded by Convert.ToUInt32 and kept at 564 for camera 2 or 376
	/// otherwise, and that camera's three buffers are zeroed.
	/// </summary>
	internal static void DrawDeviceSetToleranz(DrawDevice* a, byte Camid, byte value)
	{
		double num = (double)value / 50.0;
		num *= 0.25;
		if (Camid == 2)
		{
			*(int*)((long)a + 564L) = (int)Convert.ToUInt32(*(int*)((long)a + 444L) * *(int*)((long)a + 448L) * num);
			memset((void*)(*(int*)((long)a + 536L)), 0, (uint)(*(int*)((long)a + 444L) * *(int*)((long)a + 448L)));
			memset((void*)(*(int*)((long)a + 540L)), 0, (uint)(*(int*)((long)a + 444L) * *(int*)((long)a + 448L)));
			memset((void*)(*(int*)((long)a + 544L)), 0, (uint)(*(int*)((long)a + 444L) * *(int*)((long)a + 448L)));
		}
		else
		{
			*(int*)((long)a + 376L) = (int)Convert.ToUInt32(*(int*)((long)a + 256L) * *(int*)((long)a + 260L) * num);
			memset((void*)(*(int*)((long)a + 348L)), 0, (uint)(*(int*)((long)a + 256L) * *(int*)((long)a + 260L)));
			memset((void*)(*(int*)((long)a + 352L)), 0, (uint)(*(int*)((long)a + 256L) * *(int*)((long)a + 260L)));
			memset((void*)(*(int*)((long)a + 356L)), 0, (uint)(*(int*)((long)a + 256L) * *(int*)((long)a + 260L)));
		}
	}

	/// <summary>
	/// Stores the byte at 560 for camera 2 or 372 otherwise without comparing, and zeroes that
	/// camera's three buffers on each call.
	/// </summary>
	internal static void DrawDeviceSetAbweichung(DrawDevice* a, byte Camid, byte m_Abweichung)
	{
		if (Camid == 2)
		{
			*(byte*)((long)a + 560L) = m_Abweichung;
			memset((void*)(*(int*)((long)a + 536L)), 0, (uint)(*(int*)((long)a + 444L) * *(int*)((long)a + 448L)));
			memset((void*)(*(int*)((long)a + 540L)), 0, (uint)(*(int*)((long)a + 444L) * *(int*)((long)a + 448L)));
			memset((void*)(*(int*)((long)a + 544L)), 0, (uint)(*(int*)((long)a + 444L) * *(int*)((long)a + 448L)));
		}
		else
		{
			*(byte*)((long)a + 372L) = m_Abweichung;
			memset((void*)(*(int*)((long)a + 348L)), 0, (uint)(*(int*)((long)a + 256L) * *(int*)((long)a + 260L)));
			memset((void*)(*(int*)((long)a + 352L)), 0, (uint)(*(int*)((long)a + 256L) * *(int*)((long)a + 260L)));
			memset((void*)(*(int*)((long)a + 356L)), 0, (uint)(*(int*)((long)a + 256L) * *(int*)((long)a + 260L)));
		}
	}

	/// <summary>
	/// Digital zoom has 16 levels, 0 to 15, at 532 for camera 2 and 344 otherwise. The result is 1
	/// only when camera 2 stepped; a camera 1 step and a refused step at the limit both give 0.
	/// </summary>
	internal static int DrawDeviceZoomIn(DrawDevice* a, byte Camid)
	{
		if (Camid == 2)
		{
			if (*(int*)((long)a + 532L) < 15)
			{
				*(int*)((long)a + 532L) = *(int*)((long)a + 532L) + 1;
				DrawDeviceUpdateZoomRect(a);
				return 1;
			}
		}
		else if (*(int*)((long)a + 344L) < 15)
		{
			*(int*)((long)a + 344L) = *(int*)((long)a + 344L) + 1;
			DrawDeviceUpdateZoomRect(a);
			return 0;
		}
		return 0;
	}

	/// <summary>
	/// Steps down to level 0 with the same return values as DrawDeviceZoomIn.
	/// </summary>
	internal static int DrawDeviceZoomOut(DrawDevice* a, byte Camid)
	{
		if (Camid == 2)
		{
			if (*(int*)((long)a + 532L) > 0)
			{
				*(int*)((long)a + 532L) = *(int*)((long)a + 532L) - 1;
				DrawDeviceUpdateZoomRect(a);
				return 1;
			}
		}
		else if (*(int*)((long)a + 344L) > 0)
		{
			*(int*)((long)a + 344L) = *(int*)((long)a + 344L) - 1;
			DrawDeviceUpdateZoomRect(a);
			return 0;
		}
		return 0;
	}

	/// <summary>
	/// VideoControlZoomOut uses this to choose between stepping the digital zoom down and sending
	/// command 2 to the preview.
	/// </summary>
	internal static uint DrawDeviceGetZoomLevel(DrawDevice* a, byte Camid)
	{
		uint result;
		if (Camid == 2)
		{
			result = (uint)(*(int*)((long)a + 532L));
		}
		else
		{
			result = (uint)(*(int*)((long)a + 344L));
		}
		return result;
	}

	/// <summary>
	/// Capped at 25 and shared by both cameras; DrawDeviceUpdateZoomRect uses it only at zoom level
	/// 0 when the crop has no top margin.
	/// </summary>
	internal static void DrawDeviceSetOffsetTop(DrawDevice* a, byte Camid, uint value)
	{
		if (value > 25U)
		{
			value = 25U;
		}
		*(int*)((long)a + 636L) = (int)value;
		DrawDeviceUpdateZoomRect(a);
	}

	/// <summary>
	/// Same cap and sharing as DrawDeviceSetOffsetTop, for the left side.
	/// </summary>
	internal static void DrawDeviceSetOffsetLeft(DrawDevice* a, byte Camid, uint value)
	{
		if (value > 25U)
		{
			value = 25U;
		}
		*(int*)((long)a + 640L) = (int)value;
		DrawDeviceUpdateZoomRect(a);
	}

	/// <summary>
	/// Each camera's shown rectangle (296 to 308 for camera 1, 484 to 496 for camera 2) comes from
	/// its crop rectangle. At level 0 it equals the crop, except that a zero left or top margin is
	/// replaced by the offsets at 640 and 636. At level n each side moves in by n steps of one
	/// fortieth of the crop span: a 640-wide crop has 16-pixel steps, so level 5 shows 80 to 560
	/// and level 15 keeps 160 pixels, a quarter.
	/// </summary>
	internal static void DrawDeviceUpdateZoomRect(DrawDevice* a)
	{
		int num = 0;
		int num3 = 0;
		if (*(int*)((long)a + 344L) == 0)
		{
			if (*(int*)((long)a + 328L) == 0)
			{
				*(int*)((long)a + 296L) = *(int*)((long)a + 640L);
			}
			else
			{
				*(int*)((long)a + 296L) = *(int*)((long)a + 328L);
			}
			if (*(int*)((long)a + 332L) == 0)
			{
				*(int*)((long)a + 300L) = *(int*)((long)a + 636L);
			}
			else
			{
				*(int*)((long)a + 300L) = *(int*)((long)a + 332L);
			}
			*(int*)((long)a + 304L) = *(int*)((long)a + 336L);
			*(int*)((long)a + 308L) = *(int*)((long)a + 340L);
		}
		else
		{
			int num4 = (*(int*)((long)a + 336L) - *(int*)((long)a + 328L)) / 20 / 2;
			int num5 = (*(int*)((long)a + 340L) - *(int*)((long)a + 332L)) / 20 / 2;
			num = num4 * *(int*)((long)a + 344L);
			num3 = num5 * *(int*)((long)a + 344L);
			*(int*)((long)a + 296L) = num + *(int*)((long)a + 328L);
			*(int*)((long)a + 300L) = num3 + *(int*)((long)a + 332L);
			*(int*)((long)a + 304L) = *(int*)((long)a + 336L) - num;
			*(int*)((long)a + 308L) = *(int*)((long)a + 340L) - num3;
		}
		if (*(int*)((long)a + 532L) == 0)
		{
			if (*(int*)((long)a + 516L) == 0)
			{
				*(int*)((long)a + 484L) = *(int*)((long)a + 640L);
			}
			else
			{
				*(int*)((long)a + 484L) = *(int*)((long)a + 516L);
			}
			if (*(int*)((long)a + 520L) == 0)
			{
				*(int*)((long)a + 488L) = *(int*)((long)a + 636L);
			}
			else
			{
				*(int*)((long)a + 488L) = *(int*)((long)a + 520L);
			}
			*(int*)((long)a + 492L) = *(int*)((long)a + 524L);
			*(int*)((long)a + 496L) = *(int*)((long)a + 528L);
			return;
		}
		int num6 = (*(int*)((long)a + 524L) - *(int*)((long)a + 516L)) / 20 / 2;
		int num7 = (*(int*)((long)a + 528L) - *(int*)((long)a + 520L)) / 20 / 2;
		num = num6 * *(int*)((long)a + 532L);
		num3 = num7 * *(int*)((long)a + 532L);
		*(int*)((long)a + 484L) = num + *(int*)((long)a + 516L);
		*(int*)((long)a + 488L) = num3 + *(int*)((long)a + 520L);
		*(int*)((long)a + 492L) = *(int*)((long)a + 524L) - num;
		*(int*)((long)a + 496L) = *(int*)((long)a + 528L) - num3;
	}

	/// <summary>
	/// npos as the count copies all of _Right from its start.
	/// </summary>
	internal static StdString* StringAssign(StdString* a, StdString* _Right)
	{
		return StringAssignRange(a, _Right, 0U, npos);
	}

	internal static void StringAllocHolderDtor(z* a, aa* A_0)
	{
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool AllocatorsDiffer(aa* _Left, aa* _Right)
	{
		return !azh(_Left, _Right);
	}

	[SpecialName]
	internal static CharAllocator* AllocatorCopy(CharAllocator* a, CharAllocator* A_0)
	{
		return a;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool AllocatorsEqual(CharAllocator* A_0, CharAllocator* A_1)
	{
		return true;
	}

	/// <summary>
	/// When the int at 25169036 is nonzero, the value is stored at 25169040, and switching off
	/// first calls azl while the flag at 25169044 is set; DrawDeviceIsVisible reads 25169036 and
	/// 25169040. When 25169036 is zero, azj runs instead and the value is not stored.
	/// </summary>
	internal static void DrawDeviceEnableDisplay(DrawDevice* a, int value, byte CamID)
	{
		if (*(int*)((long)a + 25169036L) != 0)
		{
			if (value == 0 && *(int*)((long)a + 25169044L) != 0)
			{
				azl(a, value);
			}
			*(int*)((long)a + 25169040L) = value;
			return;
		}
		azj(a);
	}

	/// <summary>
	/// Clears the overlay type at 25169064 that DrawDeviceGetOverlayType reports and the flags at
	/// 192 and 196 that DrawDeviceIsDisplayReady and DrawDeviceIsDX11Active read, then releases the
	/// four surfaces before the objects they were made from.
	/// </summary>
	internal static void DrawDeviceReleaseDX11(DrawDevice* a)
	{
		*(int*)((long)a + 25169064L) = 0;
		baa(a);
		*(int*)((long)a + 192L) = 0;
		*(int*)((long)a + 196L) = 0;
		SafeReleaseSurface((DXSurface**)((long)a + 176L));
		SafeReleaseSurface((DXSurface**)((long)a + 180L));
		SafeReleaseSurface((DXSurface**)((long)a + 184L));
		SafeReleaseSurface((DXSurface**)((long)a + 188L));
		SafeReleaseDolCctvSurface((Dol_CCTV_Surface**)((long)a + 164L));
		SafeReleaseDolCctv((Dol_CCTV**)((long)a + 160L));
		SafeReleaseD3D11Device((ID3D11Device**)((long)a + 168L));
		SafeReleaseHelper((DXHelper**)((long)a + 172L));
	}

	/// <summary>
	/// With the flag at 196 set, only value 0 acts, releasing everything; with it clear, azu runs
	/// whatever the value is.
	/// </summary>
	internal static void DrawDeviceEnableDX11(DrawDevice* a, int value, byte CamID)
	{
		if (*(int*)((long)a + 196L) != 0)
		{
			if (value == 0)
			{
				DrawDeviceReleaseDX11(a);
				return;
			}
		}
		else
		{
			azu(a);
		}
	}

	/// <summary>
	/// Width is stored at 208 and height at 212. For Monitor above 1 both become far-edge
	/// coordinates: left 1920 with width 1280 stores 3200.
	/// </summary>
	internal static void DrawDeviceSetDX11Rect(DrawDevice* a, int Left, int Top, int Height, int Width, int Monitor)
	{
		*(int*)((long)a + 200L) = Left;
		*(int*)((long)a + 204L) = Top;
		*(int*)((long)a + 212L) = Height;
		*(int*)((long)a + 208L) = Width;
		if (Monitor > 1)
		{
			*(int*)((long)a + 208L) = *(int*)((long)a + 208L) + *(int*)((long)a + 200L);
			*(int*)((long)a + 212L) = *(int*)((long)a + 212L) + *(int*)((long)a + 204L);
		}
	}

	/// <summary>
	/// Releases through the helper's reference count and clears the slot, so a second call finds
	/// zero and does nothing; exceptions are swallowed.
	/// </summary>
	internal static void SafeReleaseHelper(DXHelper** ppT)
	{
		try
		{
			if (*(int*)ppT != 0)
			{
				DXHelperRelease((DXHelper*)(*(int*)ppT));
				*(int*)ppT = 0;
			}
		}
		catch (Exception)
		{
		}
	}

	/// <summary>
	/// Both setups run even when the first fails. A failure of azj returns a failure HRESULT; a
	/// failure of azu alone returns azj's non-negative result instead of its own.
	/// </summary>
	internal static int DrawDeviceInitDisplays(DrawDevice* a)
	{
		int num = azj(a);
		int num2 = azu(a);
		if (num >= 0)
		{
			if (num2 >= 0)
			{
				return num2;
			}
			return num;
		}
		return -2147467259;
	}

	/// <summary>
	/// Returns 0 whatever the two releases did.
	/// </summary>
	internal static int DrawDeviceReleaseDisplays(DrawDevice* a)
	{
		azk(a);
		DrawDeviceReleaseDX11(a);
		return 0;
	}

	internal static void DrawDeviceShowDisplays(DrawDevice* a, int value)
	{
		azl(a, value);
		azx(a, value);
	}

	/// <summary>
	/// Height comes before Width both for azm and for the DX11 rectangle.
	/// </summary>
	internal static void DrawDeviceSetDisplayRect(DrawDevice* a, int Left, int Top, int Height, int Width, int Monitor)
	{
		azm(a, Left, Top, Height, Width);
		DrawDeviceSetDX11Rect(a, Left, Top, Height, Width, Monitor);
	}

	/// <summary>
	/// Each buffer is zeroed only when allocated, sized by its own camera's width and height at 256
	/// and 260 or 444 and 448, one byte per pixel.
	/// </summary>
	internal static void DrawDeviceClearBuffers(DrawDevice* a)
	{
		if (*(int*)((long)a + 348L) != 0)
		{
			memset((void*)(*(int*)((long)a + 348L)), 0, (uint)(*(int*)((long)a + 256L) * *(int*)((long)a + 260L)));
		}
		if (*(int*)((long)a + 352L) != 0)
		{
			memset((void*)(*(int*)((long)a + 352L)), 0, (uint)(*(int*)((long)a + 256L) * *(int*)((long)a + 260L)));
		}
		if (*(int*)((long)a + 356L) != 0)
		{
			memset((void*)(*(int*)((long)a + 356L)), 0, (uint)(*(int*)((long)a + 256L) * *(int*)((long)a + 260L)));
		}
		if (*(int*)((long)a + 536L) != 0)
		{
			memset((void*)(*(int*)((long)a + 536L)), 0, (uint)(*(int*)((long)a + 444L) * *(int*)((long)a + 448L)));
		}
		if (*(int*)((long)a + 540L) != 0)
		{
			memset((void*)(*(int*)((long)a + 540L)), 0, (uint)(*(int*)((long)a + 444L) * *(int*)((long)a + 448L)));
		}
		if (*(int*)((long)a + 544L) != 0)
		{
			memset((void*)(*(int*)((long)a + 544L)), 0, (uint)(*(int*)((long)a + 444L) * *(int*)((long)a + 448L)));
		}
	}

	/// <summary>
	/// The mode at 556 for camera 2 or 368 otherwise holds three flags in the values 0 to 7: 1 is
	/// toggled by DrawDeviceSetSpiegeln, 2 by DrawDeviceSetKopfstellen and 4 by this method.
	/// Switching on turns 1 into 5, switching off turns 6 into 2, and a request matching the
	/// current state changes nothing. Values outside 0 to 7 are left alone; buffers are cleared and
	/// bat runs on every call.
	/// </summary>
	internal static void DrawDeviceSetPseudoColor(DrawDevice* a, byte Camid, int value)
	{
		if (Camid == 2)
		{
			switch (*(int*)((long)a + 556L))
			{
			case 0:
				if (value != 0)
				{
					*(int*)((long)a + 556L) = 4;
				}
				break;
			case 1:
				if (value != 0)
				{
					*(int*)((long)a + 556L) = 5;
				}
				break;
			case 2:
				if (value != 0)
				{
					*(int*)((long)a + 556L) = 6;
				}
				break;
			case 3:
				if (value != 0)
				{
					*(int*)((long)a + 556L) = 7;
				}
				break;
			case 4:
				if (value == 0)
				{
					*(int*)((long)a + 556L) = 0;
				}
				break;
			case 5:
				if (value == 0)
				{
					*(int*)((long)a + 556L) = 1;
				}
				break;
			case 6:
				if (value == 0)
				{
					*(int*)((long)a + 556L) = 2;
				}
				break;
			case 7:
				if (value == 0)
				{
					*(int*)((long)a + 556L) = 3;
				}
				break;
			}
		}
		else
		{
			switch (*(int*)((long)a + 368L))
			{
			case 0:
				if (value != 0)
				{
					*(int*)((long)a + 368L) = 4;
				}
				break;
			case 1:
				if (value != 0)
				{
					*(int*)((long)a + 368L) = 5;
				}
				break;
			case 2:
				if (value != 0)
				{
					*(int*)((long)a + 368L) = 6;
				}
				break;
			case 3:
				if (value != 0)
				{
					*(int*)((long)a + 368L) = 7;
				}
				break;
			case 4:
				if (value == 0)
				{
					*(int*)((long)a + 368L) = 0;
				}
				break;
			case 5:
				if (value == 0)
				{
					*(int*)((long)a + 368L) = 1;
				}
				break;
			case 6:
				if (value == 0)
				{
					*(int*)((long)a + 368L) = 2;
				}
				break;
			case 7:
				if (value == 0)
				{
					*(int*)((long)a + 368L) = 3;
				}
				break;
			}
		}
		DrawDeviceClearBuffers(a);
		bat(a, Camid);
	}

	/// <summary>
	/// Sets or clears the 1 in the same mode value: 4 becomes 5 when switched on, 3 becomes 2 when
	/// switched off, and the other two flags stay.
	/// </summary>
	internal static void DrawDeviceSetSpiegeln(DrawDevice* a, byte Camid, int value)
	{
		if (Camid == 2)
		{
			switch (*(int*)((long)a + 556L))
			{
			case 0:
				if (value != 0)
				{
					*(int*)((long)a + 556L) = 1;
				}
				break;
			case 1:
				if (value == 0)
				{
					*(int*)((long)a + 556L) = 0;
				}
				break;
			case 2:
				if (value != 0)
				{
					*(int*)((long)a + 556L) = 3;
				}
				break;
			case 3:
				if (value == 0)
				{
					*(int*)((long)a + 556L) = 2;
				}
				break;
			case 4:
				if (value != 0)
				{
					*(int*)((long)a + 556L) = 5;
				}
				break;
			case 5:
				if (value == 0)
				{
					*(int*)((long)a + 556L) = 4;
				}
				break;
			case 6:
				if (value != 0)
				{
					*(int*)((long)a + 556L) = 7;
				}
				break;
			case 7:
				if (value == 0)
				{
					*(int*)((long)a + 556L) = 6;
				}
				break;
			}
		}
		else
		{
			switch (*(int*)((long)a + 368L))
			{
			case 0:
				if (value != 0)
				{
					*(int*)((long)a + 368L) = 1;
				}
				break;
			case 1:
				if (value == 0)
				{
					*(int*)((long)a + 368L) = 0;
				}
				break;
			case 2:
				if (value != 0)
				{
					*(int*)((long)a + 368L) = 3;
				}
				break;
			case 3:
				if (value == 0)
				{
					*(int*)((long)a + 368L) = 2;
				}
				break;
			case 4:
				if (value != 0)
				{
					*(int*)((long)a + 368L) = 5;
				}
				break;
			case 5:
				if (value == 0)
				{
					*(int*)((long)a + 368L) = 4;
				}
				break;
			case 6:
				if (value != 0)
				{
					*(int*)((long)a + 368L) = 7;
				}
				break;
			case 7:
				if (value == 0)
				{
					*(int*)((long)a + 368L) = 6;
				}
				break;
			}
		}
		DrawDeviceClearBuffers(a);
		bat(a, Camid);
	}

	/// <summary>
	/// Sets or clears the 2 in the same mode value: 1 becomes 3 when switched on, 6 becomes 4 when
	/// switched off.
	/// </summary>
	internal static void DrawDeviceSetKopfstellen(DrawDevice* a, byte Camid, int value)
	{
		if (Camid == 2)
		{
			switch (*(int*)((long)a + 556L))
			{
			case 0:
				if (value != 0)
				{
					*(int*)((long)a + 556L) = 2;
				}
				break;
			case 1:
				if (value != 0)
				{
					*(int*)((long)a + 556L) = 3;
				}
				break;
			case 2:
				if (value == 0)
				{
					*(int*)((long)a + 556L) = 0;
				}
				break;
			case 3:
				if (value == 0)
				{
					*(int*)((long)a + 556L) = 1;
				}
				break;
			case 4:
				if (value != 0)
				{
					*(int*)((long)a + 556L) = 6;
				}
				break;
			case 5:
				if (value != 0)
				{
					*(int*)((long)a + 556L) = 7;
				}
				break;
			case 6:
				if (value == 0)
				{
					*(int*)((long)a + 556L) = 4;
				}
				break;
			case 7:
				if (value == 0)
				{
					*(int*)((long)a + 556L) = 5;
				}
				break;
			}
		}
		else
		{
			switch (*(int*)((long)a + 368L))
			{
			case 0:
				if (value != 0)
				{
					*(int*)((long)a + 368L) = 2;
				}
				break;
			case 1:
				if (value != 0)
				{
					*(int*)((long)a + 368L) = 3;
				}
				break;
			case 2:
				if (value == 0)
				{
					*(int*)((long)a + 368L) = 0;
				}
				break;
			case 3:
				if (value == 0)
				{
					*(int*)((long)a + 368L) = 1;
				}
				break;
			case 4:
				if (value != 0)
				{
					*(int*)((long)a + 368L) = 6;
				}
				break;
			case 5:
				if (value != 0)
				{
					*(int*)((long)a + 368L) = 7;
				}
				break;
			case 6:
				if (value == 0)
				{
					*(int*)((long)a + 368L) = 4;
				}
				break;
			case 7:
				if (value == 0)
				{
					*(int*)((long)a + 368L) = 5;
				}
				break;
			}
		}
		DrawDeviceClearBuffers(a);
		bat(a, Camid);
	}

	/// <summary>
	/// Builds a table from YUV to BGR for every Y (256) and every fourth U and V (64 each): 4 bytes
	/// per entry, 256 per U step and 16384 per Y, so each camera's table takes 4,194,304 bytes,
	/// camera 1's at 652 and camera 2's at 4196236, each followed by a 256-entry grey table. Every
	/// channel uses the integer BT.601 formula, then adds brightness and clamps, then applies the
	/// contrast factor around 128 and clamps again.
	/// </summary>
	internal static void DrawDeviceUpdateColorTables(DrawDevice* a, byte Camid)
	{
		int contrast = *(int*)((long)a + 408L);
		int brightness = *(int*)((long)a + 404L);
		if (Camid == 2)
		{
			contrast = *(int*)((long)a + 596L);
			brightness = *(int*)((long)a + 592L);
			// factor is 1 at contrast 0 and about 2.97 at contrast 128 (259*383 / (255*131)); at
			// 259 the divisor is zero and above it the sign flips.
			double factor = 259.0 * (double)(contrast + 255) / (255.0 * (double)(259 - contrast));
			for (int i = 0; i < 256; i++)
			{
				for (int j = 0; j < 64; j++)
				{
					for (int k = 0; k < 64; k++)
					{
						// With y = Y-16 and u = v = 0 (index 32), Y 16 gives 0 on every channel
						// and Y 235 gives 255, since 219*298+128 = 65390 and shifting right by 8
						// gives 255.
						int y = i - 16;
						int u = (j << 2) - 128;
						int v = (k << 2) - 128;
						byte* entry = (byte*)((long)a + 4196236L + (long)i * 16384L + (long)j * 256L + (long)k * 4L);
						// Bytes are written blue, green, red at entry 0, 1 and 2; the fourth byte
						// of each entry is not touched.
						entry[2] = Clip((int)(factor * (double)(Clip((y * 298 + v * 409 + 128 >> 8) + brightness) - 128) + 128.0));
						entry[1] = Clip((int)(factor * (double)(Clip((y * 298 - u * 100 - v * 208 + 128 >> 8) + brightness) - 128) + 128.0));
						entry[0] = Clip((int)(factor * (double)(Clip((y * 298 + u * 516 + 128 >> 8) + brightness) - 128) + 128.0));
					}
				}
			}
			// The grey table applies the same brightness and contrast straight to a value 0 to
			// 255, with no colour step.
			for (int l = 0; l < 256; l++)
			{
				*(byte*)((long)a + 8391564L + (long)l) = Clip((int)(factor * (double)(Clip(l + brightness) - 128) + 128.0));
			}
		}
		else
		{
			double factor = 259.0 * (double)(contrast + 255) / (255.0 * (double)(259 - contrast));
			for (int m = 0; m < 256; m++)
			{
				for (int n = 0; n < 64; n++)
				{
					for (int k = 0; k < 64; k++)
					{
						int y = m - 16;
						int u = (n << 2) - 128;
						int v = (k << 2) - 128;
						byte* entry = (byte*)((long)a + 652L + (long)m * 16384L + (long)n * 256L + (long)k * 4L);
						entry[2] = Clip((int)(factor * (double)(Clip((y * 298 + v * 409 + 128 >> 8) + brightness) - 128) + 128.0));
						entry[1] = Clip((int)(factor * (double)(Clip((y * 298 - u * 100 - v * 208 + 128 >> 8) + brightness) - 128) + 128.0));
						entry[0] = Clip((int)(factor * (double)(Clip((y * 298 + u * 516 + 128 >> 8) + brightness) - 128) + 128.0));
					}
				}
			}
			for (int l = 0; l < 256; l++)
			{
				*(byte*)((long)a + 4195980L + (long)l) = Clip((int)(factor * (double)(Clip(l + brightness) - 128) + 128.0));
			}
		}
		DrawDeviceClearBuffers(a);
	}

	/// <summary>
	/// Only type 4 has a curve, 0.001*i² cut to a byte: i 100 gives 10 and i 199 gives 39; every
	/// other type gives 0.
	/// </summary>
	internal static byte CalcParabel(byte CorrectionType, int i)
	{
		byte result = 0;
		double num = (double)i;
		if (CorrectionType == 4)
		{
			result = (byte)(0.001 * (num * num));
		}
		return Clip((int)result);
	}

	/// <summary>
	/// Types 0 to 3, 5 and 6 switch the correction off (flag 364 for camera 1, 552 otherwise) and
	/// build an all-zero mask. Type 4 switches it on only for 640x480 or 720x576 frames, with start
	/// 200 and 200 rings; other sizes fall back to off. Types above 6 change nothing, though bat
	/// still runs.
	/// </summary>
	internal static void DrawDeviceSetCorrection(DrawDevice* a, byte Camid, byte CorrectionType)
	{
		if (Camid == 1)
		{
			switch (CorrectionType)
			{
			case 0:
			case 1:
			case 2:
			case 3:
			case 5:
			case 6:
				*(int*)((long)a + 364L) = 0;
				DrawDeviceCreateCorrectionMask(a, *(int*)((long)a + 256L), *(int*)((long)a + 260L), 0, 0, 1, 0);
				break;
			case 4:
				if (*(int*)((long)a + 256L) == 640 && *(int*)((long)a + 260L) == 480)
				{
					*(int*)((long)a + 364L) = 1;
					DrawDeviceCreateCorrectionMask(a, *(int*)((long)a + 256L), *(int*)((long)a + 260L), 200, 200, 1, 4);
				}
				else if (*(int*)((long)a + 256L) == 720 && *(int*)((long)a + 260L) == 576)
				{
					*(int*)((long)a + 364L) = 1;
					DrawDeviceCreateCorrectionMask(a, *(int*)((long)a + 256L), *(int*)((long)a + 260L), 200, 200, 1, 4);
				}
				else
				{
					*(int*)((long)a + 364L) = 0;
					DrawDeviceCreateCorrectionMask(a, *(int*)((long)a + 256L), *(int*)((long)a + 260L), 0, 0, 1, 0);
				}
				break;
			}
		}
		else
		{
			switch (CorrectionType)
			{
			case 0:
			case 1:
			case 2:
			case 3:
			case 5:
			case 6:
				*(int*)((long)a + 552L) = 0;
				DrawDeviceCreateCorrectionMask(a, *(int*)((long)a + 444L), *(int*)((long)a + 448L), 0, 0, 2, 0);
				break;
			case 4:
				if (*(int*)((long)a + 444L) == 640 && *(int*)((long)a + 448L) == 480)
				{
					*(int*)((long)a + 552L) = 1;
					DrawDeviceCreateCorrectionMask(a, *(int*)((long)a + 444L), *(int*)((long)a + 448L), 200, 200, 2, 4);
				}
				else if (*(int*)((long)a + 444L) == 720 && *(int*)((long)a + 448L) == 576)
				{
					*(int*)((long)a + 552L) = 1;
					DrawDeviceCreateCorrectionMask(a, *(int*)((long)a + 444L), *(int*)((long)a + 448L), 200, 200, 2, 4);
				}
				else
				{
					*(int*)((long)a + 552L) = 0;
					DrawDeviceCreateCorrectionMask(a, *(int*)((long)a + 444L), *(int*)((long)a + 448L), 0, 0, 2, 0);
				}
				break;
			}
		}
		bat(a, Camid);
	}

	/// <summary>
	/// Builds a new width-by-height byte mask and only when it is complete frees the camera's old
	/// mask and stores the new one, at 360 for camera 1 or 548 otherwise. With a nonzero type the
	/// whole mask is first set to the curve's peak, 39 for 200 rings, then a centred square of
	/// half-side start+50 is set to 0, and rings of radius start+n are drawn with the curve value
	/// each time that value changes.
	/// </summary>
	internal static void DrawDeviceCreateCorrectionMask(DrawDevice* a, int Breite, int Hohe, int start, int size, byte Camid, byte CorrectionType)
	{
		byte* ptr2 = (byte*)malloc((uint)(Breite * Hohe));
		memset((void*)ptr2, 0, (uint)(Breite * Hohe));
		if (CorrectionType != 0)
		{
			byte b = 0;
			for (int i = 0; i < size; i++)
			{
				byte b2 = CalcParabel(CorrectionType, i);
				if (b2 > b)
				{
					b = b2;
				}
			}
			int num = 0;
			for (int j = 0; j < Hohe; j++)
			{
				for (int k = 0; k < Breite; k++)
				{
					*(ptr2 + num + k) = Clip((int)b);
				}
				num += Breite;
			}
			num = 0;
			for (int l = 0; l < Hohe; l++)
			{
				// For 640x480 with start 200 the square spans rows 1 to 479 and columns 70 to 569,
				// so only row 0 and the outer columns keep the peak before the rings are drawn.
				if (l >= Hohe / 2 - start - 50 && l <= Hohe / 2 + start + 50 && l > 0 && l < Hohe)
				{
					for (int m = 0; m < Breite; m++)
					{
						if (m >= Breite / 2 - start - 50 && m < Breite / 2 + start + 50 && m > 0 && m < Breite)
						{
							*(ptr2 + num + m) = 0;
						}
					}
				}
				num += Breite;
			}
			byte b3 = 0;
			for (int n = 0; n < size; n++)
			{
				byte b4 = CalcParabel(CorrectionType, n);
				if (b3 != b4)
				{
					b3 = b4;
					DrawDeviceDrawCircle(a, ptr2, start + n, Clip((int)b3), Breite, Hohe, 25);
				}
			}
		}
		if (Camid == 1)
		{
			free((void*)(*(int*)((long)a + 360L)));
			*(int*)((long)a + 360L) = (int)ptr2;
			return;
		}
		free((void*)(*(int*)((long)a + 548L)));
		*(int*)((long)a + 548L) = (int)ptr2;
	}

	/// <summary>
	/// Row-major index: x 10, y 2 in a 640-wide mask gives 1290.
	/// </summary>
	internal static int CalcPos(int x, int y, int breite, int hohe)
	{
		int num = y * breite;
		num += x;
		return num;
	}

	/// <summary>
	/// Midpoint circle around the mask centre: i is the vertical step and num2 the horizontal
	/// reach, which shrinks each time the error term num turns positive; radius 3 visits (3,0),
	/// (3,1) and (2,2). Each of the eight mirrored points is widened outward by up to fullbreite
	/// pixels, and writes happen only while cx+num2 and cy+i lie inside the mask and the widened
	/// point passes its right or lower edge test.
	/// </summary>
	internal static void DrawDeviceDrawCircle(DrawDevice* a, byte* Buffer, int radius, byte Farbwert, int breite, int hohe, int fullbreite)
	{
		int cx = breite / 2;
		int cy = hohe / 2;
		int num = -radius;
		int num2 = radius;
		int i = 0;
		while (i <= num2)
		{
			if (cx + num2 < breite && cy + i < hohe)
			{
				for (int j = 0; j < fullbreite; j++)
				{
					if (cx + num2 + j < breite)
					{
						Buffer[CalcPos(cx + num2 + j, cy + i, breite, hohe)] = Farbwert;
						Buffer[CalcPos(cx + num2 + j, cy - i, breite, hohe)] = Farbwert;
						Buffer[CalcPos(cx - num2 - j, cy - i, breite, hohe)] = Farbwert;
						Buffer[CalcPos(cx - num2 - j, cy + i, breite, hohe)] = Farbwert;
						if (cy - 1 + num2 < hohe)
						{
							Buffer[CalcPos(cx + i + j, cy - 1 + num2, breite, hohe)] = Farbwert;
							Buffer[CalcPos(cx + i + j, cy - num2, breite, hohe)] = Farbwert;
							Buffer[CalcPos(cx - i - j, cy - num2, breite, hohe)] = Farbwert;
							Buffer[CalcPos(cx - i - j, cy - 1 + num2, breite, hohe)] = Farbwert;
						}
					}
					if (cy + i + j < hohe)
					{
						Buffer[CalcPos(cx + num2, cy + i + j, breite, hohe)] = Farbwert;
						Buffer[CalcPos(cx + num2, cy - i - j, breite, hohe)] = Farbwert;
						Buffer[CalcPos(cx - num2, cy - i - j, breite, hohe)] = Farbwert;
						Buffer[CalcPos(cx - num2, cy + i + j, breite, hohe)] = Farbwert;
						if (cy - 1 + num2 + j < hohe)
						{
							Buffer[CalcPos(cx + i, cy - 1 + num2 + j, breite, hohe)] = Farbwert;
							Buffer[CalcPos(cx + i, cy - num2 - j, breite, hohe)] = Farbwert;
							Buffer[CalcPos(cx - i, cy - num2 - j, breite, hohe)] = Farbwert;
							Buffer[CalcPos(cx - i, cy - 1 + num2 + j, breite, hohe)] = Farbwert;
						}
					}
				}
			}
			num += i * 2 + 1;
			i++;
			if (num > 0)
			{
				num -= num2 * 2 - 2;
				num2--;
			}
		}
	}

	/// <summary>
	/// Split mode 0 draws only the given camera, through DrawDeviceDrawSecond for camera 2 and
	/// DrawDeviceDrawFirst otherwise; any other mode draws through DrawDeviceDrawTeilung.
	/// </summary>
	internal static int DrawDeviceDraw(DrawDevice* a, byte Camid)
	{
		int result;
		if (*(int*)((long)a + 25169112L) == 0)
		{
			if (Camid == 2)
			{
				result = DrawDeviceDrawSecond(a);
			}
			else
			{
				result = DrawDeviceDrawFirst(a);
			}
		}
		else
		{
			result = DrawDeviceDrawTeilung(a, Camid);
		}
		return result;
	}

	internal static void DXSurface2DDtor(DXSurface2D* a)
	{
		DXSurfaceDtor((DXSurface*)a);
	}

	/// <summary>
	/// Runs the destructor and frees the memory only when bit 0 of A_0 is set, so 0 destroys in
	/// place and 1 also deletes. DXSurfaceDelete and DXHelperDelete follow the same rule.
	/// </summary>
	internal static void* VideoBufferLockDelete(VideoBufferLock* a, uint A_0)
	{
		VideoBufferLockDtor(a);
		if ((A_0 & 1U) != 0U)
		{
			delete((void*)a);
		}
		return a;
	}

	internal static sbyte* StringCStr(StdString* a)
	{
		return StringPtrConst((ad*)a);
	}

	internal static void VideoBufferLockDtor(VideoBufferLock* a)
	{
		bbf(a);
		bbg((IMFMediaBuffer**)a);
		bbh((IMF2DBuffer**)((long)a + 4L));
	}

	internal static void** ToVoidPtrPtr(IMF2DBuffer** pp)
	{
		return (void**)pp;
	}

	internal static int DXSurfaceAddRef(DXSurface* a)
	{
		return InterlockedIncrement((int*)((long)a + 96L));
	}

	/// <summary>
	/// The count at offset 96 changes atomically; when it reaches 0 the surface is destroyed and
	/// freed and 0 is returned, otherwise the remaining count. After a release that returned 0 the
	/// pointer must not be used.
	/// </summary>
	internal static int DXSurfaceRelease(DXSurface* a)
	{
		int num = InterlockedDecrement((int*)((long)a + 96L));
		int result;
		if (num == 0)
		{
			DXSurface* ptr = a;
			if (ptr != null)
			{
				DXSurfaceDelete(ptr, 1U);
			}
			result = 0;
		}
		else
		{
			result = num;
		}
		return result;
	}

	internal static void* DXSurfaceDelete(DXSurface* a, uint A_0)
	{
		DXSurfaceDtor(a);
		if ((A_0 & 1U) != 0U)
		{
			delete((void*)a);
		}
		return a;
	}

	/// <summary>
	/// Zeroes the three ints at 60, 64 and 68 of the surface.
	/// </summary>
	internal static void DXSurfaceResetCounters(DXSurface* a)
	{
		*(int*)((long)a + 68L) = 0;
		*(int*)((long)a + 64L) = 0;
		*(int*)((long)a + 60L) = 0;
	}

	internal static int DXHelperAddRef(DXHelper* a)
	{
		return InterlockedIncrement((int*)((long)a + 4L));
	}

	/// <summary>
	/// Same scheme as DXSurfaceRelease, with the count at offset 4.
	/// </summary>
	internal static int DXHelperRelease(DXHelper* a)
	{
		int num = InterlockedDecrement((int*)((long)a + 4L));
		int result;
		if (num == 0)
		{
			DXHelper* ptr = a;
			if (ptr != null)
			{
				DXHelperDelete(ptr, 1U);
			}
			result = 0;
		}
		else
		{
			result = num;
		}
		return result;
	}

	internal static void* DXHelperDelete(DXHelper* a, uint A_0)
	{
		DXHelperDtor(a);
		if ((A_0 & 1U) != 0U)
		{
			delete((void*)a);
		}
		return a;
	}

	internal static int DXHelperGetState(DXHelper* a)
	{
		return *(int*)((long)a + 20L);
	}

	/// <summary>
	/// Returns 0 without drawing when the destination, source or either rectangle is null; colours
	/// and srcOffset are passed on as given. Otherwise boo, boy and bow run in that order and the
	/// result is 1 whatever they did.
	/// </summary>
	internal static int DXHelperDraw(DXHelper* a, DXSurface* destSurface, DXSurface* srcSurface, tagRECT* destRect, tagRECT* srcRect, DxDraw pixelshader, DXSurface* colours, DxBlending blendmode, D2D_POINT_2F* srcOffset)
	{
		int result;
		if (srcSurface == null || destSurface == null || destRect == null || srcRect == null)
		{
			result = 0;
		}
		else
		{
			boo(a, destSurface);
			boy(a, srcSurface, colours, blendmode, pixelshader);
			bow(a, srcSurface, srcRect, destRect, srcOffset);
			result = 1;
		}
		return result;
	}

	/// <summary>
	/// Reapplies the blend mode through boz together with the values stored at 148 and 136 and a
	/// final 1.
	/// </summary>
	internal static void DXHelperSetBlendMode(DXHelper* a, DxBlending blendmode)
	{
		boz(a, blendmode, *(uint*)((long)a + 148L), *(uint*)((long)a + 136L), 1);
	}

	internal static XMFLOAT2* XMFloat2Ctor(XMFLOAT2* a, float _x, float _y)
	{
		*(float*)a = _x;
		*(float*)((long)a + 4L) = _y;
		return a;
	}

	internal static XMFLOAT2* XMFloat2Copy(XMFLOAT2* a, XMFLOAT2* Float2)
	{
		*(float*)a = *(float*)Float2;
		*(float*)((long)a + 4L) = *(float*)((long)Float2 + 4L);
		return a;
	}

	internal static XMFLOAT3* XMFloat3Ctor(XMFLOAT3* a, float _x, float _y, float _z)
	{
		*(float*)a = _x;
		*(float*)((long)a + 4L) = _y;
		*(float*)((long)a + 8L) = _z;
		return a;
	}

	internal static XMFLOAT3* XMFloat3Copy(XMFLOAT3* a, XMFLOAT3* Float3)
	{
		*(float*)a = *(float*)Float3;
		*(float*)((long)a + 4L) = *(float*)((long)Float3 + 4L);
		*(float*)((long)a + 8L) = *(float*)((long)Float3 + 8L);
		return a;
	}

	internal static IMFSourceReaderCallback* SourceReaderCallbackCtor(IMFSourceReaderCallback* a)
	{
		UnknownCtor((IUnknown*)a);
		return a;
	}

	internal static IUnknown* UnknownCtor(IUnknown* a)
	{
		return a;
	}

	/// <summary>
	/// The count at offset 8 changes atomically; the new count is returned as a uint.
	/// </summary>
	internal static uint PreviewAddRef(CPreview* a)
	{
		return (uint)InterlockedIncrement((int*)((long)a + 8L));
	}

	/// <summary>
	/// Under the preview's critical section at 12, compares the link name pointed to at 52 with the
	/// name in the broadcast, which starts at byte 28 after three ints and the 16-byte class GUID,
	/// ignoring case. It only ever sets *pbDeviceLost to 1, so the caller must clear it first; with
	/// no stored name nothing matches.
	/// </summary>
	internal static void PreviewCheckDeviceLost(CPreview* a, _DEV_BROADCAST_DEVICEINTERFACE_W* pDi, int* pbDeviceLost)
	{
		EnterCriticalSection((_RTL_CRITICAL_SECTION*)((long)a + 12L));
		if (*(int*)((long)a + 52L) != 0 && _wcsicmp((char*)(*(int*)((long)a + 52L)), (char*)((long)pDi + 28L)) == 0)
		{
			*pbDeviceLost = 1;
		}
		LeaveCriticalSection((_RTL_CRITICAL_SECTION*)((long)a + 12L));
	}

	/// <summary>
	/// Types 1 to 3 handle zoom and autofocus through the preview itself; type 4 caches the
	/// shutter, the CC_Saettigung, CC_Schaerfe and CC_Farbverstaerkung bytes and autofocus in the
	/// CPreview and calls bqf only when a value changed or for the commands that carry none. Type 0
	/// and types above 4 do nothing. The result is PreviewZoomIn's for CC_Zoom_In on types 1 to 3
	/// and 0 in every other case.
	/// </summary>
	internal static int PreviewCamCommand(CPreview* a, uint Camtype, uint command, int value)
	{
		int num = 0;
		Tellevio.Vision7Grabber.eCamCommand eCamCommand = (Tellevio.Vision7Grabber.eCamCommand)command;
		uint num2 = Camtype;
		if (num2 > 0U)
		{
			if (num2 <= 3U)
			{
				if (eCamCommand == Tellevio.Vision7Grabber.eCamCommand.CC_Zoom_In)
				{
					num = PreviewZoomIn(a);
				}
				else if (eCamCommand == Tellevio.Vision7Grabber.eCamCommand.CC_Zoom_Out)
				{
					PreviewZoomOut(a);
				}
				else if (eCamCommand == Tellevio.Vision7Grabber.eCamCommand.CC_AutoFocus)
				{
					if (value == 0)
					{
						PreviewSetAutoFocus(a, 0);
					}
					else
					{
						PreviewSetAutoFocus(a, 1);
					}
				}
				else if (eCamCommand == Tellevio.Vision7Grabber.eCamCommand.CC_AutoFocus_Off)
				{
					PreviewSetAutoFocus(a, 0);
				}
				else if (eCamCommand == Tellevio.Vision7Grabber.eCamCommand.CC_AutoFocus_On)
				{
					PreviewSetAutoFocus(a, 1);
				}
			}
			else if (num2 == 4U)
			{
				int changed = 0;
				switch (eCamCommand)
				{
				case Tellevio.Vision7Grabber.eCamCommand.CC_Zoom_In:
				case Tellevio.Vision7Grabber.eCamCommand.CC_Zoom_Out:
				case Tellevio.Vision7Grabber.eCamCommand.CC_Zoom_Stop:
				case Tellevio.Vision7Grabber.eCamCommand.CC_AE_Shutter_Priority:
				case Tellevio.Vision7Grabber.eCamCommand.CC_AE_Full_Auto:
					changed = 1;
					break;
				case Tellevio.Vision7Grabber.eCamCommand.CC_Shutter:
					// As in SendCamCommand, zero and unchanged shutter values are dropped.
					if (value != *(int*)((long)a + 144L) && value != 0)
					{
						changed = 1;
						*(int*)((long)a + 144L) = value;
					}
					break;
				case Tellevio.Vision7Grabber.eCamCommand.CC_Saettigung:
					if (value != *(byte*)((long)a + 150L))
					{
						changed = 1;
						*(sbyte*)((long)a + 150L) = (sbyte)value;
					}
					break;
				case Tellevio.Vision7Grabber.eCamCommand.CC_Schaerfe:
					if (value != *(byte*)((long)a + 148L))
					{
						changed = 1;
						*(sbyte*)((long)a + 148L) = (sbyte)value;
					}
					break;
				case Tellevio.Vision7Grabber.eCamCommand.CC_AutoFocus_On:
					if (*(int*)((long)a + 140L) == 0)
					{
						changed = 1;
						*(int*)((long)a + 140L) = 1;
					}
					break;
				case Tellevio.Vision7Grabber.eCamCommand.CC_AutoFocus_Off:
					if (*(int*)((long)a + 140L) != 0)
					{
						changed = 1;
						*(int*)((long)a + 140L) = 0;
					}
					break;
				case Tellevio.Vision7Grabber.eCamCommand.CC_Farbverstaerkung:
					if (value != *(byte*)((long)a + 149L))
					{
						changed = 1;
						*(sbyte*)((long)a + 149L) = (sbyte)value;
					}
					break;
				case Tellevio.Vision7Grabber.eCamCommand.CC_AutoFocus:
					if (value != *(int*)((long)a + 140L))
					{
						changed = 1;
						*(int*)((long)a + 140L) = value;
					}
					break;
				}
				if (changed != 0)
				{
					bqf(a, command, value);
				}
			}
		}
		return num;
	}

	/// <summary>
	/// Self-assignment is skipped because FunctionTidy clears a before bql copies from _Right.
	/// </summary>
	internal static bp* FunctionAssign(bp* a, bp* _Right)
	{
		if (a != _Right)
		{
			FunctionTidy((bq*)a);
			bql((bq*)a, (bq*)_Right);
		}
		return a;
	}

	internal static void FunctionDtor(bq* a)
	{
		FunctionTidy(a);
	}

	internal static void FunctionReset(bq* a)
	{
		FunctionSetImpl(a, null);
	}

	/// <summary>
	/// FunctionIsLocal compares this pointer at 16 with the object's own address; FunctionReset
	/// stores null here.
	/// </summary>
	internal static void FunctionSetImpl(bq* a, bs* _Ptr)
	{
		*(int*)((long)a + 16L) = (int)_Ptr;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool FunctionIsLocal(bq* a)
	{
		return *(int*)((long)a + 16L) == (int)a;
	}

	internal static void** ToVoidPtrPtr(IAMVideoProcAmp** pp)
	{
		return (void**)pp;
	}

	internal static void** ToVoidPtrPtr(IAMCameraControl** pp)
	{
		return (void**)pp;
	}

	internal static IMFMediaBuffer** ForwardMediaBuffer(IMFMediaBuffer** _Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// Events are accepted with 0 and nothing else happens; PreviewOnFlush does the same.
	/// </summary>
	internal static int PreviewOnEvent(CPreview* a, uint A_0, IMFMediaEvent* A_1)
	{
		return 0;
	}

	internal static int PreviewOnFlush(CPreview* a, uint A_0)
	{
		return 0;
	}

	[SpecialName]
	internal static exception_ptr* ExceptionPtrCopy(exception_ptr* a, exception_ptr* _Rhs)
	{
		__ExceptionPtrCopy((void*)a, (void*)_Rhs);
		return a;
	}

	/// <summary>
	/// The two four-byte fields are zeroed before brj runs with _Right.
	/// </summary>
	[SpecialName]
	internal static _Iterator_base12* IteratorBaseCopy(_Iterator_base12* a, _Iterator_base12* _Right)
	{
		*(int*)a = 0;
		*(int*)((long)a + 4L) = 0;
		brj(a, _Right);
		return a;
	}

	internal static void IteratorBaseDtor(_Iterator_base12* a)
	{
	}

	[SpecialName]
	internal static cv* CvCopy(cv* a, cv* A_0)
	{
		return a;
	}

	internal static _Ignore* IgnoreCtor(_Ignore* a)
	{
		return a;
	}

	[SpecialName]
	internal static cw* EmptyBaseCopy(cw* a, cw* A_0)
	{
		return a;
	}

	/// <summary>
	/// Copies the 2-byte half-float value.
	/// </summary>
	[SpecialName]
	internal static D3DXFLOAT16* Float16Copy(D3DXFLOAT16* a, D3DXFLOAT16* A_0)
	{
		*(ushort*)a = *(ushort*)A_0;
		return a;
	}

	/// <summary>
	/// Rebuilds the colour table of the selected camera, the byte at 28, and then calls baq for it;
	/// nothing happens without a draw device.
	/// </summary>
	internal static void VideoControlUpdateColorTables(Tellevio.Vision7Grabber.VideoControl* a)
	{
		if (*(int*)((long)a + 4L) != 0)
		{
			DrawDeviceUpdateColorTables((DrawDevice*)(*(int*)((long)a + 4L)), *(byte*)((long)a + 28L));
			baq((DrawDevice*)(*(int*)((long)a + 4L)), *(byte*)((long)a + 28L));
		}
	}

	/// <summary>
	/// 0 without a draw device; otherwise the int at 632 of the draw device.
	/// </summary>
	internal static uint VideoControlGetFrameCount(Tellevio.Vision7Grabber.VideoControl* a)
	{
		if (*(int*)((long)a + 4L) != 0)
		{
			return DrawDeviceGetFrameCount((DrawDevice*)(*(int*)((long)a + 4L)));
		}
		return 0U;
	}

	/// <summary>
	/// Returns a failure HRESULT when there is no draw device.
	/// </summary>
	internal static int VideoControlDraw(Tellevio.Vision7Grabber.VideoControl* a)
	{
		if (*(int*)((long)a + 4L) != 0)
		{
			return DrawDeviceDraw((DrawDevice*)(*(int*)((long)a + 4L)), *(byte*)((long)a + 28L));
		}
		return -2147467259;
	}

	/// <summary>
	/// True only when both the first preview at offset 12 and the second at 16 exist; PIP and split
	/// settings are ignored otherwise.
	/// </summary>
	internal static int VideoControlHasTwoCameras(Tellevio.Vision7Grabber.VideoControl* a)
	{
		if (*(int*)((long)a + 12L) != 0 && *(int*)((long)a + 16L) != 0)
		{
			return 1;
		}
		return 0;
	}

	/// <summary>
	/// Counts as UVC when the first device type at 20 is 2 or 3, or 1 while no second device type
	/// is recorded at 24.
	/// </summary>
	internal static int VideoControlIsUvcCamera(Tellevio.Vision7Grabber.VideoControl* a)
	{
		if (*(int*)((long)a + 20L) == 3 || *(int*)((long)a + 20L) == 2 || (*(int*)((long)a + 20L) == 1 && *(int*)((long)a + 24L) == 0))
		{
			return 1;
		}
		return 0;
	}

	internal static void VideoControlSetPipPosition(Tellevio.Vision7Grabber.VideoControl* a, Tellevio.Vision7Grabber.eKT_PIP PIP_Pos)
	{
		if (VideoControlHasTwoCameras(a) != 0 && *(int*)((long)a + 4L) != 0)
		{
			DrawDeviceSetPipPosition((DrawDevice*)(*(int*)((long)a + 4L)), *(byte*)((long)a + 28L), (DrawDevice.eKT_PIP)PIP_Pos);
		}
	}

	internal static void VideoControlSetPipSize(Tellevio.Vision7Grabber.VideoControl* a, byte PIP_Size)
	{
		if (VideoControlHasTwoCameras(a) != 0 && *(int*)((long)a + 4L) != 0)
		{
			DrawDeviceSetPipSize((DrawDevice*)(*(int*)((long)a + 4L)), *(byte*)((long)a + 28L), PIP_Size);
		}
	}

	/// <summary>
	/// With two cameras, KT_OFF clears the split flag at 32, pauses the selected camera's preview
	/// and resumes the other, the same pairing as VideoControlSelectCamera; any split mode sets the
	/// flag and pauses both. With one camera the flag is cleared and the draw device is not
	/// touched.
	/// </summary>
	internal static void VideoControlSetKameraTeilung(Tellevio.Vision7Grabber.VideoControl* a, Tellevio.Vision7Grabber.eKameraTeilung KT)
	{
		if (VideoControlHasTwoCameras(a) != 0)
		{
			if (*(int*)((long)a + 4L) != 0)
			{
				DrawDeviceSetKameraTeilung((DrawDevice*)(*(int*)((long)a + 4L)), *(byte*)((long)a + 28L), (DrawDevice.eKameraTeilung)KT);
			}
			if (KT == Tellevio.Vision7Grabber.eKameraTeilung.KT_OFF)
			{
				*(int*)((long)a + 32L) = 0;
				if (*(byte*)((long)a + 28L) == 1)
				{
					VideoControlPauseFirst(a);
					VideoControlResumeSecond(a);
					return;
				}
				VideoControlPauseSecond(a);
				VideoControlResumeFirst(a);
				return;
			}
			else
			{
				*(int*)((long)a + 32L) = 1;
				VideoControlPauseFirst(a);
				VideoControlPauseSecond(a);
			}
		}
		else
		{
			*(int*)((long)a + 32L) = 0;
		}
	}

	/// <summary>
	/// Camera 2 reads its type at 24, anything else at 20; types 1 to 3 are all reported as
	/// DT_MiniCam_930 and other values are cast unchanged.
	/// </summary>
	internal static Tellevio.Vision7Grabber.eDeviceType VideoControlGetDeviceType(Tellevio.Vision7Grabber.VideoControl* a)
	{
		if (*(byte*)((long)a + 28L) == 2)
		{
			int num = *(int*)((long)a + 24L);
			if (num > 0 && num <= 3)
			{
				return Tellevio.Vision7Grabber.eDeviceType.DT_MiniCam_930;
			}
			return (Tellevio.Vision7Grabber.eDeviceType)(*(int*)((long)a + 24L));
		}
		else
		{
			int num2 = *(int*)((long)a + 20L);
			if (num2 > 0 && num2 <= 3)
			{
				return Tellevio.Vision7Grabber.eDeviceType.DT_MiniCam_930;
			}
			return (Tellevio.Vision7Grabber.eDeviceType)(*(int*)((long)a + 20L));
		}
	}

	/// <summary>
	/// The device is reset first; a negative reset result or no draw device gives null.
	/// </summary>
	internal static IDirect3DSurface9* VideoControlGetSurface(Tellevio.Vision7Grabber.VideoControl* a)
	{
		if (*(int*)((long)a + 4L) != 0 && DrawDeviceResetDevice((DrawDevice*)(*(int*)((long)a + 4L))) >= 0)
		{
			return DrawDeviceGetSurface((DrawDevice*)(*(int*)((long)a + 4L)));
		}
		return null;
	}

	/// <summary>
	/// -1 without a draw device, otherwise the result of DrawDeviceInitDisplays.
	/// </summary>
	internal static int VideoControlInitDisplays(Tellevio.Vision7Grabber.VideoControl* a)
	{
		if (*(int*)((long)a + 4L) != 0)
		{
			return DrawDeviceInitDisplays((DrawDevice*)(*(int*)((long)a + 4L)));
		}
		return -1;
	}

	internal static void VideoControlShowDisplays(Tellevio.Vision7Grabber.VideoControl* a, int value)
	{
		if (*(int*)((long)a + 4L) != 0)
		{
			DrawDeviceShowDisplays((DrawDevice*)(*(int*)((long)a + 4L)), value);
		}
	}

	internal static void VideoControlSetDisplayRect(Tellevio.Vision7Grabber.VideoControl* a, int Left, int Top, int Height, int Width, int Monitor)
	{
		if (*(int*)((long)a + 4L) != 0)
		{
			DrawDeviceSetDisplayRect((DrawDevice*)(*(int*)((long)a + 4L)), Left, Top, Height, Width, Monitor);
		}
	}

	/// <summary>
	/// DrawDeviceSetAspect takes height first, hence the swapped order.
	/// </summary>
	internal static void VideoControlSetAspect(Tellevio.Vision7Grabber.VideoControl* a, int Width, int Height)
	{
		if (*(int*)((long)a + 4L) != 0)
		{
			DrawDeviceSetAspect((DrawDevice*)(*(int*)((long)a + 4L)), Height, Width);
		}
	}

	internal static void VideoControlEnableDisplay(Tellevio.Vision7Grabber.VideoControl* a, int value)
	{
		if (*(int*)((long)a + 4L) != 0)
		{
			DrawDeviceEnableDisplay((DrawDevice*)(*(int*)((long)a + 4L)), value, *(byte*)((long)a + 28L));
		}
	}

	internal static void VideoControlEnableDX11(Tellevio.Vision7Grabber.VideoControl* a, int value)
	{
		if (*(int*)((long)a + 4L) != 0)
		{
			DrawDeviceEnableDX11((DrawDevice*)(*(int*)((long)a + 4L)), value, *(byte*)((long)a + 28L));
		}
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool VideoControlIsVisible(Tellevio.Vision7Grabber.VideoControl* a)
	{
		if (*(int*)((long)a + 4L) != 0)
		{
			return Convert.ToBoolean(DrawDeviceIsVisible((DrawDevice*)(*(int*)((long)a + 4L))));
		}
		return false;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool VideoControlIsDisplayReady(Tellevio.Vision7Grabber.VideoControl* a)
	{
		if (*(int*)((long)a + 4L) != 0)
		{
			return Convert.ToBoolean(DrawDeviceIsDisplayReady((DrawDevice*)(*(int*)((long)a + 4L))));
		}
		return false;
	}

	/// <summary>
	/// DrawDeviceReleaseDisplays returns 0, which Convert.ToBoolean turns into false, so this
	/// returns 0 with a draw device and -1 without one.
	/// </summary>
	internal static int VideoControlReleaseDisplays(Tellevio.Vision7Grabber.VideoControl* a)
	{
		if (*(int*)((long)a + 4L) != 0)
		{
			return Convert.ToBoolean(DrawDeviceReleaseDisplays((DrawDevice*)(*(int*)((long)a + 4L)))) ? 1 : 0;
		}
		return -1;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool VideoControlIsDX11Active(Tellevio.Vision7Grabber.VideoControl* a)
	{
		if (*(int*)((long)a + 4L) != 0)
		{
			return Convert.ToBoolean(DrawDeviceIsDX11Active((DrawDevice*)(*(int*)((long)a + 4L))));
		}
		return false;
	}

	/// <summary>
	/// OT_None when there is no draw device.
	/// </summary>
	internal static Tellevio.Vision7Grabber.eOverlayType VideoControlGetOverlayType(Tellevio.Vision7Grabber.VideoControl* a)
	{
		if (*(int*)((long)a + 4L) != 0)
		{
			return (Tellevio.Vision7Grabber.eOverlayType)DrawDeviceGetOverlayType((DrawDevice*)(*(int*)((long)a + 4L)));
		}
		return Tellevio.Vision7Grabber.eOverlayType.OT_None;
	}

	/// <summary>
	/// Pausing and resuming only set the int at 88 of the preview, to 0 and 1; a missing preview is
	/// skipped.
	/// </summary>
	internal static void VideoControlPauseFirst(Tellevio.Vision7Grabber.VideoControl* a)
	{
		if (*(int*)((long)a + 12L) != 0)
		{
			PreviewPause((CPreview*)(*(int*)((long)a + 12L)));
		}
	}

	internal static void VideoControlResumeFirst(Tellevio.Vision7Grabber.VideoControl* a)
	{
		if (*(int*)((long)a + 12L) != 0)
		{
			PreviewResume((CPreview*)(*(int*)((long)a + 12L)));
		}
	}

	internal static void VideoControlPauseSecond(Tellevio.Vision7Grabber.VideoControl* a)
	{
		if (*(int*)((long)a + 16L) != 0)
		{
			PreviewPause((CPreview*)(*(int*)((long)a + 16L)));
		}
	}

	internal static void VideoControlResumeSecond(Tellevio.Vision7Grabber.VideoControl* a)
	{
		if (*(int*)((long)a + 16L) != 0)
		{
			PreviewResume((CPreview*)(*(int*)((long)a + 16L)));
		}
	}

	/// <summary>
	/// W2ACtor passes this value to W2AInit as the code page for WideCharToMultiByte.
	/// </summary>
	internal static uint GetConversionCodePage()
	{
		return 3U;
	}

	internal static CAtlException* AtlExceptionCtor(CAtlException* a, int hr)
	{
		*(int*)a = hr;
		return a;
	}

	/// <summary>
	/// Wraps the thread's last Win32 error as an HRESULT, so 5 becomes 0x80070005, and throws it
	/// through AtlThrow.
	/// </summary>
	internal static void AtlThrowLastWin32()
	{
		uint lastError = GetLastError();
		AtlThrow(HRESULT_FROM_WIN32(lastError));
	}

	internal static int CriticalSectionTerm(CComCriticalSection* a)
	{
		DeleteCriticalSection((_RTL_CRITICAL_SECTION*)a);
		return 0;
	}

	[SpecialName]
	internal static fg* ComPtrCopyFg(fg* a, fg* lp)
	{
		bvn((fs*)a, *(int*)lp);
		return a;
	}

	[SpecialName]
	internal static fh* ComPtrCopyFh(fh* a, fh* lp)
	{
		ComPtrBaseCtor((fi*)a, (IUnknown*)(*(int*)lp));
		return a;
	}

	internal static void ComPtrDtor(fi* a)
	{
		bvq((ft*)a);
	}

	/// <summary>
	/// Copies the BSTR; when the source holds a string but the copy came back null, allocation
	/// failed and a failure HRESULT is thrown. A null source gives a null copy without error.
	/// </summary>
	[SpecialName]
	internal static CComBSTR* BstrCopyCtor(CComBSTR* a, CComBSTR* src)
	{
		*(int*)a = (int)BstrCopy(src);
		if (!BstrIsNull(src) && BstrIsNull(a))
		{
			AtlThrow(-2147024882);
		}
		return a;
	}

	/// <summary>
	/// SysStringByteLen gives the length in bytes, so the copy keeps every byte, also for a string
	/// with an odd byte count.
	/// </summary>
	internal static char* BstrCopy(CComBSTR* a)
	{
		char* result;
		if (BstrIsNull(a))
		{
			result = null;
		}
		else if (*(int*)a != 0)
		{
			result = SysAllocStringByteLen((sbyte*)(*(int*)a), SysStringByteLen((char*)(*(int*)a)));
		}
		else
		{
			result = SysAllocStringByteLen(null, 0U);
		}
		return result;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool BstrIsNull(CComBSTR* a)
	{
		return *(int*)a == 0;
	}

	/// <summary>
	/// The type field is set to 0 (VT_EMPTY) first so VariantCopy sees an empty destination.
	/// </summary>
	[SpecialName]
	internal static CComVariant* VariantCopyCtor(CComVariant* a, CComVariant* varSrc)
	{
		*(short*)a = 0;
		VariantCopyChecked(a, (tagVARIANT*)varSrc);
		return a;
	}

	internal static int VariantInternalCopy(CComVariant* a, tagVARIANT* pSrc)
	{
		return VariantCopy((tagVARIANT*)a, pSrc);
	}

	/// <summary>
	/// On failure the variant is left as VT_ERROR (10) holding the HRESULT at offset 8 before the
	/// exception is thrown.
	/// </summary>
	internal static void VariantCopyChecked(CComVariant* a, tagVARIANT* pSrc)
	{
		int num = VariantInternalCopy(a, pSrc);
		if (num < 0)
		{
			*(short*)a = 10;
			*(int*)((long)a + 8L) = num;
			AtlThrow(num);
		}
	}

	/// <summary>
	/// Moves ownership: h is left holding 0 and the new CHandle takes the handle, so only one
	/// object holds it.
	/// </summary>
	[SpecialName]
	internal static CHandle* HandleCopyCtor(CHandle* a, CHandle* h)
	{
		*(int*)a = 0;
		HandleAttach(a, HandleDetach(h));
		return a;
	}

	internal static void HandleAttach(CHandle* a, void* h)
	{
		*(int*)a = (int)h;
	}

	internal static void* HandleDetach(CHandle* a)
	{
		void* h = (void*)(*(int*)a);
		*(int*)a = 0;
		return h;
	}

	internal static CAtlReleaseManagedClassFactories* ReleaseManagedClassFactoriesCtor(CAtlReleaseManagedClassFactories* a)
	{
		return a;
	}

	/// <summary>
	/// samWow and transaction are read before the detach because RegKeyDetach zeroes them, and
	/// written back after RegKeyAttach, which zeroes them again. The source key is left with all
	/// three fields at 0.
	/// </summary>
	[SpecialName]
	internal static CRegKey* RegKeyCopyCtor(CRegKey* a, CRegKey* key)
	{
		*(int*)a = 0;
		uint samWow = (uint)(*(int*)((long)key + 4L));
		int transaction = *(int*)((long)key + 8L);
		RegKeyAttach(a, RegKeyDetach(key));
		*(int*)((long)a + 4L) = (int)samWow;
		*(int*)((long)a + 8L) = transaction;
		return a;
	}

	internal static HKEY__* RegKeyDetach(CRegKey* a)
	{
		HKEY__* hKey = (HKEY__*)(*(int*)a);
		*(int*)a = 0;
		*(int*)((long)a + 4L) = 0;
		*(int*)((long)a + 8L) = 0;
		return hKey;
	}

	internal static void RegKeyAttach(CRegKey* a, HKEY__* hKey)
	{
		*(int*)a = (int)hKey;
		*(int*)((long)a + 4L) = 0;
		*(int*)((long)a + 8L) = 0;
	}

	/// <summary>
	/// Returns the MD5 of the text as 32 lowercase hex digits. The bytes come from
	/// Encoding.Default, so the same non-ASCII text can hash differently where that encoding
	/// differs.
	/// </summary>
	internal static string ComputeMd5Hex(string input)
	{
		MD5 md = new MD5CryptoServiceProvider();
		MD5.Create();
		byte[] array = md.ComputeHash(Encoding.Default.GetBytes(input));
		StringBuilder stringBuilder = new StringBuilder();
		for (int i = 0; i < array.Length; i++)
		{
			byte b = array[i];
			stringBuilder.Append(b.ToString("x2"));
		}
		return stringBuilder.ToString();
	}

	internal static fi* ComPtrBaseCtor(fi* a, IUnknown* lp)
	{
		bvy((ft*)a, lp);
		return a;
	}

	internal static void WStringDtor(StdWString* a)
	{
		WStringTidy(a, true, 0U);
	}

	internal static char* WStringCStr(StdWString* a)
	{
		return WStringPtr((gs*)a);
	}

	/// <summary>
	/// Starts with the pointer at offset 0 aimed at the 128-byte inline buffer right after it;
	/// W2AInit moves it to the heap only when more room is needed, and W2ADtor frees only a heap
	/// buffer.
	/// </summary>
	internal static gp* W2ACtor(gp* a, char* psz)
	{
		*(int*)a = (int)((long)a + 4L);
		W2AInit(a, psz, GetConversionCodePage());
		return a;
	}

	internal static void W2ADtor(gp* a)
	{
		FreeHeapBuffer((sbyte*)(*(int*)a), (sbyte*)((long)a + 4L), 128);
	}

	internal static sbyte* W2AGet(gp* a)
	{
		return (sbyte*)(*(int*)a);
	}

	/// <summary>
	/// The length comes from WCharLength, so _Ptr must be NUL-terminated.
	/// </summary>
	internal static StdWString* WStringAssign(StdWString* a, char* _Ptr)
	{
		return WStringAssign(a, _Ptr, WCharLength(_Ptr));
	}

	internal static WCharAllocator* WAllocatorCtor(WCharAllocator* a)
	{
		return a;
	}

	internal static gr* WStringValCtor(gr* a, WCharAllocator* A_0)
	{
		WStringValInit((gs*)a);
		return a;
	}

	/// <summary>
	/// Wide strings use the same layout as StringPtr, but the 16 inline bytes hold 8 chars, so the
	/// pointer form starts at capacity 8.
	/// </summary>
	internal static char* WStringPtr(gs* a)
	{
		char* result;
		if (8U <= (uint)(*(int*)((long)a + 20L)))
		{
			result = WPointerOf((char*)(*(int*)a));
		}
		else
		{
			result = (char*)a;
		}
		return result;
	}

	/// <summary>
	/// A null source gives a null result. The first try allows 4 bytes per char including the
	/// terminator, so 10 characters get 44 bytes, which fit in the inline 128. If that fails with
	/// error 122, the needed size is asked for with a null buffer and the conversion is retried
	/// once; a remaining failure throws the last Win32 error.
	/// </summary>
	internal static void W2AInit(gp* a, char* psz, uint nConvertCodePage)
	{
		if (psz == null)
		{
			*(int*)a = 0;
			return;
		}
		int num = (int)wcslen(psz) + 1;
		int num2 = num * 4;
		AllocateHeapBuffer((sbyte**)a, num2, (sbyte*)((long)a + 4L), 128);
		bool flag = 0 == WideCharToMultiByte(nConvertCodePage, 0U, psz, num, (sbyte*)(*(int*)a), num2, null, null);
		if (flag && GetLastError() == 122U)
		{
			num2 = WideCharToMultiByte(nConvertCodePage, 0U, psz, num, null, 0, null, null);
			AllocateHeapBuffer((sbyte**)a, num2, (sbyte*)((long)a + 4L), 128);
			flag = (0 == WideCharToMultiByte(nConvertCodePage, 0U, psz, num, (sbyte*)(*(int*)a), num2, null, null));
		}
		if (flag)
		{
			AtlThrowLastWin32();
		}
	}

	[SpecialName]
	internal static aa* StringAllocCopy(aa* a, CharAllocator* _Right)
	{
		AllocatorCopy((CharAllocator*)a, _Right);
		return a;
	}

	internal static CharAllocator* AllocatorSelect(CharAllocator* a, CharAllocator* _Al)
	{
		AllocatorCopyTo(_Al, a);
		return a;
	}

	internal static gt* WStringGetAllocator(gr* a, gt* b)
	{
		WStringAllocCtor(b);
		return b;
	}

	internal static void WStringAllocDeallocate(gt* a, char* _Ptr, uint _Count)
	{
		WAllocatorDeallocate((WCharAllocator*)a, _Ptr, _Count);
	}

	internal static gs* WStringValInit(gs* a)
	{
		*(int*)((long)a + 16L) = 0;
		*(int*)((long)a + 20L) = 0;
		return a;
	}

	internal static CharAllocator* AllocatorCopyTo(CharAllocator* a, CharAllocator* b)
	{
		AllocatorCopy(b, a);
		return b;
	}

	/// <summary>
	/// Same rules as StringAssignRange, with _Roff doubled into a byte offset.
	/// </summary>
	internal static StdWString* WStringAssignRange(StdWString* a, StdWString* _Right, uint _Roff, uint _Count)
	{
		if (WStringSize(_Right) < _Roff)
		{
			WStringThrowOutOfRange(a);
		}
		uint num = WStringSize(_Right) - _Roff;
		if (_Count < num)
		{
			num = _Count;
		}
		if (a == _Right)
		{
			WStringErase(a, _Roff + num);
			WStringErase(a, 0U, _Roff);
		}
		else if (WStringGrow(a, num, false))
		{
			WCharCopy(WStringPtrConst((gs*)a), (char*)((long)WStringPtr((gs*)_Right) + (long)((ulong)_Roff * 2UL)), num);
			WStringEos(a, num);
		}
		return a;
	}

	/// <summary>
	/// Same as StringGrow, with an inline limit of 8 chars.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool WStringGrow(StdWString* a, uint _Newsize, [MarshalAs(UnmanagedType.U1)] bool _Trim)
	{
		if (WStringMaxSize(a) < _Newsize)
		{
			WStringThrowLengthError(a);
		}
		if ((uint)(*(int*)((long)a + 20L)) < _Newsize)
		{
			WStringCopy(a, _Newsize, (uint)(*(int*)((long)a + 16L)));
		}
		else if (_Trim && _Newsize < 8U)
		{
			uint num;
			if (_Newsize < (uint)(*(int*)((long)a + 16L)))
			{
				num = _Newsize;
			}
			else
			{
				num = (uint)(*(int*)((long)a + 16L));
			}
			WStringTidy(a, true, num);
		}
		else if (_Newsize == 0U)
		{
			WStringEos(a, 0U);
		}
		return 0U < _Newsize;
	}

	/// <summary>
	/// Same range test as StringInside, with the size doubled into bytes.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool WStringInside(StdWString* a, char* _Ptr)
	{
		return _Ptr != null && (ulong)((long)_Ptr) >= (ulong)((long)WStringPtrConst((gs*)a)) && (ulong)((long)_Ptr) < (ulong)((long)WStringPtrConst((gs*)a) + (long)(*(int*)((long)a + 16L) * 2));
	}

	internal static void WAllocatorDeallocate(WCharAllocator* a, char* _Ptr, uint __unnamed001)
	{
		delete((void*)_Ptr);
	}

	internal static gt* WStringAllocCtor(gt* a)
	{
		WAllocatorCtor((WCharAllocator*)a);
		return a;
	}

	internal static char* WStringPtrConst(gs* a)
	{
		char* result;
		if (8U <= (uint)(*(int*)((long)a + 20L)))
		{
			result = WPointerOf((char*)(*(int*)a));
		}
		else
		{
			result = (char*)a;
		}
		return result;
	}

	internal static StdWString* WStringErase(StdWString* a, uint _Off)
	{
		if ((uint)(*(int*)((long)a + 16L)) < _Off)
		{
			WStringThrowOutOfRange(a);
		}
		WStringEos(a, _Off);
		return a;
	}

	/// <summary>
	/// Same as the narrow StringErase with a count, moving chars with wmemmove.
	/// </summary>
	internal static StdWString* WStringErase(StdWString* a, uint _Off, uint _Count)
	{
		if ((uint)(*(int*)((long)a + 16L)) < _Off)
		{
			WStringThrowOutOfRange(a);
		}
		uint num;
		if ((uint)(*(int*)((long)a + 16L) - (int)_Off) <= _Count)
		{
			WStringEos(a, _Off);
		}
		else if (0U < _Count)
		{
			char* ptr = WStringPtrConst((gs*)a) + (int)_Off;
			num = (uint)(*(int*)((long)a + 16L)) - _Count;
			WCharMove(ptr, ptr + (int)_Count, num - _Off);
			WStringEos(a, num);
		}
		return a;
	}

	internal static uint WStringSize(StdWString* a)
	{
		return (uint)(*(int*)((long)a + 16L));
	}

	internal static char* WStringAllocAllocate(gt* a, uint _Count)
	{
		return WAllocatorAllocate((WCharAllocator*)a, _Count);
	}

	internal static uint WStringAllocMaxSize(gt* a)
	{
		return WAllocatorTraitsMaxSize((WCharAllocator*)a);
	}

	internal static char* WAllocatorAllocate(WCharAllocator* a, uint _Count)
	{
		return AllocateChars(_Count, null);
	}

	internal static uint WAllocatorTraitsMaxSize(WCharAllocator* _Al)
	{
		return WAllocatorMaxSize(_Al);
	}

	/// <summary>
	/// At most 2147483647 chars, so doubling the count into bytes in AllocateChars stays within a
	/// uint.
	/// </summary>
	internal static uint WAllocatorMaxSize(WCharAllocator* a)
	{
		return 2147483647U;
	}

	/// <summary>
	/// Only a buffer other than the inline one is freed.
	/// </summary>
	internal static void FreeHeapBuffer(sbyte* pBuff, sbyte* pszFixedBuffer, int nFixedBufferLength)
	{
		if (pBuff != pszFixedBuffer)
		{
			free(pBuff);
		}
	}

	internal static void WStringAllocDestroy(gt* a, char** _Ptr)
	{
		WAllocatorTraitsDestroy((WCharAllocator*)a, _Ptr);
	}

	internal static char* WPointerOf(char* _Val)
	{
		return _Val;
	}

	/// <summary>
	/// Null pointers or a negative length throw a failure HRESULT. A heap buffer grows with
	/// _recalloc when the new length exceeds the inline size and is otherwise freed in favour of
	/// the inline buffer; the inline buffer is replaced by a calloc block when too small. A zero
	/// pointer afterwards throws. Example with inline size 128: asking for 200 from the inline
	/// buffer gets a 200-byte calloc block, and a later request for 64 frees it and goes back
	/// inline.
	/// </summary>
	internal static void AllocateHeapBuffer(sbyte** ppBuff, int nLength, sbyte* pszFixedBuffer, int nFixedBufferLength)
	{
		if (ppBuff == null)
		{
			AtlThrow(-2147024809);
		}
		if (nLength < 0)
		{
			AtlThrow(-2147024809);
		}
		if (pszFixedBuffer == null)
		{
			AtlThrow(-2147024809);
		}
		if (*(int*)ppBuff != (int)pszFixedBuffer)
		{
			if (nLength > nFixedBufferLength)
			{
				sbyte* ptr = (sbyte*)_recalloc((void*)(*(int*)ppBuff), (uint)nLength, 1U);
				if (ptr == null)
				{
					AtlThrow(-2147024882);
				}
				*(int*)ppBuff = (int)ptr;
			}
			else
			{
				free((void*)(*(int*)ppBuff));
				*(int*)ppBuff = (int)pszFixedBuffer;
			}
		}
		else if (nLength > nFixedBufferLength)
		{
			*(int*)ppBuff = (int)calloc((uint)nLength, 1U);
		}
		else
		{
			*(int*)ppBuff = (int)pszFixedBuffer;
		}
		if (*(int*)ppBuff == 0)
		{
			AtlThrow(-2147024882);
		}
	}

	internal static void WStringAllocConstruct(gt* a, char** _Ptr, char** _V0)
	{
		WAllocatorTraitsConstruct((WCharAllocator*)a, _Ptr, ForwardCharPtr(_V0));
	}

	/// <summary>
	/// Zero chars return null; the limit check keeps _Count*2 within a uint, and a null result from
	/// new goes to ThrowBadAlloc.
	/// </summary>
	internal static char* AllocateChars(uint _Count, char* __unnamed001)
	{
		void* result = null;
		if (_Count == 0U)
		{
			return (char*)result;
		}
		if (2147483647U < _Count || (result = @new(_Count * 2U)) == null)
		{
			ThrowBadAlloc();
		}
		return (char*)result;
	}

	internal static void WAllocatorTraitsDestroy(WCharAllocator* _Al, char** _Ptr)
	{
		WAllocatorDestroy(_Al, _Ptr);
	}

	internal static char** ForwardCharPtr(char** _Arg)
	{
		return _Arg;
	}

	internal static void WAllocatorTraitsConstruct(WCharAllocator* _Al, char** _Ptr, char** _V0)
	{
		WAllocatorConstruct(_Al, _Ptr, ForwardCharPtr(_V0));
	}

	internal static void WAllocatorDestroy(WCharAllocator* a, char** _Ptr)
	{
	}

	/// <summary>
	/// _N counts chars, so the byte count for memmove is doubled; wmemcpy does the same for memcpy.
	/// </summary>
	internal static char* wmemmove(char* _S1, char* _S2, uint _N)
	{
		return (char*)memmove(_S1, _S2, _N * 2U);
	}

	internal static char* WCharMove(char* _First1, char* _First2, uint _Count)
	{
		char* result;
		if (_Count == 0U)
		{
			result = _First1;
		}
		else
		{
			result = wmemmove(_First1, _First2, _Count);
		}
		return result;
	}

	internal static void WCharAssign(char* _Left, char* _Right)
	{
		*_Left = *_Right;
	}

	internal static char* wmemcpy(char* _S1, char* _S2, uint _N)
	{
		return (char*)memcpy(_S1, _S2, _N * 2U);
	}

	internal static char* WCharCopy(char* _First1, char* _First2, uint _Count)
	{
		char* result;
		if (_Count == 0U)
		{
			result = _First1;
		}
		else
		{
			result = wmemcpy(_First1, _First2, _Count);
		}
		return result;
	}

	internal static uint WCharLength(char* _First)
	{
		int result;
		if (*_First == '\0')
		{
			result = 0;
		}
		else
		{
			result = (int)wcslen(_First);
		}
		return (uint)result;
	}

	internal static int MFGetAttributeRatio(IMFAttributes* pAttributes, _GUID* guidKey, uint* punNumerator, uint* punDenominator)
	{
		return MFGetAttribute2UINT32asUINT64(pAttributes, guidKey, punNumerator, punDenominator);
	}

	/// <summary>
	/// Values that are zero or negative as an int pass unchanged, so 0 stays success; otherwise the
	/// low 16 bits get facility 7 and the failure bit: 5 becomes 0x80070005, which is -2147024891.
	/// </summary>
	internal static int HRESULT_FROM_WIN32(uint x)
	{
		uint num;
		if ((int)x <= 0)
		{
			num = x;
		}
		else
		{
			num = ((x & 65535U) | 458752U | 2147483648U);
		}
		return (int)num;
	}

	internal static void PreviewPause(CPreview* a)
	{
		*(int*)((long)a + 88L) = 0;
	}

	internal static DrawDevice.eOverlayType DrawDeviceGetOverlayType(DrawDevice* a)
	{
		return (DrawDevice.eOverlayType)(*(int*)((long)a + 25169064L));
	}

	/// <summary>
	/// Active when either the flag at 156 or the one at 196 is set; DrawDeviceReleaseDX11 clears
	/// only 196.
	/// </summary>
	internal static int DrawDeviceIsDX11Active(DrawDevice* a)
	{
		int result;
		if (*(int*)((long)a + 156L) == 0 && *(int*)((long)a + 196L) == 0)
		{
			result = 0;
		}
		else
		{
			result = 1;
		}
		return result;
	}

	/// <summary>
	/// Ready when the flag at 25169044 or the one at 192 is set.
	/// </summary>
	internal static int DrawDeviceIsDisplayReady(DrawDevice* a)
	{
		int result;
		if (*(int*)((long)a + 25169044L) == 0 && *(int*)((long)a + 192L) == 0)
		{
			result = 0;
		}
		else
		{
			result = 1;
		}
		return result;
	}

	/// <summary>
	/// Visible when the int at 25169036 is set and the display was switched on at 25169040, or when
	/// the flag at 196 is set.
	/// </summary>
	internal static int DrawDeviceIsVisible(DrawDevice* a)
	{
		if (*(int*)((long)a + 25169036L) != 0 && *(int*)((long)a + 25169040L) != 0)
		{
			return 1;
		}
		if (*(int*)((long)a + 196L) != 0)
		{
			return 1;
		}
		return 0;
	}

	internal static void PreviewResume(CPreview* a)
	{
		*(int*)((long)a + 88L) = 1;
	}

	internal static IDirect3DSurface9* DrawDeviceGetSurface(DrawDevice* a)
	{
		return (IDirect3DSurface9*)(*(int*)((long)a + 40L));
	}

	/// <summary>
	/// Reads Data1, Data2 and Data3 as 4-, 2- and 2-byte values and the last 8 bytes one by one;
	/// unchecked lets a Data1 above int.MaxValue through the uint cast.
	/// </summary>
	internal static Guid ToManagedGuid(_GUID* guid)
	{
		Guid result = unchecked(new Guid((uint)(*(int*)guid), *(ushort*)((long)guid + 4L), *(ushort*)((long)guid + 6L), *(byte*)((long)guid + 8L), *(byte*)((long)guid + 9L), *(byte*)((long)guid + 10L), *(byte*)((long)guid + 11L), *(byte*)((long)guid + 12L), *(byte*)((long)guid + 13L), *(byte*)((long)guid + 14L), *(byte*)((long)guid + 15L)));
		return result;
	}

	internal static uint DrawDeviceGetFrameCount(DrawDevice* a)
	{
		return (uint)(*(int*)((long)a + 632L));
	}

	/// <summary>
	/// Feeds a buffer of the first source to the draw device as camera 1; VideoControlProcessSecond
	/// does the same as camera 2.
	/// </summary>
	internal static int VideoControlProcessFirst(Tellevio.Vision7Grabber.VideoControl* a, IMFMediaBuffer* pBuffer)
	{
		return DrawDeviceProcessFrame((DrawDevice*)(*(int*)((long)a + 4L)), 1, pBuffer);
	}

	internal static int VideoControlProcessSecond(Tellevio.Vision7Grabber.VideoControl* a, IMFMediaBuffer* pBuffer)
	{
		return DrawDeviceProcessFrame((DrawDevice*)(*(int*)((long)a + 4L)), 2, pBuffer);
	}

	/// <summary>
	/// Same as the full overload with FrameRateMax 0.
	/// </summary>
	internal static IntPtr VideoControlStart(Tellevio.Vision7Grabber.VideoControl* a, Tellevio.Vision7Grabber.sDevice Device_1, Tellevio.Vision7Grabber.sSubtype Device_Subtype_1, Tellevio.Vision7Grabber.sDevice Device_2, Tellevio.Vision7Grabber.sSubtype Device_Subtype_2)
	{
		return VideoControlStart(a, Device_1, Device_Subtype_1, Device_2, Device_Subtype_2, 0);
	}

	/// <summary>
	/// Device_1 is required, and Device_2 is dropped when it is the same object. The draw device is
	/// created first, sized for both subtypes, then the first source starts and, when that works,
	/// the second. A failing second source makes the call return a zero pointer even though the
	/// first has started. On success the first preview is paused and the second resumed, the serial
	/// control connects when either device is DT_CCU5_UART, and the surface pointer is returned.
	/// </summary>
	internal static IntPtr VideoControlStart(Tellevio.Vision7Grabber.VideoControl* a, Tellevio.Vision7Grabber.sDevice Device_1, Tellevio.Vision7Grabber.sSubtype Device_Subtype_1, Tellevio.Vision7Grabber.sDevice Device_2, Tellevio.Vision7Grabber.sSubtype Device_Subtype_2, int FrameRateMax)
	{
		if (Device_1 != null)
		{
			if ((object)Device_1 == (object)Device_2)
			{
				Device_2 = null;
			}
			VideoControlCreateDrawDevice(a, Device_Subtype_1, Device_Subtype_2);
			int num = VideoControlStartFirst(a, Device_1, Device_Subtype_1, FrameRateMax);
			if (num >= 0)
			{
				*(int*)((long)a + 20L) = (int)Device_1.type;
				if (Device_2 != null && (object)Device_1 != (object)Device_2)
				{
					num = VideoControlStartSecond(a, Device_2, Device_Subtype_2, FrameRateMax);
					if (num >= 0)
					{
						*(int*)((long)a + 24L) = (int)Device_2.type;
					}
				}
				if (num >= 0)
				{
					VideoControlPauseFirst(a);
					VideoControlResumeSecond(a);
					if (Device_1.type == Tellevio.Vision7Grabber.eDeviceType.DT_CCU5_UART || (Device_2 != null && Device_2.type == Tellevio.Vision7Grabber.eDeviceType.DT_CCU5_UART))
					{
						CamControlConnect((Tellevio.Vision7Grabber.CamControl*)(*(int*)((long)a + 8L)));
					}
					return new IntPtr((void*)DrawDeviceGetSurface((DrawDevice*)(*(int*)((long)a + 4L))));
				}
			}
		}
		return new IntPtr(0);
	}

	/// <summary>
	/// Takes the largest width and height of the two subtypes, never below 1280x720: subtypes of
	/// 640x480 and 1920x1080 give 1920x1080, two of 640x480 give 1280x720. awf receives the int at
	/// offset 0 of the VideoControl together with this size.
	/// </summary>
	internal static void VideoControlCreateDrawDevice(Tellevio.Vision7Grabber.VideoControl* a, Tellevio.Vision7Grabber.sSubtype Device_Subtype_1, Tellevio.Vision7Grabber.sSubtype Device_Subtype_2)
	{
		int num = 1280;
		int num2 = 720;
		if (Device_Subtype_1 != null)
		{
			if (Device_Subtype_1.Breite > num)
			{
				num = Device_Subtype_1.Breite;
			}
			if (Device_Subtype_1.Höhe > num2)
			{
				num2 = Device_Subtype_1.Höhe;
			}
		}
		if (Device_Subtype_2 != null)
		{
			if (Device_Subtype_2.Breite > num)
			{
				num = Device_Subtype_2.Breite;
			}
			if (Device_Subtype_2.Höhe > num2)
			{
				num2 = Device_Subtype_2.Höhe;
			}
		}
		awf((DrawDevice*)(*(int*)((long)a + 4L)), *(int*)a, num, num2);
	}

	/// <summary>
	/// Switching needs two cameras: outside split mode the chosen camera's own preview is paused
	/// and the other resumed, the same pairing as KT_OFF, while in split mode both stay paused; the
	/// selection byte at 28 is then set. With one camera the selection stays as it is. In split
	/// mode the layout is afterwards recomputed for the selected camera.
	/// </summary>
	internal static void VideoControlSelectCamera(Tellevio.Vision7Grabber.VideoControl* a, byte Camid)
	{
		if (VideoControlHasTwoCameras(a) != 0)
		{
			if (Camid == 1)
			{
				if (*(int*)((long)a + 32L) == 0)
				{
					VideoControlResumeSecond(a);
					VideoControlPauseFirst(a);
				}
				else
				{
					VideoControlPauseFirst(a);
					VideoControlPauseSecond(a);
				}
				*(sbyte*)((long)a + 28L) = 1;
			}
			if (Camid == 2)
			{
				if (*(int*)((long)a + 32L) == 0)
				{
					VideoControlResumeFirst(a);
					VideoControlPauseSecond(a);
				}
				else
				{
					VideoControlPauseFirst(a);
					VideoControlPauseSecond(a);
				}
				*(sbyte*)((long)a + 28L) = 2;
			}
		}
		if (*(int*)((long)a + 32L) != 0 && *(int*)((long)a + 4L) != 0)
		{
			DrawDeviceUpdateTeilung((DrawDevice*)(*(int*)((long)a + 4L)), *(byte*)((long)a + 28L));
		}
	}

	internal static void VideoControlVideoCommand(Tellevio.Vision7Grabber.VideoControl* a, Tellevio.Vision7Grabber.eVideoCommand command, int value)
	{
		VideoControlVideoCommand(a, *(byte*)((long)a + 28L), command, value);
	}

	/// <summary>
	/// Nothing happens when the first device type at 20 is 6 or 0 or when there is no draw device.
	/// On/off commands are reduced to 0 or 1 before reaching the draw device, byte settings are cut
	/// to their low 8 bits, and the frame buffers are cleared after every command, listed or not.
	/// </summary>
	internal static void VideoControlVideoCommand(Tellevio.Vision7Grabber.VideoControl* a, byte Camid, Tellevio.Vision7Grabber.eVideoCommand command, int value)
	{
		if (*(int*)((long)a + 20L) == 6 || *(int*)((long)a + 20L) == 0)
		{
			return;
		}
		if (*(int*)((long)a + 4L) == 0)
		{
			return;
		}
		DrawDevice* drawDevice = (DrawDevice*)(*(int*)((long)a + 4L));
		switch (command)
		{
		case Tellevio.Vision7Grabber.eVideoCommand.VC_Schwelle:
			DrawDeviceSetSchwelle(drawDevice, Camid, (byte)value);
			break;
		case Tellevio.Vision7Grabber.eVideoCommand.VC_Steilheit:
			DrawDeviceSetSteilheit(drawDevice, Camid, (byte)value);
			break;
		case Tellevio.Vision7Grabber.eVideoCommand.VC_Helligkeit:
			DrawDeviceSetHelligkeit(drawDevice, Camid, value);
			break;
		case Tellevio.Vision7Grabber.eVideoCommand.VC_Kontrast:
			DrawDeviceSetKontrast(drawDevice, Camid, value);
			break;
		case Tellevio.Vision7Grabber.eVideoCommand.VC_PseudoColor:
			if (value == 0)
			{
				DrawDeviceSetPseudoColor(drawDevice, Camid, 0);
			}
			else
			{
				DrawDeviceSetPseudoColor(drawDevice, Camid, 1);
			}
			break;
		case Tellevio.Vision7Grabber.eVideoCommand.VC_Helligkeit_Pseudo:
			DrawDeviceSetHelligkeitPseudo(drawDevice, Camid, value);
			break;
		case Tellevio.Vision7Grabber.eVideoCommand.VC_Kontrast_Pseudo:
			DrawDeviceSetKontrastPseudo(drawDevice, Camid, value);
			break;
		case Tellevio.Vision7Grabber.eVideoCommand.VC_Graustufen:
			if (value == 0)
			{
				DrawDeviceSetGraustufen(drawDevice, Camid, 0);
			}
			else
			{
				DrawDeviceSetGraustufen(drawDevice, Camid, 1);
			}
			break;
		case Tellevio.Vision7Grabber.eVideoCommand.VC_Helligkeit_Graustufen:
			DrawDeviceSetHelligkeitGraustufen(drawDevice, Camid, value);
			break;
		case Tellevio.Vision7Grabber.eVideoCommand.VC_Kontrast_Graustufen:
			DrawDeviceSetKontrastGraustufen(drawDevice, Camid, value);
			break;
		case Tellevio.Vision7Grabber.eVideoCommand.VC_Spiegeln:
			if (value == 0)
			{
				DrawDeviceSetSpiegeln(drawDevice, Camid, 0);
			}
			else
			{
				DrawDeviceSetSpiegeln(drawDevice, Camid, 1);
			}
			break;
		case Tellevio.Vision7Grabber.eVideoCommand.VC_Kopfstellen:
			if (value == 0)
			{
				DrawDeviceSetKopfstellen(drawDevice, Camid, 0);
			}
			else
			{
				DrawDeviceSetKopfstellen(drawDevice, Camid, 1);
			}
			break;
		case Tellevio.Vision7Grabber.eVideoCommand.VC_Abweichung:
			DrawDeviceSetAbweichung(drawDevice, Camid, (byte)value);
			break;
		case Tellevio.Vision7Grabber.eVideoCommand.VC_Toleranz:
			DrawDeviceSetToleranz(drawDevice, Camid, (byte)value);
			break;
		case Tellevio.Vision7Grabber.eVideoCommand.VC_Stabilisator:
			if (value == 0)
			{
				DrawDeviceSetStabilisator(drawDevice, Camid, 0);
			}
			else
			{
				DrawDeviceSetStabilisator(drawDevice, Camid, 1);
			}
			break;
		case Tellevio.Vision7Grabber.eVideoCommand.VC_Correction:
			DrawDeviceApplyCorrection(drawDevice, Camid, (byte)value);
			break;
		case Tellevio.Vision7Grabber.eVideoCommand.VC_CCUOffsetTop:
			// The offset applies to both cameras, whichever id is passed.
			if (Camid == 1)
			{
				DrawDeviceSetOffsetTop(drawDevice, 1, (uint)value);
			}
			else
			{
				DrawDeviceSetOffsetTop(drawDevice, 2, (uint)value);
			}
			break;
		case Tellevio.Vision7Grabber.eVideoCommand.VC_CCUOffsetLeft:
			if (Camid == 1)
			{
				DrawDeviceSetOffsetLeft(drawDevice, 1, (uint)value);
			}
			else
			{
				DrawDeviceSetOffsetLeft(drawDevice, 2, (uint)value);
			}
			break;
		}
		DrawDeviceClearBuffers(drawDevice);
	}

	/// <summary>
	/// Returns 0 when the first preview is missing, even if a second one exists.
	/// </summary>
	internal static int VideoControlGetCameraCount(Tellevio.Vision7Grabber.VideoControl* a)
	{
		int result = 0;
		if (*(int*)((long)a + 12L) != 0)
		{
			result++;
		}
		else
		{
			return 0;
		}
		if (*(int*)((long)a + 16L) != 0)
		{
			result++;
		}
		return result;
	}

	internal static void VideoControlCamCommand(Tellevio.Vision7Grabber.VideoControl* a, Tellevio.Vision7Grabber.eCamCommand command, int value)
	{
		VideoControlCamCommand(a, *(byte*)((long)a + 28L), command, value);
	}

	/// <summary>
	/// Uses the same device-type guard as VideoControlVideoCommand, and with one camera the passed
	/// id is replaced by the selected one. Types 1 to 3 send zoom through VideoControlZoomIn and
	/// VideoControlZoomOut, which act on the selected camera, and other commands to the camera's
	/// preview; type 4 sends everything to the preview; type 5 reaches SendCamCommand on the camera
	/// 1 side only. Other types do nothing.
	/// </summary>
	internal static void VideoControlCamCommand(Tellevio.Vision7Grabber.VideoControl* a, byte Camid, Tellevio.Vision7Grabber.eCamCommand command, int value)
	{
		if (*(int*)((long)a + 20L) == 6 || *(int*)((long)a + 20L) == 0)
		{
			return;
		}
		if (VideoControlHasTwoCameras(a) == 0)
		{
			Camid = *(byte*)((long)a + 28L);
		}
		if (Camid == 2)
		{
			switch (*(int*)((long)a + 24L))
			{
			case 1:
			case 2:
			case 3:
				if (command == Tellevio.Vision7Grabber.eCamCommand.CC_Zoom_In)
				{
					VideoControlZoomIn(a);
				}
				else if (command == Tellevio.Vision7Grabber.eCamCommand.CC_Zoom_Out)
				{
					VideoControlZoomOut(a);
				}
				else if (*(int*)((long)a + 16L) != 0)
				{
					PreviewCamCommand((CPreview*)(*(int*)((long)a + 16L)), (uint)(*(int*)((long)a + 24L)), (uint)command, value);
				}
				break;
			case 4:
				if (*(int*)((long)a + 16L) != 0)
				{
					PreviewCamCommand((CPreview*)(*(int*)((long)a + 16L)), (uint)(*(int*)((long)a + 24L)), (uint)command, value);
				}
				break;
			}
		}
		else
		{
			switch (*(int*)((long)a + 20L))
			{
			case 1:
			case 2:
			case 3:
				if (command == Tellevio.Vision7Grabber.eCamCommand.CC_Zoom_In)
				{
					VideoControlZoomIn(a);
				}
				else if (command == Tellevio.Vision7Grabber.eCamCommand.CC_Zoom_Out)
				{
					VideoControlZoomOut(a);
				}
				else if (*(int*)((long)a + 12L) != 0)
				{
					PreviewCamCommand((CPreview*)(*(int*)((long)a + 12L)), (uint)(*(int*)((long)a + 20L)), (uint)command, value);
				}
				break;
			case 4:
				if (*(int*)((long)a + 12L) != 0)
				{
					PreviewCamCommand((CPreview*)(*(int*)((long)a + 12L)), (uint)(*(int*)((long)a + 20L)), (uint)command, value);
				}
				break;
			case 5:
				SendCamCommand((Tellevio.Vision7Grabber.CamControl*)(*(int*)((long)a + 8L)), command, value);
				break;
			}
		}
	}

	/// <summary>
	/// Sends command 1 to the selected camera's preview first and takes a digital zoom step only
	/// when that call returns 0, which a type 4 preview always does.
	/// </summary>
	internal static void VideoControlZoomIn(Tellevio.Vision7Grabber.VideoControl* a)
	{
		if (*(byte*)((long)a + 28L) == 2)
		{
			if (*(int*)((long)a + 16L) != 0 && PreviewCamCommand((CPreview*)(*(int*)((long)a + 16L)), (uint)(*(int*)((long)a + 24L)), 1U, 0) == 0)
			{
				DrawDeviceZoomIn((DrawDevice*)(*(int*)((long)a + 4L)), 2);
			}
		}
		else if (*(int*)((long)a + 12L) != 0 && PreviewCamCommand((CPreview*)(*(int*)((long)a + 12L)), (uint)(*(int*)((long)a + 20L)), 1U, 0) == 0)
		{
			DrawDeviceZoomIn((DrawDevice*)(*(int*)((long)a + 4L)), 1);
		}
	}

	/// <summary>
	/// Zooms out digitally while the selected camera's digital level is above 0, and only at level
	/// 0 sends command 2 to its preview.
	/// </summary>
	internal static void VideoControlZoomOut(Tellevio.Vision7Grabber.VideoControl* a)
	{
		if (*(byte*)((long)a + 28L) == 2)
		{
			if (*(int*)((long)a + 16L) != 0)
			{
				if (DrawDeviceGetZoomLevel((DrawDevice*)(*(int*)((long)a + 4L)), 2) > 0U)
				{
					DrawDeviceZoomOut((DrawDevice*)(*(int*)((long)a + 4L)), 2);
				}
				else
				{
					PreviewCamCommand((CPreview*)(*(int*)((long)a + 16L)), (uint)(*(int*)((long)a + 24L)), 2U, 0);
				}
			}
		}
		else if (*(int*)((long)a + 12L) != 0)
		{
			if (DrawDeviceGetZoomLevel((DrawDevice*)(*(int*)((long)a + 4L)), 1) > 0U)
			{
				DrawDeviceZoomOut((DrawDevice*)(*(int*)((long)a + 4L)), 1);
			}
			else
			{
				PreviewCamCommand((CPreview*)(*(int*)((long)a + 12L)), (uint)(*(int*)((long)a + 20L)), 2U, 0);
			}
		}
	}

	/// <summary>
	/// Allocates a normal GCHandle with no target and keeps it as an int in the native struct;
	/// StringRootDtor frees it and zeroes the slot, so each root needs exactly one dtor call.
	/// </summary>
	[SecuritySafeCritical]
	[DebuggerStepThrough]
	internal static StringRoot* StringRootCtor(StringRoot* a)
	{
		IntPtr intPtr = (IntPtr)GCHandle.Alloc(null);
		*(int*)a = (int)intPtr;
		return a;
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal static void StringRootDtor(StringRoot* a)
	{
		IntPtr value = new IntPtr(*(int*)a);
		GCHandle gchandle = (GCHandle)value;
		gchandle.Free();
		*(int*)a = 0;
	}

	/// <summary>
	/// Same scheme for the SerialPort root of a CamControl.
	/// </summary>
	[DebuggerStepThrough]
	[SecuritySafeCritical]
	internal static SerialPortRoot* SerialPortRootCtor(SerialPortRoot* a)
	{
		IntPtr intPtr = (IntPtr)GCHandle.Alloc(null);
		*(int*)a = (int)intPtr;
		return a;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal static void SerialPortRootDtor(SerialPortRoot* a)
	{
		IntPtr value = new IntPtr(*(int*)a);
		GCHandle gchandle = (GCHandle)value;
		gchandle.Free();
		*(int*)a = 0;
	}

	internal static Tellevio.Vision7Grabber.VideoControl** ForwardVideoControl(Tellevio.Vision7Grabber.VideoControl** _Arg)
	{
		return _Arg;
	}

	internal static lc* ForwardArgs(lc* _Arg)
	{
		return _Arg;
	}

	internal static lb* ForwardCallable(lb* _Arg)
	{
		return _Arg;
	}

	internal static le* PlaceholderCtor(le* a)
	{
		return a;
	}

	[SpecialName]
	internal static le* PlaceholderCopy(le* a, le* A_0)
	{
		return a;
	}

	internal static ld* ForwardTag(ld* _Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// Stores the VideoControl pointer at offset 4 of the binder, where BinderGetVideoControl finds
	/// it.
	/// </summary>
	internal static lg* BinderCtor(lg* a, Tellevio.Vision7Grabber.VideoControl** _Arg0, lc* _V0, void** __unnamed002)
	{
		BinderPairCtor((lh*)a, ForwardArgs(_V0), null);
		BoundArgCtor((li*)((long)a + 4L), ForwardVideoControl(_Arg0));
		return a;
	}

	internal static lh* BinderPairCtor(lh* a, lc* _Arg0, void** __unnamed001)
	{
		EmptyBaseCtor((cw*)a);
		BindArgsCtor((lm*)a, ForwardArgs(_Arg0));
		return a;
	}

	internal static li* BoundArgCtor(li* a, Tellevio.Vision7Grabber.VideoControl** _Arg)
	{
		*(int*)a = *(int*)ForwardVideoControl(_Arg);
		return a;
	}

	internal static int FunctionImplInvoke(lj* a, IMFMediaBuffer** _V0)
	{
		return CallableInvoke((ln*)((long)a + 4L), ForwardMediaBuffer(_V0));
	}

	internal static void* FunctionImplTarget(lj* a)
	{
		return CallableGet((ll*)((long)a + 4L));
	}

	internal static lk* FunctionAllocCtor(lk* a)
	{
		return a;
	}

	internal static lj* FunctionAllocAllocate(lk* a, uint _Count)
	{
		return AllocateFunctionImpls(_Count, null);
	}

	internal static lb* CallableGet(ll* a)
	{
		return (lb*)a;
	}

	[SpecialName]
	internal static lk* FunctionAllocCopy(lk* a, lk* A_0)
	{
		return a;
	}

	internal static void FunctionAllocDeallocate(lk* a, lj* _Ptr, uint __unnamed001)
	{
		delete((void*)_Ptr);
	}

	internal static lm* BindArgsCtor(lm* a, lc* _Arg)
	{
		ForwardArgs(_Arg);
		return a;
	}

	internal static lk* FunctionAllocRebind(lk* a, le* A_0)
	{
		return a;
	}

	internal static ln* CallableCtor(ln* a, lb* _Val)
	{
		CallableWrapperCtor((ll*)a, ForwardCallable(_Val));
		return a;
	}

	internal static ln* ForwardCallableWrapper(ln* _Arg)
	{
		return _Arg;
	}

	internal static int CallableInvoke(ln* a, IMFMediaBuffer** _V0)
	{
		return can(CallableGetConst((ll*)a), ForwardMediaBuffer(_V0));
	}

	/// <summary>
	/// Each element takes 20 bytes; the limit 214748364 keeps 20 times the count within a uint, at
	/// most 4294967280. Zero returns null.
	/// </summary>
	internal static lj* AllocateFunctionImpls(uint _Count, lj* __unnamed001)
	{
		void* result = null;
		if (_Count == 0U)
		{
			return (lj*)result;
		}
		if (214748364U < _Count || (result = @new(_Count * 20U)) == null)
		{
			ThrowBadAlloc();
		}
		return (lj*)result;
	}

	[SpecialName]
	internal static ln* CallableCopy(ln* a, ln* _Right)
	{
		CallableWrapperCopy((ll*)a, CallableGetConst((ll*)_Right));
		return a;
	}

	internal static ln* CallableMove(ln* a, ln* _Right)
	{
		CallableWrapperCtor((ll*)a, ForwardCallable(CallableGetConst((ll*)_Right)));
		return a;
	}

	internal static lb* CallableGetConst(ll* a)
	{
		return (lb*)a;
	}

	internal static ll* CallableWrapperCtor(ll* a, lb* _Val)
	{
		ceo((lb*)a, ForwardCallable(_Val));
		return a;
	}

	internal static ln* ForwardCallableWrapperConst(ln* _Arg)
	{
		return _Arg;
	}

	internal static ln* MoveCallableWrapper(ln* _Arg)
	{
		return _Arg;
	}

	internal static ll* CallableWrapperCopy(ll* a, lb* _Val)
	{
		cap((lb*)a, ForwardCallableArg(_Val));
		return a;
	}

	/// <summary>
	/// Copies the bound VideoControl pointer at offset 4; BinderMove copies it the same way.
	/// </summary>
	[SpecialName]
	internal static lg* BinderCopy(lg* a, lg* _Right)
	{
		BinderPairCopy((lh*)a, BinderBaseConst(_Right));
		BoundArgCopy((li*)((long)a + 4L), (Tellevio.Vision7Grabber.VideoControl**)((long)_Right + 4L));
		return a;
	}

	internal static lg* BinderMove(lg* a, lg* _Right)
	{
		BinderPairMove((lh*)a, MoveBinderPair(BinderBase(_Right)));
		BoundArgMove((li*)((long)a + 4L), MoveVideoControl((Tellevio.Vision7Grabber.VideoControl**)((long)_Right + 4L)));
		return a;
	}

	internal static lh* BinderBase(lg* a)
	{
		return (lh*)a;
	}

	internal static lh* BinderBaseConst(lg* a)
	{
		return (lh*)a;
	}

	[SpecialName]
	internal static lh* BinderPairCopy(lh* a, lh* _Right)
	{
		EmptyBaseCopy((cw*)a, BinderPairBaseConst(_Right));
		BindArgsCopy((lm*)a, (lc*)_Right);
		return a;
	}

	internal static lh* BinderPairMove(lh* a, lh* _Right)
	{
		EmptyBaseCopy((cw*)a, MoveEmptyBase(BinderPairBase(_Right)));
		BindArgsMove((lm*)a, MoveArgs((lc*)_Right));
		return a;
	}

	internal static cw* BinderPairBase(lh* a)
	{
		return (cw*)a;
	}

	internal static cw* BinderPairBaseConst(lh* a)
	{
		return (cw*)a;
	}

	internal static lo* ArgTupleCtor(lo* a, IMFMediaBuffer** _V0)
	{
		ArgTupleInit(a, _V0);
		return a;
	}

	internal static Tellevio.Vision7Grabber.VideoControl** BinderGetVideoControl(lg* _Tuple)
	{
		return (Tellevio.Vision7Grabber.VideoControl**)((long)_Tuple + 4L);
	}

	internal static Tellevio.Vision7Grabber.VideoControl** FixVideoControlArg(ld* __unnamed000, lg* _Mybargs, lo* _Myfargs, Tellevio.Vision7Grabber.VideoControl** _Arg)
	{
		return _Arg;
	}

	internal static lc* BinderGetArgs(lg* _Tuple)
	{
		return (lc*)_Tuple;
	}

	internal static IMFMediaBuffer** FixPlaceholderArg(ld* __unnamed000, lg* _Mybargs, lo* _Myfargs, lc* _Arg)
	{
		return ArgTupleGet(_Myfargs);
	}

	internal static lb* ForwardCallableArg(lb* _Arg)
	{
		return _Arg;
	}

	internal static lg* ForwardBinder(lg* _Arg)
	{
		return _Arg;
	}

	internal static li* BoundArgCopy(li* a, Tellevio.Vision7Grabber.VideoControl** _Arg)
	{
		*(int*)a = *(int*)ForwardVideoControlConst(_Arg);
		return a;
	}

	internal static lh* MoveBinderPair(lh* _Arg)
	{
		return _Arg;
	}

	internal static Tellevio.Vision7Grabber.VideoControl** MoveVideoControl(Tellevio.Vision7Grabber.VideoControl** _Arg)
	{
		return _Arg;
	}

	internal static li* BoundArgMove(li* a, Tellevio.Vision7Grabber.VideoControl** _Arg)
	{
		*(int*)a = *(int*)MoveVideoControl(_Arg);
		return a;
	}

	internal static lm* BindArgsCopy(lm* a, lc* _Arg)
	{
		ForwardArgsConst(_Arg);
		return a;
	}

	internal static lc* MoveArgs(lc* _Arg)
	{
		return _Arg;
	}

	internal static lm* BindArgsMove(lm* a, lc* _Arg)
	{
		MoveArgs(_Arg);
		return a;
	}

	internal static lo* ArgTupleInit(lo* a, IMFMediaBuffer** _Arg0)
	{
		EmptyBaseCtor((cw*)a);
		ArgTupleValCtor((lq*)a, _Arg0);
		return a;
	}

	internal static IMFMediaBuffer** ArgTupleGet(lo* _Tuple)
	{
		return (IMFMediaBuffer**)(*(int*)_Tuple);
	}

	internal static Tellevio.Vision7Grabber.VideoControl** ForwardVideoControlConst(Tellevio.Vision7Grabber.VideoControl** _Arg)
	{
		return _Arg;
	}

	internal static lc* ForwardArgsConst(lc* _Arg)
	{
		return _Arg;
	}

	internal static lq* ArgTupleValCtor(lq* a, IMFMediaBuffer** _Arg)
	{
		*(int*)a = (int)ForwardMediaBufferArg(_Arg);
		return a;
	}

	internal static IMFMediaBuffer** ForwardMediaBufferArg(IMFMediaBuffer** _Arg)
	{
		return _Arg;
	}

	internal static cw* MoveEmptyBase(cw* _Arg)
	{
		return _Arg;
	}

	internal static cw* EmptyBaseCtor(cw* a)
	{
		return a;
	}

	/// <summary>
	/// Forwards to DrawDeviceSetCorrection, so the same frame-size rules apply.
	/// </summary>
	internal static void DrawDeviceApplyCorrection(DrawDevice* a, byte Camid, byte CorrectionType)
	{
		DrawDeviceSetCorrection(a, Camid, CorrectionType);
	}

	/// <summary>
	/// Stores the value at offset 92 of the preview.
	/// </summary>
	internal static void PreviewSetMode(CPreview* a, int value)
	{
		*(int*)((long)a + 92L) = value;
	}
}
