/*
 * Declares a COM-imported coclass for a drive collection, so managed code can iterate its items
 * with foreach through the enumerator method below.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace IWshRuntimeLibrary
{

// <summary>
//    DrivesClass coclass Class 
//    (GUID: C7C3F5B2-88A3-11D0-ABCB-00A0C90FFFC0)
// </summary>
// ------------------------------------------------------------------------
[
    ComImport(), 
    Guid("C7C3F5B2-88A3-11D0-ABCB-00A0C90FFFC0"), 
    ClassInterface(ClassInterfaceType.None)
]
public class DrivesClass : IDriveCollection, Drives, System.Collections.IEnumerable
{
   /// <summary>
   /// This method has no managed body, so the call goes to the COM object. DispId -4 is the
   /// standard new-enumerator member, and the custom marshaler wraps the returned COM enumerator as
   /// an IEnumerator.
   /// </summary>
   [MethodImpl(MethodImplOptions.InternalCall)]
   [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
   [DispId(-4)]
   [TypeLibFunc((short)0x41)]
   public virtual extern /*enumerator*/ System.Collections.IEnumerator GetEnumerator();
}

}
