// Replacement for IKVM's runtime attributes (IKVM.Attributes, IKVM.Runtime): the metadata that
// IKVM's compiler writes on classes compiled from Java. They carry no behaviour here.
using System;

namespace IKVM.Attributes
{
    [Flags]
    public enum Modifiers : ushort
    {
        Private = 0x0002,
        Final = 0x0010
    }

    public sealed class ImplementsAttribute : Attribute
    {
        public ImplementsAttribute(string[] interfaces)
        {
        }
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

    public sealed class SignatureAttribute : Attribute
    {
        public SignatureAttribute(string signature)
        {
        }
    }

    public sealed class ModifiersAttribute : Attribute
    {
        public ModifiersAttribute(Modifiers modifiers)
        {
        }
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
