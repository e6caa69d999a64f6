// Stands in for the native side of the base-station test host: the Win32/USB structs that
// Module1's imports name, and UsbIsOpen from its USB layer. Only the fields Module1 touches exist.
internal partial class Module1
{
    internal static unsafe bool UsbIsOpen(usb* device)
    {
        return (int)device->DeviceHandle != -1;
    }
}

internal unsafe struct usb
{
    public void* DeviceHandle;
    public int inData;
    public _OVERLAPPED* overlapped;
}

internal unsafe struct TWavFile
{
    public int hFile;
    public void* DataChunkList;
}

internal struct _OVERLAPPED { }
internal struct _SP_DEVINFO_DATA { }
internal struct _SP_DEVICE_INTERFACE_DATA { }
internal struct _SP_DEVICE_INTERFACE_DETAIL_DATA_W { }
internal struct _SECURITY_ATTRIBUTES { }
internal struct _COMSTAT { }
internal struct HWND__ { }
internal struct _GUID { }
internal struct _FILETIME { }
