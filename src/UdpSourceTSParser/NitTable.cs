/*
 * Holds the Network Information Table in application form: one network-level descriptor set and a
 * list of per-transport-stream sets that share the NitDescriptors shape. The descriptor classes
 * carry readable values, with frequencies as Hz or float and enumerated fields as strings, where
 * the matching structs in ParserStructs.cs keep raw bytes, BCD and 10 Hz units.
 */
using System.Collections.Generic;

namespace UdpSourceTSParser
{
    // The NIT as TSParser.CollectNitData hands it to the application.

    public class NitTable
    {
        public NitNetworkDescriptors NetworkDescriptors;
        /// <summary>
        /// This list has no initializer, so it stays null until it is assigned, unlike ServiceList.
        /// </summary>
        public List<NitTSDescriptors> TsListDescriptors;
    }

    public class NitDescriptors
    {
        public NetworkNameDescriptor NetworkName;
        /// <summary>
        /// ServiceList is created up front so that entries can be added directly. The single
        /// descriptor fields beside it stay null until assigned.
        /// </summary>
        public List<ServiceListDescriptor> ServiceList = new List<ServiceListDescriptor>();
        public TerrestialDeliverySystemDescriptor TerrestialDeliverySystem;
        public CableDeliverySystemDescriptor CableDeliverySystem;
        public SatelliteDeliverySystemDescriptor SatelliteDeliverySystem;
    }

    public class NitNetworkDescriptors : NitDescriptors
    {
        public ushort network_id;
    }

    public class NitTSDescriptors : NitDescriptors
    {
        public ushort transport_stream_id;
        public ushort original_network_id;
    }

    public class NetworkNameDescriptor
    {
        public string network_name;
    }

    public class ServiceListDescriptor
    {
        public ushort service_id;
        public string service_type;
    }

    public class TerrestialDeliverySystemDescriptor
    {
        /// <summary>
        /// The raw struct field counts in 10 Hz units, so a raw value of 47400000 corresponds to
        /// 474000000 here.
        /// </summary>
        public uint centre_frequency; // in Hz
        public string bandwidth;
        public string priority;
        public byte time_scalling_indicator;
        public byte MPE_FEC_indicator;
        public string constellation;
        public string hierarchy_information;
        public string code_rate_HP_stream;
        public string code_rate_LP_stream;
        public string guard_interval;
        public string transmission_mode;
        public byte other_frequency_use;
    }

    public class CableDeliverySystemDescriptor
    {
        /// <summary>
        /// The raw struct holds frequency and symbol_rate as BCD uints, and these fields hold them
        /// as float megahertz and Msymbol/s.
        /// </summary>
        public float frequency; // MHz
        public string FEC_outer;
        public string modulation;
        public float symbol_rate; // Msymbol/s
        public string FEC_inner;
    }

    public class SatelliteDeliverySystemDescriptor
    {
        public float frequency; // GHz
        public float orbital_position; // degrees
        /// <summary>
        /// This is kept as the raw byte, while polarization and the other enumerated fields are
        /// strings.
        /// </summary>
        public byte west_east_flag;
        public string polarization;
        public string rolloff;
        public string modulation_system;
        public string modulation_type;
        public float symbol_rate; // Msymbol/s
        public string FEC_inner;
    }
}
