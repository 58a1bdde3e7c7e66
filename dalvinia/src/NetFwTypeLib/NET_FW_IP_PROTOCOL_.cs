/*
 * Firewall IP protocol values for the firewall COM type library: TCP and UDP carry their IP
 * protocol numbers 6 and 17, and ANY is 256.
 */
namespace NetFwTypeLib
{
    using System.CodeDom.Compiler;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Runtime.Versioning;

    [TypeIdentifier("58fbcf7c-e7a9-467c-80b3-fc65e8fcca08", "NetFwTypeLib.NET_FW_IP_PROTOCOL_")]
    public enum NET_FW_IP_PROTOCOL_
    {
        NET_FW_IP_PROTOCOL_TCP = 6,
        NET_FW_IP_PROTOCOL_UDP = 0x11,
        NET_FW_IP_PROTOCOL_ANY = 0x100
    }
}
