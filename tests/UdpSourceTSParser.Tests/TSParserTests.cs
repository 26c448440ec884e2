/*
 * xUnit tests that drive TSParser through UdpMulticastStandIn. Most tests load the filter's public
 * fields, build a parser on it and check what one parser call returns. Filter supplies the PAT's
 * network entry and program 1, Stream gives every stream the same PCR PID, and Parsed runs GetInfo
 * before ProgrameList is read. The cases cover stream arrangement, PAT and PMT lists, service and
 * CA descriptors, per-PID bitrate labels, NIT collection and delivery system decoding.
 */
using System.Collections.Generic;
using System.Linq;
using UdpSourceTSParser;
using UdpSourceTSParser.Stubs;
using Xunit;

namespace UdpSourceTSParser.Tests
{
    public class TSParserTests
    {
        /// <summary>
        /// This PCR PID is shared by every stream that Stream makes. No other table or stream here
        /// uses it, so UpdatePidBitrateList_LabelsEachPid can expect it to be labelled PCR.
        /// </summary>
        const ushort PCR = 0x1FE;

        static UdpMulticastStandIn.StreamEntry Stream(int type, ushort pid, string language)
        {
            UdpMulticastStandIn.StreamEntry stream = new UdpMulticastStandIn.StreamEntry();
            stream.Info = new parser_StreamInfo { StreamType = type, PID = pid, Language = language, PCR_PID = PCR, isPESSupported = true, dataOK = true };
            return stream;
        }

        // The PAT's network entry (program 0, NIT PID 0x10), then program 1 on PMT PID 0x100 with the given streams.
        static UdpMulticastStandIn Filter(params UdpMulticastStandIn.StreamEntry[] streams)
        {
            UdpMulticastStandIn filter = new UdpMulticastStandIn();
            filter.NitPid = 0x10;
            filter.Pat.Add(new UdpMulticastStandIn.PatEntry { ProgramNumber = 0, Pid = 0x10 });
            UdpMulticastStandIn.PatEntry program = new UdpMulticastStandIn.PatEntry { ProgramNumber = 1, Pid = 0x100 };
            program.Streams.AddRange(streams);
            filter.Pat.Add(program);
            return filter;
        }

        /// <summary>
        /// GetInfo must run before ProgrameList or PacketizationInfo are read. Tests that only call
        /// other parser members build the parser without it.
        /// </summary>
        static TSParser Parsed(UdpMulticastStandIn filter)
        {
            TSParser parser = new TSParser(filter);
            parser.GetInfo();
            return parser;
        }

        [Fact]
        public void GetInfo_FillsProgramsAndPacketization()
        {
            UdpMulticastStandIn.StreamEntry video = Stream(2, 0x101, "");
            // AvgTimePerField is expected to be 400000, from a nominator of 800000 over a
            // denominator of 2. A zero denominator is checked in
            // ArrangeData_BindsAudioSubtitlesAndSkipsOtherStreams.
            video.Video = new parser_VideoInfo { Width = 720, Height = 576, AvgTimePerFrameNom = 800000, AvgTimePerFrameDenom = 2 };
            UdpMulticastStandIn filter = Filter(video);
            filter.TsStructure = new parser_TsStructure { type = 1, packet_len = 204 };

            TSParser parser = Parsed(filter);

            Assert.True(parser.DataCollected);
            // The PAT's network entry is kept as program index 0 with no streams, so program 1
            // sits at index 1.
            Assert.Equal(2, parser.ProgrameList.Count);
            Assert.Empty(parser.ProgrameList[0].Video);
            TSVIdeoInfo info = Assert.Single(parser.ProgrameList[1].Video);
            Assert.Equal(0x101, info.PID);
            Assert.Equal(PCR, info.PCR_PID);
            Assert.Equal(720, info.Width);
            Assert.Equal(400000, info.AvgTimePerField);
            Assert.Equal(1, parser.PacketizationInfo.Packetization);
            Assert.Equal(204, parser.PacketizationInfo.TSPacketLength);
        }

