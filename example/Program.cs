/*
 * Builds a two-program multiplex in UdpMulticastStandIn, wraps it in a TSParser and prints what
 * each public call of the parser gives back. LoadMultiplex fills the filter's PAT, per-stream
 * descriptors, selected PIDs, service and CA lists, per-PID bitrates and NIT loops. Main then
 * reads all of it back through the parser. As in the tests, GetInfo is called before ProgrameList
 * and PacketizationInfo are read, and CollectNitData before m_NitTable is read. Every struct or
 * object is printed through Fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UdpSourceTSParser;
using UdpSourceTSParser.Stubs;

namespace Example
{
    // Plays the application's part: loads the filter's stand-in with a small multiplex,
    // hands it to TSParser and prints what every call returns.
    public static class Program
    {
        /// <summary>
        /// Lists only the public fields of o as name=value pairs, read by reflection, so properties
        /// do not show. A null object prints as "none". A nested struct in a field prints through
        /// its own ToString.
        /// </summary>
        static string Fields(object o)
        {
            return o == null ? "none" : string.Join(", ", o.GetType().GetFields().Select(f => f.Name + "=" + f.GetValue(o)));
        }

        /// <summary>
        /// Every stream built here is marked PES-supported and dataOK. The tests expect a stream
        /// with dataOK false to be flagged as bad data in the bitrate list. SubtitlingDescCount and
        /// TeletextDescCount are left unset because the filter's GetParsedData fills them from the
        /// Subtitles and Teletext lists.
        /// </summary>
        static UdpMulticastStandIn.StreamEntry Stream(int type, ushort pid, string language, ushort pcrPid)
        {
            UdpMulticastStandIn.StreamEntry stream = new UdpMulticastStandIn.StreamEntry();
            stream.Info = new parser_StreamInfo { StreamType = type, PID = pid, Language = language, PCR_PID = pcrPid, isPESSupported = true, dataOK = true };
            return stream;
        }

        static UdpMulticastStandIn LoadMultiplex()
        {
            UdpMulticastStandIn filter = new UdpMulticastStandIn();
            // Program 0 on PID 0x10 is the PAT's network entry and matches NitPid below. The tests
            // expect it at index 0 of ProgrameList and GetPMTList, with no streams.
            filter.Pat.Add(new UdpMulticastStandIn.PatEntry { ProgramNumber = 0, Pid = 0x10 });

            UdpMulticastStandIn.PatEntry tv = new UdpMulticastStandIn.PatEntry { ProgramNumber = 1, Pid = 0x100 };
            // All three TV streams name 0x101, the video PID, as their PCR PID.
            UdpMulticastStandIn.StreamEntry video = Stream(27, 0x101, "", 0x101);
            video.Video = new parser_VideoInfo { Bitrate = 4000000, ARorPARx = 16, ARorPARy = 9, AvgTimePerFrameNom = 400000, AvgTimePerFrameDenom = 1, Width = 1920, Height = 1080, InterlacedIndicator = 1, Profile = 100, Level = 40 };
            UdpMulticastStandIn.StreamEntry audio = Stream(3, 0x102, "eng", 0x101);
            audio.Audio = new parser_AudioInfo { Bitrate = 192000, MpegLayer = 2, ChannelCount = 2, SampFrequency = 48000 };
            // An audio stream that carries a subtitling descriptor. The tests expect the
            // descriptor's language to become the audio entry's BoundSubLang.
            audio.Subtitles.Add(new parser_SubtitleDesc { Language = "eng", Type = 0x10 });
            UdpMulticastStandIn.StreamEntry subtitles = Stream(6, 0x103, "deu", 0x101);
            // A subtitling descriptor with an empty language. Per the tests, the entry takes the
            // stream's own language instead, here "deu".
            subtitles.Subtitles.Add(new parser_SubtitleDesc { Language = "", Type = 0x10 });
            // Per the tests, teletext type 1 goes to the program's TTX list. Type 2 becomes a
            // subtitle entry that carries its magazine and page numbers.
            subtitles.Teletext.Add(new parser_TeletextDesc { Language = "eng", Type = 1, MagazineNumber = 1, PageNumber = 0x00 });
            subtitles.Teletext.Add(new parser_TeletextDesc { Language = "fra", Type = 2, MagazineNumber = 8, PageNumber = 0x88 });
            tv.Streams.AddRange(new[] { video, audio, subtitles });
            filter.Pat.Add(tv);

            UdpMulticastStandIn.PatEntry radio = new UdpMulticastStandIn.PatEntry { ProgramNumber = 2, Pid = 0x200 };
            UdpMulticastStandIn.StreamEntry radioAudio = Stream(4, 0x201, "fra", 0x201);
            radioAudio.Audio = new parser_AudioInfo { Bitrate = 128000, MpegLayer = 2, ChannelCount = 2, SampFrequency = 44100 };
            radio.Streams.Add(radioAudio);
            filter.Pat.Add(radio);

            // The parser reads this back as PacketizationInfo. The tests expect type as
            // Packetization and packet_len as TSPacketLength.
            filter.TsStructure = new parser_TsStructure { type = 1, packet_len = 188 };
            filter.NitPid = 0x10;
            filter.VideoPid = 0x101;
            filter.AudioPid = 0x102;
            filter.SubtitlesPid = 0x103;
            filter.Services.Add(new ServiceDescriptorTriplet { Prog = 1, ServiceProvider = "Example Broadcasting", ServiceName = "Example TV" });
            filter.Services.Add(new ServiceDescriptorTriplet { Prog = 2, ServiceProvider = "Example Broadcasting", ServiceName = "Example FM" });
            filter.CAEntries.Add(new ConditionalAccessDescriptor { system_id = 0x0B00, PID = 0x1F0 });
            filter.TSBitrate = 5000000;
            // Each PID's bitrate is 10000 plus the PID, so each printed line can be matched to its
            // PID; for example, 0x101 gets 10257. The list mixes table PIDs, the two PMTs, every
            // elementary stream and 0x1FFF. The tests expect those last to be labelled NULL.
            foreach (uint pid in new uint[] { 0x0, 0x1, 0x10, 0x100, 0x200, 0x101, 0x102, 0x103, 0x201, 0x11, 0x1FFF })
                filter.PidBitrates.Add(new KeyValuePair<uint, uint>(pid, 10000 + pid));
            // The filter returns this with every GetBitrateByPid answer, and UpdatePidBitrateList
            // returns it as its status.
            filter.PidBitrateStatus = 1;

            // The filter answers the network loop for index -1. The parser keeps it apart from the
            // transport stream loops, in NetworkDescriptors.
            filter.NitNetwork.Id = 0x3001;
            filter.NitNetwork.NetworkName = new network_name_desc { network_name = "Example Network" };
            UdpMulticastStandIn.NitEntry satellite = new UdpMulticastStandIn.NitEntry { Id = 1, OriginalNetworkId = 0x3001 };
            satellite.ServiceList.Add(new service_list_desc { service_id = 1, service_type = 0x19 });
            satellite.ServiceList.Add(new service_list_desc { service_id = 2, service_type = 0x02 });
            // The descriptor fields hold raw coded values. The tests expect frequency 0x01193750
            // to read as 11.9375, orbital_position 0x0192 as 19.2 and symbol_rate 0x0275000 as
            // 27.5, with the hex digits taken as decimal digits.
            satellite.Satellite = new satellite_delivery_system_desc { frequency = 0x01193750, orbital_position = 0x0192, west_east_flag = 1, polarization = 0, rolloff = 0, modulation_system = 1, modulation_type = 2, symbol_rate = 0x0275000, FEC_inner = 3 };
            UdpMulticastStandIn.NitEntry cable = new UdpMulticastStandIn.NitEntry { Id = 2, OriginalNetworkId = 0x3001 };
            cable.Cable = new cable_delivery_system_desc { frequency = 0x03460000, FEC_outer = 2, modulation = 3, symbol_rate = 0x0069000, FEC_inner = 0xF };
            UdpMulticastStandIn.NitEntry terrestial = new UdpMulticastStandIn.NitEntry { Id = 3, OriginalNetworkId = 0x3001 };
            // centre_frequency is given raw. The tests expect 50600000 to come out ten times
            // larger, as 506000000.
            terrestial.Terrestial = new terrestial_delivery_system_desc { centre_frequency = 50600000, bandwidth = 0, constellation = 2, code_rate_HP_stream = 1, guard_interval = 2, transmission_mode = 1 };
            filter.NitTransportStreams.AddRange(new[] { satellite, cable, terrestial });
            return filter;
        }

        public static void Main()
        {
            TSParser parser = new TSParser(LoadMultiplex());

            parser.GetInfo();
            Console.WriteLine("GetInfo: DataCollected=" + parser.DataCollected + "; PacketizationInfo: " + Fields(parser.PacketizationInfo));
            for (int i = 0; i < parser.ProgrameList.Count; i++)
            {
                TSInfo program = parser.ProgrameList[i];
                Console.WriteLine("  program index " + i);
                // Cast makes the chain an IEnumerable<TSStreamInfo>, so the audio, teletext and
                // subtitle lists can be appended to it. Each line then names the entry's concrete
                // type.
                foreach (TSStreamInfo stream in program.Video.Cast<TSStreamInfo>().Concat(program.Audio).Concat(program.TTX).Concat(program.Sub))
                    Console.WriteLine("    " + stream.GetType().Name + ": " + Fields(stream));
            }

            // Each pair maps a PMT PID to its program number, and the keys print in decimal. For
            // example, the network entry prints as "PMT PID 16 -> program 0".
            Console.WriteLine("GetPATList: " + string.Join(", ", parser.GetPATList().Select(p => "PMT PID " + p.Key + " -> program " + p.Value)));
            Console.WriteLine("GetNITPid: " + parser.GetNITPid());
            Console.WriteLine("Selected PIDs: video " + parser.SelectedVideoPID + ", audio " + parser.selectedAudioPID + ", subtitles " + parser.setSelectedSubtitlePID);
            // The tests show that later GetPMTList() calls return this same list. GetPMTList(1)
            // asks the filter again, this time for program index 1 only.
            List<List<KeyValuePair<int, string>>> pmtList = parser.GetPMTList();
            for (int i = 0; i < pmtList.Count; i++)
                Console.WriteLine("GetPMTList()[" + i + "]: " + string.Join("; ", pmtList[i].Select(s => s.Key + " " + s.Value)));
            Console.WriteLine("GetPMTList(1): " + string.Join("; ", parser.GetPMTList(1).Select(s => s.Key + " " + s.Value)));
            foreach (ServiceDescriptorTriplet service in parser.GetServiceDescriptor())
                Console.WriteLine("GetServiceDescriptor: " + Fields(service));
            foreach (ConditionalAccessDescriptor ca in parser.GetConditionalAccessDescriptor())
                Console.WriteLine("GetConditionalAccessDescriptor: " + Fields(ca));
            Console.WriteLine("GetCurrentBitrate: " + parser.GetCurrentBitrate());

            // Each PID the filter reports appears once in BitrateByPidList, with its bitrate and a
            // type label derived from the parsed programs.
            Console.WriteLine("UpdatePidBitrateList: status " + parser.UpdatePidBitrateList());
            foreach (TSParser.PIDBitrate pb in parser.BitrateByPidList)
                Console.WriteLine("  " + Fields(pb));

            // Fills m_NitTable from the filter's NIT: the network loop goes into
            // NetworkDescriptors and each transport stream loop into TsListDescriptors.
            parser.CollectNitData();
            NitNetworkDescriptors network = parser.m_NitTable.NetworkDescriptors;
            Console.WriteLine("CollectNitData: network_id=" + network.network_id + ", NetworkName: " + Fields(network.NetworkName));
            foreach (NitTSDescriptors ts in parser.m_NitTable.TsListDescriptors)
            {
                Console.WriteLine("  transport_stream_id=" + ts.transport_stream_id + ", original_network_id=" + ts.original_network_id);
                foreach (ServiceListDescriptor service in ts.ServiceList)
                    Console.WriteLine("    service: " + Fields(service));
                // A delivery system descriptor that the filter marks as not valid arrives as null,
                // so Where drops it. Here each transport stream has exactly one.
                foreach (object delivery in new object[] { ts.SatelliteDeliverySystem, ts.CableDeliverySystem, ts.TerrestialDeliverySystem }.Where(d => d != null))
                    Console.WriteLine("    " + delivery.GetType().Name + ": " + Fields(delivery));
            }

            // Per the tests, this joins every code known for the name with commas ("fre,fra") and
            // gives an empty string for an unknown name.
            Console.WriteLine("FindLangCodeFromName(\"French\"): " + TSParser.FindLangCodeFromName("French"));
        }
    }
}
