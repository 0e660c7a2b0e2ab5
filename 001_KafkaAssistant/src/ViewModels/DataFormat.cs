/*
 * Names integer codes for message formats as plain int constants rather than an enum, so callers
 * pass and compare ints; the numbering skips 5.
 */
using System;

namespace KafkaAssistant.ViewModels
{
    public class DataFormat
    {
        public const int Text = 0;
        public const int Json = 1;
        public const int Xml = 2;
        public const int Hex = 3;
        public const int MsgPack = 4;
        public const int Short = 6;
        public const int UnsignedShort = 7;
        public const int Int = 8;
        public const int UnsignedInt = 9;
        public const int Long = 10;
        public const int UnsignedLong = 11;
        public const int Float = 12;
        public const int Double = 13;
    }
}