        [Fact]
        public void GetPATList_PairsEachPmtPidWithItsProgramNumber()
        {
            TSParser parser = new TSParser(Filter());

            // Keys are PMT PIDs and values are program numbers, in PAT order, with the network
            // entry included.
            Assert.Equal(new[] { new KeyValuePair<int, int>(0x10, 0), new KeyValuePair<int, int>(0x100, 1) }, parser.GetPATList());
        }

        [Fact]
        public void GetNITPid_ReturnsTheFiltersNitPid()
        {
            Assert.Equal(0x10, new TSParser(Filter()).GetNITPid());
        }

        [Fact]
        public void SelectedPids_ComeFromTheFilter()
        {
            UdpMulticastStandIn filter = Filter();
            filter.VideoPid = 0x101;
            filter.AudioPid = 0x102;
            filter.SubtitlesPid = 0x103;
            TSParser parser = new TSParser(filter);

            Assert.Equal(0x101, parser.SelectedVideoPID);
            Assert.Equal(0x102, parser.selectedAudioPID);
            Assert.Equal(0x103, parser.setSelectedSubtitlePID);
        }

        [Fact]
        public void GetPMTList_ListsEachProgramsStreamsAndKeepsTheFirstList()
        {
            // Stream types 2 and 0x81 are expected to be named in the PMT list by the descriptions
            // below.
            UdpMulticastStandIn filter = Filter(Stream(2, 0x101, ""), Stream(0x81, 0x102, "eng"));
            TSParser parser = new TSParser(filter);

            List<List<KeyValuePair<int, string>>> full = parser.GetPMTList();
            List<KeyValuePair<int, string>> expected = new List<KeyValuePair<int, string>>
            {
                new KeyValuePair<int, string>(0x101, "ISO/IEC 13818-2 Video"),
                new KeyValuePair<int, string>(0x102, "User Private")
            };
            // full holds one list per PAT entry. The list for the network entry is empty.
            Assert.Equal(2, full.Count);
            Assert.Empty(full[0]);
            Assert.Equal(expected, full[1]);
            Assert.Equal(expected, parser.GetPMTList(1));

            // Once the filter gains a stream, GetPMTList() still returns the very list it built
            // first. GetPMTList(1) asks the filter again and sees all three streams.
            filter.Pat[1].Streams.Add(Stream(4, 0x103, ""));
            Assert.Same(full, parser.GetPMTList());
            Assert.Equal(3, parser.GetPMTList(1).Count);
        }

        /// <summary>
        /// Each row pairs an even-length and an odd-length string (10 and 11 characters, then 3 and
        /// 8). The filter packs two 8-bit characters into each buffer char and ends with a 0 byte,
        /// so both lengths are needed. The parser must give back each name whole, with no character
        /// lost or added.
        /// </summary>
        [Theory]
        [InlineData("Example TV", "Broadcaster")]
        [InlineData("ARD", "Provider")]
        public void GetServiceDescriptor_ReturnsWholeNamesOfOddAndEvenLength(string name, string provider)
        {
            UdpMulticastStandIn filter = Filter();
            filter.Services.Add(new ServiceDescriptorTriplet { Prog = 1, ServiceName = name, ServiceProvider = provider });

            ServiceDescriptorTriplet service = Assert.Single(new TSParser(filter).GetServiceDescriptor());

            Assert.Equal(1, service.Prog);
            Assert.Equal(name, service.ServiceName);
            Assert.Equal(provider, service.ServiceProvider);
        }

        [Fact]
        public void GetConditionalAccessDescriptor_ListsEachEntry()
        {
            UdpMulticastStandIn filter = Filter();
            filter.CAEntries.Add(new ConditionalAccessDescriptor { system_id = 0x0B00, PID = 0x1F0 });
            filter.CAEntries.Add(new ConditionalAccessDescriptor { system_id = 0x0500, PID = 0x1F1 });

            List<ConditionalAccessDescriptor> ca = new TSParser(filter).GetConditionalAccessDescriptor();

            // The entries are expected in the filter's order, each system_id kept with its own
            // PID.
            Assert.Equal(new[] { 0x0B00, 0x0500 }, ca.Select(c => (int)c.system_id));
            Assert.Equal(new[] { 0x1F0, 0x1F1 }, ca.Select(c => (int)c.PID));
        }

