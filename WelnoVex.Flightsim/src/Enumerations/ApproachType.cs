/*
 * GPS through LDA take 1 to 7, while VORDME through TACAN take -8 to -4, so no value repeats.
 */
namespace WelnoVex.Flightsim.Enumerations
{
    public enum ApproachType
    {
        UNKNOWN = 0,
        GPS = 1,
        VOR = 2,
        NDB = 3,
        ILS = 4,
        LOCALIZER = 5,
        SDF = 6,
        LDA = 7,

        VORDME = -8,
        NDBDME = -7,
        RNAV = -6,
        LOCALIZER_BACKCOURSE = -5,
        TACAN = -4
    }
}
