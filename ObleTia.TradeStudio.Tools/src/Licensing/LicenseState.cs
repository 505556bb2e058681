/*
 * Holds a license's issue and expiry dates plus the server, application and license GUIDs.
 */
namespace ObleTia.TradeStudio.Tools.Licensing
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Sequential layout keeps the fields in declared order in memory, so reordering them changes
    /// the struct's binary layout.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct LicenseState 
    {
        public DateTime licExpireDate;
        public DateTime licIssuedDate;

        public Guid srvGUID;
        public Guid appGUID;
        public Guid licGUID;
    }
}
