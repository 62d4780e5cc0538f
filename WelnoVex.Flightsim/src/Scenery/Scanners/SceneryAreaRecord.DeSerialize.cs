namespace WelnoVex.Flightsim.Scenery.Scanners
{
    public partial class SceneryAreaRecord
    {
        /// <summary>
        /// Reads one area from a line of fields split by '|', in the order
        /// AreaID|Title|Path|Layer|Active|Required|IsStockArea, the flags written T or F as
        /// FileData does. The key is the area ID, as PersistSceneryConfigRepository sets it.
        /// </summary>
        private void DeSerializeString(string data)
        {
            string[] parts = data.Split('|');
            AreaID = parts[0];
            Key = parts[0];
            Title = parts[1];
            Path = parts[2];
            Layer = int.Parse(parts[3]);
            Active = parts[4] == "T";
            Required = parts[5] == "T";
            IsStockArea = parts[6] == "T";
        }
    }
}
