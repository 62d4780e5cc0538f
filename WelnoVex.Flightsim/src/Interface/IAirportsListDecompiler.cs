/*
 * Contract for reading the name records held in a file given by its full path.
 */
using System.Collections.Generic;
using WelnoVex.Flightsim.Types;

namespace WelnoVex.Flightsim.Interface
{
    public interface IAirportsListDecompiler
    {
        #region Methods
        List<FSNameRecord> DecompileAirportsList(string fullFileName);
        #endregion
    }
}
