/*
 * Wraps an IUdpMulticast filter interface and turns its index-based getters into managed lists
 * that describe an MPEG transport stream. GetInfo walks every program and stream and passes each
 * stream to arrangeData, which sorts it into video, audio, subtitle or teletext entries held in
 * m_progs; GetInfo also records the packetization. UpdatePidBitrateList labels each PID the filter
 * reports a bitrate for, checking the PAT, the fixed table PIDs, m_progs and the cached PMT list
 * in that order, so GetInfo should run first if elementary streams are to get specific labels.
 * CollectNitData fills the network and per-transport-stream descriptors that m_NitTable shares by
 * reference, and NITHelper converts raw descriptor fields into text and numbers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace UdpSourceTSParser
{
    /// <summary>
    /// State lasts for the object's lifetime. GetInfo and CollectNitData append on every call
    /// without clearing their lists, the full PMT list is cached after its first build, and bitrate
    /// entries are only ever added or updated, never removed or relabeled.
    /// </summary>
    public class TSParser
    {
        /// <summary>
        /// Each flag is a distinct single bit (1, 2, 4, 8, 0x10, 0x20), so several can be OR-ed
        /// into one int and each can be tested with a bitwise AND.
        /// </summary>
        public const int DEMUX_FLAGS_POLL_SUBTITLES = 0x00000001;
        public const int DEMUX_FLAGS_AYUV_SUBTITLES = 0X00000002;
        public const int DEMUX_FLAGS_MEASURE_BITRATE = 0x00000004;
        public const int DEMUX_FLAGS_MEASURE_PID_BITRATE = 0x00000008;
        public const int DEMUX_FLAGS_MONITOR_SELECTED_PMT = 0x00000010;
        public const int DEMUX_FLAGS_MANUAL_CONFIG = 0x00000020;

        /// <summary>
        /// Most event codes share the 0x000C35 prefix and differ only in the low byte. The three
        /// pin codes further down are small values outside that range. A new code must not reuse
        /// any value listed here.
        /// </summary>
        public const int EC_PARSER_COMPLETE = 0x000C3500;
        public const int EC_MSG_Discontinuity = 0x000C3501;
        public const int EC_PARSER_STARTED = 0x000C3502;
        public const int EC_RECEIVER_STARTED = 0x000C3503;
        public const int EC_PARSER_NOT_MPEGTS = 0x000C3504;
        public const int EC_MSG_ResizingPESBuffer = 0x000C3505;
        public const int EC_MSG_PESBufferToBig = 0x000C3506;
        public const int EC_MSG_FirstAudioPacket = 0x000C3510;
        public const int EC_MSG_FirstVideoPacket = 0x000C3511;
        public const int EC_MSG_ParserRecvdFirstSample = 0x000C3512;
        public const int EC_MSG_Delay = 0x000C3520;
        public const int EC_MSG_Resync = 0x000C3521;
        public const int EC_MSG_TS_PTS_WRAP = 0x000C3522;
        public const int EC_MSG_TS_PTS_JUMP = 0x000C3523;

        public const int EC_TS_VIDEO_PIN = 0x000000C2;
        public const int EC_TS_AUDIO_PIN = 0x000000C3;
        public const int EC_TS_SUBTITLE_PIN = 0x000000C4;
        public const int EC_MSG_AspectRatioChanged = 0x000C3530;
        public const int EC_MSG_VideoDimensionChanged = 0x000C3531;
        public const int EC_MSG_VideoADFChanged = 0x000C3532;
        public const int EC_MSG_SERVICE_LIST_RECEIVED = 0x000C3550;
        public const int EC_MSG_RTSP_PROTOCOL = 0x000C3551;
        public const int EC_MSG_NIT_TABLE_PARSED = 0x000C3552;
        public const int EC_MSG_EIT_TABLE_PARSED = 0x000C3553;
        public const int EC_MSG_EIT_TABLE_CHANGED = 0x000C3554;
        public const int EC_MSG_CURRENT_PMT_CHANGED = 0x000C3555;
        public const int EC_MSG_AT_LEAST_ONE_PMT_CHANGED = 0x000C3556;
        public const int EC_MSG_CAT_TABLE_PARSED = 0x000C3557;
        public const int ERR_RECV_IPAGN_AND_IPV4_BIND_FAILED = 0x00000801;
        /// <summary>
        /// The success values each use a separate bit (0x02 through 0x20), so they can be combined
        /// into one result and tested one pin at a time with AND.
        /// </summary>
        public const int ALL_PINS_SUCCESS = 0x00000002;
        public const int VIDEO_PIN_SUCCESS = 0x00000004;
        public const int AUDIO_PIN_SUCCESS = 0x00000008;
        public const int SUB_PIN_SUCCESS = 0x00000010;
        public const int TTX_PIN_SUCCESS = 0x00000020;
        /// <summary>
        /// The two modes are also distinct bits (1 and 2).
        /// </summary>
        public const int PLAYBACK_MODE = 0x00000001;
        public const int PARSING_MODE = 0x00000002;
        /// <summary>
        /// Used below as the initial capacity of both StringBuilder buffers passed to
        /// GetServiceDescriptor on the interface.
        /// </summary>
        public const int MAX_SERVICE_NAME_LEN = 255;

        /// <summary>
        /// Values are fixed explicitly at 0, 1 and 2, so casting to or from int gives the same
        /// results even if the members are reordered.
        /// </summary>
        public enum AudioPidChangeResult
        {
            NoChange = 0,
            FormatChange = 1,
            ReconnectionNeeded = 2
            
        }
        /// <summary>
        /// In arrangeData, stream type 6 sends a stream to the subtitle and teletext descriptor
        /// handling. streamTypeToString labels the same value as PES packets containing private
        /// data.
        /// </summary>
        const int PRIVATE_PES = 0x6;
        /// <summary>
        /// Set once by the constructor and used by every query. Only UpdatePidBitrateList checks it
        /// for null; the other methods assume a non-null interface.
        /// </summary>
        IUdpMulticast pFilterInterface;
        /// <summary>
        /// Holds one TSInfo per program, appended by GetInfo in program index order.
        /// UpdatePidBitrateList searches it to label elementary-stream and PCR PIDs.
        /// </summary>
        List<TSInfo> m_progs;
        /// <summary>
        /// Null until the parameterless GetPMTList first runs. After that it holds that first
        /// result, and later calls return it unchanged.
        /// </summary>
        List<List<KeyValuePair<int, string>>> m_fullPMTList;

        /// <summary>
        /// Receives the packetization type and packet length at the end of GetInfo.
        /// PacketizationInfo returns this same instance.
        /// </summary>
        PacketInfo m_packetinf;
        /// <summary>
        /// Holds one entry per PID seen by UpdatePidBitrateList. Entries are matched by PID, so a
        /// PID appears at most once as long as only that method adds to the list.
        /// </summary>
        List<PIDBitrate> m_BitrateByPid;
        /// <summary>
        /// Transport-stream entries from the NIT, in the order CollectNitData reads them. The same
        /// list is exposed as m_NitTable.TsListDescriptors.
        /// </summary>
        List<NitTSDescriptors> m_NitTsList;
        /// <summary>
        /// Network-level NIT data, written when CollectNitData handles index -1. The same object is
        /// exposed as m_NitTable.NetworkDescriptors.
        /// </summary>
        NitNetworkDescriptors m_NitNetwork;
        /// <summary>
        /// Callers read the NIT through NetworkDescriptors and TsListDescriptors, which point at
        /// m_NitNetwork and m_NitTsList. Replacing either private object would detach it from this
        /// table.
        /// </summary>
        public NitTable m_NitTable;
        /// <summary>
        /// One row of the per-PID bitrate table. It holds the PID, its latest bitrate, a display
        /// label built by UpdatePidBitrateList, and two flags set when the entry is first created.
        /// </summary>
        public class PIDBitrate
        {
            public uint PID;
            /// <summary>
            /// Overwritten in place each time UpdatePidBitrateList sees the PID again.
            /// </summary>
            public uint bitrate;
            /// <summary>
            /// Fixed when the entry is created. An empty string means no rule in
            /// UpdatePidBitrateList matched the PID.
            /// </summary>
            public string type = "";
            /// <summary>
            /// True when one of the classification rules gave the PID a label.
            /// </summary>
            public bool listed;
            /// <summary>
            /// Set true only for video or audio PIDs whose stream reports PES support but data not
            /// OK. For every other kind of PID it stays false.
            /// </summary>
            public bool baddata;
            public PIDBitrate(uint PID, uint bitrate, string type, bool listed, bool baddata)
            {
                this.PID = PID;
                this.bitrate = bitrate;
                this.type = type;
                this.listed = listed;
                this.baddata = baddata;
            }
        }

        /// <summary>
        /// Maps stream or descriptor codes to short labels by exact key. Three keys are larger than
        /// one byte, and 0x03 and 0x04 share a label. The indexer throws KeyNotFoundException for
        /// an absent key, so use TryGetValue for codes that may be unknown.
        /// </summary>
        public static readonly Dictionary<ushort, string> StreamTypDesc = new Dictionary<ushort, string>()
        {
            {0x81,"Dolby"},
            {0x03,"MPEG"},
            {0x04,"MPEG"},
            {0x8801,"DVB"},
            {0x8803,"Teletext page"},
            {0x8802,"Teletext"},
            {0x1B,"H264"},
            {0x01,"MPEG1"},
            {0x02,"MPEG2"},
            {0x11,"LATM AAC"}

        };

        /// <summary>
        /// Maps subtitle type codes to display labels. 0x13 and 0x23 share a label, as do 0x11 and
        /// 0x21, and 0x01 and 0x02. Only the listed codes are present, so check an unlisted type
        /// with TryGetValue or ContainsKey before looking it up.
        /// </summary>
        public static readonly Dictionary<ushort, string> SubtitleTypDesc = new Dictionary<ushort, string>()
        {
            {0x12,"DVB (16:9)"},
            {0x13,"DVB (2.12:1)"},
            {0x11,"DVB (4:3)"},
            {0x22,"DVB Hearing Impaired (16:9)"},
            {0x23,"DVB (2.12:1)"},
            {0x14,"DVB (HD)"},
            {0x21,"DVB (4:3)"},
            {0x20,"DVB Hearing Impaired"},
            {0x10,"DVB"},
            {0x01,"Teletext"},
            {0x02,"Teletext"}
        };

        /// <summary>
        /// three letter codes from ISO 639-2
        /// </summary>
        public static readonly Dictionary<string, string> ExplainEngLangCodeDict = new Dictionary<string, string> {
        {"aar", "Afar"},
        {"abk", "Abkhazian"},
        {"ace", "Acehnese, Achinese"},
        {"ach", "Acoli"},
        {"ada", "Adangme"},
        {"ady", "Adyghe, Adygei"},
        {"afa", "Afroasiatic languages"},
        {"afh", "Afrihili"},
        {"afr", "Afrikaans"},
        {"ain", "Ainu\u00A0(Japan)"},
        {"aka", "Akan"},
        {"akk", "Akkadian"},
        {"alb", "Albanian"},
        {"sqi", "Albanian"},
        {"ale", "Aleut"},
        {"alg", "Algonquian languages"},
        {"alt", "Southern Altai"},
        {"amh", "Amharic"},
        {"ang", "Old English\u00A0(c. 450–1100)"},
        {"anp", "Angika"},
        {"apa", "Apache languages"},
        {"ara", "Arabic"},
        {"arc", "Official Aramaic, Imperial Aramaic (700 BC–300 BC)"},
        {"arg", "Aragonese"},
        {"arm", "Armenian"},
        {"hye", "Armenian"},
        {"arn", "Mapudungun, Mapuche"},
        {"arp", "Arapaho"},
        {"art", "Artificial languages"},
        {"arw", "Arawak"},
        {"asm", "Assamese"},
        {"ast", "Asturian, Bable,\u00A0Leonese, Asturleonese"},
        {"ath", "Athabaskan languages"},
        {"aus", "Australian languages"},
        {"ava", "Avaric"},
        {"ave", "Avestan"},
        {"awa", "Awadhi"},
        {"aym", "Aymara"},
        {"aze", "Azerbaijani"},
        {"bad", "Banda languages"},
        {"bai", "Bamileke languages"},
        {"bak", "Bashkir"},
        {"bal", "Baluchi"},
        {"bam", "Bambara"},
        {"ban", "Balinese"},
        {"baq", "Basque"},
        {"eus", "Basque"},
        {"bas", "Basa"},
        {"bat", "Baltic languages"},
        {"bej", "Beja, Bedawiyet"},
        {"bel", "Belarusian"},
        {"bem", "Bemba"},
        {"ben", "Bengali"},
        {"ber", "Berber languages"},
        {"bho", "Bhojpuri"},
        {"bih", "Bihari languages"},
        {"bik", "Bikol"},
        {"bin", "Bini, Edo"},
        {"bis", "Bislama"},
        {"bla", "Blackfoot, Siksika"},
        {"bnt", "Bantu languages"},
        {"bos", "Bosnian"},
        {"bra", "Braj"},
        {"bre", "Breton"},
        {"btk", "Batak languages"},
        {"bua", "Buriat"},
        {"bug", "Buginese"},
        {"bul", "Bulgarian"},
        {"bur", "Burmese"},
        {"mya", "Burmese"},
        {"byn", "Blin, Bilin"},
        {"cad", "Caddo"},
        {"cai", "Central American Indian languages"},
        {"car", "Galibi Carib"},
        {"cat", "Catalan,\u00A0Valencian"},
        {"cau", "Caucasian languages"},
        {"ceb", "Cebuano"},
        {"cel", "Celtic languages"},
        {"cha", "Chamorro"},
        {"chb", "Chibcha"},
        {"che", "Chechen"},
        {"chg", "Chagatai"},
        {"zho", "Chinese"},
        {"chi", "Chinese"},
        {"chk", "Chuukese"},
        {"chm", "Mari\u00A0(Russia)"},
        {"chn", "Chinook Jargon"},
        {"cho", "Choctaw"},
        {"chp", "Chipewyan,\u00A0Dene Suline"},
        {"chr", "Cherokee"},
        {"chu", "Church Slavonic, Church Slavic,\u00A0Old Church Slavonic, Old Slavonic, Old Bulgarian"},  
        {"chv", "Chuvash"},
        {"chy", "Cheyenne"},
        {"cmc", "Chamic languages"},
        {"cop", "Coptic"},
        {"cor", "Cornish"},
        {"cos", "Corsican"},
        {"cpe", "creoles and pidgins, English-based"},
        {"cpf", "creoles and pidgins, French-based"},
        {"cpp", "creoles and pidgins, Portuguese-based"},
        {"cre", "Cree"},
        {"crh", "Crimean Tatar, Crimean Turkish"},
        {"crp", "creoles\u00A0and\u00A0pidgins"},
        {"csb", "Kashubian"},
        {"cus", "Cushitic languages"},
        {"cze", "Czech"},
        {"ces", "Czech"},
        {"dak", "Dakota"},
        {"dan", "Danish"},
        {"dar", "Dargwa"},
        {"day", "Land Dayak languages"},
        {"del", "Delaware"},
        {"den", "Slave (Athapascan)"},
        {"dgr", "Dogrib"},
        {"din", "Dinka"},
        {"div", "Divehi, Dhivehi, Maldivian"},
        {"doi", "Dogri"},
        {"dra", "Dravidian languages"},
        {"dsb", "Lower Sorbian"},
        {"dua", "Duala"},
        {"dum", "Dutch, Middle\u00A0(c. 1050–1350)"},
        {"dut", "Dutch,\u00A0Flemish"},
        {"nld", "Dutch,\u00A0Flemish"},
        {"dyu", "Dyula"},
        {"dzo", "Dzongkha"},
        {"efi", "Efik"}, 
        {"egy", "Egyptian (Ancient)"},
        {"eka", "Ekajuk"},
        {"elx", "Elamite"},
        {"eng", "English"},
        {"enm", "Middle English\u00A0(1100–1500)"},
        {"epo", "Esperanto"},
        {"est", "Estonian"},
        {"ewe", "Ewe"},
        {"ewo", "Ewondo"},
        {"fan", "Fang"},
        {"fao", "Faroese"},
        {"fat", "Fanti"},
        {"fij", "Fijian"},
        {"fil", "Filipino, Pilipino"},
        {"fin", "Finnish"},
        {"fiu", "Finno-Ugric languages"},
        {"fon", "Fon"},
        {"fre", "French"},
        {"fra", "French"},
        {"frm", "Middle French\u00A0(c. 1400—1600)"},
        {"fro", "Old French\u00A0(842—c. 1400)"},
        {"frr", "Northern Frisian"},
        {"frs", "Eastern Frisian"},
        {"fry", "Western Frisian"},
        {"ful", "Fulah"},
        {"fur", "Friulian"},
        {"gaa", "Ga"},
        {"gay", "Gayo"},
        {"gba", "Gbaya"},
        {"gem", "Germanic languages"},
        {"geo", "Georgian"},
        {"kat", "Georgian"},
        {"ger", "German"},
        {"deu", "German"},
        {"gez", "Ge'ez"},
        {"gil", "Gilbertese, Kiribati"},
        {"gla", "Scottish Gaelic, Gaelic"},
        {"gle", "Irish"},
        {"glg", "Galician"},
        {"glv", "Manx"},
        {"gmh", "Middle High German\u00A0(ca. 1050–1500)"},
        {"goh", "Old High German\u00A0(ca. 750–1050)"},
        {"gon", "Gondi"},
        {"gor", "Gorontalo"},
        {"got", "Gothic"},
        {"grb", "Grebo"},
        {"grc", "Ancient Greek\u00A0(–1453)"},
        {"gre", "Modern Greek\u00A0(1453–)"},
        {"ell", "Modern Greek\u00A0(1453–)"},
        {"grn", "Guarani"},
        {"gsw", "Swiss German,\u00A0Alemannic,\u00A0Alsatian"},
        {"guj", "Gujarati"},
        {"gwi", "Gwichʼin"},
        {"hai", "Haida"},
        {"hat", "Haitian Creole, Haitian"},
        {"hau", "Hausa"},
        {"haw", "Hawaiian"},
        {"heb", "Hebrew"},
        {"her", "Herero"},
        {"hil", "Hiligaynon"},
        {"him", "Himachali languages"},
        {"hin", "Hindi"},
        {"hit", "Hittite"},
        {"hmn", "Hmong"},
        {"hmo", "Hiri Motu"},
        {"hrv", "Croatian"},
        {"hsb", "Upper Sorbian"},
        {"hun", "Hungarian"},
        {"hup", "Hupa"},
        {"iba", "Iban"},
        {"ibo", "Igbo"},
        {"ice", "Icelandic"},
        {"isl", "Icelandic"},
        {"ido", "Ido"},
        {"iii", "Sichuan Yi, Nuosu"},
        {"ijo", "Ijo languages"},
        {"iku", "Inuktitut"},
        {"ile", "Interlingue, Occidental"},
        {"ilo", "Iloko"},
        {"ina", "Interlingua\u00A0(International Auxiliary Language Association)"},
        {"inc", "Indic languages"},
        {"ind", "Indonesian"},
        {"ine", "Indo-European languages"},
        {"inh", "Ingush"},
        {"ipk", "Inupiaq"},
        {"ira", "Iranian languages"},
        {"iro", "Iroquoian languages"},
        {"ita", "Italian"},
        {"jav", "Javanese"},
        {"jbo", "Lojban"},
        {"jpn", "Japanese"},
        {"jpr", "Judæo-Persian"},
        {"jrb", "Judeo-Arabic"},
        {"kaa", "Kara-Kalpak"},
        {"kab", "Kabyle"},
        {"kac", "Kachin, Jingpho"},
        {"kal", "Greenlandic, Kalaallisut"},
        {"kam", "Kamba"},
        {"kan", "Kannada"},
        {"kar", "Karen languages"},
        {"kas", "Kashmiri"},
        {"kau", "Kanuri"},
        {"kaw", "Kawi"},
        {"kaz", "Kazakh"},
        {"kbd", "Circassian"},
        {"kha", "Khasi"},
        {"khi", "Khoisan languages"},
        {"khm", "Central Khmer"},
        {"kho", "Khotanese, Sakan"},
        {"kik", "Kikuyu, Gikuyu"},
        {"kin", "Kinyarwanda"},
        {"kir", "Kirghiz, Kyrgyz"},
        {"kmb", "Kimbundu"},
        {"kok", "Konkani"},
        {"kom", "Komi"},
        {"kon", "Kongo"},
        {"kor", "Korean"},
        {"kos", "Kosraean"},
        {"kpe", "Kpelle"},
        {"krc", "Karachay-Balkar"},
        {"krl", "Karelian"},
        {"kro", "Kru languages"},
        {"kru", "Kurukh"},
        {"kua", "Kuanyama, Kwanyama"},
        {"kum", "Kumyk"},
        {"kur", "Kurdish"},
        {"kut", "Kutenai"},
        {"lad", "Ladino"},
        {"lah", "Lahnda"},
        {"lam", "Lamba"}, 
        {"lao", "Lao"},
        {"lat", "Latin"},
        {"lav", "Latvian"},
        {"lez", "Lezghian"},
        {"lim", "Limburgish, Limburger, Limburgan"},
        {"lin", "Lingala"},
        {"lit", "Lithuanian"},
        {"lol", "Mongo"},
        {"loz", "Lozi"},
        {"ltz", "Luxembourgish, Letzeburgesch"},
        {"lua", "Luba-Lulua"},
        {"lub", "Luba-Katanga"},
        {"lug", "Ganda"},
        {"lui", "Luiseño"},
        {"lun", "Lunda"},
        {"luo", "Luo (Kenya and Tanzania)"},
        {"lus", "Lushai"},
        {"mac", "Macedonian"},
        {"mkd", "Macedonian"},
        {"mad", "Madurese"},
        {"mag", "Magahi"},
        {"mah", "Marshallese"},
        {"mai", "Maithili"},
        {"mak", "Makasar"},
        {"mal", "Malayalam"},
        {"man", "Mandingo"},
        {"mao", "Māori"},
        {"mri", "Māori"},
        {"map", "Austronesian languages"},
        {"mar", "Marathi"},
        {"mas", "Maasai"},
        {"may", "Malay"},
        {"msa", "Malay"},
        {"mdf", "Moksha"},
        {"mdr", "Mandar"},
        {"men", "Mende"},
        {"mga", "Middle Irish\u00A0(900–1200)"},
        {"mic", "Mi'kmaq, Micmac"},
        {"min", "Minangkabau"},
        {"mis", "Uncoded languages"},
        {"mkh", "Mon–Khmer languages"},
        {"mlg", "Malagasy"},
        {"mlt", "Maltese"},
        {"mnc", "Manchu"},
        {"mni", "Manipuri"},
        {"mno", "Manobo languages"},
        {"moh", "Mohawk"},
        {"mon", "Mongolian"},
        {"mos", "Mossi"},
        {"mul", "Multiple languages"},
        {"mun", "Munda languages"},
        {"mus", "Creek"},
        {"mwl", "Mirandese"},
        {"mwr", "Marwari"},
        {"myn", "Mayan languages"},
        {"myv", "Erzya"},
        {"nah", "Nahuatl"},
        {"nai", "North American Indian languages"},
        {"nap", "Neapolitan"},
        {"nau", "Nauruan"},
        {"nav", "Navajo, Navaho"},
        {"nbl", "Southern Ndebele"},
        {"nde", "Northern Ndebele"},
        {"ndo", "Ndonga"},
        {"nds", "Low German, Low Saxon"},
        {"nep", "Nepali"},
        {"new", "Nepal Bhasa, Newari"},
        {"nia", "Nias"},
        {"nic", "Niger–Congo languages"},
        {"niu", "Niuean"},
        {"nno", "Norwegian Nynorsk"},
        {"nob", "Norwegian Bokmål"},
        {"nog", "Nogai"},
        {"non", "Old Norse"},
        {"nor", "Norwegian"},
        {"nqo", "N'Ko"},
        {"nso", "Northern Sotho, Pedi, Sepedi"},
        {"nub", "Nubian languages"},
        {"nwc", "Classical Newari, Old Newari, Classical Nepal Bhasa"},
        {"nya", "Chichewa, Chewa, Nyanja"},
        {"nym", "Nyamwezi"},
        {"nyn", "Nyankole"},
        {"nyo", "Nyoro"},
        {"nzi", "Nzima"},
        {"oci", "Occitan\u00A0(1500–)"},
        {"oji", "Ojibwa"},
        {"ori", "Oriya"},
        {"orm", "Oromo"},
        {"osa", "Osage"},
        {"oss", "Ossetian, Ossetic"},
        {"ota", "Turkish, Ottoman\u00A0(1500–1928)"},
        {"oto", "Otomian languages"},
        {"paa", "Papuan languages"},
        {"pag", "Pangasinan"},
        {"pal", "Pahlavi, (Middle Persian)"},
        {"pam", "Pampanga, Kapampangan"},
        {"pan", "Punjabi, Panjabi"},
        {"pap", "Papiamento"},
        {"pau", "Palauan"},
        {"peo", "Old Persian\u00A0(ca.\u00A0600–400 BC)"},
        {"per", "Persian"},
        {"fas", "Persian"},
        {"phi", "Philippine languages"},
        {"phn", "Phoenician"},
        {"pli", "Pali"},
        {"pol", "Polish"},
        {"pon", "Pohnpeian"},
        {"por", "Portuguese"},
        {"pra", "Prakrit"},
        {"pro", "Old Provençal,\u00A0Old Occitan\u00A0(–1500)"},
        {"pus", "Pashto language, Pashto"},
        {"que", "Quechua"},
        {"raj", "Rajasthani"},
        {"rap", "Rapanui"},
        {"rar", "Rarotongan, Cook Islands Maori"},
        {"roa", "Romance languages"},
        {"roh", "Romansh"},    
        {"rom", "Romany"},
        {"rum", "Romanian"},
        {"ron", "Romanian"},
        {"run", "Rundi"},
        {"rup", "Aromanian, Arumanian, Macedo-Romanian"},
        {"rus", "Russian"},
        {"sad", "Sandawe"},
        {"sag", "Sango"},
        {"sah", "Yakut"},
        {"sai", "South American Indian languages"},
        {"sal", "Salishan languages"},
        {"sam", "Samaritan Aramaic"},
        {"san", "Sanskrit"},
        {"sas", "Sasak"},
        {"sat", "Santali"},
        {"scn", "Sicilian"},
        {"sco", "Scots"},
        {"sel", "Selkup"},
        {"sem", "Semitic languages"},
        {"sga", "Old Irish\u00A0(to 900)"},
        {"sgn", "Sign languages"},
        {"shn", "Shan"},
        {"sid", "Sidamo"},
        {"sin", "Sinhalese, Sinhala"},
        {"sio", "Siouan languages"},
        {"sit", "Sino-Tibetan languages"},
        {"sla", "Slavic languages"},
        {"slo", "Slovak"},
        {"slk", "Slovak"},
        {"slv", "Slovenian"}, 
        {"sma", "Southern Sami"}, 
        {"sme", "Northern Sami"}, 
        {"smi", "Sami languages"},
        {"smj", "Lule Sami"},
        {"smn", "Inari Sami"},
        {"smo", "Samoan"},
        {"sms", "Skolt Sami"},
        {"sna", "Shona"},
        {"snd", "Sindhi"},
        {"snk", "Soninke"},
        {"sog", "Sogdian"},
        {"som", "Somali"},
        {"son", "Songhay languages"},
        {"sot", "Southern Sotho"},
        {"spa", "Spanish"},
        {"esp", "Spanish"},
        {"srd", "Sardinian"},
        {"srn", "Sranan Tongo"},
        {"srp", "Serbian"},
        {"scc", "Serbian"},
        {"scr", "Croatian"},
        {"srr", "Serer"},
        {"ssa", "Nilo-Saharan languages"},
        {"ssw", "Swati"},
        {"suk", "Sukuma"},
        {"sun", "Sundanese"},
        {"sus", "Susu"},
        {"sux", "Sumerian"},
        {"swa", "Swahili"},
        {"swe", "Swedish"},
        {"syc", "Classical Syriac"},
        {"syr", "Syriac\u00A0(Northeastern Neo-Aramaic)"},
        {"tah", "Tahitian"},
        {"tai", "Tai languages"},
        {"tam", "Tamil"},
        {"tat", "Tatar"},
        {"tel", "Telugu"},
        {"tem", "Time"},
        {"ter", "Tereno"},
        {"tet", "Tetum"},
        {"tgk", "Tajik"},
        {"tgl", "Tagalog"},
        {"tha", "Thai"},
        {"tib", "Tibetan"},
        {"bod", "Tibetan"},
        {"tig", "Tigre"},
        {"tir", "Tigrinya"},
        {"tiv", "Tiv"},
        {"tkl", "Tokelau"},
        {"tlh", "Klingon, tlhIngan-Hol"},
        {"tli", "Tlingit"},
        {"tmh", "Tamashek"},
        {"tog", "Tonga (Nyasa)"},
        {"ton", "Tonga (Tonga Islands)"},
        {"tpi", "Tok Pisin"},
        {"tsi", "Tsimshian"},
        {"tsn", "Tswana"},
        {"tso", "Tsonga"},
        {"tuk", "Turkmen"},
        {"tum", "Tumbuka"},
        {"tup", "Tupian languages"},
        {"tur", "Turkish"},
        {"tut", "Altaic languages"},
        {"tvl", "Tuvalu"},
        {"twi", "Twi"},
        {"tyv", "Tuvinian"},
        {"udm", "Udmurt"},
        {"uga", "Ugaritic"},
        {"uig", "Uighur, Uyghur"},
        {"ukr", "Ukrainian"},
        {"umb", "Umbundu"},
        {"und", "Undetermined language"},
        {"urd", "Urdu"},
        {"uzb", "Uzbek"},
        {"vai", "Vai"},
        {"ven", "Venda"},
        {"vie", "Vietnamese"},
        {"vol", "Volapük"},
        {"vot", "Votic"},
        {"wak", "Wakashan languages"},
        {"wal", "Wolaytta, Wolaitta"},
        {"war", "Waray-Waray"},
        {"was", "Washo"},
        {"wel", "Welsh"},
        {"cym", "Welsh"},
        {"wen", "Sorbian languages"},
        {"wln", "Walloon"},
        {"wol", "Wolof"},
        {"xal", "Kalmyk, Oirat"},
        {"xho", "Xhosa"},
        {"yao", "Yao"},
        {"yap", "Yapese"},
        {"yid", "Yiddish"},
        {"yor", "Yoruba"},
        {"ypk", "Yupik languages"},
        {"zap", "Zapotec"},
        {"zbl", "Blissymbols,\u00A0Blissymbolics, Bliss"},
        {"zen", "Zenaga"},
        {"zha", "Zhuang, Chuang"},
        {"znd", "Zande languages"},
        {"zul", "Zulu"},
        {"zun", "Zuni"},
        {"zxx", "No linguistic content; not applicable"},
        {"zza", "Zaza, Dimili, Dimli, Kirdki, Kirmanjki,\u00A0Zazaki"},
        {"NA", "N/A"},
        {"NAT", "nature"},
        {"MUS", "music"}
    };

        /// <summary>
        /// Looks up language codes from a language name. Every key whose value equals name exactly
        /// (ordinal, case-sensitive) is joined with commas, in the dictionary's enumeration order.
        /// For example, "German" matches "ger" and "deu" and yields "ger,deu"; a name with no match
        /// yields an empty string.
        /// </summary>
        public static string FindLangCodeFromName(string name)
        {
            string codes = "";
            foreach (KeyValuePair<string, string> lang in ExplainEngLangCodeDict)
            {
                // A null name throws NullReferenceException here, because Equals is called on it.
                // Names stored under two keys, such as "Chinese", contribute both keys.
                if (name.Equals(lang.Value))
                    codes = codes + lang.Key + ",";
            }
            // Each match adds a trailing comma, so only the last one needs trimming. With no
            // matches, the empty string passes through unchanged.
            return codes.TrimEnd(',');
        }

        /// <summary>
        /// Creates empty containers and wires m_NitTable to the same network and transport-stream
        /// objects that CollectNitData later fills. The filter interface is stored as given,
        /// without a null check.
        /// </summary>
        public TSParser(IUdpMulticast fi)
        {
            pFilterInterface = fi;
            m_progs = new List<TSInfo>();
            m_packetinf = new PacketInfo();
            m_BitrateByPid = new List<PIDBitrate>();
            m_NitTsList = new List<NitTSDescriptors>();
            m_NitNetwork = new NitNetworkDescriptors();
            m_NitTable = new NitTable();
            // These two assignments share references rather than copying, which is why
            // CollectNitData never has to touch m_NitTable directly.
            m_NitTable.NetworkDescriptors = m_NitNetwork;
            m_NitTable.TsListDescriptors = m_NitTsList;
        }


        /// <summary>
        /// Obtain parsed data from the udpfilter via the Interface
        /// </summary>
        public void GetInfo()
        {
            // The program count is read once per call. Programs the filter reports afterwards are
            // not picked up until GetInfo is called again.
            int ProgCount;
            pFilterInterface.GetProgCount(out ProgCount);
            TSInfo progInfo;
            int PidCount;

            // Each call adds a new TSInfo per program without clearing m_progs, so calling GetInfo
            // twice lists every program twice.
            for (int ProgIndex = 0; ProgIndex < ProgCount; ProgIndex++)
            {
                progInfo = new TSInfo();
                PidCount = 0;
                    pFilterInterface.GetPidCount(ProgIndex, out PidCount);
                    for (int StreamsIndex = 0; StreamsIndex < PidCount; StreamsIndex++)
                    {
                        // Passing by ref lets arrangeData add to this program's Video, Audio, Sub
                        // and TTX lists. Streams of other types add nothing.
                        arrangeData(ProgIndex, StreamsIndex, ref progInfo);
                    }
                    m_progs.Add(progInfo);
            }
            // The packet layout is fetched after the programs, once per call, and overwrites the
            // previous values in m_packetinf.
            parser_TsStructure tsStructure = new parser_TsStructure();
            pFilterInterface.GetTransportStreamInfo(ref tsStructure);
            m_packetinf.Packetization = tsStructure.type;
            m_packetinf.TSPacketLength = tsStructure.packet_len;
            DataCollected = true;
        }
        /// <summary>
        /// Builds (PMT PID, stream_id) pairs from the filter on every call, with no caching.
        /// UpdatePidBitrateList calls it once for each newly seen PID.
        /// </summary>
        public List<KeyValuePair<int, int>> GetPATList()
        {
            int ProgCount = 0;
            List<KeyValuePair<int, int>> PatList = new List<KeyValuePair<int, int>>();
            pFilterInterface.GetProgCount(out ProgCount);
            for (int ProgIndex = 0; ProgIndex < ProgCount; ProgIndex++)
            {
                ushort pmt, stream_id;
                pFilterInterface.GetPATPid(ProgIndex, out pmt, out stream_id);
                // Entries whose PMT PID is 0 are skipped, so the list can be shorter than the
                // program count.
                if (pmt != 0)
                    PatList.Add(new KeyValuePair<int, int>(pmt, stream_id));

            }       
            return PatList;
        }
        /// <summary>
        /// Queries the filter on every call. UpdatePidBitrateList compares PIDs against this value
        /// to label the NIT.
        /// </summary>
        public ushort GetNITPid()
        {
            ushort nit_Pid = 0;
            pFilterInterface.GetNITPid(out nit_Pid);
            return nit_Pid;
        }
        /// <summary>
        /// Each read queries the filter and nothing is cached, so the value always follows the
        /// filter's current selection.
        /// </summary>
        public ushort SelectedVideoPID
        {
            get
            {
                ushort selectedVideoPID;
                pFilterInterface.GetVideoPid(out selectedVideoPID);
                return selectedVideoPID;
            }
        }

        /// <summary>
        /// Same pattern as SelectedVideoPID, for the audio PID.
        /// </summary>
        public ushort selectedAudioPID
        {
            get
            {
                ushort selectedAudioPID;
                pFilterInterface.GetAudioPid(out selectedAudioPID);
                return selectedAudioPID;

            }
        }

        /// <summary>
        /// Read-only despite its name. It returns the subtitle PID the filter currently reports.
        /// </summary>
        public ushort setSelectedSubtitlePID
        {
            get
            {
                ushort selectedSubPID;
                pFilterInterface.GetSubtitlesPid(out selectedSubPID);
                return selectedSubPID;
            }
        }
        /// <summary>
        /// Builds, for each program, a list of (PID, readable stream type) pairs, one per PMT
        /// stream. The first result is cached in m_fullPMTList and returned by every later call,
        /// even if the filter's programs have changed since.
        /// </summary>
        public List<List<KeyValuePair<int, string>>> GetPMTList()
        {
            // Returns the cached object itself, so a caller that modifies it changes what later
            // calls see.
            if (m_fullPMTList != null)
                return m_fullPMTList;
            List<List<KeyValuePair<int, string>>> pmtFullList = new List<List<KeyValuePair<int, string>>>();
            int ProgCount = 0;
            pFilterInterface.GetProgCount(out ProgCount);
            for (int ProgIndex = 0; ProgIndex < ProgCount; ProgIndex++)
            {
                List<KeyValuePair<int, string>> pmtProgList = new List<KeyValuePair<int, string>>();
                int PidCount = 0;
                pFilterInterface.GetPidCount(ProgIndex, out PidCount);
               for (int StreamsIndex = 0; StreamsIndex < PidCount; StreamsIndex++)
                {
                    ushort pid;
                    int type;
                    pFilterInterface.GetPMTType(ProgIndex, StreamsIndex, out pid, out type);
                    // streamTypeToString turns the numeric type into text. A type it does not list
                    // comes back as its decimal digits.
                    pmtProgList.Add(new KeyValuePair<int, string>(pid,streamTypeToString(type)));
                }
               pmtFullList.Add(pmtProgList);
            }
            // Only the first completed build is stored; later builds are never reached because of
            // the early return above.
            if (m_fullPMTList == null)
                m_fullPMTList = pmtFullList;
            return pmtFullList;
        }
        /// <summary>
        /// Uncached version for one program index, which queries the filter fresh on each call. The
        /// index is passed straight through without a range check.
        /// </summary>
        public List<KeyValuePair<int, string>> GetPMTList(int ProgIndex)
        {
            int PidCount = 0;
            List<KeyValuePair<int, string>> pmtList = new List<KeyValuePair<int, string>>();
            pFilterInterface.GetPidCount(ProgIndex, out PidCount);
            for (int StreamsIndex = 0; StreamsIndex < PidCount; StreamsIndex++)
            {
                ushort pid;
                int type;
                pFilterInterface.GetPMTType(ProgIndex, StreamsIndex, out pid, out type);
                pmtList.Add(new KeyValuePair<int, string>(pid, streamTypeToString(type)));
            }
            return pmtList;
        }
        /// <summary>
        /// Reads every service descriptor from the filter and returns one triplet per service
        /// index: program number, provider and name.
        /// </summary>
        public List<ServiceDescriptorTriplet> GetServiceDescriptor()
        {
            List<ServiceDescriptorTriplet> serviceList = new List<ServiceDescriptorTriplet>();
            int ServicesCount = 0;
            pFilterInterface.ServicesCount(out ServicesCount);
            for (int ServiceIndex = 0; ServiceIndex < ServicesCount; ServiceIndex++)
            {
                ushort prog;
                // Both buffers start with capacity MAX_SERVICE_NAME_LEN. The interface call fills
                // them through the StringBuilder references.
                StringBuilder serviceProvider = new StringBuilder(MAX_SERVICE_NAME_LEN);
                StringBuilder serviceName = new StringBuilder(MAX_SERVICE_NAME_LEN);
                pFilterInterface.GetServiceDescriptor (ServiceIndex, serviceProvider, serviceName, out prog);
                // The text is converted to UTF-16 bytes, read back as ASCII, and then trailing NUL
                // characters are trimmed. The service name goes through the same steps below.
                byte[] prov = System.Text.Encoding.Unicode.GetBytes(serviceProvider.ToString());
                string prov_str = System.Text.Encoding.ASCII.GetString(prov);
                string provider = prov_str.TrimEnd('\0');
                byte[] ser = System.Text.Encoding.Unicode.GetBytes(serviceName.ToString());
                string str = System.Text.Encoding.ASCII.GetString(ser);
                string name = str.TrimEnd('\0');
                ServiceDescriptorTriplet serviceDesc = new ServiceDescriptorTriplet();
                serviceDesc.Prog = prog;
                serviceDesc.ServiceName = name;
                serviceDesc.ServiceProvider = provider;
                serviceList.Add(serviceDesc);
            }
            return serviceList;
        }

        /// <summary>
        /// Lists (CA system id, PID) pairs from the filter by index. The count is read once, before
        /// the loop.
        /// </summary>
        public List<ConditionalAccessDescriptor> GetConditionalAccessDescriptor()
        {
            List<ConditionalAccessDescriptor> caList = new List<ConditionalAccessDescriptor>();
            int count = 0;
            pFilterInterface.GetCAIdAndPidCount(out count);
            ushort system_id = 0;
            ushort pid = 0;
            for (int i = 0; i < count; i++)
            {
                // system_id and pid are reused across iterations, but each descriptor receives its
                // own copy of the ushort values when they are assigned.
                pFilterInterface.GetCAIdAndPid (i, out system_id, out pid);
                ConditionalAccessDescriptor caDescriptor = new ConditionalAccessDescriptor();
                caDescriptor.system_id = system_id;
                caDescriptor.PID = pid;
                caList.Add(caDescriptor);
            }
            return caList;
        }

        /// <summary>
        /// Passes the filter's current transport stream bitrate straight through.
        /// </summary>
        public uint GetCurrentBitrate()
        {
            uint br = 0;
            pFilterInterface.GetCutrrentTSBitRate(out br);
            return br;
        }
        /// <summary>
        /// Returns the live list, not a copy, so changes made by a caller affect later
        /// UpdatePidBitrateList lookups.
        /// </summary>
        public List<TSInfo> ProgrameList
        {
            get { return m_progs; }
        }

        public PacketInfo PacketizationInfo
        {
            get {  return m_packetinf; }
        }

        /// <summary>
        /// Live list, so callers see in-place bitrate updates from later UpdatePidBitrateList
        /// calls.
        /// </summary>
        public List<PIDBitrate> BitrateByPidList
        {
            get { return m_BitrateByPid; }
        }

        /// <summary>
        /// Refreshes m_BitrateByPid from the filter's per-PID bitrate table. A PID already present
        /// only has its bitrate updated. A new PID is labeled once, when first seen, and that label
        /// is never revisited. The returned status is the one written by the last GetBitrateByPid
        /// call, or 0 when there is no interface or the table is empty.
        /// </summary>
        public uint UpdatePidBitrateList()
        {
            uint status = 0;
            uint count = 0;
            // A null interface returns 0 before any work and leaves the list untouched.
            if (pFilterInterface == null)
                return status;
            
            pFilterInterface.GetBitRateByPidTableCount(out count);

            for (int st = 0; st < count; st++)
            {
                uint pid = 0;
                uint bitrate = 0;
                // status is overwritten on each iteration, so only the last entry's status reaches
                // the caller.
                pFilterInterface.GetBitrateByPid((uint)st, out pid, out bitrate, out status);
                // Linear search by PID, so the cost grows with the number of tracked PIDs.
                PIDBitrate po = m_BitrateByPid.Find(o => o.PID == pid);
                if (po != null)
                {
                    // Existing entries keep their type, listed and baddata values. A PID first
                    // seen before GetInfo filled m_progs therefore keeps its earlier, more generic
                    // label.
                    po.bitrate = bitrate;
                }
                else
                {
                    // The NIT PID and PAT list are fetched again for every unseen PID, not once
                    // per refresh.
                    int nit = GetNITPid();
                    List<KeyValuePair<int, int>> pat = GetPATList();
                    PIDBitrate pb = new PIDBitrate(pid, bitrate, "", false, false);
                    bool listed = false;
                    // Every PAT entry is checked and the loop does not break, so a duplicate match
                    // just sets the same label again.
                    foreach (KeyValuePair<int, int> item in pat)
                    {
                        if (item.Key == pid)
                        {
                            pb.type = "PMT";
                            listed = true;
                        }
                    }
                    // This chain runs after the PAT check, so a PID that matched a PMT and is also
                    // 0, 1, 2 or the NIT PID gets the later label instead of "PMT". PIDs 0, 1 and
                    // 2 are tested before the NIT PID, so a NIT PID of 0 is still labeled "PAT".
                    if (pid == 0)
                    {
                        pb.type = "PAT";
                        listed = true;
                    }
                    else if (pid == 1)
                    {
                        pb.type = "CAT";
                        listed = true;
                    }
                    else if (pid == 2)
                    {
                        pb.type = "TSDT";
                        listed = true;
                    }
                    else if (pid == nit)
                    {
                        pb.type = "NIT";
                        listed = true;
                    }
                    // Table PIDs are added here, and the program and PMT searches below are
                    // skipped for them.
                    if (listed)
                    {
                        pb.listed = true;
                        m_BitrateByPid.Add(pb);
                    }
                    else
                    {
                        // Programs are searched in m_progs order and the first program with a
                        // match wins. Within a program, video is checked before audio, teletext
                        // and subtitles.
                        foreach (TSInfo info in m_progs)
                        {
                            List<TSVIdeoInfo> videoList = info.Video;
                            foreach (TSVIdeoInfo item in videoList)
                            {
                                // The stream PID is tested before its PCR PID. A video PID that
                                // also carries the PCR is therefore labeled "Video", not "PCR".
                                if (item.PID == pid)
                                {
                                    pb.type = "Video";
                                    listed = true;
                                    // Bad data is flagged only when the stream claims PES support
                                    // and reports its data not OK. A stream without PES support is
                                    // never flagged.
                                    if (item.IsPESSupported && item.IsDataOK == false)
                                        pb.baddata = true;
                                    break;
                                }
                                else if (item.PCR_PID == pid)
                                {
                                    pb.type = "PCR";
                                    listed = true;
                                    break;
                                }
                            }
                            // Breaking here ends the search over programs, so a PID shared between
                            // programs keeps the first program's label.
                            if (listed)
                                break;

                            List<TSAudioInfo> audioList = info.Audio;
                            foreach (TSAudioInfo item in audioList)
                            {
                                if (item.PID == pid)
                                {
                                    pb.type = "Audio";
                                    // The language is appended in parentheses when it is
                                    // non-empty, for example "Audio (eng)".
                                    if (item.Language != "")
                                        pb.type += " (" + item.Language + ")";
                                    listed = true;
                                    if (item.IsPESSupported && item.IsDataOK == false)
                                        pb.baddata = true;
                                    break;
                                }
                                else if (item.PCR_PID == pid)
                                {
                                    pb.type = "PCR";
                                    listed = true;
                                    break;
                                }
                            }
                            if (listed)
                                break;

                            // arrangeData can add the same PID to both TTX and Sub, when a private
                            // PES stream has a teletext descriptor of type 1 and another of type 2
                            // or 5. Teletext is checked first, so such a PID is labeled
                            // "Teletext".
                            List<TSTeletextInfo> ttxList = info.TTX;
                            foreach (TSTeletextInfo item in ttxList)
                            {
                                if (item.PID == pid)
                                {
                                    pb.type = "Teletext";
                                    if (item.Language != "")
                                        pb.type += " (" + item.Language + ")";
                                    listed = true;
                                    break;
                                }
                            }
                            if (listed)
                                break;

                            List<TSSubtitleInfo> subList = info.Sub;
                            foreach (TSSubtitleInfo item in subList)
                            {
                                if (item.PID == pid)
                                {
                                    pb.type = "Subtitles";

                                    // Types 1, 2 and 5 get the teletext suffix without a language,
                                    // whichever descriptor list produced the entry. This includes
                                    // a subtitling descriptor of type 1, which arrangeData also
                                    // accepts. Other types give labels such as "Subtitles (eng) -
                                    // DVB".
                                    if (item.Type == 1 || item.Type == 2 || item.Type == 5)
                                    {
                                        pb.type += " - teletext";
                                    }
                                    else
                                    {
                                        if (item.Language != "")
                                            pb.type += " (" + item.Language + ")";
                                        pb.type += " - DVB";
                                    }
                                    listed = true;
                                    break;
                                }
                            }
                            if (listed)
                                break;
                        }
                        // Fallback for PIDs that no program stream matched. It uses the PMT list,
                        // which may be the cached first build.
                        if (!listed)
                        {
                            foreach (var pmtProg in GetPMTList())
                            {
                                foreach (KeyValuePair<int, string> pmtPIDType in pmtProg)
                                {
                                    if (pmtPIDType.Key == pid)
                                    {
                                        pb.type = pmtPIDType.Value;
                                        listed = true;
                                        // This break leaves only the inner loop. The scan
                                        // continues through later programs, and a later match
                                        // overwrites the label.
                                        break;    
                                    }
                                }
                            }      
                        }
                        if (!listed)
                        {
                            // Last resort for well-known fixed PIDs, checked only after the
                            // program and PMT lookups fail.
                            if (pid == 0x1FFF)
                            {
                                pb.type = "NULL";
                                listed = true;
                            }
                            else if (pid == 0x11)
                            {
                                pb.type = "SDT,BAT,ST";
                                listed = true;
                            }
                            else if (pid == 0x12)
                            {
                                pb.type = "EIT,ST,CIT";
                                listed = true;
                            }
                            else if (pid == 0x14)
                            {
                                pb.type = "TDT,TOT,ST";
                                listed = true;
                            }
                        }
                        // Unlike the table PIDs above, these entries are added even when
                        // unmatched, with an empty type and listed left false.
                        if (listed)
                            pb.listed = true;
                        m_BitrateByPid.Add(pb);
                    }
                }
            }
            return status;

        }
        /// <summary>
        /// Reads the NIT through the filter, one pass per descriptor group. Index -1 is the
        /// network-level loop, and 0 up to the group count minus one are the transport-stream
        /// loops. Each pass fetches the network name, the service list and the three delivery
        /// system descriptors. Valid ones go into m_NitNetwork for -1 and into a new
        /// NitTSDescriptors otherwise. Nothing is cleared first, so a second call appends every
        /// transport stream again and adds more service entries to the network list.
        /// </summary>
        public void CollectNitData ()
        {
            int NitDescriptorGroupCount = 0;
            pFilterInterface.NitTSDescriptorListCount(out NitDescriptorGroupCount);
            // Starting at -1 makes the loop run count + 1 times. With a count of 0, only the
            // network-level pass runs.
            for (int n = -1; n < NitDescriptorGroupCount; n++)
            {
                // A NitTSDescriptors is created on the -1 pass too, but it is not stored on that
                // pass.
                NitTSDescriptors nitTS = new NitTSDescriptors();
                if (n >= 0)
                {
                    pFilterInterface.NitGetTsDescriptorListIds(n, out nitTS.transport_stream_id, out nitTS.original_network_id);
                }
                else
                {
                    // The second id returned for the network loop is discarded; only network_id is
                    // kept.
                    ushort oid = 0;
                    pFilterInterface.NitGetTsDescriptorListIds(n, out m_NitNetwork.network_id, out oid);
                }
                network_name_desc network_name;
                network_name = new network_name_desc();
                bool valid = false;
                // Descriptors are copied only when the interface sets valid. Otherwise the target
                // keeps its previous or default value.
                pFilterInterface.NitGetNetworkNameDescriptor(n, out network_name, out valid);
                if (valid)
                {
                    NetworkNameDescriptor net = new NetworkNameDescriptor();
                    net.network_name = network_name.network_name;
                    // n == -1 sends every descriptor to the network object. The same test is
                    // repeated for each descriptor kind below.
                    if (n == -1)
                        m_NitNetwork.NetworkName = net;
                    else
                        nitTS.NetworkName = net;
                }
                // Service list entries are always appended, never replaced, which is why repeated
                // calls accumulate them.
                int ServiceListCount = 0;
                pFilterInterface.NitGetServiceListDescriptorCount (n, out ServiceListCount);
                for (int i = 0; i < ServiceListCount; i++)
                {
                    service_list_desc serv_list = new service_list_desc();
                    pFilterInterface.NitGetServiceListDescriptor(n, i, out serv_list);
                    ServiceListDescriptor serv = new ServiceListDescriptor();
                    serv.service_id = serv_list.service_id;
                    serv.service_type = NITHelper.ServiceTypeToString(serv_list.service_type);
                    if (n == -1)
                        m_NitNetwork.ServiceList.Add(serv);
                    else
                        nitTS.ServiceList.Add(serv);
                }
                // The terrestrial, cable and satellite descriptors are each queried on every pass.
                // More than one can be valid, and all valid ones are kept.
                terrestial_delivery_system_desc terr;
                terr = new terrestial_delivery_system_desc();
                bool terrvalid = false;
                pFilterInterface.NitGetTerrestialDeliverySistemDescriptor(n, out terr, out terrvalid);
                if (terrvalid)
                {
                    TerrestialDeliverySystemDescriptor tD = new TerrestialDeliverySystemDescriptor();
                    tD.bandwidth = NITHelper.TerrestialBandwidthToString(terr.bandwidth);
                    // The raw centre_frequency is multiplied by 10 before it is stored; a raw
                    // 50000000 becomes 500000000. The other fields go through NITHelper lookups
                    // that turn codes into text.
                    tD.centre_frequency = terr.centre_frequency*10;
                    tD.code_rate_HP_stream = NITHelper.TerrestialCodeRateToString(terr.code_rate_HP_stream);
                    tD.code_rate_LP_stream = NITHelper.TerrestialCodeRateToString(terr.code_rate_LP_stream);
                    tD.constellation = NITHelper.TerrestialConstellationToString(terr.constellation);
                    tD.guard_interval = NITHelper.TerrestialGuardIntervalToString(terr.guard_interval);
                    tD.hierarchy_information = NITHelper.TerrestialHierarchyInfoToString(terr.hierarchy_information);
                    tD.MPE_FEC_indicator = terr.MPE_FEC_indicator;
                    tD.other_frequency_use = terr.other_frequency_use;
                    tD.priority = NITHelper.TerrestialPriorityToString(terr.priority);
                    tD.time_scalling_indicator = terr.time_scalling_indicator;
                    tD.transmission_mode = NITHelper.TerrestialTransmissionModeToString(terr.transmission_mode);
                    if (n == -1)
                        m_NitNetwork.TerrestialDeliverySystem = tD;
                    else
                        nitTS.TerrestialDeliverySystem = tD;
                }
                cable_delivery_system_desc cable;
                cable = new cable_delivery_system_desc();
                bool cablevalid = false;
                pFilterInterface.NitGetCableDeliverySistemDescriptor(n, out cable, out cablevalid);
                if (cablevalid)
                {
                    CableDeliverySystemDescriptor cD = new CableDeliverySystemDescriptor();
                    cD.FEC_inner = NITHelper.InnerFecToString(cable.FEC_inner);
                    cD.FEC_outer = NITHelper.OuterFECToString(cable.FEC_outer);
                    // Frequency and symbol rate are BCD-coded and decoded by NITHelper into
                    // floats; the examples there show the digit layout.
                    cD.frequency = NITHelper.CableBCDFrequencyToFloat(cable.frequency);
                    cD.modulation = NITHelper.CableModulationToString(cable.modulation);
                    cD.symbol_rate = NITHelper.SymbolRate(cable.symbol_rate);
                    if (n == -1)
                        m_NitNetwork.CableDeliverySystem = cD;
                    else
                        nitTS.CableDeliverySystem = cD;
                }
                satellite_delivery_system_desc sat;
                sat = new satellite_delivery_system_desc();
                bool satvalid = false;
                pFilterInterface.NitGetSatelliteDeliverySistemDescriptor(n, out sat, out satvalid);
                if (satvalid)
                {
                    SatelliteDeliverySystemDescriptor sD = new SatelliteDeliverySystemDescriptor();
                    sD.FEC_inner = NITHelper.InnerFecToString(sat.FEC_inner);
                    sD.frequency = NITHelper.SatelliteBCDFrequencyToFloat(sat.frequency);
                    sD.modulation_system = NITHelper.SatelliteModulationSystemToString(sat.modulation_system);
                    sD.modulation_type = NITHelper.SatelliteModulationTypeToString(sat.modulation_type);
                    // The orbital position is BCD too. west_east_flag is stored raw, and the
                    // decoded position is never negative, so the direction is only in the flag.
                    sD.orbital_position = NITHelper.OrbitalPositionBCDToFloat(sat.orbital_position);
                    sD.polarization = NITHelper.PolarizationToString(sat.polarization);
                    sD.rolloff = NITHelper.RollOffToString(sat.rolloff);
                    sD.symbol_rate = NITHelper.SymbolRate(sat.symbol_rate);
                    sD.west_east_flag = sat.west_east_flag;
                    if (n == -1)
                        m_NitNetwork.SatelliteDeliverySystem = sD;
                    else
                        nitTS.SatelliteDeliverySystem = sD;
                }
                // Only transport-stream passes are appended to m_NitTsList. The network pass has
                // already written straight into m_NitNetwork.
                if (n > -1)
                {
                    ushort tsId = 0;
                    ushort onId;
                    pFilterInterface.NitGetTsDescriptorListIds(n, out tsId, out onId);
                    m_NitTsList.Add(nitTS);
                }
            }
        }

        /// <summary>
        /// Set to true at the end of GetInfo. No code in this class resets it.
        /// </summary>
        public bool DataCollected;
        /// <summary>
        /// Fetches one stream's parsed data and, based on its stream type, appends entries to the
        /// given program's lists. Types 1, 2 and 27 give one video entry, and types 3, 4, 17 and
        /// 129 give one audio entry. Type 6 gives zero or more subtitle and teletext entries from
        /// its descriptors. Any other stream type adds nothing.
        /// </summary>
        private void arrangeData(int progIndex, int streamIndex, ref TSInfo ti)
        {
            parser_StreamInfo PSI = new parser_StreamInfo();
            // PSI supplies the PID, language, PCR PID, PES support and data flags that every
            // branch copies. Type-specific details come from a second interface call.
            pFilterInterface.GetParsedData(progIndex, streamIndex, ref  PSI);
            TSVIdeoInfo vinfo;
            parser_VideoInfo pvInfo;
            TSAudioInfo ainfo;
            parser_AudioInfo pAinfo;
            parser_SubtitleDesc pSinfo;

            // The cases match integers. 27 is 0x1B and 17 is 0x11, the same keys StreamTypDesc
            // labels "H264" and "LATM AAC", and 129 is 0x81.
            switch (PSI.StreamType)
            {
                case 1://none DVB
                case 2://none DVB
                case 27:
                    vinfo = new TSVIdeoInfo();
                    pvInfo = new parser_VideoInfo();
                    pFilterInterface.GetVideoInfo(progIndex, streamIndex, ref pvInfo);
                    vinfo.Type = PSI.StreamType;
                    vinfo.Language = PSI.Language;
                    vinfo.PID = PSI.PID;
                    vinfo.IsPESSupported = PSI.isPESSupported;
                    vinfo.IsDataOK = PSI.dataOK;
                    vinfo.Bitrate = pvInfo.Bitrate;
                    vinfo.AspectRatioX = pvInfo.ARorPARx;
                    vinfo.AspectRatioY = pvInfo.ARorPARy;
                    // A zero denominator skips the division and leaves AvgTimePerField at its
                    // default.
                    if (pvInfo.AvgTimePerFrameDenom != 0)
                        vinfo.AvgTimePerField = pvInfo.AvgTimePerFrameNom / pvInfo.AvgTimePerFrameDenom;
                    vinfo.Height = pvInfo.Height;
                    vinfo.InterlacedFlag = pvInfo.InterlacedIndicator;
                    vinfo.Level = pvInfo.Level;
                    vinfo.Profile = pvInfo.Profile;
                    vinfo.Width = pvInfo.Width;
                    // The PCR PID is stored per stream so that UpdatePidBitrateList can label a
                    // PID as "PCR".
                    vinfo.PCR_PID = PSI.PCR_PID;

                    ti.Video.Add(vinfo);

                    break;
                // Audio streams also record their PCR PID, so a program's PCR can be labeled even
                // when the program has no video entry.
                case 3://none DVB
                case 4://none DVB
                case 17://none DVB
                case 129://none DVB
                    ainfo = new TSAudioInfo();
                    pAinfo = new parser_AudioInfo();
                    pFilterInterface.GetAudioInfo(progIndex, streamIndex, ref pAinfo);
                    ainfo.Type = PSI.StreamType;
                    ainfo.Language = PSI.Language;
                    ainfo.PID = PSI.PID;
                    ainfo.IsPESSupported = PSI.isPESSupported;
                    ainfo.IsDataOK = PSI.dataOK;
                    // BoundSubLang starts empty. It is set only when the stream has at least one
                    // subtitling descriptor, from the first one (index 0); any further descriptors
                    // are ignored.
                    ainfo.BoundSubLang = "";
                    ainfo.Bitrate = pAinfo.Bitrate;
                    ainfo.MpegLayer = pAinfo.MpegLayer;
                    ainfo.NumberOfChannels = pAinfo.ChannelCount;
                    ainfo.SampFrequency = pAinfo.SampFrequency;
                    ainfo.PCR_PID = PSI.PCR_PID;
                    if (PSI.SubtitlingDescCount > 0)
                    {
                        pSinfo = new parser_SubtitleDesc();
                        pFilterInterface.GetSubDesc(progIndex, streamIndex, 0, ref pSinfo);
                        ainfo.BoundSubLang = pSinfo.Language;
                    }
                    ti.Audio.Add(ainfo);
                    break;
                // One PID can produce several entries here, one per accepted descriptor, all
                // sharing PSI.PID.
                case TSParser.PRIVATE_PES:
                    {
                        // Both counts come from PSI, so a stream with neither kind of descriptor
                        // adds no entries at all.
                        int SubtitleCount = PSI.SubtitlingDescCount;
                        int TtxCount = PSI.TeletextDescCount;

                        for (int SubtitleIndex = 0; SubtitleIndex < SubtitleCount; SubtitleIndex++)
                        {
                            parser_SubtitleDesc SubDesc = new parser_SubtitleDesc();
                            pFilterInterface.GetSubDesc(progIndex, streamIndex, SubtitleIndex, ref SubDesc);
                            // Only subtitling descriptor types 16 to 20, 32 to 35, and 1 become
                            // subtitle entries; others are skipped without notice. For example,
                            // type 0x14 (20) is kept and 0x15 (21) is not.
                            if ( ( SubDesc.Type >= 16 && SubDesc.Type <= 20 ) ||
                                 ( SubDesc.Type >= 32 && SubDesc.Type <= 35 )  ||
                                 SubDesc.Type == 1 )
                            {
                                TSSubtitleInfo sinfo = new TSSubtitleInfo();
                                sinfo.IsPESSupported = PSI.isPESSupported;
                                sinfo.IsDataOK = PSI.dataOK;
                                // An empty descriptor language falls back to the stream-level
                                // language from PSI.
                                if (SubDesc.Language.Length == 0)
                                    sinfo.Language = PSI.Language;
                                else
                                    sinfo.Language = SubDesc.Language;
                                sinfo.PID = PSI.PID;
                                sinfo.Type = SubDesc.Type;
                                ti.Sub.Add(sinfo);
                            }
                        }
                        // Teletext descriptors are processed after subtitling ones, so Sub entries
                        // made from type 2 or 5 teletext follow the DVB subtitle entries of the
                        // same stream.
                        for (int TtxIndex = 0; TtxIndex < TtxCount; TtxIndex++)
                        {
                            parser_TeletextDesc TtxDesc = new parser_TeletextDesc();
                            pFilterInterface.GetTtxDesc(progIndex, streamIndex, TtxIndex, ref TtxDesc);

                            // Teletext type 1 becomes a TTX entry. Types 2 and 5 become subtitle
                            // entries that also carry the magazine and page numbers. Any other
                            // type is dropped.
                            if (TtxDesc.Type == 1)
                            {
                                TSTeletextInfo tinfo = new TSTeletextInfo();
                                tinfo.IsPESSupported = PSI.isPESSupported;
                                tinfo.IsDataOK = PSI.dataOK;
                                if (TtxDesc.Language.Length == 0)
                                    tinfo.Language = PSI.Language;
                                else
                                    tinfo.Language = TtxDesc.Language;
                                tinfo.PID = PSI.PID;
                                tinfo.Type = TtxDesc.Type;
                                ti.TTX.Add(tinfo);
                            }
                            else if (TtxDesc.Type == 2 || TtxDesc.Type == 5)
                            {
                                TSSubtitleInfo sinfoTeletext = new TSSubtitleInfo();
                                sinfoTeletext.IsPESSupported = PSI.isPESSupported;
                                sinfoTeletext.IsDataOK = PSI.dataOK;
                                // Unlike the other branches, this path copies the descriptor
                                // language without falling back to PSI.Language, so it may be
                                // empty.
                                sinfoTeletext.Language = TtxDesc.Language;
                                sinfoTeletext.PID = PSI.PID;
                                sinfoTeletext.Type = TtxDesc.Type;
                                // Magazine and page numbers are stored only on these
                                // teletext-derived subtitle entries. DVB subtitle entries leave
                                // them at their defaults.
                                sinfoTeletext.TTXMAgNumber = TtxDesc.MagazineNumber;
                                sinfoTeletext.TTXPageNumber = TtxDesc.PageNumber;
                                ti.Sub.Add(sinfoTeletext);
                            }
                        }                    
                     }
                    break;
            }
        }

        /// <summary>
        /// Converts a numeric stream type to a readable label. Values 0x01 to 0x14 get fixed texts.
        /// Other values from 0x15 to 0x7F become "ISO/IEC 13818-1 Reserved", 0x80 to 0xFF become
        /// "User Private", and anything else keeps its decimal form. For example, 0x1B, which
        /// arrangeData treats as video, comes out as "ISO/IEC 13818-1 Reserved", and 256 comes out
        /// as "256".
        /// </summary>
        private string streamTypeToString(int type)
        {
            // The decimal text is the fallback for every value that no case or range below
            // replaces.
            string strType = type.ToString();
            switch (type)
            {
                case 0x01:
                    strType = "ISO/IEC 11172 Video";
                    break;
                case 0x02:
                    strType = "ISO/IEC 13818-2 Video";
                    break;
                case 0x03:
                    strType = "ISO/IEC 11172 Audio";
                    break;
                case 0x04:
                    strType = "ISO/IEC 13818-3 Audio";
                    break;
                case 0x05:
                    strType = "ISO/IEC 13818-1 private_sections";
                    break;
                case 0x06:
                    strType = "ISO/IEC 13818-1 PES packets containing private data";
                    break;
                case 0x07:
                    strType = "ISO/IEC 13522 MHEG";
                    break;
                case 0x08:
                    strType = "ISO/IEC 13818-1 Annex A DSM-CC";
                    break;
                case 0x09:
                    strType = "ITU-T Rec. H.222.1";
                    break;
                case 0x0A:
                    strType = "ISO/IEC 13818-6 type A";
                    break;
                case 0x0B:
                    strType = "ISO/IEC 13818-6 type B";
                    break;
                case 0x0C:
                    strType = "ISO/IEC 13818-6 type C";
                    break;
                case 0x0D:
                    strType = "ISO/IEC 13818-6 type D";
                    break;
                case 0x0E:
                    strType = "ISO/IEC 13818-1 auxiliary";
                    break;
                case 0x0F:
                    strType = "ISO/IEC 13818-7 Audio with ADTS transport syntax";
                    break;
                case 0x10:
                    strType = "ISO/IEC 14496-2 Visual";
                    break;
                case 0x11:
                    strType = "ISO/IEC 14496-3 Audio with the LATM transport syntax";
                    break;
                case 0x12:
                    strType = "ISO/IEC 14496-1 SL-packetized stream or FlexMux stream carried in PES packets";
                    break;
                case 0x13:
                    strType = "ISO/IEC 14496-1 SL-packetized stream or FlexMux stream carried in ISO/IEC14496_sections";
                    break;
                case 0x14:
                    strType = "ISO/IEC 13818-6 Synchronized Download Protocol";
                    break;
                // The ranges apply only to values not matched above. 0x00 matches neither range
                // and stays "0"; negative values also stay decimal.
                default:
                    if (type >= 0x15 && type <= 0x7F)
                    {
                        strType = "ISO/IEC 13818-1 Reserved";
                    }
                    else if (type >= 0x80 && type <= 0xFF)
                    {
                        strType = "User Private";
                    }
                    break;
            }
            return strType;
        }

        /// <summary>
        /// Static converters for NIT descriptor fields: lookups from small codes to text, plus
        /// decoders that read BCD-coded numbers nibble by nibble.
        /// </summary>
        public static class NITHelper
        {
            /// <summary>
            /// Splits a 32-bit value into eight 4-bit digits, most significant first. For example,
            /// 0x12345678 gives 1,2,3,4,5,6,7,8.
            /// </summary>
            static private byte[] UintToNibbles(uint num)
            {
                byte[] numArr = BitConverter.GetBytes(num);
                // GetBytes uses the machine's byte order. Reversing on little-endian hosts gives
                // big-endian order, so the nibble order is the same on every platform.
                if (BitConverter.IsLittleEndian)
                    Array.Reverse(numArr);
                byte[] nibbleArr = new byte[8];
                // Each pass handles one byte: its high nibble goes to the even slot and its low
                // nibble to the next odd slot.
                for (int i = 0; i < 8; i += 2)
                {
                    nibbleArr[i] =(byte) ((numArr[i / 2] & 0xF0) >> 4 );
                    nibbleArr[i+1] = (byte)(numArr[i / 2] & 0x0F);
                }
                return nibbleArr;
            }
            /// <summary>
            /// Reads the first four nibbles as the integer part and the last four as a four-digit
            /// fraction. For example, 0x03460000 gives nibbles 0,3,4,6,0,0,0,0 and returns 346.0,
            /// while 0x01234567 returns 123.4567, subject to float rounding. Nibbles are not
            /// range-checked, so a value above 9 enters the sum as is.
            /// </summary>
            static public float CableBCDFrequencyToFloat (uint freq)
            {
                byte[] bArr = UintToNibbles(freq);
                return (bArr[0] * 1000 + bArr[1] * 100 + bArr[2] * 10 + bArr[3]) + (bArr[4] * 1000 + bArr[5] * 100 + bArr[6] * 10 + bArr[7])/10000.0f;
            }
            /// <summary>
            /// Reads three integer digits and five fraction digits. For example, 0x01175030 gives
            /// nibbles 0,1,1,7,5,0,3,0 and returns 11 + 75030/100000 = 11.7503.
            /// </summary>
            static public float SatelliteBCDFrequencyToFloat (uint freq)
            {
                byte[] bArr = UintToNibbles(freq);
                return (bArr[0] * 100 + bArr[1] * 10 + bArr[2]) + ( bArr[3] * 10000 + bArr[4] * 1000 + bArr[5] * 100 + bArr[6] * 10 + bArr[7]) / 100000.0f;
            }
            /// <summary>
            /// The ushort widens to uint, so the top four nibbles are always 0 and only the low
            /// four are used: three integer digits and one tenth. For example, 0x0192 gives 19 +
            /// 2/10 = 19.2.
            /// </summary>
            static public float OrbitalPositionBCDToFloat (ushort orb)
            {
                byte[] bArr = UintToNibbles( orb );
                return (bArr[4] * 100 + bArr[5] * 10 + bArr[6]) + bArr[7] / 10.0f;
            }
            /// <summary>
            /// The first nibble is skipped. Nibbles 1 to 3 form the integer part and 4 to 7 a
            /// four-digit fraction. For example, 0x00275000 gives 0,0,2,7,5,0,0,0 and returns 27 +
            /// 5000/10000 = 27.5.
            /// </summary>
            static public float SymbolRate(uint sr)
            {
                byte[] bArr = UintToNibbles( sr);
                return (bArr[1] * 100 + bArr[2] * 10 + bArr[3]) + (bArr[4]*1000 + bArr[5] * 100 + bArr[6] * 10 + bArr[7]) / 10000.0f;
            }
            /// <summary>
            /// Maps the service type byte to text. 0, 9 and the range 28 to 0x7F give "reserved for
            /// future use", 0x80 to 0xFE give "user defined", and 18 to 21 and 0xFF give
            /// "reserved".
            /// </summary>
            static public string ServiceTypeToString ( byte type)
            {
                switch (type)
                {
                    case 0:
                        return "reserved for future use";
                    case 1:
                        return "digital television service";
                    case 2:
                        return "digital radio sound service";
                    case 3:
                        return "Teletext service";
                    case 4:
                        return "NVOD reference service";
                    case 5:
                        return "NVOD time-shifted service";
                    case 6:
                        return "mosaic service";
                    case 7:
                        return "FM radio service";
                    case 8:
                        return "DVB SRM service";
                    case 9:
                        return "reserved for future use";
                    case 10:
                        return "advanced codec digital radio sound service";
                    case 11:
                        return "advanced codec mosaic service";
                    case 0x0C:
                        return "data broadcast service";
                    case 13:
                        return "reserved for Common Interface Usage";
                    case 14:
                        return "RCS Map";
                    case 15:
                        return "RCS FLS";
                    case 16:
                        return "DVB MHP service";
                    case 17:
                        return "MPEG-2 HD digital television service";
                    case 18:
                    case 19:
                    case 20:
                    case 21:
                        return "reserved";
                    case 22:
                        return "advanced codec SD digital television service";
                    case 23:
                        return "advanced codec SD NVOD time-shifted service";
                    case 24:
                        return "advanced codec SD NVOD reference service";
                    case 25:
                        return "advanced codec HD digital television service";
                    case 26:
                        return "advanced codec HD NVOD time-shifted service";
                    case 27:
                        return "advanced codec HD NVOD reference service";
                    // type is a byte, so this branch covers 28 to 255, and the final else only
                    // catches 255.
                    default:
                        if (type >= 28 && type <= 0x7F)
                            return "reserved for future use";
                        else if (type >= 0x80 && type <= 0xFE)
                            return "user defined";
                        else
                            return "reserved";
                }
            }
            /// <summary>
            /// Values 0 to 2 have labels; any other byte gives "reserved".
            /// </summary>
            static public string OuterFECToString(byte fec)
            {
                switch (fec)
                {
                    case 0:
                        return "not defined";
                    case 1:
                        return "no outer FEC coding";
                    case 2:
                        return "RS(204/188)";
                    default:
                        return "reserved";
                }
            }
            /// <summary>
            /// Values 0 to 5 are labeled; 6 and above give "reserved".
            /// </summary>
            static public string CableModulationToString (byte modulation)
            {
                switch (modulation)
                {
                    case 0:
                        return "not defined";
                    case 1:
                        return "16-QAM";
                    case 2:
                        return "32-QAM";
                    case 3:
                        return "64-QAM";
                    case 4:
                        return "128-QAM";
                    case 5:
                        return "256-QAM";
                    default:
                        return "reserved";

                }
            }
            /// <summary>
            /// Codes 0 to 9 and 0xF have labels. 10 to 14 and anything above 15 give "reserved".
            /// </summary>
            static public string InnerFecToString ( byte fec )
            {
                switch (fec)
                {
                    case 0:
                        return "not defined";
                    case 1:
                        return "1/2 conv. code rate";
                    case 2:
                        return "2/3 conv. code rate";
                    case 3:
                        return "3/4 conv. code rate";
                    case 4:
                        return "5/6 conv. code rate";
                    case 5:
                        return "7/8 conv. code rate";
                    case 6:
                        return "8/9 conv. code rate";
                    case 7:
                        return "3/5 conv. code rate";
                    case 8:
                        return "4/5 conv. code rate";
                    case 9:
                        return "9/10 conv. code rate";
                    // 0xF is matched on its own, so the values 10 to 14 between 9 and 0xF fall to
                    // "reserved".
                    case 0xF:
                        return "no conv. Coding";
                    default:
                        return "reserved";
                }
            }
            /// <summary>
            /// Unlike most converters here, values outside 0 to 3 give an empty string rather than
            /// "reserved". The satellite modulation converters and TerrestialPriorityToString do
            /// the same for their own out-of-range values.
            /// </summary>
            static public string PolarizationToString ( byte pol)
            {
                switch (pol)
                {
                    case 0:
                        return "linear – horizontal";
                    case 1:
                        return "linear – vertical";
                    case 2:
                        return "Circular – left";
                    case 3:
                        return "Circular – right";
                    default:
                        return "";
                }
            }
            /// <summary>
            /// 3 gives "reserved" while 4 and above give an empty string, so callers can tell the
            /// two cases apart.
            /// </summary>
            static public string RollOffToString ( byte rolloff)
            {
                switch (rolloff)
                {
                    case 0:
                        return "α= 0,35";
                    case 1:
                        return "α= 0,25";
                    case 2:
                        return "α= 0,20";
                    case 3:
                        return "reserved";
                    default:
                        return "";
                }
            }
            static public string SatelliteModulationSystemToString (byte mod)
            {
                switch (mod)
                {
                    case 0:
                        return "DVB-S";
                    case 1:
                        return "DVB-S2";
                    default:
                        return "";
                }
            }
            static public string SatelliteModulationTypeToString(byte mod)
            {
                switch (mod)
                {
                    case 0:
                        return "Auto";
                    case 1:
                        return "QPSK";
                    case 2:
                        return "8PSK";
                    case 3:
                        return "16-QAM";
                    default:
                        return "";
                }
            }
            /// <summary>
            /// Values 4 and above give "Reserved for future use".
            /// </summary>
            static public string TerrestialBandwidthToString ( byte bw )
            {
                switch (bw)
                {
                    case 0:
                        return "8 MHz";
                    case 1:
                        return "7 MHz";
                    case 2:
                        return "6 MHz";
                    case 3:
                        return "5 MHz";
                    default:
                        return "Reserved for future use";
                }
            }
            static public string TerrestialPriorityToString ( byte pr )
            {
                switch (pr)
                {
                    case 0:
                        return "HP (high priority)";
                    case 1:
                        return "LP (low priority)";
                    default:
                        return "";
                }
            }
            /// <summary>
            /// Values 3 and above give "Reserved for future use".
            /// </summary>
            static public string TerrestialConstellationToString (byte cs)
            {
                switch (cs)
                {
                    case 0:
                        return "QPSK";
                    case 1:
                        return "16-QAM";
                    case 2:
                        return "64-QAM";
                    default:
                        return "Reserved for future use";
                }
            }
            /// <summary>
            /// Eight labels for 0 to 7. As the labels show, bit 2 selects native or in-depth
            /// interleaver and the low two bits select the alpha value: 5 is binary 101, giving
            /// in-depth with α = 1. Any other value gives "reserved".
            /// </summary>
            static public string TerrestialHierarchyInfoToString ( byte hi )
            {
                switch (hi)
                {
                    case 0:
                        return "non-hierarchical, native interleaver";
                    case 1:
                        return "α= 1, native interleaver";
                    case 2:
                        return "α= 2, native interleaver";
                    case 3:
                        return "α= 4, native interleaver";
                    case 4:
                        return "non-hierarchical, in-depth interleaver";
                    case 5:
                        return "α= 1, in-depth interleaver";
                    case 6:
                        return "α= 2, in-depth interleaver";
                    case 7:
                        return "α= 4, in-depth interleaver";
                    default:
                        return "reserved";
                }
            }
            /// <summary>
            /// Five labels for 0 to 4; everything else gives "reserved".
            /// </summary>
            static public string TerrestialCodeRateToString ( byte cr )
            {
                switch (cr)
                {
                    case 0:
                        return "1/2 ";
                    case 1:
                        return "2/3";
                    case 2:
                        return "3/4";
                    case 3:
                        return "5/6";
                    case 4:
                        return "7/8";
                    default:
                        return "reserved";
                }
            }
            /// <summary>
            /// Four labels for 0 to 3; everything else gives "reserved".
            /// </summary>
            static public string TerrestialGuardIntervalToString ( byte gi )
            {
                switch (gi)
                {
                    case 0:
                        return "1/32";
                    case 1:
                        return "1/16";
                    case 2:
                        return "1/8";
                    case 3:
                        return "1/4";
                    default:
                        return "reserved";
                }
            }
            /// <summary>
            /// Value 2 maps to "4k mode", after the 2k and 8k labels for 0 and 1. Values 3 and
            /// above give "reserved".
            /// </summary>
            static public string TerrestialTransmissionModeToString ( byte tm )
            {
                switch (tm)
                {
                    case 0:
                        return "2k mode";
                    case 1:
                        return "8k mode";
                    case 2 :
                        return "4k mode";
                    default:
                        return "reserved";
                }
            }
        }
    }
}
