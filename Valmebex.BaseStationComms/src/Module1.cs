using System.Runtime.InteropServices;
using System.Security;
using Valmebex.BaseStationComms;

internal partial class Module1
{
    [DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "free", SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void delete(void* pointer);

    /// <summary>
    /// Also bound to free, so there is no separate array release; WavFileDestruct uses it for
    /// DataChunkList.
    /// </summary>
    [DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "free", SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void deleteArray(void* pointer);

    [DllImport("kernel32.dll", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern uint GetCurrentThreadId();

    /// <summary>
    /// Counts bytes up to, not including, the first zero byte, so the argument must be
    /// zero-terminated.
    /// </summary>
    [DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe uint strlen(sbyte* text);

    /// <summary>
    /// Bound to malloc: returns uninitialised memory, or null when the allocation fails.
    /// </summary>
    [DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "malloc", SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* @new(uint _Size);

    /// <summary>
    /// Declared with SetLastError, so the marshaller records the Win32 error after each call and
    /// the managed side can read it back. Like the other BOOL-returning imports here, it reports
    /// success as a nonzero int.
    /// </summary>
    [DllImport("setupapi.dll", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int SetupDiGetDeviceInterfaceDetailW(
        void* DeviceInfoSet,
        _SP_DEVICE_INTERFACE_DATA* DeviceInterfaceData,
        _SP_DEVICE_INTERFACE_DETAIL_DATA_W* DeviceInterfaceDetailData,
        uint DeviceInterfaceDetailDataSize,
        uint* RequiredSize,
        _SP_DEVINFO_DATA* DeviceInfoData);

    [DllImport("kernel32.dll", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int CloseHandle(void* hObject);

    [DllImport("setupapi.dll", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int SetupDiEnumDeviceInterfaces(
        void* DeviceInfoSet,
        _SP_DEVINFO_DATA* DeviceInfoData,
        _GUID* InterfaceClassGuid,
        uint MemberIndex,
        _SP_DEVICE_INTERFACE_DATA* DeviceInterfaceData);

    [DllImport("kernel32.dll", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int CancelIo(void* hFile);

    /// <summary>
    /// Returns a device information set handle that must later be released with
    /// SetupDiDestroyDeviceInfoList.
    /// </summary>
    [DllImport("setupapi.dll", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* SetupDiGetClassDevsW(
        _GUID* ClassGuid,
        ushort* Enumerator,
        HWND__* hwndParent,
        uint Flags);

    /// <summary>
    /// Accepts an _OVERLAPPED pointer, so a transfer may still be pending when the call returns;
    /// its outcome is then collected with GetOverlappedResult.
    /// </summary>
    [DllImport("winusb.dll", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int WinUsb_WritePipe(
        void* InterfaceHandle,
        byte PipeID,
        byte* Buffer,
        uint BufferLength,
        uint* LengthTransferred,
        _OVERLAPPED* Overlapped);

    [DllImport("kernel32.dll", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern uint GetLastError();

    /// <summary>
    /// With bWait nonzero the call blocks until the overlapped operation finishes; with zero it
    /// returns at once while the operation is still pending.
    /// </summary>
    [DllImport("kernel32.dll", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int GetOverlappedResult(
        void* InterfaceHandle,
        _OVERLAPPED* Overlapped,
        uint* lpNumberOfBytesTransferred,
        int bWait);

    [DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* memset(void* _Dst, int _Val, uint _Size);

    /// <summary>
    /// Returns a raw handle; a new USB handle is released through UsbClose, which cancels I/O
    /// before closing.
    /// </summary>
    [DllImport("kernel32.dll", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* CreateFileW(
        ushort* lpFileName,
        uint dwDesiredAccess,
        uint dwShareMode,
        _SECURITY_ATTRIBUTES* lpSecurityAttributes,
        uint dwCreationDisposition,
        uint dwFlagsAndAttributes,
        void* hTemplateFile);

    [DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern int tolower(int _C);

    [DllImport("setupapi.dll", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int SetupDiEnumDeviceInfo(
        void* DeviceInfoSet,
        uint MemberIndex,
        _SP_DEVINFO_DATA* DeviceInfoData);

    [DllImport("setupapi.dll", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int SetupDiDestroyDeviceInfoList(void* DeviceInfoSet);

    [DllImport("setupapi.dll", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int SetupDiGetDeviceRegistryPropertyW(
        void* DeviceInfoSet,
        _SP_DEVINFO_DATA* DeviceInfoData,
        uint Property,
        uint* PropertyRegDataType,
        byte* PropertyBuffer,
        uint PropertyBufferSize,
        uint* RequiredSize);

    [DllImport("winusb.dll", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int WinUsb_ReadPipe(
        void* InterfaceHandle,
        byte PipeID,
        byte* Buffer,
        uint BufferLength,
        uint* LengthTransferred,
        _OVERLAPPED* Overlapped);

    [DllImport("winusb.dll", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int WinUsb_Initialize(void* DeviceHandle, void** InterfaceHandle);

    /// <summary>
    /// Imported under another name so the managed strstr wrapper below can keep the C name.
    /// </summary>
    [DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "strstr", SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe sbyte* nativeStrstr(sbyte* _Str, sbyte* _SubStr);

    [DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* malloc(uint _Size);

    [DllImport("kernel32.dll", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int ClearCommError(void* hFile, uint* lpErrors, _COMSTAT* lpStat);

    [DllImport("winusb.dll", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int WinUsb_QueryDeviceInformation(
        void* InterfaceHandle,
        uint InformationType,
        uint* BufferLength,
        void* Buffer);

    [DllImport("kernel32.dll", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void Sleep(uint dwMilliseconds);

    [DllImport("kernel32.dll", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void GetSystemTimeAsFileTime(_FILETIME* lpSystemTimeAsFileTime);

    [DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe sbyte* strcpy(sbyte* destination, sbyte* source);

    [DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* memcpy(void* _Dst, void* _Src, uint _Size);

    /// <summary>
    /// The _write, _read and _close imports work on C runtime descriptors, which is the kind of
    /// value TWavFile.hFile holds.
    /// </summary>
    [DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "_write", SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int write(int _FileHandle, void* _Buf, uint _MaxCharCount);

    [DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void _wassert(ushort* _Message, ushort* _File, uint _Line);

    [DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "_close", SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern int close(int _FileHandle);

    [DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "_read", SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int read(int _FileHandle, void* _DstBuf, uint _MaxCharCount);

    /// <summary>
    /// Forwards through the HBaseStation singleton, so callers holding only raw pointers can reach
    /// the managed station object.
    /// </summary>
    internal static unsafe void SendAudioResponse(int* header, int* data, int channel)
    {
        HBaseStation instance = null;
        instance = HBaseStation.GetInstance();
        instance.SendAudioResponse(header, data, channel);
    }

    /// <summary>
    /// The bool is marshalled as a one-byte value, so native callers pass a single byte for the
    /// last-block flag.
    /// </summary>
    internal static unsafe void SendAudioFlashResponse(
        int* data,
        int count,
        [MarshalAs(UnmanagedType.U1)] bool bIsLastFlashBlock)
    {
        HBaseStation instance = null;
        instance = HBaseStation.GetInstance();
        instance.SendAudioFlashResponse(data, count, bIsLastFlashBlock);
    }

    /// <summary>
    /// KBHIT and GETCH below both just return whatever the singleton reports.
    /// </summary>
    internal static int KBHIT()
    {
        HBaseStation instance = null;
        instance = HBaseStation.GetInstance();
        int returnValue = instance.KBHIT();
        return returnValue;
    }

    internal static int GETCH()
    {
        HBaseStation instance = null;
        instance = HBaseStation.GetInstance();
        int returnValue = instance.GETCH();
        return returnValue;
    }

    /// <summary>
    /// Measures the text with strlen and passes the byte count with it; for "OK\n" PRINTF receives
    /// a length of 3.
    /// </summary>
    internal static unsafe int ManagedPRINTF(sbyte* buffer)
    {
        HBaseStation instance = null;
        instance = HBaseStation.GetInstance();
        int returnValue = instance.PRINTF(buffer, (int)strlen(buffer));
        return returnValue;
    }

    /// <summary>
    /// Returns a pointer into _Str at the first match, or null when _SubStr does not occur.
    /// </summary>
    internal static unsafe sbyte* strstr(sbyte* _Str, sbyte* _SubStr)
    {
        sbyte* pResult = nativeStrstr(_Str, _SubStr);
        return pResult;
    }

    /// <summary>
    /// Initialises a caller-supplied usb struct in place and returns the same pointer. It writes -1
    /// into the handle field, the same value UsbClose leaves behind after closing.
    /// </summary>
    internal static unsafe usb* UsbConstruct(usb* device)
    {
        *(int*)&device->DeviceHandle = -1;
        device->inData = 0;
        // Allocates 0x14 bytes for the overlapped record; malloc does not clear them, and
        // UsbDestruct must run to free them.
        device->overlapped = (_OVERLAPPED*)@new(0x14u);
        return device;
    }

    /// <summary>
    /// Closes the device before freeing the overlapped record, because UsbClose cancels pending I/O
    /// that could still reference that record.
    /// </summary>
    internal static unsafe void UsbDestruct(usb* device)
    {
        UsbClose(device);
        delete(device->overlapped);
    }

    /// <summary>
    /// Narrows each wide character to one byte after lowercasing it. The loop tests the character
    /// it has just copied, so the terminating zero is copied too: "Ab" writes 'a', 'b', 0. The
    /// destination therefore needs room for the length plus one.
    /// </summary>
    internal static unsafe void CopyToLower(usb* device, ushort* source, sbyte* destination)
    {
        ushort current;
        do
        {
            *destination = (sbyte)tolower(*source);
            ++destination;
            current = *source;
            ++source;
        } while (current != 0);
    }

    /// <summary>
    /// Same do-while copy for byte strings; an empty string still writes its single zero byte.
    /// </summary>
    internal static unsafe void CopyToLower(usb* device, sbyte* source, sbyte* destination)
    {
        sbyte current;
        do
        {
            *destination = (sbyte)tolower(*source);
            ++destination;
            current = *source;
            ++source;
        } while (current != 0);
    }

    /// <summary>
    /// Cancels outstanding I/O before closing the handle, so the close does not happen while
    /// transfers are still queued.
    /// </summary>
    internal static unsafe void UsbClose(usb* device)
    {
        if (UsbIsOpen(device))
        {
            CancelIo(device->DeviceHandle);
            CloseHandle(device->DeviceHandle);
        }
        *(int*)&device->DeviceHandle = -1;
        // Clears the stored input count along with the handle, so a reopened device starts with no
        // buffered data.
        device->inData = 0;
    }

    /// <summary>
    /// Sums the bytes onto a seed of 0xA1B2, adding bytes at even indexes as they are and bytes at
    /// odd indexes shifted left by 8. Only the low 16 bits are returned. For bytes 0x01, 0x02 the
    /// result is 0xA1B2 + 0x01 + 0x0200 = 0xA3B3. A length of zero or less returns the seed.
    /// </summary>
    internal static unsafe ushort usb_generate_checksum(byte* p, int length)
    {
        int checksum = 0xA1B2;

        for (int index = 0; index < length; index++)
        {
            // Each term is at most 0xFF00. Arithmetic is unchecked by default, so if a very long
            // buffer makes the int wrap, the low 16 bits still come out correct.
            checksum += (index & 1) != 0 ? *p << 8 : *p;
            ++p;
        }

        // The cast keeps the sum modulo 65536.
        ushort result = (ushort)checksum;
        return result;
    }

    /// <summary>
    /// Puts a TWavFile into the empty state, meaning no descriptor (-1) and no chunk list, which
    /// WavFileDestruct then recognises.
    /// </summary>
    internal static unsafe TWavFile* WavFileConstruct(TWavFile* wavFile)
    {
        wavFile->hFile = -1;
        wavFile->DataChunkList = null;
        return wavFile;
    }

    /// <summary>
    /// Releases only the resources that are present, then resets both fields to the empty state, so
    /// a repeated destruct does nothing.
    /// </summary>
    internal static unsafe void WavFileDestruct(TWavFile* wavFile)
    {
        if (wavFile->hFile != -1)
        {
            close(wavFile->hFile);
        }
        if (wavFile->DataChunkList != null)
        {
            deleteArray(wavFile->DataChunkList);
        }
        wavFile->DataChunkList = null;
        wavFile->hFile = -1;
    }

    /// <summary>
    /// Resets hFile to -1 after closing, so a later WavFileDestruct does not close the same
    /// descriptor again.
    /// </summary>
    internal static unsafe void WavFileClose(TWavFile* wavFile)
    {
        close(wavFile->hFile);
        wavFile->hFile = -1;
    }
}
