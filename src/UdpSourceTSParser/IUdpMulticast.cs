/*
 * Declares the calls through which the source filter reports what it has parsed from the transport
 * stream, with every result returned through out or ref parameters rather than a return value.
 * Count calls such as GetProgCount, GetPidCount, ServicesCount and NitTSDescriptorListCount sit
 * beside getters that take prog, stream or index arguments, and the counts give the ranges for
 * those arguments. System.Text is imported for the StringBuilder buffers of GetServiceDescriptor.
 */
using System.Text;

namespace UdpSourceTSParser
{
    /// <summary>
    /// Interface of the UDP multicast source filter, the native DirectShow filter that receives
    /// the transport stream and demultiplexes it. The application hands the filter to TSParser.
    /// </summary>
    public interface IUdpMulticast
    {
        void GetProgCount(out int count);
        void GetPidCount(int prog, out int count);
        void GetPATPid(int prog, out ushort pmt, out ushort stream_id);
        void GetNITPid(out ushort pid);
        void GetVideoPid(out ushort pid);
        void GetAudioPid(out ushort pid);
        void GetSubtitlesPid(out ushort pid);
        void GetPMTType(int prog, int stream, out ushort pid, out int type);
        /// <summary>
        /// The struct is passed by ref, so C# requires the caller to pass an assigned value; a
        /// default parser_TsStructure is enough.
        /// </summary>
        void GetTransportStreamInfo(ref parser_TsStructure info);
        void GetParsedData(int prog, int stream, ref parser_StreamInfo info);
        void GetVideoInfo(int prog, int stream, ref parser_VideoInfo info);
        void GetAudioInfo(int prog, int stream, ref parser_AudioInfo info);
        /// <summary>
        /// The index range for each stream comes from SubtitlingDescCount in the parser_StreamInfo
        /// returned by GetParsedData, and TeletextDescCount plays the same part for GetTtxDesc.
        /// </summary>
        void GetSubDesc(int prog, int stream, int index, ref parser_SubtitleDesc desc);
        void GetTtxDesc(int prog, int stream, int index, ref parser_TeletextDesc desc);
        void ServicesCount(out int count);
        /// <summary>
        /// The caller supplies and owns both StringBuilder buffers, and the method writes the
        /// provider and service names into them.
        /// </summary>
        void GetServiceDescriptor(int index, StringBuilder provider, StringBuilder name, out ushort prog);
        void GetCAIdAndPidCount(out int count);
        void GetCAIdAndPid(int index, out ushort system_id, out ushort pid);
        void GetCutrrentTSBitRate(out uint bitrate);
        void GetBitRateByPidTableCount(out uint count);
        /// <summary>
        /// The index is a uint, so its range comes from the uint count of GetBitRateByPidTableCount
        /// and not from an int count.
        /// </summary>
        void GetBitrateByPid(uint index, out uint pid, out uint bitrate, out uint status);
        void NitTSDescriptorListCount(out int count);
        void NitGetTsDescriptorListIds(int index, out ushort id, out ushort original_network_id);
        /// <summary>
        /// The descriptor is returned together with a bool, so the caller has to check valid before
        /// it reads desc.
        /// </summary>
        void NitGetNetworkNameDescriptor(int index, out network_name_desc desc, out bool valid);
        void NitGetServiceListDescriptorCount(int index, out int count);
        void NitGetServiceListDescriptor(int index, int service, out service_list_desc desc);
        void NitGetTerrestialDeliverySistemDescriptor(int index, out terrestial_delivery_system_desc desc, out bool valid);
        void NitGetCableDeliverySistemDescriptor(int index, out cable_delivery_system_desc desc, out bool valid);
        void NitGetSatelliteDeliverySistemDescriptor(int index, out satellite_delivery_system_desc desc, out bool valid);
    }
}
