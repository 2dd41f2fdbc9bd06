/*
 * Collects error-report data through With setters and then turns it into a GeneralException. Every
 * setter except WithMessage returns void, so only that one can be chained. Build reads whatever
 * the properties hold at call time. Calling it again gives a separate exception with its own
 * IncidentId and its own masker chain. Two pairs of setters write the same failure record, so for
 * those the last call wins.
 */
using System;
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Configuration;
using VALNEVIK.Huxley.UI.Framework.DataProtectors;
using VALNEVIK.Huxley.UI.Framework.Utilities;
using VALNEVIK.Huxley.Utilities.General;

namespace VALNEVIK.Huxley.UI.Framework.Exception
{
    public class GeneralExceptionBuilder
    {
        /// <summary>
        /// The hash and MAC address source are used only by WithMachineId.
        /// </summary>
        public GeneralExceptionBuilder(PBKDF2Hash pbkdf2Hash, MacAddress macAddress)
        {
            Pbkdf2Hash = pbkdf2Hash;
            MacAddress = macAddress;
        }

        private PBKDF2Hash Pbkdf2Hash { get; set; }

        private MacAddress MacAddress { get; set; }

        private string Message { get; set; }

        private string Email { get; set; }

        private string ApplicationVersion { get; set; }

        private string ApplicationFileVersion { get; set; }

        private ComplianceRegion ComplianceRegion { get; set; }

        private bool IsOnline { get; set; }

        private string StackTrace { get; set; }

        private int UserRecordId { get; set; }

        private Guid? DataFileGuid { get; set; }

        private string UserName { get; set; }

        private string Code { get; set; }

        private string MachineId { get; set; }

        public Guid? LoginSessionId { get; set; }

        public Guid? MyUserId { get; set; }

        public Guid CreationFileId { get; set; }

        /// <summary>
        /// Starts as "ARL-Core" and changes only through WithModule.
        /// </summary>
        public string Module { get; private set; } = "ARL-Core";

        public bool IsFromRptFile { get; set; }

        public string InstallationPath { get; set; }

        public string InstallationDirectorySecuritySettings { get; set; }

        public long DriveFreeSpace { get; set; }

        /// <summary>
        /// Stores the caller's list reference, so later changes to that list appear in any
        /// exception built from it.
        /// </summary>
        public List<string> OperationalLogs { get; set; }

        public string AntiVirusInfo { get; set; }

        public string MachineCultureInfo { get; set; }

        /// <summary>
        /// The only setter that returns the builder.
        /// </summary>
        public GeneralExceptionBuilder WithMessage(string message)
        {
            Message = message;
            return this;
        }

        public GeneralException Build()
        {
            // Each masker sees the previous masker's output. Here IP addresses are masked before
            // file paths, so this order decides which pattern claims text both could match.
            var dataProtector = new DataProtector(new List<IMask>
            {
                new IPAddressMasker(),
                new ServerNameMasker(),
                new UserDetailsMasker(),
                new FilePathMasker()
            });
            return new GeneralException(Message, Code, StackTrace, Email, ApplicationVersion,
                ApplicationFileVersion, dataProtector, ComplianceRegion)
            {
                MachineId = MachineId,
                DataFileGuid = DataFileGuid,
                IsOnlineFile = IsOnline,
                UserName = UserName,
                LoginSessionId = LoginSessionId,
                MyUserId = MyUserId,
                CreationFileId = CreationFileId,
                FileCreationIdFailure = FileCreationIdFailure,
                DataFileGuidFailure = DataFileGuidFailure,
                Module = Module,
                IsFromRptFile = IsFromRptFile,
                InstallationPath = InstallationPath,
                InstallationDirectorySecuritySettings = InstallationDirectorySecuritySettings,
                OperationalLogs = OperationalLogs,
                DriveFreeSpace = DriveFreeSpace,
                AntiVirusInfo = AntiVirusInfo,
                MachineCultureInfo = MachineCultureInfo
            };
        }

        public void WithEmailRecipient(string errorEmailAddress)
        {
            Email = errorEmailAddress;
        }