        [Fact]
        public void GetCurrentBitrate_ReturnsTheTSBitrate()
        {
            UdpMulticastStandIn filter = Filter();
            filter.TSBitrate = 5000000;

            Assert.Equal(5000000u, new TSParser(filter).GetCurrentBitrate());
        }

        [Fact]
        public void FindLangCodeFromName_JoinsEveryCodeOfTheName()
        {
            // A name with several codes gives all of them, joined by commas. An unknown name
            // yields an empty string, not null.
            Assert.Equal("fre,fra", TSParser.FindLangCodeFromName("French"));
            Assert.Equal("", TSParser.FindLangCodeFromName("Elvish"));
        }

        [Fact]
        public void ArrangeData_KeepsSubtitleAndTeletextTypes()
        {
            UdpMulticastStandIn.StreamEntry pes = Stream(6, 0x103, "deu");
            // Ten subtitling descriptor types. Only the type 0x10 descriptor has an empty
            // language, to check the fallback to the stream's "deu".
            foreach (byte type in new byte[] { 0x0F, 0x10, 0x14, 0x15, 0x1F, 0x20, 0x23, 0x24, 0x01, 0x02 })
                pes.Subtitles.Add(new parser_SubtitleDesc { Language = type == 0x10 ? "" : "eng", Type = type });
            // Four teletext descriptors, of types 1, 2, 3 and 5. The first has no language of its
            // own.
            pes.Teletext.Add(new parser_TeletextDesc { Language = "", Type = 1 });
            pes.Teletext.Add(new parser_TeletextDesc { Language = "fra", Type = 2, MagazineNumber = 8, PageNumber = 0x88 });
            pes.Teletext.Add(new parser_TeletextDesc { Language = "ita", Type = 3 });
            pes.Teletext.Add(new parser_TeletextDesc { Language = "spa", Type = 5, MagazineNumber = 7, PageNumber = 0x77 });

            TSInfo program = Parsed(Filter(pes)).ProgrameList[1];

            // The expected sequence is the kept subtitling types 0x10, 0x14, 0x20 and 0x23, then
            // entries of types 0x01, 0x02 and 0x05. Types 0x0F, 0x15, 0x1F and 0x24 must not
            // appear.
            Assert.Equal(new[] { 0x10, 0x14, 0x20, 0x23, 0x01, 0x02, 0x05 }, program.Sub.Select(s => s.Type));
            Assert.Equal("deu", program.Sub[0].Language);
            Assert.Equal("eng", program.Sub[1].Language);
            // Index 5 is the type 2 teletext page and index 6 is the type 5 page. Each subtitle
            // built from teletext carries that page's magazine and page numbers.
            TSSubtitleInfo teletextSub = program.Sub[5];
            Assert.Equal("fra", teletextSub.Language);
            Assert.Equal(8, teletextSub.TTXMAgNumber);
            Assert.Equal(0x88, teletextSub.TTXPageNumber);
            Assert.Equal(7, program.Sub[6].TTXMAgNumber);
            // Only the type 1 teletext descriptor becomes a TTX entry, and its empty language
            // falls back to the stream's language.
            TSTeletextInfo teletext = Assert.Single(program.TTX);
            Assert.Equal(1, teletext.Type);
            Assert.Equal("deu", teletext.Language);
            // Every subtitle and teletext entry keeps the PID of the stream it came from.
            Assert.All(program.Sub.Concat<TSStreamInfo>(program.TTX), s => Assert.Equal(0x103, s.PID));
        }

