namespace SyreLio
{
    /// <summary>
    /// The WMI classes read for the hardware report; each member's name is the WMI class name.
    /// </summary>
    enum ComputerInfoType
    {
        Win32_ComputerSystem,
        Win32_Processor,
        Win32_OperatingSystem,
        Win32_VideoController,
        Win32_PhysicalMemory,
        Win32_DiskDrive,
        Win32_IDEController
    }
}
