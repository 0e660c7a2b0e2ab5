using System;

namespace KafkaAssistant.Dto
{
    /// <summary>
    /// A version as "major.minor.build.revision" with its parts; parts that are missing or do not
    /// parse are zero.
    /// </summary>
    public class CheckUpdateDto
    {
        public string Version { get; set; }
        public long MajorVersionNumber { get; set; }
        public long MinorVersionNumber { get; set; }
        public long BuildNumber { get; set; }
        public long RevisionNumber { get; set; }

        public CheckUpdateDto()
        {
        }

        public CheckUpdateDto(string version)
        {
            Version = version;
            var parts = (version ?? string.Empty).Split('.');
            long Part(int i) => i < parts.Length && long.TryParse(parts[i], out var n) ? n : 0;
            MajorVersionNumber = Part(0);
            MinorVersionNumber = Part(1);
            BuildNumber = Part(2);
            RevisionNumber = Part(3);
        }
    }
}
