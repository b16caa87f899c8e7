/*
 * Declares the Excel Range and Sheets COM interfaces locally with ComImport, Guid and
 * TypeIdentifier. Runtime type equivalence then treats them as Excel's own interfaces, so no
 * interop assembly has to be referenced. Each interface declares only a few members, and the
 * DispId on each must match the Excel member it stands for. Warning 1591 is disabled because these
 * public members have no XML comments.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Collections;

#pragma warning disable 1591

namespace Microsoft.Office.Interop.Excel {

    #region ComImport Interfaces

    /// <summary>
    /// InterfaceIsIDispatch makes every call late-bound through IDispatch, so only the DispId
    /// values matter, not the member order.
    /// </summary>
    [ComImport, Guid("00020846-0000-0000-C000-000000000046"), TypeIdentifier, InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface Range : IEnumerable {
        // Cells
        [DispId(238)]
        Range Cells { [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(238)] [return: MarshalAs(UnmanagedType.Interface)] get; }
        /// <summary>
        /// The default member (DispId 0) is exposed as a C# indexer named _Default; both indices
        /// are optional VARIANTs, and results come back as dynamic.
        /// </summary>
        [IndexerName("_Default"), DispId(0)]
        dynamic this[[In, Optional, MarshalAs(UnmanagedType.Struct)] object RowIndex, [In, Optional, MarshalAs(UnmanagedType.Struct)] object ColumnIndex] {
            [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [return: MarshalAs(UnmanagedType.Struct)]
            [DispId(0)]
            get;
            [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime),
            DispId(0)]
            [param: In]
            [param: Optional]
            [param: MarshalAs(UnmanagedType.Struct)]
            set;
        }
        // Value
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime),
        DispId(6)]
        [SpecialName]
        void set_Value([In, Optional, MarshalAs(UnmanagedType.Struct)] object RangeValueDataType, [In, Optional, MarshalAs(UnmanagedType.Struct)] object p1);
        /// <summary>
        /// Value takes an optional RangeValueDataType argument, which a C# property cannot express,
        /// so it is declared as SpecialName get_ and set_ methods that share DispId 6.
        /// </summary>
        [return: MarshalAs(UnmanagedType.Struct)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime),
        DispId(6)]
        [SpecialName]
        object get_Value([In, Optional, MarshalAs(UnmanagedType.Struct)] object RangeValueDataType);
        // Value2
        [DispId(1388)]
        object Value2 {
            [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(1388)]
            [return: MarshalAs(UnmanagedType.Struct)]
            get;
            [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(1388)]
            [param: In, MarshalAs(UnmanagedType.Struct)] set;
        }
    }

    /// <summary>
    /// No InterfaceType is given here, so the default dual interface layout applies.
    /// </summary>
    [ComImport, TypeIdentifier, Guid("000208D7-0000-0000-C000-000000000046")]
    public interface Sheets : IEnumerable {
        [return: MarshalAs(UnmanagedType.IDispatch)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), LCIDConversion(4), DispId(181)]
        dynamic Add([In, Optional, MarshalAs(UnmanagedType.Struct)] object Before, [In, Optional, MarshalAs(UnmanagedType.Struct)] object After, [In, Optional, MarshalAs(UnmanagedType.Struct)] object Count, [In, Optional, MarshalAs(UnmanagedType.Struct)] object Type);
        [DispId(170)]
        object this[[In, MarshalAs(UnmanagedType.Struct)] object Index] {
            [return: MarshalAs(UnmanagedType.IDispatch)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(170)]
            get;
        }
    }

    #endregion

}
