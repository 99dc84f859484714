/*
 * Declares the managed view of a COM component's interface, so .NET code can set a database path
 * and table name on it and call its import, export, key-field and deploy-path operations. The
 * properties move strings as BSTRs. The methods run inside the component through the runtime's COM
 * call path, and three of them report their outcome as a bool.
 */
namespace ValtaRex
{
    /// <summary>
    /// ComImport with this Guid tells the runtime that a COM object implements the interface under
    /// that IID. TypeIdentifier makes it an embedded type, equivalent to any other declaration with
    /// the same Guid. With no InterfaceType attribute the interface is dual: DispIds serve
    /// late-bound callers and declaration order serves the vtable.
    /// </summary>
    [System.Runtime.InteropServices.ComImport]
    [System.Runtime.InteropServices.Guid("DE507934-E5CF-4097-8640-6692670BB3FD")]
    [System.Runtime.InteropServices.TypeIdentifier]
    public interface _IValtaRex
    {

        #region 属性接口

        /// <summary>
        /// TheDBPath comes before the table-name property: slot positions follow declaration order,
        /// which must match the DispId order of the component's properties.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1745027072)]
        string TheDBPath { [System.Runtime.InteropServices.DispId(1745027072), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] get; [System.Runtime.InteropServices.DispId(1745027072), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] [param: System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] set; }

        /// <summary>
        /// The getter and setter share the property's DispId, because IDispatch uses one id for
        /// both. The setter marshals its value as an input-only BSTR.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1745027073)]
        string TheTableName { [System.Runtime.InteropServices.DispId(1745027073), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] get; [System.Runtime.InteropServices.DispId(1745027073), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] [param: System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] set; }

        #endregion

        #region 接口方法

        /// <summary>
        /// TypeID travels both ways by reference. Because the interface is COM-imported, C# callers
        /// may leave it out, and 0 is then sent. Any value the component writes back lands in the
        /// caller's variable.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(1610809346)]
        bool ImportData([System.Runtime.InteropServices.In, System.Runtime.InteropServices.Out, System.Runtime.InteropServices.Optional, System.Runtime.InteropServices.DefaultParameterValue(0)] ref int TypeID);

        /// <summary>
        /// Uses the same TypeID contract as ImportData. Late-bound callers reach it by this DispId,
        /// so the value must not change.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(1610809347)]
        bool ExportData([System.Runtime.InteropServices.In, System.Runtime.InteropServices.Out, System.Runtime.InteropServices.Optional, System.Runtime.InteropServices.DefaultParameterValue(0)] ref int TypeID);

        /// <summary>
        /// FieldName and FieldType are required inputs. KeyField is sent as 0 when omitted, and
        /// NodeKey is an optional in/out BSTR with no declared default. The component may update
        /// either ref argument.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(1610809350)]
        bool AddKeyField([System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string FieldName, [System.Runtime.InteropServices.In] int FieldType, [System.Runtime.InteropServices.In, System.Runtime.InteropServices.Out, System.Runtime.InteropServices.Optional, System.Runtime.InteropServices.DefaultParameterValue(0)] ref int KeyField, [System.Runtime.InteropServices.In, System.Runtime.InteropServices.Out, System.Runtime.InteropServices.Optional, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] ref string NodeKey);

        /// <summary>
        /// Returns nothing, so the caller gets no success flag. strDeployPath is passed in only, as
        /// a BSTR.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(1610809355)]
        void SetDeployPath([System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string strDeployPath);

        #endregion
    }
}
