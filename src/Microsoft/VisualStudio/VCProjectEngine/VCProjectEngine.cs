/*
 * Declares COM interop interfaces for the Visual C++ project engine, limited to the members the
 * converter calls: tool files, project files, filters, saving and loading tool files. Because each
 * interface carries ComImport, its COM GUID and TypeIdentifier, the runtime treats it as
 * equivalent to the engine's own interface with the same GUID. Each member's DispId and marshaling
 * attributes fix how a call reaches the COM object. Members typed dynamic return IDispatch objects
 * that callers enumerate or convert to these interfaces, as OCLConverterUtil does with Files,
 * Filters and AddFilter.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.InteropServices;
using Microsoft.VisualStudio.Shell;

namespace Microsoft.VisualStudio.VCProjectEngine
{
    #region Interop defines

    [ComImportAttribute]
    [GuidAttribute("BA03D89E-872B-4E4F-A186-61BA51119AC0")]
    [DefaultMemberAttribute("Item")]
    [TypeIdentifierAttribute]
    public interface IVCCollection : System.Collections.IEnumerable
    {

        /// <summary>
        /// DispId -4 is the standard new-enumerator ID. The custom marshaler wraps the returned COM
        /// enumerator as a .NET IEnumerator, which is what lets foreach run over tool files.
        /// </summary>
        [DispIdAttribute(-4)]
        [return: MarshalAsAttribute(UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        new System.Collections.IEnumerator GetEnumerator();

    }

    /// <summary>
    /// Empty base that only gives files, filters and projects a shared type.
    /// </summary>
    [ComImportAttribute]
    [GuidAttribute("60DDDAB8-1862-477F-8995-BB83FB33FCDA")]
    [TypeIdentifierAttribute]
    public interface VCProjectItem
    {
    }

    [ComImportAttribute]
    [GuidAttribute("66B46D9E-4EBC-41BD-AD18-B831C6249E80")]
    [TypeIdentifierAttribute]
    public interface VCFile : VCProjectItem
    {

        string Name
        {
            [DispIdAttribute(403)]
            [return: MarshalAsAttribute(UnmanagedType.BStr)]
            get;
        }

        /// <summary>
        /// ChangeBuildStatus writes this on every file with the kernel extension to switch it
        /// between the two build item types.
        /// </summary>
        string ItemType
        {
            [DispIdAttribute(426)]
            [return: MarshalAsAttribute(UnmanagedType.BStr)]
            get;
            [DispIdAttribute(426)]
            [param: InAttribute]
            [param: MarshalAsAttribute(UnmanagedType.BStr)]
            set;
        }

    }

    [ComImportAttribute]
    [GuidAttribute("3EEA69D5-3A07-426F-8969-0A9FFC45A1FC")]
    [TypeIdentifierAttribute]
    public interface VCFilter : VCProjectItem
    {

        string Name
        {
            [DispIdAttribute(2342)]
            [return: MarshalAsAttribute(UnmanagedType.BStr)]
            get;
            [DispIdAttribute(2342)]
            [param: InAttribute]
            [param: MarshalAsAttribute(UnmanagedType.BStr)]
            set;
        }

        /// <summary>
        /// Set once, when AddOpenCLFilesFilter creates a new filter.
        /// </summary>
        string UniqueIdentifier
        {
            [DispIdAttribute(2344)]
            [return: MarshalAsAttribute(UnmanagedType.BStr)]
            get;
            [DispIdAttribute(2344)]
            [param: InAttribute]
            [param: MarshalAsAttribute(UnmanagedType.BStr)]
            set;
        }

        string Filter
        {
            [DispIdAttribute(2341)]
            [return: MarshalAsAttribute(UnmanagedType.BStr)]
            get;
            [DispIdAttribute(2341)]
            [param: InAttribute]
            [param: MarshalAsAttribute(UnmanagedType.BStr)]
            set;
        }

    }

    [ComImportAttribute]
    [GuidAttribute("0BBF7245-57DC-45DD-804F-B337A15D1418")]
    [TypeIdentifierAttribute]
    public interface VCProject : VCProjectItem
    {

        /// <summary>
        /// Returned late-bound; the package assigns it to a VCProjectEngine variable, which
        /// converts it at run time.
        /// </summary>
        dynamic VCProjectEngine
        {
            [DispIdAttribute(680)]
            [return: MarshalAsAttribute(UnmanagedType.IDispatch)]
            get;
        }

        dynamic Files
        {
            [DispIdAttribute(807)]
            [return: MarshalAsAttribute(UnmanagedType.IDispatch)]
            get;
        }

        dynamic Filters
        {
            [DispIdAttribute(818)]
            [return: MarshalAsAttribute(UnmanagedType.IDispatch)]
            get;
        }

        /// <summary>
        /// The dynamic result is assigned to a VCFilter, and a failed conversion throws at that
        /// assignment.
        /// </summary>
        [DispIdAttribute(814)]
        [return: MarshalAsAttribute(UnmanagedType.IDispatch)]
        dynamic AddFilter([MarshalAsAttribute(UnmanagedType.BStr)] string bstrFilterName);

        [DispIdAttribute(809)]
        void Save();

        /// <summary>
        /// Takes the tool file returned by LoadToolFile and marshals it as a COM interface pointer.
        /// </summary>
        [DispIdAttribute(857)]
        void AddToolFile([InAttribute()]
         [MarshalAsAttribute(UnmanagedType.Interface)]
         VCToolFile ToolFile);

        [DispIdAttribute(858)]
        void RemoveToolFile([InAttribute()]
         [MarshalAsAttribute(UnmanagedType.Interface)]
         VCToolFile ToolFile);

        /// <summary>
        /// Typed as IVCCollection rather than dynamic, so foreach uses the enumerator marshaling
        /// declared above.
        /// </summary>
        IVCCollection ToolFiles
        {
            [DispIdAttribute(859)]
            [return: MarshalAsAttribute(UnmanagedType.Interface)]
            get;
        }

    }

    [ComImportAttribute]
    [GuidAttribute("805DB980-6773-4F10-8706-F481450963DA")]
    [TypeIdentifierAttribute]
    public interface VCProjectEngine
    {

        /// <summary>
        /// Only loads the tool file from the given path; it is attached to a project by a separate
        /// AddToolFile call.
        /// </summary>
        [DispIdAttribute(229)]
        [return: MarshalAsAttribute(UnmanagedType.Interface)]
        VCToolFile LoadToolFile([InAttribute()]
                     [MarshalAsAttribute(UnmanagedType.BStr)]
         string File);

    }

    [ComImport]
    [Guid("2430E118-3F8B-4E78-8F16-3170582AA7B5")]
    [TypeIdentifier]
    public interface VCToolFile
    {

        /// <summary>
        /// OCLConverterUtil compares this name for equality to decide whether a project is an
        /// OpenCL project.
        /// </summary>
        string Name
        {
            [DispId(2200)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [DispId(2200)]
            [param: In]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }

    }

    #endregion
}
