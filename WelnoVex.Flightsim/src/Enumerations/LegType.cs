namespace WelnoVex.Flightsim.Enumerations
{
    /// <summary>
    /// UNKNOWN is 0 and every later member is numbered in declaration order from 1. Inserting or
    /// reordering members shifts every stored value after that point.
    /// </summary>
    public enum LegType
    {
        /// <summary>
        /// Default value
        /// </summary>
        UNKNOWN = 0,

        /// <summary>
        /// Arc to fix
        /// </summary>
        AF,

        /// <summary>
        /// Course to altitude
        /// </summary>
        CA,

        /// <summary>
        /// Course from fix to DME
        /// </summary>
        CD,

        /// <summary>
        /// Course to fix
        /// </summary>
        CF,

        /// <summary>
        /// Course to intercept
        /// </summary>
        CI,

        /// <summary>
        /// Course to VOR radial
        /// </summary>
        CR,

        /// <summary>
        /// Straight to fix
        /// </summary>
        DF,

        /// <summary>
        /// Heading, altitude
        /// </summary>
        FA,

        /// <summary>
        /// Heading, circular arc
        /// </summary>
        FC,

        /// <summary>
        /// Heading, DME range
        /// </summary>
        FD,

        /// <summary>
        /// Heading manual
        /// </summary>
        FM,

        /// <summary>
        /// Heading to altitude
        /// </summary>
        HA,

        /// <summary>
        /// Heading to fix
        /// </summary>
        HF,

        /// <summary>
        /// Heading manual termination
        /// </summary>
        HM,

        /// <summary>
        /// Initial fix
        /// </summary>
        IF,

        /// <summary>
        /// Procedure turn (depricated)
        /// </summary>
        PI,

        /// <summary>
        /// Constant radius arc
        /// </summary>
        RF,

        /// <summary>
        /// Direct to fix
        /// </summary>
        TF,

        /// <summary>
        /// Heading to altitude
        /// </summary>
        VA,

        /// <summary>
        /// Heading to DME
        /// </summary>
        VD,

        /// <summary>
        /// Heading to intecept
        /// </summary>
        VI,

        /// <summary>
        /// Heading until manual termination
        /// </summary>
        VM,

        /// <summary>
        /// Heading to VOR radial
        /// </summary>
        VR
    }
}
