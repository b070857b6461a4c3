using System;
using System.Collections;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace NetFwTypeLib
{
    /// <summary>
    /// TypeIdentifier makes this a local equivalent of the firewall type library type. Member order
    /// gives the values 0, 1, 2, which must match that library.
    /// </summary>
    [TypeIdentifier("58fbcf7c-e7a9-467c-80b3-fc65e8fcca08", "NetFwTypeLib.NET_FW_ACTION_")]
    public enum NET_FW_ACTION_
    {
        NET_FW_ACTION_BLOCK,
        NET_FW_ACTION_ALLOW,
        NET_FW_ACTION_MAX,
    }

    /// <summary>
    /// Values run from 0 in declaration order: V4, V6, ANY, MAX.
    /// </summary>
    [TypeIdentifier("58fbcf7c-e7a9-467c-80b3-fc65e8fcca08", "NetFwTypeLib.NET_FW_IP_VERSION_")]
    public enum NET_FW_IP_VERSION_
    {
        NET_FW_IP_VERSION_V4,
        NET_FW_IP_VERSION_V6,
        NET_FW_IP_VERSION_ANY,
        NET_FW_IP_VERSION_MAX,
    }

    /// <summary>
    /// Values run from 0 in declaration order: ALL, LOCAL_SUBNET, CUSTOM, MAX.
    /// </summary>
    [TypeIdentifier("58fbcf7c-e7a9-467c-80b3-fc65e8fcca08", "NetFwTypeLib.NET_FW_SCOPE_")]
    public enum NET_FW_SCOPE_
    {
        NET_FW_SCOPE_ALL,
        NET_FW_SCOPE_LOCAL_SUBNET,
        NET_FW_SCOPE_CUSTOM,
        NET_FW_SCOPE_MAX,
    }

    /// <summary>
    /// The GUIDs and DispIds must match the firewall COM interfaces exactly. Only the members in
    /// use are declared, which is why some DispIds are skipped.
    /// </summary>
    [ComImport]
    [TypeIdentifier]
    [Guid("B5E64FFA-C2C5-444E-A301-FB5E00018050")]
    public interface INetFwAuthorizedApplication
    {
        /// <summary>
        /// BStr marshaling applies to both directions, so Name is converted to and from a COM
        /// string on each access.
        /// </summary>
        [DispId(1)]
        string Name { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1)] [return: MarshalAs(UnmanagedType.BStr)] get; [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1)] [param: MarshalAs(UnmanagedType.BStr)] [param: In] set; }

        [DispId(2)]
        string ProcessImageFileName { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(2)] [return: MarshalAs(UnmanagedType.BStr)] get; [MethodImpl(MethodImplOptions.InternalCall)] [DispId(2)] [param: MarshalAs(UnmanagedType.BStr)] [param: In] set; }

        [DispId(4)]
        NET_FW_SCOPE_ Scope { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(4)] get; [MethodImpl(MethodImplOptions.InternalCall)] [DispId(4)] [param: In] set; }

        [DispId(6)]
        bool Enabled { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(6)] get; [MethodImpl(MethodImplOptions.InternalCall)] [DispId(6)] [param: In] set; }

    }

    /// <summary>
    /// The collection of applications allowed through the firewall under the older profile-based
    /// model.
    /// </summary>
    [Guid("644EFD52-CCF9-486C-97A2-39F352570B30")]
    [TypeIdentifier]
    [ComImport]
    public interface INetFwAuthorizedApplications : IEnumerable
    {
        [DispId(2)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Add([MarshalAs(UnmanagedType.Interface), In] INetFwAuthorizedApplication app);

        /// <summary>
        /// DispId -4 is the standard COM enumerator member. The custom marshaler turns it into a
        /// .NET IEnumerator, so foreach works on the collection.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(-4)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        new IEnumerator GetEnumerator();
    }

    /// <summary>
    /// Entry point for the older firewall API. It reaches the profile through LocalPolicy and then
    /// CurrentProfile.
    /// </summary>
    [ComImport]
    [Guid("F7898AF5-CAC4-4632-A2EC-DA06E5111AF2")]
    [TypeIdentifier]
    public interface INetFwMgr
    {
        [DispId(1)]
        INetFwPolicy LocalPolicy { [DispId(1)]  [MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.Interface)] get; }
    }

    [ComImport]
    [Guid("D46D2478-9AC9-4008-9DC7-5563CE5536CC")]
    [TypeIdentifier]
    public interface INetFwPolicy
    {
        [DispId(1)]
        INetFwProfile CurrentProfile { [DispId(1)] [return: MarshalAs(UnmanagedType.Interface)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
    }
    
    /// <summary>
    /// The newer rule-based policy. Rules are added here instead of through authorized
    /// applications.
    /// </summary>
    [Guid("98325047-C671-4174-8D81-DEFCD3F03186")]
    [ComImport]
    [TypeIdentifier]
    public interface INetFwPolicy2
    {
        [DispId(7)]
        INetFwRules Rules { [return: MarshalAs(UnmanagedType.Interface)] [MethodImpl(MethodImplOptions.InternalCall)] [DispId(7)] get; }
    }

    [ComImport]
    [Guid("174A0DDA-E9F9-449D-993B-21AB667CA456")]
    [TypeIdentifier]
    public interface INetFwProfile
    {
        /// <summary>
        /// Writing FirewallEnabled changes the live firewall state for the current profile.
        /// </summary>
        [DispId(2)]
        bool FirewallEnabled { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(2)] get; [DispId(2)] [param: In] [MethodImpl(MethodImplOptions.InternalCall)] set; }

        [DispId(10)]
        INetFwAuthorizedApplications AuthorizedApplications { [return: MarshalAs(UnmanagedType.Interface)] [DispId(10)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
    }

    /// <summary>
    /// A single firewall rule. Name and Action are set before it is added to Rules.
    /// </summary>
    [ComImport]
    [Guid("AF230D27-BABA-4E42-ACED-F524F22CFCE2")]
    [TypeIdentifier]
    public interface INetFwRule
    {
        [DispId(1)]
        string Name { [DispId(1)] [return: MarshalAs(UnmanagedType.BStr)] [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] [param: MarshalAs(UnmanagedType.BStr)] [param: In] [DispId(1)] set; }

        [DispId(2)]
        string Description { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(2)] [return: MarshalAs(UnmanagedType.BStr)] get; [param: In] [param: MarshalAs(UnmanagedType.BStr)] [MethodImpl(MethodImplOptions.InternalCall)] [DispId(2)] set; }

        [DispId(3)]
        string ApplicationName { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(3)] [return: MarshalAs(UnmanagedType.BStr)] get; [DispId(3)] [param: MarshalAs(UnmanagedType.BStr)] [param: In] [MethodImpl(MethodImplOptions.InternalCall)] set; }

        [DispId(13)]
        string InterfaceTypes { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(13)] [return: MarshalAs(UnmanagedType.BStr)] get; [MethodImpl(MethodImplOptions.InternalCall)] [DispId(13)] [param: MarshalAs(UnmanagedType.BStr)] [param: In] set; }

        [DispId(14)]
        bool Enabled { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(14)] get; [param: In] [MethodImpl(MethodImplOptions.InternalCall)] [DispId(14)] set; }

        /// <summary>
        /// Takes NET_FW_ACTION_ values, so BLOCK is 0 and ALLOW is 1.
        /// </summary>
        [DispId(18)]
        NET_FW_ACTION_ Action { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(18)] get; [param: In] [MethodImpl(MethodImplOptions.InternalCall)] [DispId(18)] set; }

    }

    /// <summary>
    /// Collection of rules, enumerated through the same DispId -4 enumerator as
    /// INetFwAuthorizedApplications.
    /// </summary>
    [Guid("9C4C6277-5027-441E-AFAE-CA1F542DA009")]
    [TypeIdentifier]
    [ComImport]
    public interface INetFwRules : IEnumerable
    {
        [DispId(2)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Add([MarshalAs(UnmanagedType.Interface), In] INetFwRule rule);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        [DispId(-4)]
        new IEnumerator GetEnumerator();
    }
}
