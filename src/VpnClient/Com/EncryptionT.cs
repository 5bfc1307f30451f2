/*
 * Encryption levels that Vpn.Connect maps one-to-one onto RasEncryptionType values.
 */
namespace VpnClient.Com
{
    public enum EncryptionT
    {
        NONE,
        OPTIONAL,
        REQUIRE,
        REQUIREMAX
    }
}