        [Fact]
        public void ArrangeData_BindsAudioSubtitlesAndSkipsOtherStreams()
        {
            UdpMulticastStandIn.StreamEntry audio = Stream(3, 0x102, "eng");
            audio.Audio = new parser_AudioInfo { ChannelCount = 2, SampFrequency = 48000 };
            audio.Subtitles.Add(new parser_SubtitleDesc { Language = "fin", Type = 0x10 });
            UdpMulticastStandIn.StreamEntry plainAudio = Stream(4, 0x104, "swe");
            UdpMulticastStandIn.StreamEntry video = Stream(27, 0x101, "");
            // A zero denominator is expected to give an AvgTimePerField of 0.
            video.Video = new parser_VideoInfo { AvgTimePerFrameNom = 400000, AvgTimePerFrameDenom = 0 };

            // The type 5 stream adds nothing to Sub or TTX. The two audio streams keep their
            // filter order in the Audio list.
            TSInfo program = Parsed(Filter(audio, plainAudio, video, Stream(5, 0x105, ""))).ProgrameList[1];

            // The audio stream with a subtitling descriptor takes that descriptor's language as
            // BoundSubLang. The audio stream without one gets an empty string.
            Assert.Equal(new[] { "fin", "" }, program.Audio.Select(a => a.BoundSubLang));
            Assert.Equal(2, program.Audio[0].NumberOfChannels);
            Assert.Equal(0, Assert.Single(program.Video).AvgTimePerField);
            Assert.Empty(program.Sub);
            Assert.Empty(program.TTX);
        }

        // Program 1 of Filter with one stream of each kind; a video stream whose data is not OK on 0x108, a hearing-impaired teletext subtitle page on 0x109.
        static TSParser BitrateParser(UdpMulticastStandIn filter)
        {
            // These type 6 streams differ only in their descriptors. The label test expects
            // teletext type 1 as Teletext, a subtitling descriptor as DVB subtitles, and teletext
            // types 2 and 5 as teletext subtitles.
            UdpMulticastStandIn.StreamEntry ttx = Stream(6, 0x103, "");
            ttx.Teletext.Add(new parser_TeletextDesc { Language = "deu", Type = 1 });
            UdpMulticastStandIn.StreamEntry dvbSub = Stream(6, 0x104, "");
            dvbSub.Subtitles.Add(new parser_SubtitleDesc { Language = "eng", Type = 0x10 });
            UdpMulticastStandIn.StreamEntry ttxSub = Stream(6, 0x106, "");
            ttxSub.Teletext.Add(new parser_TeletextDesc { Language = "fra", Type = 2 });
            UdpMulticastStandIn.StreamEntry hearingSub = Stream(6, 0x109, "");
            hearingSub.Teletext.Add(new parser_TeletextDesc { Language = "fra", Type = 5 });
            UdpMulticastStandIn.StreamEntry badVideo = Stream(2, 0x108, "");
            // With dataOK false, this PID is expected to keep its Video label but to be flagged
            // with baddata.
            badVideo.Info.dataOK = false;
            // The streams go into the program that Filter already added. Parsed then runs GetInfo
            // before any bitrate call.
            filter.Pat[1].Streams.AddRange(new[] { Stream(27, 0x101, ""), Stream(3, 0x102, "eng"), ttx, dvbSub, Stream(4, 0x105, ""), ttxSub, Stream(5, 0x107, ""), badVideo, hearingSub });
            return Parsed(filter);
        }

        [Fact]
        public void UpdatePidBitrateList_AddsEachPidOnceAndUpdatesItsBitrate()
        {
            UdpMulticastStandIn filter = Filter(Stream(2, 0x101, ""));
            filter.PidBitrates.Add(new KeyValuePair<uint, uint>(0x101, 4000000));
            filter.PidBitrates.Add(new KeyValuePair<uint, uint>(0x1FFF, 1000));
            filter.PidBitrateStatus = 1;
            TSParser parser = Parsed(filter);

            // The return value is the filter's PidBitrateStatus.
            Assert.Equal(1u, parser.UpdatePidBitrateList());
            // A second read gives 0x101 a new bitrate. Its existing entry is updated in place, so
            // the list still holds two PIDs, in first-seen order.
            filter.PidBitrates[0] = new KeyValuePair<uint, uint>(0x101, 3000000);
            parser.UpdatePidBitrateList();

            Assert.Equal(new uint[] { 0x101, 0x1FFF }, parser.BitrateByPidList.Select(p => p.PID));
            Assert.Equal(new uint[] { 3000000, 1000 }, parser.BitrateByPidList.Select(p => p.bitrate));
            Assert.Equal(new[] { "Video", "NULL" }, parser.BitrateByPidList.Select(p => p.type));
        }

