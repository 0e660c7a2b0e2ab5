/*
 * Turns the text description of a Kafka Streams topology into a Graphviz DOT graph and renders it,
 * either to PNG bytes in memory or to a file whose format the user picks in a save dialog.
 * Topology2Dot parses the text line by line. It remembers the most recent processor name so that a
 * later successor line knows which node its edges start from. Both Topology2Image and
 * Topology2ImageFile pass the resulting DOT text to the one GraphViz instance built in the static
 * constructor.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows;
using KafkaAssistant.ViewModels.Kafka;
using log4net;
using GraphVizNet;
using Microsoft.Win32;

namespace KafkaAssistant.Utils
{
    public class TopologyUtil
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(TopologyUtil));
        /// <summary>
        /// Created once in the static constructor and shared by every render call.
        /// </summary>
        private static readonly GraphViz GraphViz;

        /// <summary>
        /// Output format names passed to Graphviz; SaveToFile maps the dialog choices onto eleven
        /// of them.
        /// </summary>
        private static readonly string _bmp;
        private static readonly string _dot;
        private static readonly string _eps;
        private static readonly string _exr;
        private static readonly string _fig;
        private static readonly string _gif;
        private static readonly string _gtk;
        private static readonly string _ico;
        private static readonly string _jpg;
        private static readonly string _json;
        private static readonly string _pdf;
        private static readonly string _png;
        private static readonly string _ps;
        private static readonly string _ps2;
        private static readonly string _psd;
        private static readonly string _sgi;
        private static readonly string _svg;
        private static readonly string _tk;
        private static readonly string _wbmp;
        private static readonly string _webp;
        
        static TopologyUtil()
        {
            _bmp = "bmp";
            _dot = "dot";
            _eps = "eps";
            _exr = "exr";
            _fig = "fig";
            _gif = "gif";
            _gtk = "gtk";
            _ico = "ico";
            _jpg = "jpg";
            _json = "json";
            _pdf = "pdf";
            _png = "png";
            _ps = "ps";
            _ps2 = "ps2";
            _psd = "psd";
            _sgi = "sgi";
            _svg = "svg";
            _tk = "tk";
            _wbmp = "wbmp";
            _webp = "webp";
            GraphViz = new GraphViz();
        }

        /// <summary>
        /// Shows a save dialog and renders the model's Topology text to the chosen file;
        /// cancelling, or an empty file name, writes nothing.
        /// </summary>
        public static void SaveToFile(StreamMetricsModel streamMetricsModel)
        {
            string formats = "bmp file|*.bmp|dot file|*.dot|eps file|*.eps|gif file|*.gif|ico file|*.ico|jpg file|*.jpg|json file|*.json|pdf file|*.pdf|png file|*.png|svg file|*.svg|tk file|*.tk";
            var sfd = new SaveFileDialog()
            {
                Filter = formats,
                Title = "Export"
            };

            var b = sfd.ShowDialog();

            if (b == true && sfd.FileName != "")
            {
                string format = null;
                // FilterIndex is one-based and counts description/pattern pairs in the filter
                // string, so the cases must stay in the same order as formats; for example,
                // picking "pdf file", the eighth pair, gives index 8 and the format "pdf".
                switch (sfd.FilterIndex)
                {
                    case 1:
                        format = _bmp;
                        break;
                    case 2:
                        format = _dot;
                        break;
                    case 3:
                        format = _eps;
                        break;
                    case 4:
                        format = _gif;
                        break;
                    case 5:
                        format = _ico;
                        break;
                    case 6:
                        format = _jpg;
                        break;
                    case 7:
                        format = _json;
                        break;
                    case 8:
                        format = _pdf;
                        break;
                    case 9:
                        format = _png;
                        break;
                    case 10:
                        format = _svg;
                        break;
                    case 11:
                        format = _tk;
                        break;
                }
                
                // Null only when the index falls outside 1 to 11, and then no file is written.
                if (format != null)
                {
                    Topology2ImageFile(streamMetricsModel.Topology, sfd.FileName, format);
                }
            }
        }

        /// <summary>
        /// Inserts the DOT escape \n after every hyphen so that long names wrap inside the node;
        /// "KSTREAM-MAP-0000000001" is drawn on three lines. The changed string is also the node
        /// ID, so every name must pass through here for edges to link up.
        /// </summary>
        private static string ProcessName(string name)
        {
            return name.Replace("-", "-\\n");
        }
        
        /// <summary>
        /// A "Sub-topology: N" line opens a cluster. A Source/Processor/Sink line sets the current
        /// node and records its topic or store links. A "--&gt; a, b" line adds edges from the
        /// current node to its successors.
        /// </summary>
        private static string Topology2Dot(string topology)
        {
            string[] lines = topology.Split('\n');
            // finalLines holds the cluster bodies and the processor-to-processor edges inside
            // them, while finalEdges holds topic and store edges, which are appended only after
            // the last cluster is closed.
            List<string> finalLines = new List<string>();
            List<string> finalEdges = new List<string>();
            // Sets, so that a topic or store used by several processors gets a single shape
            // declaration.
            HashSet<string> storeSet = new HashSet<string>();
            HashSet<string> topicSet = new HashSet<string>();

            // Stays empty until the first Source/Processor/Sink line, and successor lines before
            // that point are ignored.
            string currentProcessorSinkOrSourceNameStr = string.Empty;
            StringBuilder sb = new StringBuilder();
            foreach (string line in lines)
            {
                Regex rx = new Regex(@"Sub-topology: ([0-9]*)");

                var subTopologyMatch = rx.Match(line);
                if (subTopologyMatch.Success)
                {
                    // A non-empty list is taken to mean that a cluster is still open, so it is
                    // closed before the next cluster begins.
                    if (finalLines.Count > 0)
                    {
                        // END SUBGRAPH
                        finalLines.Add("}");
                    }
                    
                    sb.Clear();
                    // The cluster_ prefix makes Graphviz draw the subgraph as a boxed group; for
                    // "Sub-topology: 0" the ID is cluster_0 and the label is the whole matched
                    // text.
                    sb.Append("subgraph cluster_"+subTopologyMatch.Groups[1].Value+" {\n");
                    sb.Append("label = \"" + subTopologyMatch.Groups[0].Value + "\";\n");
                    sb.Append("style=filled;\n");
                    sb.Append("color=lightgrey;\n");
                    sb.Append("node [style=filled,color=white];\n");
                    
                    finalLines.Add(sb.ToString());
                }
                else
                {
                    // The alternation tries "topics" before "topic", so "(topics: [a, b])" is not
                    // read as the single-topic form; group 4 takes everything up to the last
                    // closing parenthesis on the line.
                    Regex processorSource = new Regex(@"(Source\:|Processor\:|Sink:)\s+(\S+)\s+\((topics|topic|stores)\:(.*)\)");
                    var processorSourceSink = processorSource.Match(line);
                    if (processorSourceSink.Success)
                    {
                        currentProcessorSinkOrSourceNameStr = ProcessName(processorSourceSink.Groups[2].Value);
                        
                        string typeValue = processorSourceSink.Groups[3].Value; // stores, topic or topics
                        
                        // Brackets are stripped and the list is split on commas, so "[orders,
                        // payments]" yields two names; the empty item from "[]" is skipped below.
                        foreach (var s in processorSourceSink.Groups[4].Value.Replace("[", "").Replace("]", "").Split(','))
                        {
                            var topic = ProcessName(s.Trim());
                            if (topic.Length == 0)
                            {
                                continue;
                            }
                            // Example: "Source: KSTREAM-SOURCE-0000000000 (topics: [in])" gives
                            // the edge "in" -> "KSTREAM-\nSOURCE-\n0000000000" and records in as a
                            // topic.
                            if (typeValue == "topics")
                            {
                                // this edge indicates that topic to processor.
                                finalEdges.Add("\""+topic+"\" -> \""+currentProcessorSinkOrSourceNameStr+"\";");
                                topicSet.Add(topic);
                            }
                            else if (typeValue == "topic")
                            {
                                // this edge indicates that from processor to topic.
                                finalEdges.Add("\"" + currentProcessorSinkOrSourceNameStr + "\" -> \"" + topic + "\";");
                                topicSet.Add(topic);

                            }
                            else if (typeValue == "stores")
                            {
                                // The test runs on the already wrapped name, which still contains
                                // JOIN because ProcessName only adds breaks after hyphens.
                                if (currentProcessorSinkOrSourceNameStr.Contains("JOIN"))
                                {
                                    finalEdges.Add("\"" + topic + "\" -> \"" + currentProcessorSinkOrSourceNameStr + "\";");
                                }
                                else
                                {
                                    finalEdges.Add("\"" + currentProcessorSinkOrSourceNameStr + "\" -> \"" + topic + "\";");
                                }
                                storeSet.Add(topic);
                            }
                        }
                        
                    }
                    else
                    {
                        // Matches successor lines such as "--> KSTREAM-MAP-0000000001,
                        // KSTREAM-SINK-0000000002"; lines starting with "<--" do not match.
                        Regex column = new Regex(@"\-\-\>\s+(.*)$");
                        var columnMatch = column.Match(line);
                        if (columnMatch.Success && !string.IsNullOrEmpty(currentProcessorSinkOrSourceNameStr))
                        {
                            foreach (var s in columnMatch.Groups[1].Value.Split(','))
                            {
                                var pName = ProcessName(s.Trim());
                                // "none" marks a node with no successors and produces no edge;
                                // ProcessName leaves it unchanged, so the comparison still works.
                                if (!pName.Equals("none"))
                                {
                                    // These edges go into finalLines inside the open cluster,
                                    // which places the processors in their sub-topology's box.
                                    finalLines.Add("\"" + currentProcessorSinkOrSourceNameStr + "\" -> \"" + pName + "\";");
                                }
                            }
                        }
                    }
                    
                }
            }

            // Closes the last cluster, which no later Sub-topology line has closed.
            if (finalLines.Count > 0)
            {
                // END EXTERNAL SUBGRAPH
                finalLines.Add("}");
            }

            // Topic and store edges are written outside every cluster, so those nodes are drawn
            // outside the boxes and a topic shared by two sub-topologies appears only once.
            foreach (var finalEdge in finalEdges)
            {
                finalLines.Add(finalEdge);
            }
            
            foreach (var storeName in storeSet)
            {
                finalLines.Add("\"" + storeName + "\" [shape=cylinder];");
            }
            
            foreach (var topicName in topicSet)
            {
                finalLines.Add("\"" + topicName + "\" [shape=rect];");
            }

            // For an empty topology nothing matches, and the result is only the header lines and a
            // closing brace, an empty graph.
            sb.Clear();
            sb.Append("digraph G {\n");
            sb.Append("label = \"Kafka Streams Topology\"\n");
            sb.Append("node [fontname=\"Comic Sans MS\"]\n");

            foreach (var line in finalLines)
            {
                sb.Append(line).Append("\n");
            }
            
            sb.Append("}");

            return sb.ToString();
        }

        /// <summary>
        /// Always renders PNG and returns the bytes instead of writing a file.
        /// </summary>
        private static byte[] Dot2Image(string dot)
        {
            return GraphViz.LayoutAndRenderDotGraph(dot, "png");
        }

        /// <summary>
        /// Uses the same DOT conversion, but the library writes the rendered output to
        /// outputFilePath in the given format.
        /// </summary>
        private static void Topology2ImageFile(string topology, string outputFilePath, string format)
        {
            var dot = Topology2Dot(topology);
            GraphViz.LayoutAndRenderDotGraph(dot, outputFilePath, format);
        }
        
        public static byte[] Topology2Image(string topology)
        {
            return Dot2Image(Topology2Dot(topology));
        }
    }
}
