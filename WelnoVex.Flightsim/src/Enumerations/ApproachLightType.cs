/*
 * Lists approach light kinds with explicit hex values running one by one from NONE at 0x00 to
 * SSALS at 0x0E.
 */
namespace WelnoVex.Flightsim.Enumerations
{
    public enum ApproachLightType
    {
        NONE = 0x00,
        ODALS = 0x01,
        MALSF = 0x02,
        MALSR = 0x03,
        SSALF = 0x04,
        SSALR = 0x05,
        ALSF1 = 0x06,
        ALSF2 = 0x07,
        RAIL = 0x08,
        CALVERT = 0x09,
        CALVERT2 = 0x0A,
        MALS = 0x0B,
        SALS = 0x0C,
        SALSF = 0x0D,
        SSALS = 0x0E
    }
}
