/*
 * VASI, PAPI and other approach light kinds with codes 0 to 13.
 */
namespace WelnoVex.Flightsim.Enumerations
{
    public enum VasiType
    {
        NONE = 0,
        VASI21 = 1,
        VASI31 = 2,
        VASI22 = 3,
        VASI32 = 4,
        VASI23 = 5,
        VASI33 = 6,
        PAPI2 = 7,
        PAPI4 = 8,
        TRICOLOR = 9,
        PVASI = 10,
        TVASI = 11,
        BALL = 12,
        APAP = 13,
        /// <summary>
        /// Shares 0 with NONE, so the two compare equal and a printed 0 may show either name.
        /// </summary>
        UNKNOWN = 0
    }
}
