/*
 * Declares local COM interfaces for a few Word automation objects. Their Guid attributes let the
 * runtime treat them as equivalent to Word's own interop types. A caller opens a document through
 * Documents.Open, walks Paragraphs with foreach, and reads a Cell's or Paragraph's Range. Columns
 * exposes only Count. Each member carries the DispId Word uses for it.
 */
using System.Runtime.InteropServices.ComTypes;
using System.Runtime.InteropServices;
using System.Collections;
using System;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace Microsoft.Office.Interop.Word
{
    [ComImport]
    [TypeIdentifier]
    [DefaultMember("Item")]
    [Guid("0002096C-0000-0000-C000-000000000046")]
    public interface Documents : IEnumerable
    {
        /// <summary>
        /// Every parameter is a ref object marshalled as a VARIANT (UnmanagedType.Struct). FileName
        /// is required and the rest are marked Optional.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(19)]
        [return: MarshalAs(UnmanagedType.Interface)]
        Document Open([In][MarshalAs(UnmanagedType.Struct)] ref object FileName, [In][Optional][MarshalAs(UnmanagedType.Struct)] ref object ConfirmConversions, [In][Optional][MarshalAs(UnmanagedType.Struct)] ref object ReadOnly, [In][Optional][MarshalAs(UnmanagedType.Struct)] ref object AddToRecentFiles, [In][Optional][MarshalAs(UnmanagedType.Struct)] ref object PasswordDocument, [In][Optional][MarshalAs(UnmanagedType.Struct)] ref object PasswordTemplate, [In][Optional][MarshalAs(UnmanagedType.Struct)] ref object Revert, [In][Optional][MarshalAs(UnmanagedType.Struct)] ref object WritePasswordDocument, [In][Optional][MarshalAs(UnmanagedType.Struct)] ref object WritePasswordTemplate, [In][Optional][MarshalAs(UnmanagedType.Struct)] ref object Format, [In][Optional][MarshalAs(UnmanagedType.Struct)] ref object Encoding, [In][Optional][MarshalAs(UnmanagedType.Struct)] ref object Visible, [In][Optional][MarshalAs(UnmanagedType.Struct)] ref object OpenAndRepair, [In][Optional][MarshalAs(UnmanagedType.Struct)] ref object DocumentDirection, [In][Optional][MarshalAs(UnmanagedType.Struct)] ref object NoEncodingDialog, [In][Optional][MarshalAs(UnmanagedType.Struct)] ref object XMLTransform);
    }
    [ComImport]
    [TypeIdentifier]
    [DefaultMember("Range")]
    [Guid("0002094E-0000-0000-C000-000000000046")]
    public interface Cell
    {
        /// <summary>
        /// DispId 0 is the COM default-value member, matching DefaultMember("Range") on the
        /// interface.
        /// </summary>
        [DispId(0)]
        Range Range
        {
            [DispId(0)]
            [return: MarshalAs(UnmanagedType.Interface)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
        }
    }
    [ComImport]
    [TypeIdentifier]
    [DefaultMember("Item")]
    [Guid("0002094B-0000-0000-C000-000000000046")]
    public interface Columns : IEnumerable
    {
        [DispId(2)]
        int Count
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(2)]
            get;
        }
    }
    [ComImport]
    [TypeIdentifier]
    [DefaultMember("Range")]
    [Guid("00020957-0000-0000-C000-000000000046")]
    public interface Paragraph
    {
        /// <summary>
        /// Same default-member pattern as Cell: Range is the paragraph's value property.
        /// </summary>
        [DispId(0)]
        Range Range
        {
            [DispId(0)]
            [return: MarshalAs(UnmanagedType.Interface)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
        }
    }
    [ComImport]
    [TypeIdentifier]
    [DefaultMember("Item")]
    [Guid("00020958-0000-0000-C000-000000000046")]
    public interface Paragraphs : IEnumerable
    {
        /// <summary>
        /// DispId -4 is the standard COM new-enumerator ID. The custom marshaler wraps the returned
        /// IEnumVARIANT as a .NET IEnumerator, which is what lets foreach iterate Paragraphs.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(-4)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        IEnumerator GetEnumerator();
    }
}
