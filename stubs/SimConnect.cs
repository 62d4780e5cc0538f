// Stand-in for Microsoft.FlightSimulator.SimConnect (the managed API of the running simulator): the
// simulator is a host program, so this keeps the data definitions and the values that
// SetDataOnSimObject writes for an object, and answers RequestDataOnSimObject from them by raising
// OnRecvSimobjectData.
using System;
using System.Collections.Generic;

namespace Microsoft.FlightSimulator.SimConnect
{
    /// <summary>Type of one datum of a data definition.</summary>
    public enum SIMCONNECT_DATATYPE
    {
        /// <summary>32-bit integer.</summary>
        INT32,
        /// <summary>64-bit floating point.</summary>
        FLOAT64
    }

    /// <summary>How often requested data is sent.</summary>
    public enum SIMCONNECT_PERIOD
    {
        /// <summary>Every second.</summary>
        SECOND
    }

    /// <summary>Options of a data request.</summary>
    public enum SIMCONNECT_DATA_REQUEST_FLAG
    {
        /// <summary>Send the data every period.</summary>
        DEFAULT
    }

    /// <summary>Options of a data write.</summary>
    public enum SIMCONNECT_DATA_SET_FLAG
    {
        /// <summary>Write the values as given.</summary>
        DEFAULT
    }

    /// <summary>Initial position of an object.</summary>
    public struct SIMCONNECT_DATA_INITPOSITION
    {
    }

    /// <summary>Data sent in answer to a request.</summary>
    public class SIMCONNECT_RECV_SIMOBJECT_DATA
    {
        /// <summary>The request answered.</summary>
        public uint dwRequestID;
        /// <summary>The data: one value, the registered struct of the definition.</summary>
        public object[] dwData;
    }

    /// <summary>Handles data sent in answer to a request.</summary>
    public delegate void RecvSimobjectDataEventHandler(SimConnect sender, SIMCONNECT_RECV_SIMOBJECT_DATA data);

    /// <summary>
    /// A connection to the simulator.
    /// </summary>
    public class SimConnect
    {
        /// <summary>Value of an unused argument.</summary>
        public const uint SIMCONNECT_UNUSED = 4294967295;
        /// <summary>Object id of the user's aircraft.</summary>
        public const uint SIMCONNECT_OBJECT_ID_USER = 0;

        private readonly Dictionary<Enum, List<string>> definitions = new Dictionary<Enum, List<string>>();
        private readonly Dictionary<Enum, Type> structs = new Dictionary<Enum, Type>();
        private readonly Dictionary<Tuple<Enum, uint>, object> values = new Dictionary<Tuple<Enum, uint>, object>();
        private readonly List<Tuple<Enum, Enum, uint>> requests = new List<Tuple<Enum, Enum, uint>>();

        /// <summary>Raised with the data answering a request.</summary>
        public event RecvSimobjectDataEventHandler OnRecvSimobjectData;

        /// <summary>
        /// Adds a datum to the data definition.
        /// </summary>
        public void AddToDataDefinition(Enum defineID, string datumName, string unitsName, SIMCONNECT_DATATYPE datumType, float fEpsilon, uint datumID)
        {
            List<string> datums;
            if (!definitions.TryGetValue(defineID, out datums))
            {
                definitions[defineID] = datums = new List<string>();
            }
            datums.Add(datumName);
        }

        /// <summary>
        /// Makes the definition's data arrive as a T.
        /// </summary>
        public void RegisterDataDefineStruct<T>(Enum dwID)
        {
            structs[dwID] = typeof(T);
        }

        /// <summary>
        /// Asks for the definition's data of the object: it is sent now and again after each
        /// write to that object through the same definition.
        /// </summary>
        public void RequestDataOnSimObject(Enum requestID, Enum defineID, uint objectID, SIMCONNECT_PERIOD period, SIMCONNECT_DATA_REQUEST_FLAG flags, uint origin, uint interval, uint limit)
        {
            requests.Add(Tuple.Create(requestID, defineID, objectID));
            Send(requestID, defineID, objectID);
        }

        /// <summary>
        /// Writes the definition's data of the object and sends it to the requests that watch it.
        /// </summary>
        public void SetDataOnSimObject(Enum defineID, uint objectID, SIMCONNECT_DATA_SET_FLAG flags, object pDataSet)
        {
            values[Tuple.Create(defineID, objectID)] = pDataSet;
            foreach (Tuple<Enum, Enum, uint> request in requests.ToArray())
            {
                if (request.Item2.Equals(defineID) && request.Item3 == objectID) Send(request.Item1, defineID, objectID);
            }
        }

        /// <summary>
        /// Raises OnRecvSimobjectData with the object's last written data, or a fresh registered
        /// struct (or, with none registered, a uint) before the first write.
        /// </summary>
        private void Send(Enum requestID, Enum defineID, uint objectID)
        {
            if (!definitions.ContainsKey(defineID) || OnRecvSimobjectData == null) return;
            object value;
            Type type;
            if (!values.TryGetValue(Tuple.Create(defineID, objectID), out value))
            {
                value = structs.TryGetValue(defineID, out type) ? Activator.CreateInstance(type) : (object)0u;
            }
            OnRecvSimobjectData(this, new SIMCONNECT_RECV_SIMOBJECT_DATA { dwRequestID = Convert.ToUInt32(requestID), dwData = new[] { value } });
        }
    }
}
