using IKVM.Attributes;
using java.lang;
using javax.management;

namespace com.tellavex.jkafka
{
	/// <summary>
	/// Reads one attribute of a remote MBean. A missing MBean or attribute, or a broken connection,
	/// is thrown to the caller, and a null value is returned as is.
	/// </summary>
	public class JmxUtil : Object
	{
		public static object GetAttribute(MBeanServerConnection conn, ObjectName name, string attribute)
		{
			return conn.getAttribute(name, attribute);
		}
	}
}
