/*
 * An exception that carries an incident id, version data, and machine and data-file diagnostics,
 * and renders them as plain-text error reports. FormatErrorMessage gives a header plus time, code,
 * message and stack trace. VerboseErrorMessage puts the diagnostic fields between those two parts.
 * VerboseErrorMessageWithOperationalLogsInChunks adds the operational logs, split into numbered
 * partitions. Message, StackTrace and the two failure messages pass through the DataProtector
 * masker chain before they are written. The OS, memory and process properties are recomputed on
 * every read, so a report describes the machine at formatting time, not at creation.
 */
#region
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using VALNEVIK.Huxley.API.Configuration;
using VALNEVIK.Huxley.UI.Framework.DataProtectors;
using VALNEVIK.Huxley.VersionIndependent.Utilities.Logging;
#endregion

namespace VALNEVIK.Huxley.UI.Framework.Exception
{
    public class GeneralException : System.Exception
    {
        /// <summary>
        /// Set by every constructor. It is applied only to Message, StackTrace and the failure
        /// exception messages; the other fields are written as stored.
        /// </summary>
        private readonly DataProtector DataProtector;

        /// <summary>
        /// Win32 call that returns installed RAM in kilobytes. Only PhysicalMemoryCapacity uses it.
        /// </summary>
        [DllImport("kernel32.dll")]
        static extern bool GetPhysicallyInstalledSystemMemory(out long TotalMemoryInKilobytes);

        /// <summary>
        /// The three standard constructors each create a fresh IncidentId and a fixed masker chain.
        /// Code, StackTrace and the version strings stay null until they are set.
        /// </summary>
        public GeneralException()
        {
            IncidentId = Guid.NewGuid();
            DataProtector = new DataProtector(new List<IMask>
            {
                new FilePathMasker(),
                new IPAddressMasker(),
                new ServerNameMasker(),
                new UserDetailsMasker()
            });
        }

        public GeneralException(string message)
            : base(message)
        {
            IncidentId = Guid.NewGuid();
            DataProtector = new DataProtector(new List<IMask>
            {
                new FilePathMasker(),
                new IPAddressMasker(),
                new ServerNameMasker(),
                new UserDetailsMasker()
            });
        }

        public GeneralException(string message, System.Exception innerException)
            : base(message, innerException)
        {
            IncidentId = Guid.NewGuid();
            DataProtector = new DataProtector(new List<IMask>
            {
                new FilePathMasker(),
                new IPAddressMasker(),
                new ServerNameMasker(),
                new UserDetailsMasker()
            });
        }

        /// <summary>
        /// The builder uses this constructor: the caller provides the masker chain and the report
        /// fields, and the remaining diagnostics are assigned afterwards through object
        /// initialisers.
        /// </summary>
        public GeneralException(
            string message,
            string code,
            string stacktrace,
            string emailRecipient,
            string applicationVersion,
            string applicationFileVersion,
            DataProtector dataProtector,
            ComplianceRegion complianceRegion = ComplianceRegion.Default)
            : base(message)
        {
            DataProtector = dataProtector;
            Code = code;
            StackTrace = stacktrace;
            EmailRecipient = emailRecipient;
            ApplicationVersion = applicationVersion;
            ApplicationFileVersion = applicationFileVersion;
            ComplianceRegion = complianceRegion;
            IncidentId = Guid.NewGuid();
        }

        public string Code { get; set; }

        /// <summary>
        /// This property hides Exception.StackTrace. Code that reads it through a System.Exception
        /// reference gets the runtime trace, while the reports use this value.
        /// </summary>
        public string StackTrace { get; set; }

        public string EmailRecipient { get; set; }

        public string ApplicationVersion { get; set; }

        public string ApplicationFileVersion { get; set; }

        public ComplianceRegion ComplianceRegion { get; set; }

        /// <summary>
        /// Each instance gets its own id. It appears in the report header and in every operational
        /// log partition header, which ties the partitions to the report.
        /// </summary>
        public Guid IncidentId { get; private set; }

        public string MachineId { get; set; }

        public Guid? DataFileGuid { get; set; }

        public bool IsOnlineFile { get; set; }

        public string UserName { get; set; }

        public Guid? LoginSessionId { get; set; }

        public Guid? MyUserId { get; set; }

        public Guid CreationFileId { get; set; }

        public Failure FileCreationIdFailure { get; set; }

        public Failure DataFileGuidFailure { get; set; }

        public string Module { get; set; }

        public bool IsFromRptFile { get; set; }

        public string InstallationPath { get; set; }

        public string InstallationDirectorySecuritySettings { get; set; }

        public List<string> OperationalLogs { get; set; }

        public long DriveFreeSpace { get; set; }

        public string AntiVirusInfo { get; set; }

        public string MachineCultureInfo { get; set; }

