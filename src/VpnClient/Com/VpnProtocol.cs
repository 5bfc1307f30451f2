/*
 * Connection types: Connect handles PPTP, L2TP and SSTP, and rejects OPENVPN and NULL.
 */
namespace VpnClient.Com
{
    public enum VpnProtocol
    {
        PPTP,
        L2TP,
        SSTP,
        OPENVPN,
        NULL,
    }
}
