/*
 * Lists boundary kinds with implicit values from NONE at 0 upward. Inserting or reordering a
 * member changes the number of every member after it.
 */
namespace WelnoVex.Flightsim.Enumerations
{

    public enum BoundaryType
    {
        NONE,
        CENTER,
        CLASS_A,
        CLASS_B,
        CLASS_C,
        CLASS_D,
        CLASS_E,
        CLASS_F,
        CLASS_G,
        TOWER,
        CLEARANCE,
        GROUND,
        DEPARTURE,
        APPROACH,
        MOA,
        RESTRICTED,
        PROHIBITED,
        WARNING,
        ALERT,
        DANGER,
        NATIONAL_PARK,
        MODEC,
        RADAR,
        TRAINING
    }
}