        /// <summary>
        /// One row per kind of PID: table PIDs, the PMT, each stream of BitrateParser, the PCR and
        /// the null PID 0x1FFF. Only 0x555, which no table names, is unlisted and has an empty
        /// label. Audio, teletext and DVB subtitle labels carry the stream's language in brackets
        /// when it has one.
        /// </summary>
        [Theory]
        [InlineData(0x0, "PAT", true, false)]
        [InlineData(0x1, "CAT", true, false)]
        [InlineData(0x2, "TSDT", true, false)]
        [InlineData(0x10, "NIT", true, false)]
        [InlineData(0x100, "PMT", true, false)]
        [InlineData(0x101, "Video", true, false)]
        [InlineData(0x108, "Video", true, true)]
        [InlineData(PCR, "PCR", true, false)]
        [InlineData(0x102, "Audio (eng)", true, false)]
        [InlineData(0x105, "Audio", true, false)]
        [InlineData(0x103, "Teletext (deu)", true, false)]
        [InlineData(0x104, "Subtitles (eng) - DVB", true, false)]
        [InlineData(0x106, "Subtitles - teletext", true, false)]
        [InlineData(0x109, "Subtitles - teletext", true, false)]
        [InlineData(0x107, "ISO/IEC 13818-1 private_sections", true, false)]
        [InlineData(0x1FFF, "NULL", true, false)]
        [InlineData(0x11, "SDT,BAT,ST", true, false)]
        [InlineData(0x12, "EIT,ST,CIT", true, false)]
        [InlineData(0x14, "TDT,TOT,ST", true, false)]
        [InlineData(0x555, "", false, false)]
        public void UpdatePidBitrateList_LabelsEachPid(int pid, string type, bool listed, bool baddata)
        {
            UdpMulticastStandIn filter = Filter();
            // Each row reports one PID before BitrateParser adds its streams, so BitrateByPidList
            // must hold exactly that PID.
            filter.PidBitrates.Add(new KeyValuePair<uint, uint>((uint)pid, 1000));
            TSParser parser = BitrateParser(filter);

            parser.UpdatePidBitrateList();

            TSParser.PIDBitrate entry = Assert.Single(parser.BitrateByPidList);
            Assert.Equal(type, entry.type);
            Assert.Equal(listed, entry.listed);
            Assert.Equal(baddata, entry.baddata);
        }

        [Fact]
        public void CollectNitData_KeepsTheNetworkLoopApartFromTransportStreams()
        {
            UdpMulticastStandIn filter = Filter();
            // The filter's index -1 is the network loop. Its network_id is expected in
            // NetworkDescriptors and not among TsListDescriptors.
            filter.NitNetwork.Id = 0x3001;
            filter.NitNetwork.NetworkName = new network_name_desc { network_name = "Network" };
            filter.NitNetwork.ServiceList.Add(new service_list_desc { service_id = 1, service_type = 0x01 });
            UdpMulticastStandIn.NitEntry ts = new UdpMulticastStandIn.NitEntry { Id = 7, OriginalNetworkId = 0x3002 };
            ts.NetworkName = new network_name_desc { network_name = "Mux 7" };
            ts.ServiceList.Add(new service_list_desc { service_id = 2, service_type = 0x02 });
            filter.NitTransportStreams.Add(ts);
            // A loop with no descriptors. Each of its descriptors is expected to read as null and
            // its service list as empty.
            filter.NitTransportStreams.Add(new UdpMulticastStandIn.NitEntry { Id = 8 });
            TSParser parser = new TSParser(filter);

            parser.CollectNitData();

            NitNetworkDescriptors network = parser.m_NitTable.NetworkDescriptors;
            Assert.Equal(0x3001, network.network_id);
            Assert.Equal("Network", network.NetworkName.network_name);
            ServiceListDescriptor networkService = Assert.Single(network.ServiceList);
            // service_type 0x01 is expected as this text, and 0x02 as "digital radio sound
            // service".
            Assert.Equal("digital television service", networkService.service_type);
            Assert.Equal(2, parser.m_NitTable.TsListDescriptors.Count);
            NitTSDescriptors first = parser.m_NitTable.TsListDescriptors[0];
            Assert.Equal(7, first.transport_stream_id);
            Assert.Equal(0x3002, first.original_network_id);
            Assert.Equal("Mux 7", first.NetworkName.network_name);
            Assert.Equal(2, Assert.Single(first.ServiceList).service_id);
            Assert.Equal("digital radio sound service", first.ServiceList[0].service_type);
            NitTSDescriptors empty = parser.m_NitTable.TsListDescriptors[1];
            Assert.Equal(8, empty.transport_stream_id);
            Assert.Null(empty.NetworkName);
            Assert.Empty(empty.ServiceList);
            Assert.Null(empty.SatelliteDeliverySystem);
            Assert.Null(empty.CableDeliverySystem);
            Assert.Null(empty.TerrestialDeliverySystem);
            Assert.Null(network.SatelliteDeliverySystem);
        }

