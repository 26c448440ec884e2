/*
 * Defines value types that mirror what the filter fills through the out and ref parameters of
 * IUdpMulticast. These are per-stream parser_ structs and raw NIT descriptor structs. Fields keep
 * the filter's encoding: enumerated descriptor fields are bytes, and frequencies and symbol rates
 * are BCD or 10 Hz units. The classes in NitTable.cs and TSInfo.cs hold the same data in readable
 * form.
 */
namespace UdpSourceTSParser
{
    // The data that the filter hands over through IUdpMulticast.

    public struct parser_TsStructure
    {
        public int type;
        public int packet_len;
    }

    public struct parser_StreamInfo
    {
        public int StreamType;
        public string Language;
        public ushort PID;
        public ushort PCR_PID;
        public bool isPESSupported;
        public bool dataOK;
        /// <summary>
        /// These counts give the index ranges for GetSubDesc and GetTtxDesc on the same prog and
        /// stream.
        /// </summary>
        public int SubtitlingDescCount;
        public int TeletextDescCount;
    }

    public struct parser_VideoInfo
    {
        public int Bitrate;
        public int ARorPARx;
        public int ARorPARy;
        /// <summary>
        /// The average frame time is kept as a ratio of these two longs. TSVIdeoInfo has a single
        /// AvgTimePerField in their place.
        /// </summary>
        public long AvgTimePerFrameNom;
        public long AvgTimePerFrameDenom;
        public int Width;
        public int Height;
        public int InterlacedIndicator;
        public int Profile;
        public int Level;
    }

    public struct parser_AudioInfo
    {
        public int Bitrate;
        public int MpegLayer;
        public int ChannelCount;
        public int SampFrequency;
    }

    public struct parser_SubtitleDesc
    {
        public string Language;
        public byte Type;
    }

    public struct parser_TeletextDesc
    {
        public string Language;
        public byte Type;
        public byte MagazineNumber;
        public byte PageNumber;
    }

    public struct network_name_desc
    {
        public string network_name;
    }

    public struct service_list_desc
    {
        public ushort service_id;
        public byte service_type;
    }

    public struct terrestial_delivery_system_desc
    {
        /// <summary>
        /// Multiply by 10 for Hz: for example, 47400000 stands for 474000000 Hz.
        /// </summary>
        public uint centre_frequency; // in units of 10 Hz
        public byte bandwidth;
        public byte priority;
        public byte time_scalling_indicator;
        public byte MPE_FEC_indicator;
        public byte constellation;
        public byte hierarchy_information;
        public byte code_rate_HP_stream;
        public byte code_rate_LP_stream;
        public byte guard_interval;
        public byte transmission_mode;
        public byte other_frequency_use;
    }

    public struct cable_delivery_system_desc
    {
        /// <summary>
        /// In BCD each four-bit nibble holds one decimal digit, so the hex value 0x01234567 reads
        /// as the digits 01234567. The position of the decimal point is not stored in this field.
        /// </summary>
        public uint frequency; // BCD
        public byte FEC_outer;
        public byte modulation;
        public uint symbol_rate; // BCD
        public byte FEC_inner;
    }

    public struct satellite_delivery_system_desc
    {
        public uint frequency; // BCD
        /// <summary>
        /// This holds four BCD digits in a ushort, in the same nibble-per-digit form as frequency.
        /// </summary>
        public ushort orbital_position; // BCD
        public byte west_east_flag;
        public byte polarization;
        public byte rolloff;
        public byte modulation_system;
        public byte modulation_type;
        public uint symbol_rate; // BCD
        public byte FEC_inner;
    }
}
