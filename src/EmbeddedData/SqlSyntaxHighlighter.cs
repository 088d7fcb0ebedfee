/*
 * Colors SQL text in a DevExpress rich-edit document by running regular-expression searches over
 * it and passing the resulting token list to ApplySyntaxHighlight. The constructor fills a keyword
 * table from StringTable and EmbeddedResourceReader, stores the document and at once runs a first
 * pass; Execute and ForceExecute rerun the same full pass later. CollectTokens gathers function
 * matches first, then data types, keywords and plain text, and drops each later match that
 * overlaps a token already kept, so the order of the passes decides which color wins. The kept
 * tokens are sorted, and HandleGaps then inserts black filler tokens before, between and after
 * them before the list is applied.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using DevExpress.XtraRichEdit.API.Native;
using DevExpress.XtraRichEdit.Services;
using DevExpress.Office;

using System.Text.RegularExpressions;
using System.Windows.Controls;
using System.Windows;
using Zallevio.ControlLibrary.SQLEditor;

namespace EmbeddedData
{
    /// <summary>
    /// Implements the DevExpress ISyntaxHighlightService interface so the rich-edit API can ask for
    /// a recolor. Its whole state is the target document, five color settings and the keyword
    /// table. CollectTokens creates a new token list on each call, so a pass rebuilds every token
    /// and keeps nothing from the last one.
    /// </summary>
    class SqlSyntaxHighlighter : ISyntaxHighlightService
    {
        #region Fields

        /// <summary>
        /// Holds the whole document being highlighted, whatever the field name suggests. It is
        /// typed as Document but searched and colored as a SubDocument. Because it is readonly, one
        /// highlighter instance always works on the document it was built with.
        /// </summary>
        readonly Document documentRange;

        /// <summary>
        /// Used only in HandleGaps, for the filler tokens placed around the matched tokens, so text
        /// outside any match is painted black. Changing this color changes the default text color,
        /// not a color for SQL comments.
        /// </summary>
        SyntaxHighlightProperties comment = new SyntaxHighlightProperties() { ForeColor = Color.Black };
        /// <summary>
        /// Applied to matches of each entry in keywords during the third search pass.
        /// </summary>
        SyntaxHighlightProperties keyword = new SyntaxHighlightProperties() { ForeColor = Color.Blue };
        /// <summary>
        /// Applied in the second pass. A match is skipped wherever it overlaps a function token
        /// already collected, because only function tokens exist at that point.
        /// </summary>
        SyntaxHighlightProperties dataType = new SyntaxHighlightProperties() { ForeColor = Color.OrangeRed };
        /// <summary>
        /// Applied in the first pass with no overlap check, so function matches take priority over
        /// every later category.
        /// </summary>
        SyntaxHighlightProperties function = new SyntaxHighlightProperties() { ForeColor = Color.Green };
        /// <summary>
        /// Applied in the last pass, so a text match is kept only where no function, data type or
        /// keyword token already covers any part of it.
        /// </summary>
        SyntaxHighlightProperties text = new SyntaxHighlightProperties() { ForeColor = Color.Gray };

        /// <summary>
        /// Filled once in the constructor and read by CollectTokens, which runs one regex search
        /// per entry. Both the array length and every index written are read from
        /// EmbeddedResourceReader. Adding a keyword therefore needs a larger stored length as well
        /// as a new slot assignment.
        /// </summary>
        string[] keywords;

        #endregion
        #region Ctor

        /// <summary>
        /// Builds the keyword table, stores the document and then runs a first highlighting pass,
        /// so creating the object already recolors the document. The steps must stay in this order
        /// because Execute reads both the table and the stored document.
        /// </summary>
        public SqlSyntaxHighlighter(Document documentRange)
        {
            // The array length comes from EmbeddedResourceReader. Every assignment below must use
            // an index inside that length, otherwise the constructor throws
            // IndexOutOfRangeException before any highlighting happens.
            this.keywords = new string[EmbeddedResourceReader.ReadInt32(396)];

            // Each assignment pairs an index read from EmbeddedResourceReader with a keyword
            // string read from StringTable. CollectTokens searches keywords one after another, and
            // a keyword match that overlaps an earlier keyword's match is dropped. Slot order can
            // therefore change which text becomes a keyword token, though the color is the same
            // either way.
            this.keywords[EmbeddedResourceReader.ReadInt32(400)] = StringTable.ReadString(702);
            this.keywords[EmbeddedResourceReader.ReadInt32(404)] = StringTable.ReadString(715);
            this.keywords[EmbeddedResourceReader.ReadInt32(408)] = StringTable.ReadString(724);
            this.keywords[EmbeddedResourceReader.ReadInt32(412)] = StringTable.ReadString(737);
            this.keywords[EmbeddedResourceReader.ReadInt32(416)] = StringTable.ReadString(748);
            this.keywords[EmbeddedResourceReader.ReadInt32(420)] = StringTable.ReadString(755);
            this.keywords[EmbeddedResourceReader.ReadInt32(424)] = StringTable.ReadString(774);
            this.keywords[EmbeddedResourceReader.ReadInt32(428)] = StringTable.ReadString(789);
            this.keywords[EmbeddedResourceReader.ReadInt32(432)] = StringTable.ReadString(802);
            this.keywords[EmbeddedResourceReader.ReadInt32(436)] = StringTable.ReadString(809);
            this.keywords[EmbeddedResourceReader.ReadInt32(440)] = StringTable.ReadString(822);
            this.keywords[EmbeddedResourceReader.ReadInt32(444)] = StringTable.ReadString(843);
            this.keywords[EmbeddedResourceReader.ReadInt32(448)] = StringTable.ReadString(858);
            this.keywords[EmbeddedResourceReader.ReadInt32(452)] = StringTable.ReadString(869);
            this.keywords[EmbeddedResourceReader.ReadInt32(456)] = StringTable.ReadString(878);
            this.keywords[EmbeddedResourceReader.ReadInt32(460)] = StringTable.ReadString(885);
            this.keywords[EmbeddedResourceReader.ReadInt32(464)] = StringTable.ReadString(892);
            this.keywords[EmbeddedResourceReader.ReadInt32(468)] = StringTable.ReadString(899);
            this.keywords[EmbeddedResourceReader.ReadInt32(472)] = StringTable.ReadString(910);
            this.keywords[EmbeddedResourceReader.ReadInt32(476)] = StringTable.ReadString(927);
            this.keywords[EmbeddedResourceReader.ReadInt32(480)] = StringTable.ReadString(938);
            this.keywords[EmbeddedResourceReader.ReadInt32(484)] = StringTable.ReadString(945);
            this.keywords[EmbeddedResourceReader.ReadInt32(488)] = StringTable.ReadString(952);
            this.keywords[EmbeddedResourceReader.ReadInt32(492)] = StringTable.ReadString(965);
            this.keywords[EmbeddedResourceReader.ReadInt32(496)] = StringTable.ReadString(974);
            this.keywords[EmbeddedResourceReader.ReadInt32(500)] = StringTable.ReadString(991);
            this.keywords[EmbeddedResourceReader.ReadInt32(504)] = StringTable.ReadString(1000);
            this.keywords[EmbeddedResourceReader.ReadInt32(508)] = StringTable.ReadString(1009);
            this.keywords[EmbeddedResourceReader.ReadInt32(512)] = StringTable.ReadString(1026);
            this.keywords[EmbeddedResourceReader.ReadInt32(516)] = StringTable.ReadString(1031);
            this.keywords[EmbeddedResourceReader.ReadInt32(520)] = StringTable.ReadString(1042);
            this.keywords[EmbeddedResourceReader.ReadInt32(524)] = StringTable.ReadString(1055);
            this.keywords[EmbeddedResourceReader.ReadInt32(528)] = StringTable.ReadString(1068);
            this.keywords[EmbeddedResourceReader.ReadInt32(532)] = StringTable.ReadString(1075);
            this.keywords[EmbeddedResourceReader.ReadInt32(536)] = StringTable.ReadString(1086);
            this.keywords[EmbeddedResourceReader.ReadInt32(540)] = StringTable.ReadString(1091);
            this.keywords[EmbeddedResourceReader.ReadInt32(544)] = StringTable.ReadString(1112);
            this.keywords[EmbeddedResourceReader.ReadInt32(548)] = StringTable.ReadString(1123);
            this.keywords[EmbeddedResourceReader.ReadInt32(552)] = StringTable.ReadString(1136);
            this.keywords[EmbeddedResourceReader.ReadInt32(556)] = StringTable.ReadString(1151);
            this.keywords[EmbeddedResourceReader.ReadInt32(560)] = StringTable.ReadString(1166);
            this.keywords[EmbeddedResourceReader.ReadInt32(564)] = StringTable.ReadString(1181);
            this.keywords[EmbeddedResourceReader.ReadInt32(568)] = StringTable.ReadString(1202);
            this.keywords[EmbeddedResourceReader.ReadInt32(572)] = StringTable.ReadString(1207);
            this.keywords[EmbeddedResourceReader.ReadInt32(576)] = StringTable.ReadString(1222);
            this.keywords[EmbeddedResourceReader.ReadInt32(580)] = StringTable.ReadString(1227);
            this.keywords[EmbeddedResourceReader.ReadInt32(584)] = StringTable.ReadString(1246);
            this.keywords[EmbeddedResourceReader.ReadInt32(588)] = StringTable.ReadString(1259);
            this.keywords[EmbeddedResourceReader.ReadInt32(592)] = StringTable.ReadString(1270);
            this.keywords[EmbeddedResourceReader.ReadInt32(596)] = StringTable.ReadString(1279);
            this.keywords[EmbeddedResourceReader.ReadInt32(600)] = StringTable.ReadString(1284);
            this.keywords[EmbeddedResourceReader.ReadInt32(604)] = StringTable.ReadString(1297);
            this.keywords[EmbeddedResourceReader.ReadInt32(608)] = StringTable.ReadString(1306);
            this.keywords[EmbeddedResourceReader.ReadInt32(612)] = StringTable.ReadString(1317);
            this.keywords[EmbeddedResourceReader.ReadInt32(616)] = StringTable.ReadString(1336);
            this.keywords[EmbeddedResourceReader.ReadInt32(620)] = StringTable.ReadString(1341);
            this.keywords[EmbeddedResourceReader.ReadInt32(624)] = StringTable.ReadString(1346);
            this.keywords[EmbeddedResourceReader.ReadInt32(628)] = StringTable.ReadString(1361);
            this.keywords[EmbeddedResourceReader.ReadInt32(632)] = StringTable.ReadString(1372);
            this.keywords[EmbeddedResourceReader.ReadInt32(636)] = StringTable.ReadString(1383);
            this.keywords[EmbeddedResourceReader.ReadInt32(640)] = StringTable.ReadString(1398);
            this.keywords[EmbeddedResourceReader.ReadInt32(644)] = StringTable.ReadString(1411);
            this.keywords[EmbeddedResourceReader.ReadInt32(648)] = StringTable.ReadString(1426);
            this.keywords[EmbeddedResourceReader.ReadInt32(652)] = StringTable.ReadString(1441);
            this.keywords[EmbeddedResourceReader.ReadInt32(656)] = StringTable.ReadString(1448);
            this.keywords[EmbeddedResourceReader.ReadInt32(660)] = StringTable.ReadString(1463);
            this.keywords[EmbeddedResourceReader.ReadInt32(664)] = StringTable.ReadString(1476);
            this.keywords[EmbeddedResourceReader.ReadInt32(668)] = StringTable.ReadString(1487);
            this.keywords[EmbeddedResourceReader.ReadInt32(672)] = StringTable.ReadString(1498);
            this.keywords[EmbeddedResourceReader.ReadInt32(676)] = StringTable.ReadString(1515);
            this.keywords[EmbeddedResourceReader.ReadInt32(680)] = StringTable.ReadString(1530);
            this.keywords[EmbeddedResourceReader.ReadInt32(684)] = StringTable.ReadString(1551);
            this.keywords[EmbeddedResourceReader.ReadInt32(688)] = StringTable.ReadString(1564);
            this.keywords[EmbeddedResourceReader.ReadInt32(692)] = StringTable.ReadString(1579);
            this.keywords[EmbeddedResourceReader.ReadInt32(696)] = StringTable.ReadString(1598);
            this.keywords[EmbeddedResourceReader.ReadInt32(700)] = StringTable.ReadString(1611);
            this.keywords[EmbeddedResourceReader.ReadInt32(704)] = StringTable.ReadString(1624);
            this.keywords[EmbeddedResourceReader.ReadInt32(708)] = StringTable.ReadString(1637);
            this.keywords[EmbeddedResourceReader.ReadInt32(712)] = StringTable.ReadString(1646);
            this.keywords[EmbeddedResourceReader.ReadInt32(716)] = StringTable.ReadString(1653);
            this.keywords[EmbeddedResourceReader.ReadInt32(720)] = StringTable.ReadString(1662);
            this.keywords[EmbeddedResourceReader.ReadInt32(724)] = StringTable.ReadString(1677);
            this.keywords[EmbeddedResourceReader.ReadInt32(728)] = StringTable.ReadString(1682);
            this.keywords[EmbeddedResourceReader.ReadInt32(732)] = StringTable.ReadString(1695);
            this.keywords[EmbeddedResourceReader.ReadInt32(736)] = StringTable.ReadString(1712);
            this.keywords[EmbeddedResourceReader.ReadInt32(740)] = StringTable.ReadString(1721);
            this.keywords[EmbeddedResourceReader.ReadInt32(744)] = StringTable.ReadString(1732);
            this.keywords[EmbeddedResourceReader.ReadInt32(748)] = StringTable.ReadString(1749);
            this.keywords[EmbeddedResourceReader.ReadInt32(752)] = StringTable.ReadString(1762);
            this.keywords[EmbeddedResourceReader.ReadInt32(756)] = StringTable.ReadString(1777);
            this.keywords[EmbeddedResourceReader.ReadInt32(760)] = StringTable.ReadString(1786);
            this.keywords[EmbeddedResourceReader.ReadInt32(764)] = StringTable.ReadString(1799);
            this.keywords[EmbeddedResourceReader.ReadInt32(768)] = StringTable.ReadString(1814);
            this.keywords[EmbeddedResourceReader.ReadInt32(772)] = StringTable.ReadString(1829);
            this.keywords[EmbeddedResourceReader.ReadInt32(776)] = StringTable.ReadString(1838);
            this.keywords[EmbeddedResourceReader.ReadInt32(780)] = StringTable.ReadString(1845);
            this.keywords[EmbeddedResourceReader.ReadInt32(784)] = StringTable.ReadString(1862);
            this.keywords[EmbeddedResourceReader.ReadInt32(788)] = StringTable.ReadString(1875);
            this.keywords[EmbeddedResourceReader.ReadInt32(792)] = StringTable.ReadString(1884);
            this.keywords[EmbeddedResourceReader.ReadInt32(796)] = StringTable.ReadString(1895);
            this.keywords[EmbeddedResourceReader.ReadInt32(800)] = StringTable.ReadString(1904);
            this.keywords[EmbeddedResourceReader.ReadInt32(804)] = StringTable.ReadString(1913);
            this.keywords[EmbeddedResourceReader.ReadInt32(808)] = StringTable.ReadString(1934);
            this.keywords[EmbeddedResourceReader.ReadInt32(812)] = StringTable.ReadString(1951);
            this.keywords[EmbeddedResourceReader.ReadInt32(816)] = StringTable.ReadString(1968);
            this.keywords[EmbeddedResourceReader.ReadInt32(820)] = StringTable.ReadString(1985);
            this.keywords[EmbeddedResourceReader.ReadInt32(824)] = StringTable.ReadString(1996);
            this.keywords[EmbeddedResourceReader.ReadInt32(828)] = StringTable.ReadString(2009);
            this.keywords[EmbeddedResourceReader.ReadInt32(832)] = StringTable.ReadString(2020);
            this.keywords[EmbeddedResourceReader.ReadInt32(836)] = StringTable.ReadString(2029);
            this.keywords[EmbeddedResourceReader.ReadInt32(840)] = StringTable.ReadString(2038);
            this.keywords[EmbeddedResourceReader.ReadInt32(844)] = StringTable.ReadString(2047);
            this.keywords[EmbeddedResourceReader.ReadInt32(848)] = StringTable.ReadString(2056);
            this.keywords[EmbeddedResourceReader.ReadInt32(852)] = StringTable.ReadString(2067);
            this.keywords[EmbeddedResourceReader.ReadInt32(856)] = StringTable.ReadString(2080);
            this.keywords[EmbeddedResourceReader.ReadInt32(860)] = StringTable.ReadString(2091);
            this.keywords[EmbeddedResourceReader.ReadInt32(864)] = StringTable.ReadString(2102);
            this.keywords[EmbeddedResourceReader.ReadInt32(868)] = StringTable.ReadString(2113);
            this.keywords[EmbeddedResourceReader.ReadInt32(872)] = StringTable.ReadString(2124);
            this.keywords[EmbeddedResourceReader.ReadInt32(876)] = StringTable.ReadString(2141);
            this.keywords[EmbeddedResourceReader.ReadInt32(880)] = StringTable.ReadString(2150);
            this.keywords[EmbeddedResourceReader.ReadInt32(884)] = StringTable.ReadString(2167);
            this.keywords[EmbeddedResourceReader.ReadInt32(888)] = StringTable.ReadString(2184);
            this.keywords[EmbeddedResourceReader.ReadInt32(892)] = StringTable.ReadString(2189);
            this.keywords[EmbeddedResourceReader.ReadInt32(896)] = StringTable.ReadString(2196);
            this.keywords[EmbeddedResourceReader.ReadInt32(900)] = StringTable.ReadString(2211);
            this.keywords[EmbeddedResourceReader.ReadInt32(904)] = StringTable.ReadString(2228);
            this.keywords[EmbeddedResourceReader.ReadInt32(908)] = StringTable.ReadString(2237);
            this.keywords[EmbeddedResourceReader.ReadInt32(912)] = StringTable.ReadString(2262);
            this.keywords[EmbeddedResourceReader.ReadInt32(916)] = StringTable.ReadString(2277);
            this.keywords[EmbeddedResourceReader.ReadInt32(920)] = StringTable.ReadString(2284);
            this.keywords[EmbeddedResourceReader.ReadInt32(924)] = StringTable.ReadString(2297);
            this.keywords[EmbeddedResourceReader.ReadInt32(928)] = StringTable.ReadString(2312);
            this.keywords[EmbeddedResourceReader.ReadInt32(932)] = StringTable.ReadString(2333);
            this.keywords[EmbeddedResourceReader.ReadInt32(936)] = StringTable.ReadString(2340);
            this.keywords[EmbeddedResourceReader.ReadInt32(940)] = StringTable.ReadString(2359);
            this.keywords[EmbeddedResourceReader.ReadInt32(944)] = StringTable.ReadString(2374);
            this.keywords[EmbeddedResourceReader.ReadInt32(948)] = StringTable.ReadString(2401);
            this.keywords[EmbeddedResourceReader.ReadInt32(952)] = StringTable.ReadString(2416);
            this.keywords[EmbeddedResourceReader.ReadInt32(956)] = StringTable.ReadString(2435);
            this.keywords[EmbeddedResourceReader.ReadInt32(960)] = StringTable.ReadString(2456);
            this.keywords[EmbeddedResourceReader.ReadInt32(964)] = StringTable.ReadString(2463);
            this.keywords[EmbeddedResourceReader.ReadInt32(968)] = StringTable.ReadString(2478);
            this.keywords[EmbeddedResourceReader.ReadInt32(972)] = StringTable.ReadString(2495);
            this.keywords[EmbeddedResourceReader.ReadInt32(976)] = StringTable.ReadString(2516);
            this.keywords[EmbeddedResourceReader.ReadInt32(980)] = StringTable.ReadString(2529);
            this.keywords[EmbeddedResourceReader.ReadInt32(984)] = StringTable.ReadString(2546);
            this.keywords[EmbeddedResourceReader.ReadInt32(988)] = StringTable.ReadString(2563);
            this.keywords[EmbeddedResourceReader.ReadInt32(992)] = StringTable.ReadString(2572);
            this.keywords[EmbeddedResourceReader.ReadInt32(996)] = StringTable.ReadString(2583);
            this.keywords[EmbeddedResourceReader.ReadInt32(1000)] = StringTable.ReadString(2596);
            this.keywords[EmbeddedResourceReader.ReadInt32(1004)] = StringTable.ReadString(2603);
            this.keywords[EmbeddedResourceReader.ReadInt32(1008)] = StringTable.ReadString(2618);
            this.keywords[EmbeddedResourceReader.ReadInt32(1012)] = StringTable.ReadString(2631);
            this.keywords[EmbeddedResourceReader.ReadInt32(1016)] = StringTable.ReadString(2640);
            this.keywords[EmbeddedResourceReader.ReadInt32(1020)] = StringTable.ReadString(2647);
            this.keywords[EmbeddedResourceReader.ReadInt32(1024)] = StringTable.ReadString(2670);
            this.keywords[EmbeddedResourceReader.ReadInt32(1028)] = StringTable.ReadString(2683);
            this.keywords[EmbeddedResourceReader.ReadInt32(1032)] = StringTable.ReadString(2692);
            this.keywords[EmbeddedResourceReader.ReadInt32(1036)] = StringTable.ReadString(2709);
            this.keywords[EmbeddedResourceReader.ReadInt32(1040)] = StringTable.ReadString(2722);
            this.keywords[EmbeddedResourceReader.ReadInt32(1044)] = StringTable.ReadString(2733);
            this.keywords[EmbeddedResourceReader.ReadInt32(1048)] = StringTable.ReadString(2746);
            this.keywords[EmbeddedResourceReader.ReadInt32(1052)] = StringTable.ReadString(2757);
            this.keywords[EmbeddedResourceReader.ReadInt32(1056)] = StringTable.ReadString(2770);
            this.keywords[EmbeddedResourceReader.ReadInt32(1060)] = StringTable.ReadString(2779);
            this.keywords[EmbeddedResourceReader.ReadInt32(1064)] = StringTable.ReadString(2786);
            this.keywords[EmbeddedResourceReader.ReadInt32(1068)] = StringTable.ReadString(2795);
            this.keywords[EmbeddedResourceReader.ReadInt32(1072)] = StringTable.ReadString(2810);
            this.keywords[EmbeddedResourceReader.ReadInt32(1076)] = StringTable.ReadString(2821);
            this.keywords[EmbeddedResourceReader.ReadInt32(1080)] = StringTable.ReadString(2834);
            this.keywords[EmbeddedResourceReader.ReadInt32(1084)] = StringTable.ReadString(2845);
            this.keywords[EmbeddedResourceReader.ReadInt32(1088)] = StringTable.ReadString(2852);
            this.keywords[EmbeddedResourceReader.ReadInt32(1092)] = StringTable.ReadString(2865);
            this.keywords[EmbeddedResourceReader.ReadInt32(1096)] = StringTable.ReadString(2878);
            this.keywords[EmbeddedResourceReader.ReadInt32(1100)] = StringTable.ReadString(2893);
            this.keywords[EmbeddedResourceReader.ReadInt32(1104)] = StringTable.ReadString(2900);
            this.keywords[EmbeddedResourceReader.ReadInt32(1108)] = StringTable.ReadString(2915);
            this.keywords[EmbeddedResourceReader.ReadInt32(1112)] = StringTable.ReadString(2928);
            this.keywords[EmbeddedResourceReader.ReadInt32(1116)] = StringTable.ReadString(2941);
            this.keywords[EmbeddedResourceReader.ReadInt32(1120)] = StringTable.ReadString(2950);
            this.keywords[EmbeddedResourceReader.ReadInt32(1124)] = StringTable.ReadString(2963);
            this.keywords[EmbeddedResourceReader.ReadInt32(1128)] = StringTable.ReadString(2984);
            this.keywords[EmbeddedResourceReader.ReadInt32(1132)] = StringTable.ReadString(2997);
            this.keywords[EmbeddedResourceReader.ReadInt32(1136)] = StringTable.ReadString(3006);
            this.keywords[EmbeddedResourceReader.ReadInt32(1140)] = StringTable.ReadString(3025);
            this.keywords[EmbeddedResourceReader.ReadInt32(1144)] = StringTable.ReadString(3034);
            this.keywords[EmbeddedResourceReader.ReadInt32(1148)] = StringTable.ReadString(3041);
            this.keywords[EmbeddedResourceReader.ReadInt32(1152)] = StringTable.ReadString(3056);
            this.keywords[EmbeddedResourceReader.ReadInt32(1156)] = StringTable.ReadString(3077);
            this.keywords[EmbeddedResourceReader.ReadInt32(1160)] = StringTable.ReadString(3092);
            this.keywords[EmbeddedResourceReader.ReadInt32(1164)] = StringTable.ReadString(3117);
            this.keywords[EmbeddedResourceReader.ReadInt32(1168)] = StringTable.ReadString(3124);
            this.keywords[EmbeddedResourceReader.ReadInt32(1172)] = StringTable.ReadString(3135);
            this.keywords[EmbeddedResourceReader.ReadInt32(1176)] = StringTable.ReadString(3150);
            this.keywords[EmbeddedResourceReader.ReadInt32(1180)] = StringTable.ReadString(3175);
            this.keywords[EmbeddedResourceReader.ReadInt32(1184)] = StringTable.ReadString(3190);
            this.keywords[EmbeddedResourceReader.ReadInt32(1188)] = StringTable.ReadString(3201);
            this.keywords[EmbeddedResourceReader.ReadInt32(1192)] = StringTable.ReadString(3214);
            this.keywords[EmbeddedResourceReader.ReadInt32(1196)] = StringTable.ReadString(3237);
            this.keywords[EmbeddedResourceReader.ReadInt32(1200)] = StringTable.ReadString(3254);
            this.keywords[EmbeddedResourceReader.ReadInt32(1204)] = StringTable.ReadString(3267);
            this.keywords[EmbeddedResourceReader.ReadInt32(1208)] = StringTable.ReadString(3288);
            this.keywords[EmbeddedResourceReader.ReadInt32(1212)] = StringTable.ReadString(3315);
            this.keywords[EmbeddedResourceReader.ReadInt32(1216)] = StringTable.ReadString(3338);
            this.keywords[EmbeddedResourceReader.ReadInt32(1220)] = StringTable.ReadString(3353);
            this.keywords[EmbeddedResourceReader.ReadInt32(1224)] = StringTable.ReadString(3364);
            this.keywords[EmbeddedResourceReader.ReadInt32(1228)] = StringTable.ReadString(3391);
            this.keywords[EmbeddedResourceReader.ReadInt32(1232)] = StringTable.ReadString(3406);
            this.keywords[EmbeddedResourceReader.ReadInt32(1236)] = StringTable.ReadString(3427);
            this.keywords[EmbeddedResourceReader.ReadInt32(1240)] = StringTable.ReadString(3438);
            this.keywords[EmbeddedResourceReader.ReadInt32(1244)] = StringTable.ReadString(3455);
            this.keywords[EmbeddedResourceReader.ReadInt32(1248)] = StringTable.ReadString(3464);
            this.keywords[EmbeddedResourceReader.ReadInt32(1252)] = StringTable.ReadString(3487);
            this.keywords[EmbeddedResourceReader.ReadInt32(1256)] = StringTable.ReadString(3504);
            this.keywords[EmbeddedResourceReader.ReadInt32(1260)] = StringTable.ReadString(3521);
            this.keywords[EmbeddedResourceReader.ReadInt32(1264)] = StringTable.ReadString(3528);
            this.keywords[EmbeddedResourceReader.ReadInt32(1268)] = StringTable.ReadString(3545);
            this.keywords[EmbeddedResourceReader.ReadInt32(1272)] = StringTable.ReadString(3564);
            this.keywords[EmbeddedResourceReader.ReadInt32(1276)] = StringTable.ReadString(3571);
            this.keywords[EmbeddedResourceReader.ReadInt32(1280)] = StringTable.ReadString(3590);
            this.keywords[EmbeddedResourceReader.ReadInt32(1284)] = StringTable.ReadString(3607);
            this.keywords[EmbeddedResourceReader.ReadInt32(1288)] = StringTable.ReadString(3618);
            this.keywords[EmbeddedResourceReader.ReadInt32(1292)] = StringTable.ReadString(3639);
            this.keywords[EmbeddedResourceReader.ReadInt32(1296)] = StringTable.ReadString(3654);
            this.keywords[EmbeddedResourceReader.ReadInt32(1300)] = StringTable.ReadString(3677);
            this.keywords[EmbeddedResourceReader.ReadInt32(1304)] = StringTable.ReadString(3692);
            this.keywords[EmbeddedResourceReader.ReadInt32(1308)] = StringTable.ReadString(3709);
            this.keywords[EmbeddedResourceReader.ReadInt32(1312)] = StringTable.ReadString(3724);
            this.keywords[EmbeddedResourceReader.ReadInt32(1316)] = StringTable.ReadString(3735);
            this.keywords[EmbeddedResourceReader.ReadInt32(1320)] = StringTable.ReadString(3750);
            this.keywords[EmbeddedResourceReader.ReadInt32(1324)] = StringTable.ReadString(3763);
            this.keywords[EmbeddedResourceReader.ReadInt32(1328)] = StringTable.ReadString(3782);
            this.keywords[EmbeddedResourceReader.ReadInt32(1332)] = StringTable.ReadString(3797);
            this.keywords[EmbeddedResourceReader.ReadInt32(1336)] = StringTable.ReadString(3816);
            this.keywords[EmbeddedResourceReader.ReadInt32(1340)] = StringTable.ReadString(3833);
            this.keywords[EmbeddedResourceReader.ReadInt32(1344)] = StringTable.ReadString(3848);
            this.keywords[EmbeddedResourceReader.ReadInt32(1348)] = StringTable.ReadString(3859);
            this.keywords[EmbeddedResourceReader.ReadInt32(1352)] = StringTable.ReadString(3872);
            this.keywords[EmbeddedResourceReader.ReadInt32(1356)] = StringTable.ReadString(3897);
            this.keywords[EmbeddedResourceReader.ReadInt32(1360)] = StringTable.ReadString(3920);
            this.keywords[EmbeddedResourceReader.ReadInt32(1364)] = StringTable.ReadString(3929);
            this.keywords[EmbeddedResourceReader.ReadInt32(1368)] = StringTable.ReadString(3936);
            this.keywords[EmbeddedResourceReader.ReadInt32(1372)] = StringTable.ReadString(3957);
            this.keywords[EmbeddedResourceReader.ReadInt32(1376)] = StringTable.ReadString(3974);
            this.keywords[EmbeddedResourceReader.ReadInt32(1380)] = StringTable.ReadString(3983);
            this.keywords[EmbeddedResourceReader.ReadInt32(1384)] = StringTable.ReadString(3998);
            this.keywords[EmbeddedResourceReader.ReadInt32(1388)] = StringTable.ReadString(4007);
            this.keywords[EmbeddedResourceReader.ReadInt32(1392)] = StringTable.ReadString(4024);
            this.keywords[EmbeddedResourceReader.ReadInt32(1396)] = StringTable.ReadString(4039);
            this.keywords[EmbeddedResourceReader.ReadInt32(1400)] = StringTable.ReadString(4054);
            this.keywords[EmbeddedResourceReader.ReadInt32(1404)] = StringTable.ReadString(4069);
            this.keywords[EmbeddedResourceReader.ReadInt32(1408)] = StringTable.ReadString(4080);
            this.keywords[EmbeddedResourceReader.ReadInt32(1412)] = StringTable.ReadString(4101);
            this.keywords[EmbeddedResourceReader.ReadInt32(1416)] = StringTable.ReadString(4118);
            this.keywords[EmbeddedResourceReader.ReadInt32(1420)] = StringTable.ReadString(4125);
            this.keywords[EmbeddedResourceReader.ReadInt32(1424)] = StringTable.ReadString(4144);
            this.keywords[EmbeddedResourceReader.ReadInt32(1428)] = StringTable.ReadString(4167);
            this.keywords[EmbeddedResourceReader.ReadInt32(1432)] = StringTable.ReadString(4180);
            this.keywords[EmbeddedResourceReader.ReadInt32(1436)] = StringTable.ReadString(4193);
            this.keywords[EmbeddedResourceReader.ReadInt32(1440)] = StringTable.ReadString(4204);
            this.keywords[EmbeddedResourceReader.ReadInt32(1444)] = StringTable.ReadString(4223);
            this.keywords[EmbeddedResourceReader.ReadInt32(1448)] = StringTable.ReadString(4240);
            this.keywords[EmbeddedResourceReader.ReadInt32(1452)] = StringTable.ReadString(4253);
            this.keywords[EmbeddedResourceReader.ReadInt32(1456)] = StringTable.ReadString(4260);
            this.keywords[EmbeddedResourceReader.ReadInt32(1460)] = StringTable.ReadString(4281);
            this.keywords[EmbeddedResourceReader.ReadInt32(1464)] = StringTable.ReadString(4290);
            this.keywords[EmbeddedResourceReader.ReadInt32(1468)] = StringTable.ReadString(4303);
            this.keywords[EmbeddedResourceReader.ReadInt32(1472)] = StringTable.ReadString(4314);
            this.keywords[EmbeddedResourceReader.ReadInt32(1476)] = StringTable.ReadString(4325);
            this.keywords[EmbeddedResourceReader.ReadInt32(1480)] = StringTable.ReadString(4334);
            this.keywords[EmbeddedResourceReader.ReadInt32(1484)] = StringTable.ReadString(4355);
            this.keywords[EmbeddedResourceReader.ReadInt32(1488)] = StringTable.ReadString(4364);
            this.keywords[EmbeddedResourceReader.ReadInt32(1492)] = StringTable.ReadString(4373);
            this.keywords[EmbeddedResourceReader.ReadInt32(1496)] = StringTable.ReadString(4380);
            this.keywords[EmbeddedResourceReader.ReadInt32(1500)] = StringTable.ReadString(4399);
            this.keywords[EmbeddedResourceReader.ReadInt32(1504)] = StringTable.ReadString(4410);
            this.keywords[EmbeddedResourceReader.ReadInt32(1508)] = StringTable.ReadString(4421);
            this.keywords[EmbeddedResourceReader.ReadInt32(1512)] = StringTable.ReadString(4436);
            this.keywords[EmbeddedResourceReader.ReadInt32(1516)] = StringTable.ReadString(4449);
            this.keywords[EmbeddedResourceReader.ReadInt32(1520)] = StringTable.ReadString(4458);
            this.keywords[EmbeddedResourceReader.ReadInt32(1524)] = StringTable.ReadString(4475);
            this.keywords[EmbeddedResourceReader.ReadInt32(1528)] = StringTable.ReadString(4492);
            this.keywords[EmbeddedResourceReader.ReadInt32(1532)] = StringTable.ReadString(4501);
            this.keywords[EmbeddedResourceReader.ReadInt32(1536)] = StringTable.ReadString(4512);
            this.keywords[EmbeddedResourceReader.ReadInt32(1540)] = StringTable.ReadString(4523);
            this.keywords[EmbeddedResourceReader.ReadInt32(1544)] = StringTable.ReadString(4536);
            this.keywords[EmbeddedResourceReader.ReadInt32(1548)] = StringTable.ReadString(4549);
            this.keywords[EmbeddedResourceReader.ReadInt32(1552)] = StringTable.ReadString(4578);
            this.keywords[EmbeddedResourceReader.ReadInt32(1556)] = StringTable.ReadString(4593);
            this.keywords[EmbeddedResourceReader.ReadInt32(1560)] = StringTable.ReadString(4608);
            this.keywords[EmbeddedResourceReader.ReadInt32(1564)] = StringTable.ReadString(4623);
            this.keywords[EmbeddedResourceReader.ReadInt32(1568)] = StringTable.ReadString(4628);
            this.keywords[EmbeddedResourceReader.ReadInt32(1572)] = StringTable.ReadString(4637);
            this.keywords[EmbeddedResourceReader.ReadInt32(1576)] = StringTable.ReadString(4656);
            this.keywords[EmbeddedResourceReader.ReadInt32(1580)] = StringTable.ReadString(4667);
            this.keywords[EmbeddedResourceReader.ReadInt32(1584)] = StringTable.ReadString(4686);
            this.keywords[EmbeddedResourceReader.ReadInt32(1588)] = StringTable.ReadString(4697);
            this.keywords[EmbeddedResourceReader.ReadInt32(1592)] = StringTable.ReadString(4708);
            this.keywords[EmbeddedResourceReader.ReadInt32(1596)] = StringTable.ReadString(4725);
            this.keywords[EmbeddedResourceReader.ReadInt32(1600)] = StringTable.ReadString(4744);
            this.keywords[EmbeddedResourceReader.ReadInt32(1604)] = StringTable.ReadString(4759);
            this.keywords[EmbeddedResourceReader.ReadInt32(1608)] = StringTable.ReadString(4788);
            this.keywords[EmbeddedResourceReader.ReadInt32(1612)] = StringTable.ReadString(4805);
            this.keywords[EmbeddedResourceReader.ReadInt32(1616)] = StringTable.ReadString(4818);
            this.keywords[EmbeddedResourceReader.ReadInt32(1620)] = StringTable.ReadString(4833);
            this.keywords[EmbeddedResourceReader.ReadInt32(1624)] = StringTable.ReadString(4842);
            this.keywords[EmbeddedResourceReader.ReadInt32(1628)] = StringTable.ReadString(4855);
            this.keywords[EmbeddedResourceReader.ReadInt32(1632)] = StringTable.ReadString(4870);
            this.keywords[EmbeddedResourceReader.ReadInt32(1636)] = StringTable.ReadString(4881);
            this.keywords[EmbeddedResourceReader.ReadInt32(1640)] = StringTable.ReadString(4886);
            this.keywords[EmbeddedResourceReader.ReadInt32(1644)] = StringTable.ReadString(4907);
            this.keywords[EmbeddedResourceReader.ReadInt32(1648)] = StringTable.ReadString(4918);
            this.keywords[EmbeddedResourceReader.ReadInt32(1652)] = StringTable.ReadString(4939);
            this.keywords[EmbeddedResourceReader.ReadInt32(1656)] = StringTable.ReadString(4956);
            this.keywords[EmbeddedResourceReader.ReadInt32(1660)] = StringTable.ReadString(4967);
            this.keywords[EmbeddedResourceReader.ReadInt32(1664)] = StringTable.ReadString(4976);
            this.keywords[EmbeddedResourceReader.ReadInt32(1668)] = StringTable.ReadString(4991);
            this.keywords[EmbeddedResourceReader.ReadInt32(1672)] = StringTable.ReadString(5006);
            this.keywords[EmbeddedResourceReader.ReadInt32(1676)] = StringTable.ReadString(5021);
            this.keywords[EmbeddedResourceReader.ReadInt32(1680)] = StringTable.ReadString(5030);
            this.keywords[EmbeddedResourceReader.ReadInt32(1684)] = StringTable.ReadString(5045);
            this.keywords[EmbeddedResourceReader.ReadInt32(1688)] = StringTable.ReadString(5058);
            this.keywords[EmbeddedResourceReader.ReadInt32(1692)] = StringTable.ReadString(5067);
            this.keywords[EmbeddedResourceReader.ReadInt32(1696)] = StringTable.ReadString(5082);
            this.keywords[EmbeddedResourceReader.ReadInt32(1700)] = StringTable.ReadString(5101);
            this.keywords[EmbeddedResourceReader.ReadInt32(1704)] = StringTable.ReadString(5124);
            this.keywords[EmbeddedResourceReader.ReadInt32(1708)] = StringTable.ReadString(5129);
            this.keywords[EmbeddedResourceReader.ReadInt32(1712)] = StringTable.ReadString(5138);
            this.keywords[EmbeddedResourceReader.ReadInt32(1716)] = StringTable.ReadString(5147);
            this.keywords[EmbeddedResourceReader.ReadInt32(1720)] = StringTable.ReadString(5162);
            this.keywords[EmbeddedResourceReader.ReadInt32(1724)] = StringTable.ReadString(5177);
            this.keywords[EmbeddedResourceReader.ReadInt32(1728)] = StringTable.ReadString(5184);
            this.keywords[EmbeddedResourceReader.ReadInt32(1732)] = StringTable.ReadString(5197);
            this.keywords[EmbeddedResourceReader.ReadInt32(1736)] = StringTable.ReadString(5204);
            this.keywords[EmbeddedResourceReader.ReadInt32(1740)] = StringTable.ReadString(5223);
            this.keywords[EmbeddedResourceReader.ReadInt32(1744)] = StringTable.ReadString(5240);
            this.keywords[EmbeddedResourceReader.ReadInt32(1748)] = StringTable.ReadString(5257);
            this.keywords[EmbeddedResourceReader.ReadInt32(1752)] = StringTable.ReadString(5274);
            this.keywords[EmbeddedResourceReader.ReadInt32(1756)] = StringTable.ReadString(5289);
            this.keywords[EmbeddedResourceReader.ReadInt32(1760)] = StringTable.ReadString(5302);
            this.keywords[EmbeddedResourceReader.ReadInt32(1764)] = StringTable.ReadString(5313);
            this.keywords[EmbeddedResourceReader.ReadInt32(1768)] = StringTable.ReadString(5322);
            this.keywords[EmbeddedResourceReader.ReadInt32(1772)] = StringTable.ReadString(5333);
            this.keywords[EmbeddedResourceReader.ReadInt32(1776)] = StringTable.ReadString(5344);
            this.keywords[EmbeddedResourceReader.ReadInt32(1780)] = StringTable.ReadString(5359);
            this.keywords[EmbeddedResourceReader.ReadInt32(1784)] = StringTable.ReadString(5376);
            this.keywords[EmbeddedResourceReader.ReadInt32(1788)] = StringTable.ReadString(5387);
            this.keywords[EmbeddedResourceReader.ReadInt32(1792)] = StringTable.ReadString(5394);
            this.keywords[EmbeddedResourceReader.ReadInt32(1796)] = StringTable.ReadString(5405);
            this.keywords[EmbeddedResourceReader.ReadInt32(1800)] = StringTable.ReadString(5424);
            this.keywords[EmbeddedResourceReader.ReadInt32(1804)] = StringTable.ReadString(5431);
            this.keywords[EmbeddedResourceReader.ReadInt32(1808)] = StringTable.ReadString(5444);
            this.keywords[EmbeddedResourceReader.ReadInt32(1812)] = StringTable.ReadString(5459);
            this.keywords[EmbeddedResourceReader.ReadInt32(1816)] = StringTable.ReadString(5472);
            this.keywords[EmbeddedResourceReader.ReadInt32(1820)] = StringTable.ReadString(5487);
            this.keywords[EmbeddedResourceReader.ReadInt32(1824)] = StringTable.ReadString(5504);
            this.keywords[EmbeddedResourceReader.ReadInt32(1828)] = StringTable.ReadString(5507);
            this.keywords[EmbeddedResourceReader.ReadInt32(1832)] = StringTable.ReadString(5518);
            this.keywords[EmbeddedResourceReader.ReadInt32(1836)] = StringTable.ReadString(5537);
            this.keywords[EmbeddedResourceReader.ReadInt32(1840)] = StringTable.ReadString(5556);
            this.keywords[EmbeddedResourceReader.ReadInt32(1844)] = StringTable.ReadString(5569);
            this.keywords[EmbeddedResourceReader.ReadInt32(1848)] = StringTable.ReadString(5590);
            this.keywords[EmbeddedResourceReader.ReadInt32(1852)] = StringTable.ReadString(5603);
            this.keywords[EmbeddedResourceReader.ReadInt32(1856)] = StringTable.ReadString(5622);
            this.keywords[EmbeddedResourceReader.ReadInt32(1860)] = StringTable.ReadString(5631);
            this.keywords[EmbeddedResourceReader.ReadInt32(1864)] = StringTable.ReadString(5642);
            this.keywords[EmbeddedResourceReader.ReadInt32(1868)] = StringTable.ReadString(5651);
            this.keywords[EmbeddedResourceReader.ReadInt32(1872)] = StringTable.ReadString(5660);
            this.keywords[EmbeddedResourceReader.ReadInt32(1876)] = StringTable.ReadString(5663);
            this.keywords[EmbeddedResourceReader.ReadInt32(1880)] = StringTable.ReadString(5672);
            this.keywords[EmbeddedResourceReader.ReadInt32(1884)] = StringTable.ReadString(5687);
            this.keywords[EmbeddedResourceReader.ReadInt32(1888)] = StringTable.ReadString(5702);
            this.keywords[EmbeddedResourceReader.ReadInt32(1892)] = StringTable.ReadString(5725);
            this.keywords[EmbeddedResourceReader.ReadInt32(1896)] = StringTable.ReadString(5744);
            this.keywords[EmbeddedResourceReader.ReadInt32(1900)] = StringTable.ReadString(5763);
            this.keywords[EmbeddedResourceReader.ReadInt32(1904)] = StringTable.ReadString(5778);
            this.keywords[EmbeddedResourceReader.ReadInt32(1908)] = StringTable.ReadString(5797);
            this.keywords[EmbeddedResourceReader.ReadInt32(1912)] = StringTable.ReadString(5814);
            this.keywords[EmbeddedResourceReader.ReadInt32(1916)] = StringTable.ReadString(5837);
            this.keywords[EmbeddedResourceReader.ReadInt32(1920)] = StringTable.ReadString(5852);
            this.keywords[EmbeddedResourceReader.ReadInt32(1924)] = StringTable.ReadString(5867);
            this.keywords[EmbeddedResourceReader.ReadInt32(1928)] = StringTable.ReadString(5890);
            this.keywords[EmbeddedResourceReader.ReadInt32(1932)] = StringTable.ReadString(5907);
            this.keywords[EmbeddedResourceReader.ReadInt32(1936)] = StringTable.ReadString(5916);
            this.keywords[EmbeddedResourceReader.ReadInt32(1940)] = StringTable.ReadString(5935);
            this.keywords[EmbeddedResourceReader.ReadInt32(1944)] = StringTable.ReadString(5942);
            this.keywords[EmbeddedResourceReader.ReadInt32(1948)] = StringTable.ReadString(5955);
            this.keywords[EmbeddedResourceReader.ReadInt32(1952)] = StringTable.ReadString(5982);
            this.keywords[EmbeddedResourceReader.ReadInt32(1956)] = StringTable.ReadString(5999);
            this.keywords[EmbeddedResourceReader.ReadInt32(1960)] = StringTable.ReadString(6014);
            this.keywords[EmbeddedResourceReader.ReadInt32(1964)] = StringTable.ReadString(6025);
            this.keywords[EmbeddedResourceReader.ReadInt32(1968)] = StringTable.ReadString(6042);
            this.keywords[EmbeddedResourceReader.ReadInt32(1972)] = StringTable.ReadString(6053);
            this.keywords[EmbeddedResourceReader.ReadInt32(1976)] = StringTable.ReadString(6064);
            this.keywords[EmbeddedResourceReader.ReadInt32(1980)] = StringTable.ReadString(6077);
            this.keywords[EmbeddedResourceReader.ReadInt32(1984)] = StringTable.ReadString(6092);
            this.keywords[EmbeddedResourceReader.ReadInt32(1988)] = StringTable.ReadString(6101);
            this.keywords[EmbeddedResourceReader.ReadInt32(1992)] = StringTable.ReadString(6110);
            this.keywords[EmbeddedResourceReader.ReadInt32(1996)] = StringTable.ReadString(6123);
            this.keywords[EmbeddedResourceReader.ReadInt32(2000)] = StringTable.ReadString(6132);
            this.keywords[EmbeddedResourceReader.ReadInt32(2004)] = StringTable.ReadString(6147);
            this.keywords[EmbeddedResourceReader.ReadInt32(2008)] = StringTable.ReadString(6164);
            this.keywords[EmbeddedResourceReader.ReadInt32(2012)] = StringTable.ReadString(6189);
            this.keywords[EmbeddedResourceReader.ReadInt32(2016)] = StringTable.ReadString(6208);
            this.keywords[EmbeddedResourceReader.ReadInt32(2020)] = StringTable.ReadString(6225);
            this.keywords[EmbeddedResourceReader.ReadInt32(2024)] = StringTable.ReadString(6246);
            this.keywords[EmbeddedResourceReader.ReadInt32(2028)] = StringTable.ReadString(6265);
            this.keywords[EmbeddedResourceReader.ReadInt32(2032)] = StringTable.ReadString(6274);
            this.keywords[EmbeddedResourceReader.ReadInt32(2036)] = StringTable.ReadString(6285);
            this.keywords[EmbeddedResourceReader.ReadInt32(2040)] = StringTable.ReadString(6300);
            this.keywords[EmbeddedResourceReader.ReadInt32(2044)] = StringTable.ReadString(6313);
            this.keywords[EmbeddedResourceReader.ReadInt32(2048)] = StringTable.ReadString(6328);
            this.keywords[EmbeddedResourceReader.ReadInt32(2052)] = StringTable.ReadString(6339);
            this.keywords[EmbeddedResourceReader.ReadInt32(2056)] = StringTable.ReadString(6350);
            this.keywords[EmbeddedResourceReader.ReadInt32(2060)] = StringTable.ReadString(6361);
            this.keywords[EmbeddedResourceReader.ReadInt32(2064)] = StringTable.ReadString(6372);
            this.keywords[EmbeddedResourceReader.ReadInt32(2068)] = StringTable.ReadString(6383);
            this.keywords[EmbeddedResourceReader.ReadInt32(2072)] = StringTable.ReadString(6390);
            this.keywords[EmbeddedResourceReader.ReadInt32(2076)] = StringTable.ReadString(6403);
            this.keywords[EmbeddedResourceReader.ReadInt32(2080)] = StringTable.ReadString(6416);
            this.keywords[EmbeddedResourceReader.ReadInt32(2084)] = StringTable.ReadString(6427);
            this.keywords[EmbeddedResourceReader.ReadInt32(2088)] = StringTable.ReadString(6440);
            this.keywords[EmbeddedResourceReader.ReadInt32(2092)] = StringTable.ReadString(6451);
            this.keywords[EmbeddedResourceReader.ReadInt32(2096)] = StringTable.ReadString(6468);
            this.keywords[EmbeddedResourceReader.ReadInt32(2100)] = StringTable.ReadString(6477);
            this.keywords[EmbeddedResourceReader.ReadInt32(2104)] = StringTable.ReadString(6484);
            this.keywords[EmbeddedResourceReader.ReadInt32(2108)] = StringTable.ReadString(6501);
            this.keywords[EmbeddedResourceReader.ReadInt32(2112)] = StringTable.ReadString(6514);
            this.keywords[EmbeddedResourceReader.ReadInt32(2116)] = StringTable.ReadString(6525);
            this.keywords[EmbeddedResourceReader.ReadInt32(2120)] = StringTable.ReadString(6538);
            this.keywords[EmbeddedResourceReader.ReadInt32(2124)] = StringTable.ReadString(6551);
            this.keywords[EmbeddedResourceReader.ReadInt32(2128)] = StringTable.ReadString(6566);
            this.keywords[EmbeddedResourceReader.ReadInt32(2132)] = StringTable.ReadString(6581);
            this.keywords[EmbeddedResourceReader.ReadInt32(2136)] = StringTable.ReadString(6604);
            this.keywords[EmbeddedResourceReader.ReadInt32(2140)] = StringTable.ReadString(6627);
            this.keywords[EmbeddedResourceReader.ReadInt32(2144)] = StringTable.ReadString(6650);
            this.keywords[EmbeddedResourceReader.ReadInt32(2148)] = StringTable.ReadString(6677);
            this.keywords[EmbeddedResourceReader.ReadInt32(2152)] = StringTable.ReadString(6696);
            this.keywords[EmbeddedResourceReader.ReadInt32(2156)] = StringTable.ReadString(6709);
            this.keywords[EmbeddedResourceReader.ReadInt32(2160)] = StringTable.ReadString(6722);
            this.keywords[EmbeddedResourceReader.ReadInt32(2164)] = StringTable.ReadString(6747);
            this.keywords[EmbeddedResourceReader.ReadInt32(2168)] = StringTable.ReadString(6764);
            this.keywords[EmbeddedResourceReader.ReadInt32(2172)] = StringTable.ReadString(6783);
            this.keywords[EmbeddedResourceReader.ReadInt32(2176)] = StringTable.ReadString(6798);
            this.keywords[EmbeddedResourceReader.ReadInt32(2180)] = StringTable.ReadString(6811);
            this.keywords[EmbeddedResourceReader.ReadInt32(2184)] = StringTable.ReadString(6828);
            this.keywords[EmbeddedResourceReader.ReadInt32(2188)] = StringTable.ReadString(6841);
            this.keywords[EmbeddedResourceReader.ReadInt32(2192)] = StringTable.ReadString(6856);
            this.keywords[EmbeddedResourceReader.ReadInt32(2196)] = StringTable.ReadString(6881);
            this.keywords[EmbeddedResourceReader.ReadInt32(2200)] = StringTable.ReadString(6894);
            this.keywords[EmbeddedResourceReader.ReadInt32(2204)] = StringTable.ReadString(6909);
            this.keywords[EmbeddedResourceReader.ReadInt32(2208)] = StringTable.ReadString(6930);
            this.keywords[EmbeddedResourceReader.ReadInt32(2212)] = StringTable.ReadString(6961);
            this.keywords[EmbeddedResourceReader.ReadInt32(2216)] = StringTable.ReadString(6980);
            this.keywords[EmbeddedResourceReader.ReadInt32(2220)] = StringTable.ReadString(7001);
            this.keywords[EmbeddedResourceReader.ReadInt32(2224)] = StringTable.ReadString(7014);
            this.keywords[EmbeddedResourceReader.ReadInt32(2228)] = StringTable.ReadString(7027);
            this.keywords[EmbeddedResourceReader.ReadInt32(2232)] = StringTable.ReadString(7036);
            this.keywords[EmbeddedResourceReader.ReadInt32(2236)] = StringTable.ReadString(7055);
            this.keywords[EmbeddedResourceReader.ReadInt32(2240)] = StringTable.ReadString(7062);
            this.keywords[EmbeddedResourceReader.ReadInt32(2244)] = StringTable.ReadString(7081);
            this.keywords[EmbeddedResourceReader.ReadInt32(2248)] = StringTable.ReadString(7100);
            this.keywords[EmbeddedResourceReader.ReadInt32(2252)] = StringTable.ReadString(7107);
            this.keywords[EmbeddedResourceReader.ReadInt32(2256)] = StringTable.ReadString(7126);
            this.keywords[EmbeddedResourceReader.ReadInt32(2260)] = StringTable.ReadString(7139);
            this.keywords[EmbeddedResourceReader.ReadInt32(2264)] = StringTable.ReadString(7164);
            this.keywords[EmbeddedResourceReader.ReadInt32(2268)] = StringTable.ReadString(7183);
            this.keywords[EmbeddedResourceReader.ReadInt32(2272)] = StringTable.ReadString(7196);
            this.keywords[EmbeddedResourceReader.ReadInt32(2276)] = StringTable.ReadString(7205);
            this.keywords[EmbeddedResourceReader.ReadInt32(2280)] = StringTable.ReadString(7212);
            this.keywords[EmbeddedResourceReader.ReadInt32(2284)] = StringTable.ReadString(7219);
            this.keywords[EmbeddedResourceReader.ReadInt32(2288)] = StringTable.ReadString(7226);
            this.keywords[EmbeddedResourceReader.ReadInt32(2292)] = StringTable.ReadString(7239);
            this.keywords[EmbeddedResourceReader.ReadInt32(2296)] = StringTable.ReadString(7248);
            this.keywords[EmbeddedResourceReader.ReadInt32(2300)] = StringTable.ReadString(7273);
            this.keywords[EmbeddedResourceReader.ReadInt32(2304)] = StringTable.ReadString(7284);
            this.keywords[EmbeddedResourceReader.ReadInt32(2308)] = StringTable.ReadString(7297);
            this.keywords[EmbeddedResourceReader.ReadInt32(2312)] = StringTable.ReadString(7310);
            this.keywords[EmbeddedResourceReader.ReadInt32(2316)] = StringTable.ReadString(7325);
            this.keywords[EmbeddedResourceReader.ReadInt32(2320)] = StringTable.ReadString(7340);
            this.keywords[EmbeddedResourceReader.ReadInt32(2324)] = StringTable.ReadString(7357);
            this.keywords[EmbeddedResourceReader.ReadInt32(2328)] = StringTable.ReadString(7370);
            this.keywords[EmbeddedResourceReader.ReadInt32(2332)] = StringTable.ReadString(7383);
            this.keywords[EmbeddedResourceReader.ReadInt32(2336)] = StringTable.ReadString(7396);
            this.keywords[EmbeddedResourceReader.ReadInt32(2340)] = StringTable.ReadString(7409);
            this.keywords[EmbeddedResourceReader.ReadInt32(2344)] = StringTable.ReadString(7420);
            this.keywords[EmbeddedResourceReader.ReadInt32(2348)] = StringTable.ReadString(7443);
            this.keywords[EmbeddedResourceReader.ReadInt32(2352)] = StringTable.ReadString(7468);
            this.keywords[EmbeddedResourceReader.ReadInt32(2356)] = StringTable.ReadString(7495);
            this.keywords[EmbeddedResourceReader.ReadInt32(2360)] = StringTable.ReadString(7502);
            this.keywords[EmbeddedResourceReader.ReadInt32(2364)] = StringTable.ReadString(7509);
            this.keywords[EmbeddedResourceReader.ReadInt32(2368)] = StringTable.ReadString(7528);
            this.keywords[EmbeddedResourceReader.ReadInt32(2372)] = StringTable.ReadString(7555);
            this.keywords[EmbeddedResourceReader.ReadInt32(2376)] = StringTable.ReadString(7582);
            this.keywords[EmbeddedResourceReader.ReadInt32(2380)] = StringTable.ReadString(7613);
            this.keywords[EmbeddedResourceReader.ReadInt32(2384)] = StringTable.ReadString(7644);
            this.keywords[EmbeddedResourceReader.ReadInt32(2388)] = StringTable.ReadString(7661);
            this.keywords[EmbeddedResourceReader.ReadInt32(2392)] = StringTable.ReadString(7688);
            this.keywords[EmbeddedResourceReader.ReadInt32(2396)] = StringTable.ReadString(7703);
            this.keywords[EmbeddedResourceReader.ReadInt32(2400)] = StringTable.ReadString(7710);
            this.keywords[EmbeddedResourceReader.ReadInt32(2404)] = StringTable.ReadString(7717);
            this.keywords[EmbeddedResourceReader.ReadInt32(2408)] = StringTable.ReadString(7724);
            this.keywords[EmbeddedResourceReader.ReadInt32(2412)] = StringTable.ReadString(7741);
            this.keywords[EmbeddedResourceReader.ReadInt32(2416)] = StringTable.ReadString(7760);
            this.keywords[EmbeddedResourceReader.ReadInt32(2420)] = StringTable.ReadString(7773);
            this.keywords[EmbeddedResourceReader.ReadInt32(2424)] = StringTable.ReadString(7784);
            this.keywords[EmbeddedResourceReader.ReadInt32(2428)] = StringTable.ReadString(7801);
            this.keywords[EmbeddedResourceReader.ReadInt32(2432)] = StringTable.ReadString(7814);
            this.keywords[EmbeddedResourceReader.ReadInt32(2436)] = StringTable.ReadString(7829);
            this.keywords[EmbeddedResourceReader.ReadInt32(2440)] = StringTable.ReadString(7838);
            // Last table entry. The table must be complete here, because the Execute call below
            // searches for every entry straight away.
            this.keywords[EmbeddedResourceReader.ReadInt32(2444)] = StringTable.ReadString(7853);

            // Must come before Execute, which reads this field through Execute(SubDocument);
            // calling Execute first would search a null document.
            this.documentRange = documentRange;
            // Runs the first pass synchronously inside the constructor, so a failing regex, string
            // read or integer read surfaces as an exception from the constructor.
            Execute();
        }
        #endregion
        #region ISyntaxHighlightService Members

        /// <summary>
        /// ISyntaxHighlightService entry point. It recomputes every token for the whole stored
        /// document; there is no incremental update based on what changed.
        /// </summary>
        public void Execute()
        {
            // Passes the stored document to the private overload, which takes a SubDocument; the
            // stored Document is passed to it as is, without a cast.
            Execute(this.documentRange);
        }

        /// <summary>
        /// Does the same work as Execute. There is no cached state to skip, so a forced run and a
        /// normal run produce the same tokens.
        /// </summary>
        public void ForceExecute()
        {
            // Same call as in Execute, so any change to how highlighting runs must be made in the
            // private overload, not in the two public members.
            Execute(this.documentRange);
        }

        #endregion
        #region Methods

        /// <summary>
        /// Turns the collected token list into color changes on the given SubDocument. This
        /// overload is the only place where CollectTokens meets ApplySyntaxHighlight.
        /// </summary>
        void Execute(SubDocument documentRange)
        {
            // CollectTokens is evaluated first, so all searches and gap filling finish before any
            // formatting is applied to the document.
            documentRange.ApplySyntaxHighlight(CollectTokens());
        }

        /// <summary>
        /// Runs four groups of searches over the document in a fixed priority order: function, data
        /// type, keyword and then text. It keeps each later match only if it does not overlap
        /// anything already kept. For example, if a function match covers 10 to 18 and a keyword
        /// match covers 14 to 20, the keyword is dropped and that text stays function-colored. The
        /// kept tokens are then sorted and padded with filler tokens before being returned.
        /// </summary>
        List<SyntaxHighlightToken> CollectTokens()
        {
            // Grows in collection order, not in document order. IsRangeOverlap scans all entries,
            // so that order does not matter for the overlap test; only the sort near the end puts
            // the tokens in position order.
            List<SyntaxHighlightToken> tokens = new List<SyntaxHighlightToken>();

            // First search. Its matches are added with no overlap check, so any text they cover
            // cannot later get a data type, keyword or text color.
            DocumentRange[] found = ((SubDocument)documentRange).FindAll(new Regex(StringTable.ReadString(415)));
            // The loop start and step are read from EmbeddedResourceReader, so which matches
            // become tokens depends on those values rather than on anything fixed here.
            for (int i = EmbeddedResourceReader.ReadInt32(272); i < found.Length; i += EmbeddedResourceReader.ReadInt32(276))
                tokens.Add(new SyntaxHighlightToken(found[i].Start.ToInt(), found[i].Length, function));

            // Second search. Each hit is checked against the function tokens collected so far.
            found = ((SubDocument)documentRange).FindAll(new Regex(StringTable.ReadString(462)));
            for (int i = EmbeddedResourceReader.ReadInt32(280); i < found.Length; i += EmbeddedResourceReader.ReadInt32(284))
            {
                // An overlapping match is dropped whole, not trimmed. A data type match that
                // shares a single character with a function token therefore loses its color over
                // its full length.
                if (!IsRangeOverlap(found[i], tokens))
                    tokens.Add(new SyntaxHighlightToken(found[i].Start.ToInt(), found[i].Length, dataType));
            }
            // Third pass: one FindAll over the whole document per keyword, so the cost grows with
            // the number of keywords times the document length. Loop start and step are again read
            // from EmbeddedResourceReader.
            for (int i = EmbeddedResourceReader.ReadInt32(288); i < keywords.Length; i += EmbeddedResourceReader.ReadInt32(304))
            {
                // The pattern joins a prefix string, the keyword itself and a suffix string. The
                // keyword is inserted as regex text without escaping, so any regex metacharacters
                // in a keyword act as pattern syntax. The options value is read at run time and
                // cast to RegexOptions.
                found = ((SubDocument)documentRange).FindAll(new Regex(StringTable.ReadString(477) + keywords[i] + StringTable.ReadString(548), (RegexOptions)EmbeddedResourceReader.ReadInt32(292)));
                // Inner loop bounds also come from EmbeddedResourceReader. Here j indexes only the
                // matches of the current keyword, while tokens holds everything collected so far.
                for (int j = EmbeddedResourceReader.ReadInt32(296); j < found.Length; j += EmbeddedResourceReader.ReadInt32(300))
                {
                    // Checked against function, data type and all earlier keyword tokens, so an
                    // earlier keyword wins wherever two keyword matches overlap.
                    if (!IsRangeOverlap(found[j], tokens))
                        tokens.Add(new SyntaxHighlightToken(found[j].Start.ToInt(), found[j].Length, keyword));
                }
            }

            // Fourth and lowest-priority search, read like the others from StringTable.
            found = ((SubDocument)documentRange).FindAll(new Regex(StringTable.ReadString(619)));
            for (int i = EmbeddedResourceReader.ReadInt32(308); i < found.Length; i += EmbeddedResourceReader.ReadInt32(312))
            {
                // Checked against all three earlier categories. A text match survives only where
                // it touches no earlier token at all, adjacency aside.
                if (!IsRangeOverlap(found[i], tokens))
                    tokens.Add(new SyntaxHighlightToken(found[i].Start.ToInt(), found[i].Length, text));
            }

            // Orders the tokens with SyntaxHighlightTokenComparer. HandleGaps computes each filler
            // from the End of one list entry and the Start of another, so its results depend on
            // the order this sort produces.
            tokens.Sort(new SyntaxHighlightTokenComparer());
            // Works in place on the same list, so the returned list holds both the matched tokens
            // and the black filler tokens.
            HandleGaps(tokens);
            return tokens;
        }

        // Fill gaps between the calculated tokens
        void HandleGaps(List<SyntaxHighlightToken> tokens)
        {
            // Takes the count of matched tokens before any insertion. The loop bound and the final
            // index below therefore refer to the original tokens, even though the list grows
            // during the loop.
            int count = tokens.Count;
            // With no matches at all, the whole document gets one filler token and the index
            // arithmetic below is skipped.
            if (count == 0)
            {
                // The start is read from EmbeddedResourceReader, and the length is the document's
                // end position taken as an int.
                tokens.Add(new SyntaxHighlightToken(EmbeddedResourceReader.ReadInt32(316), documentRange.Range.End.ToInt(), comment));
                // Returns early because the insertion below reads a token from the list by index,
                // which would throw on an empty list.
                return;
            }

            // Leading filler. It is inserted at an index read from EmbeddedResourceReader, with a
            // start that is also read there. Its length equals the Start of the token at a read
            // index, so if that token starts at 7, the filler's length is 7.
            tokens.Insert(EmbeddedResourceReader.ReadInt32(320), new SyntaxHighlightToken(EmbeddedResourceReader.ReadInt32(324), tokens[EmbeddedResourceReader.ReadInt32(328)].Start, comment));
            // Each step inserts one filler. It starts at the End of one list entry, and its length
            // is the Start of another entry minus that End. For an entry ending at 12 and one
            // starting at 15, the filler runs from 12 with length 3, and touching tokens give
            // length 0. Each insertion shifts later entries, so positions are built from i with
            // multipliers and offsets read from EmbeddedResourceReader rather than from i alone.
            for (int i = EmbeddedResourceReader.ReadInt32(332); i < count; i += EmbeddedResourceReader.ReadInt32(360))
                tokens.Insert(i * EmbeddedResourceReader.ReadInt32(336), new SyntaxHighlightToken(tokens[i * EmbeddedResourceReader.ReadInt32(340) - EmbeddedResourceReader.ReadInt32(344)].End, tokens[i * EmbeddedResourceReader.ReadInt32(348)].Start - tokens[i * EmbeddedResourceReader.ReadInt32(352) - EmbeddedResourceReader.ReadInt32(356)].End, comment));
            // Trailing filler, appended at the end of the list. It starts at the End of an entry
            // located from count and read factors, and its length is the document end minus that
            // End. For an entry ending at 40 in a document whose end position is 50, the filler
            // has length 10.
            tokens.Add(new SyntaxHighlightToken(tokens[count * EmbeddedResourceReader.ReadInt32(364) - EmbeddedResourceReader.ReadInt32(368)].End, documentRange.Range.End.ToInt() - tokens[count * EmbeddedResourceReader.ReadInt32(372) - EmbeddedResourceReader.ReadInt32(376)].End, comment));
        }

        /// <summary>
        /// Returns true if the candidate range shares at least one position with any token in the
        /// list, treating both as half-open intervals. There is an overlap when the range ends
        /// after the token starts and starts before the token ends. A range 10 to 15 against a
        /// token 12 to 20 gives 15 &gt; 12 and 10 &lt; 20, so true. A range 20 to 25 gives 20 &lt;
        /// 20, which is false, so tokens that merely touch do not count as overlapping.
        /// </summary>
        bool IsRangeOverlap(DocumentRange SQLquoteRange, List<SyntaxHighlightToken> tokens)
        {
            // Linear scan over every token, which stops at the first overlap found. The list is
            // unsorted at this stage, so no early exit by position is possible.
            int i = 0;
            while (i < tokens.Count)
            {
                // First half of the test; tokens lying wholly after the range fail here.
                if (SQLquoteRange.End.ToInt() > tokens[i].Start)
                {
                    // Second half; tokens lying wholly before the range fail here, so only a true
                    // intersection reaches the return.
                    if (SQLquoteRange.Start.ToInt() < tokens[i].End)
                        return true;
                }
                i++;
            }
            // Reached only when no token overlaps, including when tokens is empty, as it is for
            // the first data type match when no function match was found.
            return false;
        }
        #endregion
    }
}
