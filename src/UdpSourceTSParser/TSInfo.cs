/*
 * Collects per-stream details in application form. TSInfo sorts streams into video, audio,
 * teletext and subtitle lists of classes derived from TSStreamInfo, whose shared fields correspond
 * to those in parser_StreamInfo. The remaining classes mirror the packet layout,
 * service-descriptor and conditional-access outputs of IUdpMulticast.
 */
using System.Collections.Generic;

namespace UdpSourceTSParser
{
    // What TSParser hands to the application.

    public class TSInfo
    {
        /// <summary>
        /// All four lists are created up front, so a new TSInfo has empty lists rather than null
        /// ones.
        /// </summary>
        public List<TSVIdeoInfo> Video = new List<TSVIdeoInfo>();
        public List<TSAudioInfo> Audio = new List<TSAudioInfo>();
        public List<TSTeletextInfo> TTX = new List<TSTeletextInfo>();
        public List<TSSubtitleInfo> Sub = new List<TSSubtitleInfo>();
    }

    public class TSStreamInfo
    {
        public int Type;
        public string Language;
        public ushort PID;
        public bool IsPESSupported;
        public bool IsDataOK;
    }

    public class TSVIdeoInfo : TSStreamInfo
    {
        public int Bitrate;
        public int AspectRatioX;
        public int AspectRatioY;
        /// <summary>
        /// This is one long, while parser_VideoInfo reports a numerator and denominator.
        /// </summary>
        public long AvgTimePerField;
        public int Width;
        public int Height;
        public int InterlacedFlag;
        public int Profile;
        public int Level;
        public ushort PCR_PID;
    }

    public class TSAudioInfo : TSStreamInfo
    {
        public string BoundSubLang;
        public int Bitrate;
        public int MpegLayer;
        public int NumberOfChannels;
        public int SampFrequency;
        public ushort PCR_PID;
    }

    public class TSTeletextInfo : TSStreamInfo
    {
    }

    public class TSSubtitleInfo : TSStreamInfo
    {
        /// <summary>
        /// These correspond to MagazineNumber and PageNumber of parser_TeletextDesc.
        /// </summary>
        public byte TTXMAgNumber;
        public byte TTXPageNumber;
    }

    public class PacketInfo
    {
        /// <summary>
        /// These correspond to type and packet_len of parser_TsStructure.
        /// </summary>
        public int Packetization;
        public int TSPacketLength;
    }

    /// <summary>
    /// The three fields match the outputs of GetServiceDescriptor: prog, name and provider.
    /// </summary>
    public class ServiceDescriptorTriplet
    {
        public ushort Prog;
        public string ServiceName;
        public string ServiceProvider;
    }

    public class ConditionalAccessDescriptor
    {
        public ushort system_id;
        public ushort PID;
    }
}
