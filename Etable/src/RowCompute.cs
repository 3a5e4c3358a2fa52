/*
 * Turns one table row's formula, specification and count strings into a length text, a bar count,
 * a rounded weight, a length step between bars, and a joint summary. The first constructor parses
 * the formula in bjjg through ComputeLength, which calls ParseFormula for each group of segments
 * and AppendLength to build the Length text. It then optionally builds the joint summary with
 * BuildJointExplain, and finally parses the count and weight. The second constructor skips formula
 * parsing and sums a length text in xlcd directly. Explain, diameter, rootCount and isStaggered
 * are shared between steps, so call order matters: Explain set in ComputeLength steers
 * ParseFormula, and diameter set by ParseFormula is read by BuildJointExplain. BianLiangTiHuan is
 * a static helper that substitutes values into a formula string and uses no instance state.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using System.Timers;
using System.Media;
using System.Management;
using System.Net.Sockets;
using DrawShape;
using Grand;
using System.Collections.Concurrent;
using System.Speech.Synthesis;
using System.Web;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using System.IO.Ports;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text.RegularExpressions;
using System.Reflection.Emit;
using Microsoft.VisualBasic.CompilerServices;
using Microsoft.VisualBasic;
using Microsoft.Win32;
using NPOI.HSSF.Record;
using NPOI.SS.Formula.Functions;
using NPOI.SS.Formula.PTG;
using NPOI.SS.Util;
using NPOI.XSSF.Util;
using NPOI.XSSF.UserModel;
using Cards;
using NPOI.SS.Formula.Eval;

namespace Etable
{
    /// <summary>
    /// 行计算
    /// </summary>
    public class RowCompute
    {
        /// <summary>
        /// Accumulated length text; each AppendLength call appends to it after a separator, so
        /// several groups give several entries.
        /// </summary>
        private string length = "";
        /// <summary>
        /// rootCount times the optional multiplier from the count string; stays 0 when the first
        /// constructor gets no count string.
        /// </summary>
        private int count = 0;
        private double weigh = 0.0;
        /// <summary>
        /// Holds the length difference between the two ends of a tapered bar, later divided per gap
        /// between bars.
        /// </summary>
        private int incremental = 0;
        /// <summary>
        /// Doubles as a mode flag: ParseFormula compares it with fixed values to pick the deduction
        /// and rounding rules, so it must be set before parsing.
        /// </summary>
        private string explain = "";
        /// <summary>
        /// Set to 20 per line of Length only when Length has more than two newline-separated lines;
        /// otherwise it keeps its default of 0.
        /// </summary>
        private int height = 0;
        /// <summary>
        /// Set by ComputeLength when the formula matches the staggered pattern; AppendLength reads
        /// it to choose the separator between the two end lengths.
        /// </summary>
        private bool isStaggered = false;
        /// <summary>
        /// First field of the count string; kept apart from Count because it divides the length
        /// difference per gap between bars.
        /// </summary>
        private int rootCount = 0;
        /// <summary>
        /// Written by ParseFormula through Dgv.TextToNum and again by ParseCount through
        /// float.Parse on the text after the first character.
        /// </summary>
        private double diameter = 0.0;

        public string Length
        {
            get { return length; }
            set { length = value; }
        }

        public int Count
        {
            get { return count; }
            set { count = value; }
        }

        public double Weigh
        {
            get { return weigh; }
            set { weigh = value; }
        }

        public int Incremental
        {
            get { return incremental; }
            set { incremental = value; }
        }

        public string Explain
        {
            get { return explain; }
            set { explain = value; }
        }

        public int Height
        {
            get { return height; }
            set { height = value; }
        }

        /// <summary>
        /// 算尺扣减
        /// </summary>
        /// <param name="bjjg">半加工结果</param>
        /// <param name="gg">规格</param>
        /// <param name="gsjs">钢筋计数</param>
        public RowCompute(string bjjg, string gg, string gsjs = "")
        {
            // Must run first: it fills Length, Explain, Incremental, isStaggered and diameter, and
            // returns the length that is used for weighing.
            double v = ComputeLength(bjjg, gg);
            // The joint summary is built only when bjjg lacks one marker and matches a pattern.
            // diameter still holds the value ParseFormula gave it, because ParseCount has not yet
            // run.
            if (!bjjg.Contains(VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(41842)) && Regex.IsMatch(bjjg, VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(41850)))
            {
                // When it finds any joints, this replaces the Explain text taken from the options
                // after '&'.
                BuildJointExplain(bjjg);
            }

            // With an empty count string, Count, rootCount and Weigh all stay 0.
            if (gsjs.Length > 0)
            {
                ParseCount(gsjs, gg);

                // ParseFormula stores the whole end-to-end difference; with three or more bars it
                // is shared over the gaps. For example, a difference of 100 with 5 bars gives 100
                // / 4 = 25, and integer division drops any remainder.
                if (Incremental > 1 && rootCount > 2)
                    Incremental /= rootCount - 1;

                // gg holds a grade character followed by the diameter text, so the lookup key
                // skips the first character.
                double unitWeight = DgvGJ.GetWeightTableData(gg.Substring(1), VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(41886));
                // Example: v = 6000, Count = 10 and a table value of 0.888 give 6000 × 10 × 0.888
                // / 1000 = 53.28.
                Weigh = Math.Round(v * Count * unitWeight / 1000, 2);
            }
        }

        /// <summary>
        /// 换加工
        /// </summary>
        /// <param name="dwxs">单位系数</param>
        /// <param name="xlcd">线材长度</param>
        /// <param name="gg">规格</param>
        /// <param name="gsjs">钢筋计数</param>
        public RowCompute(int dwxs, string xlcd, string gg, string gsjs)
        {
            // Runs before the pattern check, so Count and rootCount are set even when xlcd is
            // rejected and Weigh stays 0.
            ParseCount(gsjs, gg);

            if (!Regex.IsMatch(xlcd, VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(41894)))
                return;

            // Index 0 and 1 hold the two end lengths; index 1 stays 0 unless a range or tapered
            // entry adds to it, and that 0 later selects the single-length path.
            double[] endLengths = new double[2];
            double unitWeight;

            // When the whole text matches this pattern, it is read as one number and no per-line
            // parsing is done.
            if (Regex.IsMatch(xlcd, VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(41920)))
            {
                endLengths[0] = Dgv.TextToNum(xlcd, 0);
            }
            else
            {
                if (xlcd.Contains(VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(41950)))
                    xlcd = xlcd.Replace(VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(41958), "");

                // In tapered text, plain and product entries are added to both ends so that both
                // carry the shared parts.
                bool tapered = xlcd.Contains(VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(41964));
                // Each line is one entry; lines matching none of the three forms below add
                // nothing.
                string[] lines = xlcd.Split(new char[] { '\n' });

                for (int i = 0; i < lines.Length; i++)
                {
                    // A single-number line adds its value as is.
                    if (Regex.IsMatch(lines[i], VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(41970)))
                    {
                        double entryLength = Dgv.TextToNum(lines[i], 0);
                        endLengths[0] += entryLength;
                        if (tapered)
                            endLengths[1] += entryLength;
                    }
                    else if (lines[i].Contains(VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(42000)))
                    {
                        // A product line "a*b" adds a × b. For example, "600*3" adds 1800, and to
                        // both ends when tapered.
                        string[] factors = lines[i].Split(new char[] { '*' });
                        double entryLength = Dgv.TextToNum(factors[0], 0) * Dgv.TextToNum(factors[1], 0);
                        endLengths[0] += entryLength;
                        if (tapered)
                            endLengths[1] += entryLength;
                    }
                    else if (lines[i].Contains(VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(42006)))
                    {
                        // A range line "a~b" adds a to the first end and b to the second end.
                        string[] rangeEnds = lines[i].Split(new char[] { '~' });
                        endLengths[0] += Dgv.TextToNum(rangeEnds[0], 0);
                        endLengths[1] += Dgv.TextToNum(rangeEnds[1], 0);
                    }
                }
            }

            // A nonzero second end means the bars differ in length; the step and the average are
            // computed only then.
            if (endLengths[1] > 0.0)
            {
                // The step is the end difference over the gaps, scaled by dwxs unless dwxs is 1.
                // Example: ends 1000 and 1400 with 5 bars and dwxs 1 give 400 / 4 = 100.
                if (rootCount > 1)
                    Incremental = Dgv.Round((dwxs == 1) ? (Math.Abs(endLengths[0] - endLengths[1]) / (rootCount - 1)) : (Math.Abs(endLengths[0] - endLengths[1]) / (rootCount - 1) * dwxs), 1);

                // The average of the two ends becomes the weighing length; in the example above,
                // (1000 + 1400) / 2 = 1200.
                endLengths[0] = (endLengths[0] + endLengths[1]) / 2.0;
            }

            unitWeight = DgvGJ.GetWeightTableData(gg.Substring(1), VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(42012));

            // The table value is divided by 1000 when dwxs is 1 and by 100 when it is 10; any
            // other dwxs uses it unchanged.
            if (dwxs == 1)
                unitWeight /= 1000;
            else if (dwxs == 10)
                unitWeight /= 100;

            // Example with dwxs 1: 1200 × 5 bars × 0.888 / 1000 = 5.328, which rounds to 5.33.
            Weigh = Math.Round(endLengths[0] * Count * unitWeight, 2);
        }

        /// <summary>
        /// Reads field 0 of the parsed count string as the bar count and field 2, when not empty,
        /// as a multiplier. For example, fields "5", "", "3" give rootCount 5 and Count 15; field 1
        /// is not read here.
        /// </summary>
        private void ParseCount(string gsjs, string gg)
        {
            string[] fields = Dgv.gsjs(gsjs);
            rootCount = Dgv.TextToInt(fields[0]);
            Count = rootCount;

            if (fields[2].Length > 0)
                Count *= Dgv.TextToInt(fields[2]);

            // float.Parse throws a FormatException when the text after the grade character is not
            // a number, so gg must have that form.
            diameter = float.Parse(gg.Substring(1));
        }

        /// <summary>
        /// Builds Explain as label-and-count pairs from the joint part of each "length,joint"
        /// segment, merging equal labels and adding their counts.
        /// </summary>
        private void BuildJointExplain(string bjjg)
        {
            string[] segments = bjjg.Split(new char[] { ';' });
            int segmentCount = segments.Length;
            // When the last segment matches this pattern, everything after its first comma is
            // replaced by a fixed suffix before the split below.
            if (Regex.IsMatch(segments[segmentCount - 1], VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(42020)))
                segments[segmentCount - 1] = segments[segmentCount - 1].Split(new char[] { ',' })[0] + VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(42058);

            string[] lengths = new string[segmentCount];
            string[] joints = new string[segmentCount];

            for (int i = 0; i < segmentCount; i++)
            {
                // Every segment must contain a comma, or parts[1] is out of range.
                string[] parts = segments[i].Split(new char[] { ',' });
                lengths[i] = parts[0];
                joints[i] = parts[1];
            }

            List<StatisticsExplain> list = new List<StatisticsExplain>();

            for (int j = 0; j < segmentCount; j++)
            {
                // Only joint texts matching this pattern produce entries; the entry label is the
                // part of the text that the second pattern matches.
                if (Regex.IsMatch(joints[j], VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(42066)))
                {
                    System.Text.RegularExpressions.Match match = Regex.Match(joints[j], VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(42102));
                    int jointCount = 1;

                    // A following segment whose length matches this pattern carries "*n", and n
                    // becomes this joint's count. For example, a next length of "600*3" gives 3;
                    // otherwise the count is 1.
                    if (j < segmentCount - 1 && Regex.IsMatch(lengths[j + 1], VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(42144)))
                        jointCount = Dgv.TextToInt(lengths[j + 1].Split(new char[] { '*' })[1]);

                    StatisticsExplain statisticsExplain = new StatisticsExplain();
                    statisticsExplain.Jietou = match.Value;
                    statisticsExplain.Count = jointCount;

                    // When the label's number equals the bar's own diameter, that number is
                    // removed so that such joints share one label.
                    if (Regex.IsMatch(statisticsExplain.Jietou, VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(42168)) && diameter == Dgv.TextToNum(statisticsExplain.Jietou, 0))
                        statisticsExplain.Jietou = statisticsExplain.Jietou.Replace(diameter.ToString(), "");

                    list.Add(statisticsExplain);

                    // Labels of this second kind also add an entry with a fixed label. Its count
                    // is doubled for a joint between two segments, or for the first segment when
                    // its length text is longer than two characters.
                    if (Regex.IsMatch(statisticsExplain.Jietou, VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(42190)))
                    {
                        if (segments.Length > 1 && ((j == 0 && lengths[j].Length > 2) || (j != 0 && j < segmentCount - 1)))
                            jointCount *= 2;

                        StatisticsExplain statisticsExplain2 = new StatisticsExplain();
                        statisticsExplain2.Jietou = VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(42220);
                        statisticsExplain2.Count = jointCount;
                        list.Add(statisticsExplain2);
                    }
                }
            }

            // With no matching joints, Explain keeps whatever ComputeLength set.
            if (list.Count == 0)
                return;

            if (list.Count > 1)
            {
                // Sorting by label puts equal labels next to each other, so one backward pass can
                // merge them.
                list.Sort((StatisticsExplain a, StatisticsExplain b) => a.Jietou.CompareTo(b.Jietou));

                // The loop runs backward so that RemoveAt only shifts entries already visited.
                // Example: A2, B1, A1 sorts to A2, A1, B1 and merges to A3, B1.
                for (int k = list.Count - 1; k > 0; k--)
                {

                    if (list[k].Jietou == list[k - 1].Jietou)
                    {
                        list[k - 1].Count += list[k].Count;
                        list.RemoveAt(k);
                    }
                }
            }

            // Result format is label followed by count, with further pairs joined by a fixed
            // separator.
            Explain = list[0].Jietou + list[0].Count;

            for (int l = 1; l < list.Count; l++)
            {
                Explain = Explain + VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(42226) + list[l].Jietou + list[l].Count;
            }
        }

        /// <summary>
        /// Splits off the options after '&amp;', applies them, and returns the length used for
        /// weighing. That value is the sum over groups in staggered formulas and a single value
        /// otherwise.
        /// </summary>
        private double ComputeLength(string bjjg, string gg)
        {
            double total = 0.0;
            int ampIndex = bjjg.IndexOf('&');

            // '&' only counts as the options marker when at least two characters come before it.
            if (ampIndex > 1)
            {
                string options = bjjg.Substring(ampIndex + 1);
                bjjg = bjjg.Substring(0, ampIndex);

                if (options.Length > 0)
                {
                    // With an 'F' option, the text after 'F' becomes Explain and the formula is
                    // treated as an expression. Its markers are replaced by π, the diameter text
                    // and weight-table values, then it is evaluated.
                    if (options[0] == 'F')
                    {
                        if (options.Length > 1)
                            Explain = options.Substring(1);

                        string diameterText = gg.Substring(1);

                        // Only the first marker in the following else-if chain that is present
                        // gets replaced.
                        if (bjjg.Contains(VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(42232)))
                            bjjg = bjjg.Replace(VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(42240), Math.PI.ToString());

                        if (bjjg.Contains(VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(42248)))
                            bjjg = bjjg.Replace(VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(42254), VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(42260) + diameterText);

                        if (bjjg.Contains(VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(42266)))
                            bjjg = bjjg.Replace(VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(42274), diameterText + VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(42282) + DgvGJ.GetWeightTableData(diameterText, VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(42288)) + VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(42300));
                        else if (bjjg.Contains(VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(42308)))
                            bjjg = bjjg.Replace(VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(42316), diameterText + VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(42324) + DgvGJ.GetWeightTableData(diameterText, VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(42332)) + VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(42344));
                        else if (bjjg.Contains(VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(42358)))
                            bjjg = bjjg.Replace(VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(42366), diameterText + VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(42374) + DgvGJ.GetWeightTableData(diameterText, VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(42382)) + VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(42392));

                        // A comma-containing expression is evaluated part by part, rejoined, and
                        // then parsed by the general code below. Without a comma, it is evaluated
                        // whole and returned at once, skipping the staggered handling.
                        if (bjjg.Contains(VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(42410)))
                        {
                            string[] parts = bjjg.Split(new char[] { ',' });

                            for (int i = 0; i < parts.Length; i++)
                            {
                                parts[i] = Dgv.Eval(parts[i], -1) + VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(42416);
                            }

                            bjjg = string.Join(VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(42424), parts);
                        }
                        else
                        {
                            bjjg = Dgv.Eval(bjjg, -1);
                            return AppendLength(ParseFormula(bjjg + VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(42430), gg));
                        }
                    }
                    else
                    {
                        // For other options, a 'D' option loses a fixed marker, and what remains
                        // is kept as Explain for ParseFormula.
                        if (options[0] == 'D')
                            options = options.Replace(VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(42438), "");

                        Explain = options;
                    }
                }
            }

            // A formula matching this pattern is split into groups: a segment joins the current
            // group unless the segment before it matches the second pattern, in which case it
            // starts a new group.
            if (Regex.IsMatch(bjjg, VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(42444)))
            {
                isStaggered = true;
                string[] segments = bjjg.Split(new char[] { ';' });
                List<string> groups = new List<string>();
                groups.Add(segments[0]);

                for (int j = 1; j < segments.Length; j++)
                {
                    if (!Regex.IsMatch(segments[j - 1], VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(42540)))
                    {
                        groups[groups.Count - 1] = groups[groups.Count - 1] + VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(42590) + segments[j];
                    }
                    else
                        groups.Add(segments[j]);
                }

                // Each group is parsed and appended separately, so Length gets one entry per group
                // and the weighing lengths are summed.
                for (int k = 0; k < groups.Count; k++)
                {
                    total += AppendLength(ParseFormula(groups[k], gg));
                }

                // Example: four lines in Length give Height 80.
                if (Length.Split(new char[] { '\n' }).Length > 2)
                    Height = 20 * Length.Split(new char[] { '\n' }).Length;
            }
            else
            {
                total = AppendLength(ParseFormula(bjjg, gg));
            }

            return total;
        }

        /// <summary>
        /// Returns three values: the first end's length, the second end's length (used only for
        /// tapered formulas) and a repeat multiplier. All come from "length,angle" segments
        /// separated by ';', plus bend deductions.
        /// </summary>
        private double[] ParseFormula(string 加工算式, string 规格)
        {
            double[] result = new double[3];
            bool tapered = 加工算式.Contains(VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(42596));
            string[] segments = 加工算式.Split(new char[] { ';' });
            int segmentCount = segments.Length;
            string[] lengths = new string[segmentCount];
            string[] angles = new string[segmentCount];

            // Each segment needs a comma; the length part is cut at 'R' so that only the text
            // before it is used.
            for (int i = 0; i < segmentCount; i++)
            {
                string[] parts = segments[i].Split(new char[] { ',' });
                lengths[i] = parts[0].Split(new char[] { 'R' })[0];
                angles[i] = parts[1];
            }

            // Overwrites diameter on every call, so BuildJointExplain sees the value from the last
            // group parsed.
            diameter = Dgv.TextToNum(规格, 0);

            for (int j = 0; j < segmentCount; j++)
            {
                // Three specific tokens are replaced by a table value times the diameter, and the
                // Lgtzxs factor is applied only for one Explain value when it is not 1. Example:
                // table value 5 and diameter 12 give 60. Other tokens with the marker are
                // evaluated as expressions after the diameter is substituted.
                if (lengths[j].Contains(VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(42602)))
                {
                    if ((lengths[j] == VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(42608) || lengths[j] == VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(42618)) || lengths[j] == VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(42626))
                    {
                        if (Explain == VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(42634) && Table.setup.Lgtzxs != 1.0)
                            lengths[j] = Dgv.Round(DgvGJ.GetWeightTableData(规格.Substring(1), VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(42640) + lengths[j]) * diameter * Table.setup.Lgtzxs, 1).ToString();
                        else
                            lengths[j] = Dgv.Round(DgvGJ.GetWeightTableData(规格.Substring(1), VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(42646) + lengths[j]) * diameter, 1).ToString();
                    }
                    else
                        lengths[j] = Dgv.Eval(lengths[j].Replace(VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(42652), VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(42658) + diameter.ToString()), -1);
                }
            }

            double deduction = 0;

            // Adds a deduction for each angle longer than one character that does not match the
            // pattern.
            for (int k = 0; k < segmentCount; k++)
            {
                if (angles[k].Length > 1 && !Regex.IsMatch(angles[k], VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(42664)))
                {
                    // The deduction is skipped for angles up to 90 degrees when ElongationSubtract
                    // is on and Explain is not the first value. A second Explain value forces it
                    // anyway. The grade index is the first character of 规格 minus 'A', capped at 5:
                    // 'C' gives 2, and letters after 'F' give 5.
                    if ((!(Table.setup.ElongationSubtract && Math.Abs(Dgv.TextToInt(angles[k])) <= 90 && !(Explain == VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(42698))) || Explain == VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(42704)))
                        deduction += diameter * Dgv.GetKoujian(Math.Abs(Dgv.TextToInt(angles[k]))) * Table.setup.Yslxs[Math.Min(规格[0] - 65, 5)] * DgvGJ.GetWeightTableData(diameter.ToString(), VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(42710));
                }
            }

            // In a tapered formula, "a~b" lengths feed each end separately, and all other lengths
            // are added to both ends.
            if (tapered)
            {
                for (int l = 0; l < segmentCount; l++)
                {
                    if (lengths[l].Contains(VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(42724)))
                    {
                        string[] rangeEnds = lengths[l].Split(new char[] { '~' });
                        result[0] += Dgv.TextToInt(rangeEnds[0]);
                        result[1] += Dgv.TextToInt(rangeEnds[1]);
                    }
                    else
                    {
                        int segmentLength = Dgv.TextToInt(lengths[l]);
                        result[0] += segmentLength;
                        result[1] += segmentLength;
                    }
                }
            }
            else if (Regex.IsMatch(加工算式, VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(42730)))
            {
                // "a*n" adds a to the length and n to the multiplier slot, which AppendLength
                // later applies.
                for (int m = 0; m < segmentCount; m++)
                {
                    if (lengths[m].Contains(VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(42754)))
                    {
                        string[] factors = lengths[m].Split(new char[] { '*' });
                        result[0] += Dgv.TextToInt(factors[0]);
                        result[2] += Dgv.TextToInt(factors[1]);
                    }
                    else if (lengths[m].Contains(VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(42760)))
                    {
                        result[0] += Dgv.TextToInt(lengths[m].Split(new char[] { 'R' })[0]);
                    }
                    else
                    {
                        result[0] += Dgv.TextToInt(lengths[m]);
                    }
                }
            }
            else
            {
                // Otherwise only lengths matching this pattern are summed; all others add nothing.
                for (int n = 0; n < segmentCount; n++)
                {
                    if (Regex.IsMatch(lengths[n], VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(42766)))
                    {
                        result[0] += Dgv.TextToInt(lengths[n]);
                    }
                }
            }

            // The deduction is rounded once and added to each end, so for a tapered bar the step
            // between ends is not affected by it.
            result[0] += Dgv.Round(deduction, 1);

            if (tapered)
            {
                result[1] += Dgv.Round(deduction, 1);
                Incremental = Dgv.Round(Math.Abs(result[0] - result[1]), 1);
            }
            else
            {
                // Lengths are rounded with XLCD_Round2 for diameters up to WireRodMaxDiam or for
                // two Explain values, and with XLCD_Round1 otherwise. One sixth of the same
                // setting is added first; the multiplier slot is not rounded.
                if ((diameter <= Table.setup.WireRodMaxDiam || Explain == VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(42784)) || Explain == VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(42790))
                    result[0] = Dgv.Round(result[0] + Table.setup.XLCD_Round2 / 6, Table.setup.XLCD_Round2);
                else
                    result[0] = Dgv.Round(result[0] + Table.setup.XLCD_Round1 / 6, Table.setup.XLCD_Round1);
            }

            return result;
        }

        /// <summary>
        /// Appends the text for one parsed group to Length and returns the length used for
        /// weighing. When the first end is not positive, it appends nothing and returns that value
        /// as is.
        /// </summary>
        private double AppendLength(double[] val)
        {
            double weightLength = val[0];

            if (weightLength > 0.0)
            {
                string lengthText = "";

                // A Coefficient above 1 scales the displayed value only; the returned weighing
                // length stays in the original unit.
                if (Table.setup.Coefficient > 1)
                {
                    lengthText = (val[0] / Table.setup.Coefficient).ToString((Table.setup.Coefficient == 1000) ? VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(42802) : VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(42796));
                }
                else
                    lengthText = val[0].ToString();

                // With two ends, the weighing length is their average, e.g. [1000, 1400, 0] gives
                // 1200. The text shows both ends, and isStaggered picks the separator between
                // them.
                if (val[1] > 0.0)
                {
                    if (isStaggered)
                    {
                        weightLength = (val[0] + val[1]) / 2.0;
                        lengthText += VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(42814);
                    }
                    else
                    {
                        weightLength = (val[0] + val[1]) / 2.0;
                        lengthText += VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(42820);
                    }

                    if (Table.setup.Coefficient > 1)
                        lengthText += (val[1] / Table.setup.Coefficient).ToString((Table.setup.Coefficient == 1000) ? VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(42834) : VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(42828));
                    else
                        lengthText += val[1];
                }
                else if (val[2] > 1.0)
                {
                    // With a multiplier above 1, the text shows it and the weighing length is
                    // multiplied by it, e.g. [600, 0, 3] gives 1800.
                    lengthText = lengthText + VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(42846) + val[2];
                    weightLength *= val[2];
                }

                if (Length.Length > 0)
                    Length = Length + VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(42852) + lengthText;
                else
                    Length = lengthText;
            }

            return weightLength;
        }
        
        /// <summary>
        /// Rewrites the formula gjsj: markers are replaced by values that depend on the diameter zj
        /// and the grade jb, placeholders by entries of len, and then it is passed to
        /// Dgv.sizeyunsuan when it matches a pattern.
        /// </summary>
        public static string BianLiangTiHuan(string gjsj, string jb, string zj, string[] len)
        {
            // char.Parse requires jb to be exactly one character; its offset from 'A', capped at
            // 5, selects the grade coefficient.
            double gradeCoefficient = Table.setup.Yslxs[Math.Min(char.Parse(jb) - 65, 5)];
            string[] placeholders;

            if (gjsj.Contains(VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(42858)))
            {
                // The inserted value is half the table value times the grade coefficient.
                double num2 = DgvGJ.GetWeightTableData(zj, VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(42864)) / 2.0 * gradeCoefficient;
                gjsj = gjsj.Replace(VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(42872), VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(42878) + zj + VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(42884) + num2);
            }

            if (gjsj.Contains(VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(42890)))
                gjsj = gjsj.Replace(VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(42898), Math.PI.ToString());

            // Only the first of these two markers that is present is replaced.
            if (gjsj.Contains(VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(42906)))
                gjsj = gjsj.Replace(VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(42914), zj + VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(42922) + DgvGJ.GetWeightTableData(zj, VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(42928)));
            else if (gjsj.Contains(VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(42936)))
                gjsj = gjsj.Replace(VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(42944), zj + VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(42952) + DgvGJ.GetWeightTableData(zj, VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(42958)));

            if (gjsj.Contains(VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(42966)))
                gjsj = gjsj.Replace(VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(42974), zj + VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(42982) + DgvGJ.GetWeightTableData(zj, VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(42988)));

            placeholders = new string[] { VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(42996), VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(43002), VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(43008), VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(43014), VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(43020), VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(43026), VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(43032), VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(43038), VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(43044), VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(43050), VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(43056), VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(43062), VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(43068) };

            // Placeholder i receives the first space-separated token of len[i] after trimming,
            // e.g. " 350 x" gives "350". len may hold at most 13 entries, one per placeholder, and
            // runs after the marker replacement, so the inserted tokens are not rewritten by it.
            for (int i = 0; i < len.Length; i++)
                gjsj = gjsj.Replace(placeholders[i], len[i].Trim().Split(new char[] { ' ' })[0]);

            // The second pass runs on the output of the first, so the two calls must stay in this
            // order.
            if (Regex.IsMatch(gjsj, VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(43074)))
            {
                gjsj = Dgv.sizeyunsuan(gjsj, VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(43098));
                gjsj = Dgv.sizeyunsuan(gjsj, VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(43106));
            }

            return gjsj;
        }
    }
}