        /// <summary>
        /// Each read runs a new WMI query and yields an empty string if the query fails.
        /// </summary>
        public string OSVersion => GetValueFromManagementClass("Win32_OperatingSystem", "Version", string.Empty);

        public bool Is64Bit => Environment.Is64BitProcess;

        /// <summary>
        /// Read from the current process at access time. The same applies to ProcessMemoryUsed.
        /// </summary>
        public DateTime ProcessStartTime => System.Diagnostics.Process.GetCurrentProcess().StartTime;

        public long ProcessMemoryUsed => System.Diagnostics.Process.GetCurrentProcess().WorkingSet64;

        public long PhysicalMemoryCapacity
        {
            get
            {
                // Starts at -1, so a call that throws, for example when the entry point is
                // unavailable, reports -1.
                var capacity = -1L;
                try
                {
                    GetPhysicallyInstalledSystemMemory(out capacity);
                }
                catch
                {
                    //ignored
                }
                return capacity;
            }
        }

        /// <summary>
        /// Reported in bytes, unlike PhysicalMemoryCapacity, which is in kilobytes. Any failure
        /// yields -1.
        /// </summary>
        public long PhysicalMemoryFree => GetValueFromManagementClass("Win32_PerfFormattedData_PerfOS_Memory", "AvailableBytes", -1L);

        /// <summary>
        /// Reads one property from the first non-null instance of a WMI class and converts it to T.
        /// Any failure returns defaultValue.
        /// </summary>
        private T GetValueFromManagementClass<T>(string path, string propKey, T defaultValue)
        {
            var result = defaultValue;
            try
            {
                using (var managementClass = new System.Management.ManagementClass(path))
                using (var instances = managementClass.GetInstances())
                {
                    // First throws when there is no non-null instance. That exception, like a
                    // property-lookup or conversion failure, is caught below.
                    var value = instances
                        .OfType<System.Management.ManagementBaseObject>()
                        .First(x => x != null)?.Properties[propKey]?.Value;

                    result = (T)Convert.ChangeType(value, typeof(T));
                }
            }
            catch (System.Exception ex)
            {
                // Failures are only logged at debug level, so the caller sees nothing but the
                // default value.
                LogManager.GetCurrentClassLogger(null).Debug(ex.Message);
            }
            return result;
        }

        /// <summary>
        /// The short report: version header, then the details block with time, code, masked message
        /// and masked stack trace.
        /// </summary>
        public string FormatErrorMessage()
        {
            var sb = GetErrorMessage();
            AddAdditionalErrorDetails(sb);

            return sb.ToString();
        }

        private void AddAdditionalErrorDetails(StringBuilder sb)
        {
            // Uses the local time at formatting, not the time the exception was created.
            sb.AppendLine("Time: " + DateTime.Now.ToLongDateString() + " " + DateTime.Now.ToLongTimeString() +
                          Environment.NewLine);

            sb.AppendLine("Code: " + Environment.NewLine + Code + Environment.NewLine + Environment.NewLine);
            sb.AppendLine("Message: " + Environment.NewLine + DataProtector.Protect(Message) +
                          Environment.NewLine + Environment.NewLine);

            sb.AppendLine(DataProtector.Protect(StackTrace) + Environment.NewLine);
        }

        private StringBuilder GetErrorMessage()
        {
            return GetErrorMessage(ApplicationVersion, ApplicationFileVersion, IncidentId.ToString());
        }

        /// <summary>
        /// Static so the header can be produced without an exception instance.
        /// </summary>
        public static StringBuilder GetErrorMessage(string appVersion, string appFileVersion, string incidentId)
        {
            var sb = new StringBuilder();
            sb.AppendLine("AccountRight Application Error Report");
            sb.AppendLine("=====================================");
            sb.AppendLine(string.Format("Application Version: {0}", appVersion));
            sb.AppendLine(string.Format("Application File Version: {0}", appFileVersion));
            sb.AppendLine(string.Format("Incident Id: {0}", incidentId));
            return sb;
        }

