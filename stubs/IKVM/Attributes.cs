// Replacement for IKVM's runtime attributes (IKVM.Attributes, IKVM.Runtime): the metadata that
// IKVM's compiler writes on classes compiled from Java. They carry no behaviour here.
using System;

namespace IKVM.Attributes
{
    [Flags]
    public enum Modifiers : ushort
    {
        Public = 0x0001,
        Private = 0x0002,
        Protected = 0x0004,
        Static = 0x0008,
        Final = 0x0010
    }

    public sealed class ImplementsAttribute(string[] interfaces) : Attribute
    {
        public string[] Interfaces { get; } = interfaces;
    }

    public sealed class LineNumberTableAttribute : Attribute
    {
        public LineNumberTableAttribute(ushort lineno)
        {
        }

        public LineNumberTableAttribute(byte[] table)
        {
        }
    }

    public sealed class SignatureAttribute(string signature) : Attribute
    {
        public string Signature { get; } = signature;
    }

    public sealed class ModifiersAttribute(Modifiers modifiers) : Attribute
    {
        public Modifiers Modifiers { get; } = modifiers;
    }
}

namespace IKVM.Runtime
{
    /// <summary>Gives the namespace that IKVM-compiled code imports.</summary>
    internal static class RuntimeNamespace
    {
    }
}

namespace java.text
{
    /// <summary>Gives the namespace that IKVM-compiled code imports.</summary>
    internal static class TextNamespace
    {
    }
}
