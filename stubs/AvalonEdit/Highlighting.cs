// Stand-in for the AvalonEdit text editor's highlighting registry, which no registry here serves:
// the members MainWindow calls. It checks that a definition is an XSHD document and keeps
// registered definitions by name; it colours nothing.
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Linq;

namespace ICSharpCode.AvalonEdit.Highlighting
{
    public interface IHighlightingDefinition
    {
    }

    public class HighlightingManager
    {
        private readonly Dictionary<string, IHighlightingDefinition> _byName = new();

        public static HighlightingManager Instance { get; } = new();

        public void RegisterHighlighting(string name, string[] extensions, IHighlightingDefinition highlighting)
        {
            lock (_byName) _byName[name] = highlighting;
        }
    }
}

namespace ICSharpCode.AvalonEdit.Highlighting.Xshd
{
    public static class HighlightingLoader
    {
        private const string Namespace = "http://icsharpcode.net/sharpdevelop/syntaxdefinition/2008";

        /// <summary>Reads an XSHD 2.0 document; a document that is not one throws.</summary>
        public static IHighlightingDefinition Load(XmlReader reader, HighlightingManager resolver)
        {
            var root = XDocument.Load(reader).Root;
            if (root == null || root.Name != XName.Get("SyntaxDefinition", Namespace))
                throw new HighlightingDefinitionInvalidException("Not an XSHD SyntaxDefinition document");
            return new Definition();
        }

        private sealed class Definition : IHighlightingDefinition;
    }

    public class HighlightingDefinitionInvalidException(string message) : Exception(message);
}