        /// <summary>
        /// The full report. Reading OSVersion and PhysicalMemoryFree here runs WMI queries, so each
        /// call can take noticeable time.
        /// </summary>
        public string VerboseErrorMessage()
        {
            var sb = GetErrorMessage();
            sb.AppendLine(string.Format("ComplianceRegion: {0}", ComplianceRegion));
            sb.AppendLine("MachineId: " + MachineId);
            // A recorded failure takes precedence over the stored value. A null DataFileGuid does
            // not equal Guid.Empty, so it still prints the label with an empty value; only an
            // explicit Guid.Empty is left out. CreationFileId follows the same rule below.
            if (DataFileGuidFailure != null && DataFileGuidFailure.IsFailed)
            {
                sb.AppendLine("DataFileGuid: Failed to fetch due to " +
                              DataProtector.Protect(DataFileGuidFailure.Exception.Message));
            }
            else if (!DataFileGuid.Equals(Guid.Empty))
            {
                sb.AppendLine(string.Format("DataFileGuid: {0}", DataFileGuid));
            }
            if (FileCreationIdFailure != null && FileCreationIdFailure.IsFailed)
            {
                sb.AppendLine("CreationFileId: Failed to fetch due to " +
                              DataProtector.Protect(FileCreationIdFailure.Exception.Message));
            }
            else if (!CreationFileId.Equals(Guid.Empty))
            {
                sb.AppendLine(string.Format("CreationFileId: {0}", CreationFileId));
            }
            sb.AppendLine(string.Format("IsOnlineFile: {0}", IsOnlineFile));
            sb.AppendLine("UserName: " + UserName);
            sb.AppendLine(string.Format("LoginSessionId: {0}", LoginSessionId));
            sb.AppendLine(string.Format("MyUserId: {0}", MyUserId));
            sb.AppendLine("OSVersion: " + OSVersion);
            sb.AppendLine(string.Format("Is64Bit: {0}", Is64Bit));
            sb.AppendLine("ProcessStartTime: " + ProcessStartTime.ToLongDateString() + " " +
                          ProcessStartTime.ToLongTimeString());
            sb.AppendLine(string.Format("ProcessMemoryUsed(B): {0}", ProcessMemoryUsed));
            sb.AppendLine(string.Format("PhysicalMemoryCapacity(KB): {0}", PhysicalMemoryCapacity));
            sb.AppendLine(string.Format("PhysicalMemoryFree(B): {0}", PhysicalMemoryFree));
            sb.AppendLine("Module: " + Module);
            sb.AppendLine(string.Format("IsFromRptFile: {0}", IsFromRptFile));
            sb.AppendLine("InstallationPath: " + InstallationPath);
            sb.AppendLine("InstallationDirectorySecuritySettings: " + InstallationDirectorySecuritySettings);
            sb.AppendLine(string.Format("DriveFreeSpace(B): {0}", DriveFreeSpace));
            sb.AppendLine("AntiVirusInfo: " + AntiVirusInfo);
            sb.AppendLine("MachineCultureInfo: " + MachineCultureInfo);
            AddAdditionalErrorDetails(sb);
            return sb.ToString();
        }

        /// <summary>
        /// Returns the verbose report followed by one entry per log chunk, each prefixed with its
        /// partition header. Logs are joined with no separator added. Without logs, the list holds
        /// only the report.
        /// </summary>
        public List<string> VerboseErrorMessageWithOperationalLogsInChunks(int maxSizeOfChunck)
        {
            var messageChuncks = new List<string>();
            var sb = new StringBuilder();
            var operationalLogHeader = GetOperationalLogHeader();
            // Both a null list and an empty list take the report-only path.
            if (OperationalLogs?.Count > 0)
            {
                // Newest log first; the stored list itself keeps its order.
                foreach (var log in Enumerable.Reverse(OperationalLogs))
                {
                    // The budget is maxSizeOfChunck minus the header length, while the raw header
                    // template is longer than the header after formatting. Example: with a
                    // 100-character budget and a 40-character header, logs are packed while the
                    // running length stays below 60. A single log longer than the budget still
                    // gets a chunk of its own.
                    if (sb.Length == 0 || sb.Length + log.Length < (maxSizeOfChunck - operationalLogHeader.Length))
                    {
                        sb.Append(log);
                    }
                    else
                    {
                        messageChuncks.Add(sb.ToString());
                        sb.Clear();
                        sb.Append(log);
                    }
                }
                // The loop always leaves a partly filled buffer, so the last chunk is added here.
                // Non-empty logs therefore give at least one chunk.
                messageChuncks.Add(sb.ToString());
                // The total count is known only once packing ends, so the partition headers are
                // formatted afterwards. Example: three chunks get the headers 1/3, 2/3 and 3/3.
                var operationalLogs = messageChuncks.Select((x, i) => string.Format(operationalLogHeader, i + 1, messageChuncks.Count) + x).ToList();
                // The report goes first and is not counted as a partition, nor is it limited by
                // maxSizeOfChunck.
                operationalLogs.Insert(0, VerboseErrorMessage());
                return operationalLogs;
            }
            messageChuncks.Add(VerboseErrorMessage());
            return messageChuncks;
        }

        /// <summary>
        /// IncidentId and Module are filled in now. The {0}/{1} placeholders are left for
        /// string.Format when the chunks are numbered.
        /// </summary>
        private string GetOperationalLogHeader()
        {
            var sb = new StringBuilder();
            sb.AppendLine("Operational Logs:");
            sb.AppendLine($"Incident Id: {IncidentId}");
            sb.AppendLine("Module: " + Module);
            sb.AppendLine("Operational log Partition {0}/{1}");
            return sb.ToString();
        }
    }
}
