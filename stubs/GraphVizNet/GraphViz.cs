// Replacement for the GraphVizNet package, which no registry here serves: the two
// LayoutAndRenderDotGraph calls TopologyUtil makes, handed on to Graphviz's `dot` program
// (Debian package graphviz), which must be on the PATH.
using System;
using System.Diagnostics;
using System.IO;

namespace GraphVizNet
{
    public class GraphViz
    {
        /// <summary>Lays out and renders the DOT graph, returning the image bytes in the given format.</summary>
        public byte[] LayoutAndRenderDotGraph(string dot, string format)
        {
            using var output = new MemoryStream();
            Run(dot, "-T" + format, process => process.StandardOutput.BaseStream.CopyTo(output));
            return output.ToArray();
        }

        /// <summary>Lays out and renders the DOT graph into the given file.</summary>
        public void LayoutAndRenderDotGraph(string dot, string outputFilePath, string format)
        {
            Run(dot, $"-T{format} -o\"{outputFilePath}\"", _ => { });
        }

        private static void Run(string dot, string arguments, Action<Process> readOutput)
        {
            var info = new ProcessStartInfo("dot", arguments)
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                UseShellExecute = false
            };
            using var process = Process.Start(info) ?? throw new InvalidOperationException("dot did not start");
            var errors = process.StandardError.ReadToEndAsync();
            process.StandardInput.Write(dot);
            process.StandardInput.Close();
            readOutput(process);
            process.WaitForExit();
            if (process.ExitCode != 0)
            {
                throw new InvalidOperationException("dot failed: " + errors.Result);
            }
        }
    }
}
