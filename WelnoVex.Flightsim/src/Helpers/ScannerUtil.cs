
/*
 * Declares a static class with no members.
 */
namespace WelnoVex.Flightsim.Helpers {
    public static class ScannerUtil {
    }
}
