/*
 * Declares a managed view of a COM interface, so .NET code can read an integer Window value, get
 * and set Text and URL strings, get and set int, double and string values by index, call Restart,
 * Pause and Resume, and read a default width and height. No member has a managed body; the runtime
 * forwards each call to the COM object behind the interface.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace ATXVITALIZELib
{
    /// <summary>
    /// The Guid must match the COM server's interface id, and TypeIdentifier lets this embedded
    /// copy count as equivalent to other copies with the same Guid. Member order sets the vtable
    /// slots, so reordering members breaks calls.
    /// </summary>
    [ComImport, Guid("FB9634DD-BA35-4938-87C8-6699C01BA6C4"), TypeIdentifier]
    public interface IVitalize
    {
        /// <summary>
        /// Negative dispatch ids fall in the range COM reserves for standard members, unlike the
        /// positive ids below.
        /// </summary>
        [DispId(-515)]
        int Window
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(-515)]
            get;
        }

        [DispId(-517)]
        string Text
        {
            // Strings cross the boundary as COM BSTRs in both directions.
            [return: MarshalAs(UnmanagedType.BStr)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(-517)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In]
            [param: MarshalAs(UnmanagedType.BStr)]
            [DispId(-517)]
            set;
        }

        [DispId(4)]
        string URL
        {
            [return: MarshalAs(UnmanagedType.BStr)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(4)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In]
            [param: MarshalAs(UnmanagedType.BStr)]
            [DispId(4)]
            set;
        }

        /// <summary>
        /// nIndex has no range check here; the COM object decides which indices it accepts and what
        /// each holds.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(5)]
        int getIntValue([In] int nIndex);

        [DispId(6)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void setIntValue([In] int nIndex, [In] int newVal);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(7)]
        double getDoubleValue([In] int nIndex);

        [DispId(8)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void setDoubleValue([In] int nIndex, [In] double newVal);

        [DispId(9)]
        [return: MarshalAs(UnmanagedType.BStr)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        string getStringValue([In] int nIndex);

        [DispId(10)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void setStringValue([In] int nIndex, [In] [MarshalAs(UnmanagedType.BStr)] string newVal);

        /// <summary>
        /// A failing HRESULT from Restart, Pause or Resume reaches the caller as an exception
        /// thrown by the runtime.
        /// </summary>
        [DispId(11)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Restart();

        [DispId(12)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Pause();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(13)]
        void Resume();

        /// <summary>
        /// defaultWidth and defaultHeight are read-only, with no setter through this interface.
        /// </summary>
        [DispId(14)]
        int defaultWidth
        {
            [DispId(14)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
        }

        [DispId(15)]
        int defaultHeight
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(15)]
            get;
        }
    }
}