        public void WithApplicationVersion(string applicationVersion)
        {
            ApplicationVersion = applicationVersion;
        }

        public void WithApplicationFileVersion(string applicationFileVersion)
        {
            ApplicationFileVersion = applicationFileVersion;
        }

        public void WithComplianceRegion(ComplianceRegion complianceRegion)
        {
            ComplianceRegion = complianceRegion;
        }

        public void WithOnlineInformation(bool isOnlineFile)
        {
            IsOnline = isOnlineFile;
        }

        public void WithUserName(string userName)
        {
            // The name is masked before it is stored, so the raw name never reaches the exception.
            UserName = MaskUserName(userName);
        }

        /// <summary>
        /// Keeps only the first and last characters. Example: "abcdef" becomes "a..f", and a
        /// two-character "ab" becomes "a..b". Null, empty and one-character names are returned
        /// unchanged.
        /// </summary>
        private string MaskUserName(string userName)
        {
            if (userName == null || userName.IsEmpty())
            {
                return userName;
            }
            var localUserName = userName.ToCharArray();
            return localUserName.Length < 2
                ? userName
                : $"{localUserName[0]}..{localUserName[localUserName.Length - 1]}";
        }

        public void WithDataFileGuid(Guid? dataFileGuid)
        {
            // Setting a value resets the failure record to not-failed, which cancels an earlier
            // WithFailureMessageWhileDataFileGuid.
            DataFileGuid = dataFileGuid;
            DataFileGuidFailure = new Failure();
        }

        public void WithCode(string code)
        {
            Code = code;
        }

        public void WithStackTrace(string stackTrace)
        {
            StackTrace = stackTrace;
        }

        /// <summary>
        /// Stores the hash of the MAC address instead of the address itself. This needs the objects
        /// passed to the constructor.
        /// </summary>
        public void WithMachineId()
        {
            var macAddress = MacAddress.Get();
            MachineId = Pbkdf2Hash.Hash(macAddress);
        }

        public void WithLoginSessionId(Guid? loginSessionId)
        {
            LoginSessionId = loginSessionId;
        }

        public void WithMyUserId(Guid? myUserId)
        {
            MyUserId = myUserId;
        }

        public void WithCreationFileId(Guid creationFileId)
        {
            CreationFileId = creationFileId;
            // Like WithDataFileGuid, this clears any failure recorded earlier for this value.
            FileCreationIdFailure = new Failure();
        }

        public void WithFailureMessageWhileFetchingCreationFileId(System.Exception exception)
        {
            // Once recorded, the failure takes precedence over CreationFileId in
            // VerboseErrorMessage, unless WithCreationFileId is called afterwards.
            FileCreationIdFailure = new Failure { IsFailed = true, Exception = exception };
        }

        public void WithFailureMessageWhileDataFileGuid(System.Exception exception)
        {
            DataFileGuidFailure = new Failure { IsFailed = true, Exception = exception };
        }

        public void WithModule(string module)
        {
            Module = module;
        }

        public void WithOperationalLogs(List<string> operationalLogs)
        {
            OperationalLogs = operationalLogs;
        }

        public void WithExceptionSourceInformation(bool isFromRptFile)
        {
            IsFromRptFile = isFromRptFile;
        }

        public void WithInstallationPath(string installationPath)
        {
            InstallationPath = installationPath;
        }

        public void WithInstallationDirectorySecuritySettings(string installationDirectorySecuritySettings)
        {
            InstallationDirectorySecuritySettings = installationDirectorySecuritySettings;
        }

        public void WithDriveFreeSpace(long driveFreeSpace)
        {
            DriveFreeSpace = driveFreeSpace;
        }

        public void WithAntiVirusInformation(string antiVirusInfo)
        {
            AntiVirusInfo = antiVirusInfo;
        }

        public void WithMachineCultureInformation(string machineCultureInfo)
        {
            MachineCultureInfo = machineCultureInfo;
        }

        public Failure FileCreationIdFailure { get; set; }

        public Failure DataFileGuidFailure { get; set; }
    }
}
