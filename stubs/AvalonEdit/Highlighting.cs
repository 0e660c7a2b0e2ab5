// Stand-in for the AvalonEdit text editor's highlighting registry, which no registry here serves:
// the members MainWindow calls. It reads an XSHD definition's name and its rules (spans, keywords
// and regex rules) and keeps registered definitions by name; it colours nothing.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Linq;

namespace ICSharpCode.AvalonEdit.Highlighting
{
    public interface IHighlightingDefinition
    {
        string Name { get; }

        /// <summary>Each rule as its kind (Span, Keywords, Rule) and its pattern text.</summary>
        IReadOnlyList<KeyValuePair<string, string>> Rules { get; }
    }

    public interface IHighlightingDefinitionReferenceResolver
    {
        IHighlightingDefinition? GetDefinition(string name);
    }

    public class HighlightingManager : IHighlightingDefinitionReferenceResolver
    {
        private readonly Dictionary<string, IHighlightingDefinition> _byName = new();

        public static HighlightingManager Instance { get; } = new();

        public void RegisterHighlighting(string name, string[] extensions, IHighlightingDefinition highlighting)
        {
            lock (_byName) _byName[name] = highlighting;
        }

        public IHighlightingDefinition? GetDefinition(string name)
        {
            lock (_byName) return _byName.TryGetValue(name, out var definition) ? definition : null;
        }
    }
}

namespace ICSharpCode.AvalonEdit.Highlighting.Xshd
{
    public static class HighlightingLoader
    {
        private const string Namespace = "http://icsharpcode.net/sharpdevelop/syntaxdefinition/2008";

        /// <summary>Reads an XSHD 2.0 document; a document that is not one throws.</summary>
        public static IHighlightingDefinition Load(XmlReader reader, IHighlightingDefinitionReferenceResolver resolver)
        {
            var root = XDocument.Load(reader).Root;
            if (root == null || root.Name != XName.Get("SyntaxDefinition", Namespace))
                throw new HighlightingDefinitionInvalidException("Not an XSHD SyntaxDefinition document");
            var name = (string?)root.Attribute("name")
                       ?? throw new HighlightingDefinitionInvalidException("The SyntaxDefinition has no name");
            var rules = new List<KeyValuePair<string, string>>();
            foreach (var element in root.Descendants())
            {
                switch (element.Name.LocalName)
                {
                    case "Span":
                        rules.Add(new("Span", (string?)element.Attribute("begin") ?? element.Element(XName.Get("Begin", Namespace))?.Value ?? ""));
                        break;
                    case "Keywords":
                        rules.Add(new("Keywords", string.Join(" ", element.Elements(XName.Get("Word", Namespace)).Select(w => w.Value))));
                        break;
                    case "Rule":
                        rules.Add(new("Rule", element.Value));
                        break;
                }
            }
            return new Definition(name, rules);
        }

        private sealed record Definition(string Name, IReadOnlyList<KeyValuePair<string, string>> Rules) : IHighlightingDefinition;
    }

    public class HighlightingDefinitionInvalidException(string message) : Exception(message);
}