        [Fact]
        public void CollectNitData_DecodesTheDeliverySystems()
        {
            UdpMulticastStandIn filter = Filter();
            UdpMulticastStandIn.NitEntry ts = new UdpMulticastStandIn.NitEntry { Id = 1 };
            // Raw coded fields. As the assertions show, the hex digits read as decimal digits:
            // frequency 0x01193750 gives 11.9375, orbital_position 0x0192 gives 19.2 and
            // symbol_rate 0x0275000 gives 27.5.
            ts.Satellite = new satellite_delivery_system_desc { frequency = 0x01193750, orbital_position = 0x0192, west_east_flag = 1, polarization = 1, modulation_system = 1, modulation_type = 2, symbol_rate = 0x0275000, FEC_inner = 3 };
            // The cable fields are read the same way: 0x03460000 gives 346.0 and 0x0068750 gives
            // 6.875. FEC_inner 0xF is expected as no convolutional coding.
            ts.Cable = new cable_delivery_system_desc { frequency = 0x03460000, FEC_outer = 2, modulation = 3, symbol_rate = 0x0068750, FEC_inner = 0xF };
            // centre_frequency stays an integer and is expected ten times larger, as 506000000.
            // The other fields are expected to become text labels.
            ts.Terrestial = new terrestial_delivery_system_desc { centre_frequency = 50600000, bandwidth = 1, constellation = 2, guard_interval = 3, transmission_mode = 1 };
            filter.NitTransportStreams.Add(ts);
            TSParser parser = new TSParser(filter);

            parser.CollectNitData();

            NitTSDescriptors nit = Assert.Single(parser.m_NitTable.TsListDescriptors);
            SatelliteDeliverySystemDescriptor sat = nit.SatelliteDeliverySystem;
            // The last argument is a precision, so the decoded doubles are compared to 4 decimal
            // places.
            Assert.Equal(11.9375, sat.frequency, 4);
            Assert.Equal(19.2, sat.orbital_position, 4);
            Assert.Equal(27.5, sat.symbol_rate, 4);
            Assert.Equal("linear – vertical", sat.polarization);
            Assert.Equal("DVB-S2", sat.modulation_system);
            Assert.Equal("8PSK", sat.modulation_type);
            Assert.Equal("3/4 conv. code rate", sat.FEC_inner);
            Assert.Equal(1, sat.west_east_flag);
            CableDeliverySystemDescriptor cable = nit.CableDeliverySystem;
            Assert.Equal(346.0, cable.frequency, 4);
            Assert.Equal(6.875, cable.symbol_rate, 4);
            Assert.Equal("RS(204/188)", cable.FEC_outer);
            Assert.Equal("64-QAM", cable.modulation);
            Assert.Equal("no conv. Coding", cable.FEC_inner);
            TerrestialDeliverySystemDescriptor terrestial = nit.TerrestialDeliverySystem;
            Assert.Equal(506000000u, terrestial.centre_frequency);
            Assert.Equal("7 MHz", terrestial.bandwidth);
            Assert.Equal("64-QAM", terrestial.constellation);
            Assert.Equal("1/4", terrestial.guard_interval);
            Assert.Equal("8k mode", terrestial.transmission_mode);
        }
    }
}
