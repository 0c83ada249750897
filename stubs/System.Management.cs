// Stand-in for the WMI classes of System.Management that the program calls, which Mono leaves
// unimplemented. Compiled into the program where the build isn't on Windows. It answers
// "SELECT <property> FROM <class>" for Win32_ComputerSystem and Win32_BIOS from this machine.
using System.Collections.Generic;
using System.IO;

namespace System.Management
{
	public class ManagementObject
	{
		private Dictionary<string, object> m_oProperties;

		public ManagementObject(Dictionary<string, object> oProperties)
		{
			m_oProperties = oProperties;
		}

		public object this[string sPropertyName]
		{
			get { return m_oProperties[sPropertyName]; }
		}
	}

	public class ManagementObjectSearcher
	{
		private string m_sQuery;

		/// <summary>
		/// The scope argument is ignored in this stub, unlike System.Management, which connects to
		/// the WMI namespace it names.
		/// </summary>
		public ManagementObjectSearcher(string sScope, string sQuery)
		{
			m_sQuery = sQuery;
		}

		public ManagementObjectCollection Get()
		{
			// Only the text after the last " FROM " is used, as the class name; the selected
			// property list is not applied, unlike WMI, which runs the query.
			string sClass = m_sQuery.Substring(m_sQuery.LastIndexOf(" FROM ", StringComparison.OrdinalIgnoreCase) + 6).Trim();
			List<ManagementObject> cObjects = new List<ManagementObject>();
			if (sClass == "Win32_ComputerSystem")
			{
				cObjects.Add(new ManagementObject(new Dictionary<string, object> { { "Name", Environment.MachineName } }));
			}
			else if (sClass == "Win32_BIOS")
			{
				string sSerial = ReadFirst("/sys/class/dmi/id/product_serial", "/etc/machine-id");
				if (sSerial != null)
				{
					cObjects.Add(new ManagementObject(new Dictionary<string, object> { { "SerialNumber", sSerial } }));
				}
			}
			return new ManagementObjectCollection(cObjects);
		}

		private static string ReadFirst(params string[] cPaths)
		{
			foreach (string sPath in cPaths)
			{
				try
				{
					string sText = File.ReadAllText(sPath).Trim();
					if (sText.Length > 0)
					{
						return sText;
					}
				}
				catch (Exception)
				{
				}
			}
			return null;
		}
	}

	public class ManagementObjectCollection
	{
		private List<ManagementObject> m_cObjects;

		public ManagementObjectCollection(List<ManagementObject> cObjects)
		{
			m_cObjects = cObjects;
		}

		public ManagementObjectEnumerator GetEnumerator()
		{
			return new ManagementObjectEnumerator(m_cObjects.GetEnumerator());
		}

		public class ManagementObjectEnumerator
		{
			private List<ManagementObject>.Enumerator m_oEnumerator;

			public ManagementObjectEnumerator(List<ManagementObject>.Enumerator oEnumerator)
			{
				m_oEnumerator = oEnumerator;
			}

			public bool MoveNext()
			{
				return m_oEnumerator.MoveNext();
			}

			public ManagementObject Current
			{
				get { return m_oEnumerator.Current; }
			}
		}
	}
}
