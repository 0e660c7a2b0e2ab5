using IKVM.Attributes;
using java.lang;

namespace com.tellavex.jkafka
{
	/// <summary>
	/// String checks shared by the admin and JMX code; whitespace counts as content.
	/// </summary>
	public class StringUtil : Object
	{
		public static bool isNullOrEmpty(string s)
		{
			return s == null || s.Length == 0;
		}
	}
}
