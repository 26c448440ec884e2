// Stand-in for the native UDP multicast source filter (a DirectShow filter that receives an MPEG
// transport stream over UDP and demultiplexes it). It receives and parses nothing: it answers
// IUdpMulticast from the tables that its caller loads into its public fields.
using System.Collections.Generic;
using System.Text;

namespace UdpSourceTSParser.Stubs
{
    public class UdpMulticastStandIn : IUdpMulticast
    {
        public class PatEntry
        {
            public ushort ProgramNumber;
            public ushort Pid;
            public List<StreamEntry> Streams = new List<StreamEntry>();
        }

        public class StreamEntry
        {
            public parser_StreamInfo Info;
            public parser_VideoInfo Video;
            public parser_AudioInfo Audio;
            public List<parser_SubtitleDesc> Subtitles = new List<parser_SubtitleDesc>();
            public List<parser_TeletextDesc> Teletext = new List<parser_TeletextDesc>();
        }

        // One loop of the NIT: for the network loop Id is the network_id, for a transport stream its transport_stream_id.
        public class NitEntry
        {
            public ushort Id;
            public ushort OriginalNetworkId;
            public network_name_desc? NetworkName;
            public List<service_list_desc> ServiceList = new List<service_list_desc>();
            public terrestial_delivery_system_desc? Terrestial;
            public cable_delivery_system_desc? Cable;
            public satellite_delivery_system_desc? Satellite;
        }

        public List<PatEntry> Pat = new List<PatEntry>();
        public parser_TsStructure TsStructure;
        public ushort NitPid;
        public ushort VideoPid;
        public ushort AudioPid;
        public ushort SubtitlesPid;
        public List<ServiceDescriptorTriplet> Services = new List<ServiceDescriptorTriplet>();
        public List<ConditionalAccessDescriptor> CAEntries = new List<ConditionalAccessDescriptor>();
        public uint TSBitrate;
        public List<KeyValuePair<uint, uint>> PidBitrates = new List<KeyValuePair<uint, uint>>();
        public uint PidBitrateStatus;
        public NitEntry NitNetwork = new NitEntry();
        public List<NitEntry> NitTransportStreams = new List<NitEntry>();

        StreamEntry Stream(int prog, int stream)
        {
            return Pat[prog].Streams[stream];
        }

        NitEntry Nit(int index)
        {
            return index == -1 ? NitNetwork : NitTransportStreams[index];
        }

        static void Answer<T>(T? loaded, out T desc, out bool valid) where T : struct
        {
            desc = loaded.GetValueOrDefault();
            valid = loaded.HasValue;
        }

        // The native filter fills its wide-character buffer with 8-bit characters, two to a char, ended by a 0 byte.
        static void WritePacked(StringBuilder buffer, string text)
        {
            byte[] bytes = Encoding.ASCII.GetBytes(text + "\0\0");
            buffer.Append(Encoding.Unicode.GetString(bytes, 0, (text.Length + 2) / 2 * 2));
        }

        public void GetProgCount(out int count)
        {
            count = Pat.Count;
        }

        public void GetPidCount(int prog, out int count)
        {
            count = Pat[prog].Streams.Count;
        }

        public void GetPATPid(int prog, out ushort pmt, out ushort stream_id)
        {
            pmt = Pat[prog].Pid;
            stream_id = Pat[prog].ProgramNumber;
        }

        public void GetNITPid(out ushort pid)
        {
            pid = NitPid;
        }

        public void GetVideoPid(out ushort pid)
        {
            pid = VideoPid;
        }

        public void GetAudioPid(out ushort pid)
        {
            pid = AudioPid;
        }

        public void GetSubtitlesPid(out ushort pid)
        {
            pid = SubtitlesPid;
        }

        public void GetPMTType(int prog, int stream, out ushort pid, out int type)
        {
            pid = Stream(prog, stream).Info.PID;
            type = Stream(prog, stream).Info.StreamType;
        }

        public void GetTransportStreamInfo(ref parser_TsStructure info)
        {
            info = TsStructure;
        }

        public void GetParsedData(int prog, int stream, ref parser_StreamInfo info)
        {
            StreamEntry entry = Stream(prog, stream);
            info = entry.Info;
            info.SubtitlingDescCount = entry.Subtitles.Count;
            info.TeletextDescCount = entry.Teletext.Count;
        }

        public void GetVideoInfo(int prog, int stream, ref parser_VideoInfo info)
        {
            info = Stream(prog, stream).Video;
        }

        public void GetAudioInfo(int prog, int stream, ref parser_AudioInfo info)
        {
            info = Stream(prog, stream).Audio;
        }

        public void GetSubDesc(int prog, int stream, int index, ref parser_SubtitleDesc desc)
        {
            desc = Stream(prog, stream).Subtitles[index];
        }

        public void GetTtxDesc(int prog, int stream, int index, ref parser_TeletextDesc desc)
        {
            desc = Stream(prog, stream).Teletext[index];
        }

        public void ServicesCount(out int count)
        {
            count = Services.Count;
        }

        public void GetServiceDescriptor(int index, StringBuilder provider, StringBuilder name, out ushort prog)
        {
            WritePacked(provider, Services[index].ServiceProvider);
            WritePacked(name, Services[index].ServiceName);
            prog = Services[index].Prog;
        }

        public void GetCAIdAndPidCount(out int count)
        {
            count = CAEntries.Count;
        }

        public void GetCAIdAndPid(int index, out ushort system_id, out ushort pid)
        {
            system_id = CAEntries[index].system_id;
            pid = CAEntries[index].PID;
        }

        public void GetCutrrentTSBitRate(out uint bitrate)
        {
            bitrate = TSBitrate;
        }

        public void GetBitRateByPidTableCount(out uint count)
        {
            count = (uint)PidBitrates.Count;
        }

        public void GetBitrateByPid(uint index, out uint pid, out uint bitrate, out uint status)
        {
            pid = PidBitrates[(int)index].Key;
            bitrate = PidBitrates[(int)index].Value;
            status = PidBitrateStatus;
        }

        public void NitTSDescriptorListCount(out int count)
        {
            count = NitTransportStreams.Count;
        }

        public void NitGetTsDescriptorListIds(int index, out ushort id, out ushort original_network_id)
        {
            id = Nit(index).Id;
            original_network_id = Nit(index).OriginalNetworkId;
        }

        public void NitGetNetworkNameDescriptor(int index, out network_name_desc desc, out bool valid)
        {
            Answer(Nit(index).NetworkName, out desc, out valid);
        }

        public void NitGetServiceListDescriptorCount(int index, out int count)
        {
            count = Nit(index).ServiceList.Count;
        }

        public void NitGetServiceListDescriptor(int index, int service, out service_list_desc desc)
        {
            desc = Nit(index).ServiceList[service];
        }

        public void NitGetTerrestialDeliverySistemDescriptor(int index, out terrestial_delivery_system_desc desc, out bool valid)
        {
            Answer(Nit(index).Terrestial, out desc, out valid);
        }

        public void NitGetCableDeliverySistemDescriptor(int index, out cable_delivery_system_desc desc, out bool valid)
        {
            Answer(Nit(index).Cable, out desc, out valid);
        }

        public void NitGetSatelliteDeliverySistemDescriptor(int index, out satellite_delivery_system_desc desc, out bool valid)
        {
            Answer(Nit(index).Satellite, out desc, out valid);
        }
    }
}
