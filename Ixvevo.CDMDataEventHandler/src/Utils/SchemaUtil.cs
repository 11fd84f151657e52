/*
 * String sanitizers for schema fields. Each one returns the original value or a replacement and
 * logs any exception instead of throwing it. One strips a regex pattern and truncates, one keeps
 * only parseable GUIDs, and one keeps only IP addresses written in canonical form for the
 * requested family.
 */
using System;
using System.Text.RegularExpressions;
using System.Net;
using System.Net.Sockets;
using Ixvevo.CDMDataEventHandler.Schema;

namespace Ixvevo.CDMDataEventHandler.Utils
{
	internal static class SchemaUtil
	{       
		/// <summary>
		/// Removes every match of negativePattern, then truncates; maxLength 0 means no limit.
		/// Example: pattern "[^0-9]" turns "ab12c3" into "123", and maxLength 2 gives "12". An
		/// invalid pattern or a null field is logged, and the field is returned as it stood.
		/// </summary>
		public static string ValidateDataPatternAndFix(string dataField, string negativePattern, int maxLength = 0)
		{
			LoggerUtil.LogEntry(' ');

			try
			{
				if (!String.IsNullOrEmpty(negativePattern))
				{
					Regex rgx = new Regex(negativePattern);
					dataField = rgx.Replace(dataField, "");
				}

				if (maxLength > 0 && dataField.Length > maxLength)
				{
					dataField = dataField.Substring(0, maxLength);
				}
			}
			catch (Exception ex)
			{
				LoggerUtil.LogException(ex);
			}

			LoggerUtil.LogExit(' ');
			return dataField;
		}

		public static string ValidateUUIDAndFix(string dataField)
		{
			LoggerUtil.LogEntry(' ');

			Guid result = Guid.Empty;

			try
			{
				// A parseable value is returned exactly as given, not reformatted.
				dataField = Guid.TryParse(dataField, out result) ? dataField : "00000000-0000-0000-0000-000000000000";
			}
			catch (Exception ex)
			{
				LoggerUtil.LogException(ex);
				dataField = "00000000-0000-0000-0000-000000000000";
			}

			LoggerUtil.LogExit(' ');
			return dataField;
		}

		/// <summary>
		/// Only the exact strings "ipv4" and "ipv6" are checked; any other format returns the input
		/// unchanged.
		/// </summary>
		public static string ValidateAndFixIpAddress(string datafield, string ipvFormat)
		{
			LoggerUtil.LogEntry(' ');

			try
			{
				IPAddress ipAddress;

				if (IPAddress.TryParse(datafield, out ipAddress))
				{
					if (ipvFormat.Equals("ipv4"))
					{
						if (ipAddress.AddressFamily != AddressFamily.InterNetwork || !ipAddress.ToString().Equals(datafield))
						{
							datafield = "0.0.0.0";
						}
					}

					if (ipvFormat.Equals("ipv6"))
					{
						if (ipAddress.AddressFamily != AddressFamily.InterNetworkV6 || !ipAddress.ToString().Equals(datafield))
						{
							datafield = "0000::0000:0000:0000:0000";
						}
					}
				}
				else
				{
					// TryParse sets ipAddress to null on failure, so an unparseable value gets the
					// family's placeholder.
					if (ipAddress == null && ipvFormat.Equals("ipv4"))
					{
						datafield = "0.0.0.0";
					}

					if (ipAddress == null && ipvFormat.Equals("ipv6"))
					{
						datafield = "0000::0000:0000:0000:0000";
					}
				}
			}
			catch (Exception ex)
			{
				LoggerUtil.LogException(ex);
			}

			LoggerUtil.LogExit(' ');
			return datafield;
		}
	}
}
