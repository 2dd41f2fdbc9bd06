/*
 * Holds a stored company file entry and turns its name into display text or a cloud file id. The
 * instance display method returns a non-empty CompanyFileDisplayName as it is, and otherwise hands
 * off to the static formatter, which can strip the path and the extension.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using VALNEVIK.Huxley.Utilities.Context;

namespace VALNEVIK.Huxley.UI.API.Base
{
    [SuppressMessage("ReSharper", "UnusedAutoPropertyAccessor.Global")]
    [SuppressMessage("ReSharper", "MemberCanBePrivate.Global")]
    public class CompanyFileInformation
    {
        public string CompanyFileName { get; set; }

        public string CompanyFileDisplayName { get; set; }

        public DateTime LastOpened { get; set; }

        public Guid? LastSession { get; set; }

        public string LastUserId { get; set; }
        public string GetCompanyFileNameForDisplay(bool stripPath, bool stripExtension)
        {
            // if the display name as been forced (e.g. for cloud files)
            if (!String.IsNullOrEmpty(this.CompanyFileDisplayName))
            {
                return this.CompanyFileDisplayName;
            }
            return GetCompanyFileNameForDisplay(this.CompanyFileName, stripPath, stripExtension);
        }

        public static string GetCompanyFileNameForDisplay(string companyFileName, bool stripPath, bool stripExtension)
        {
            // Without stripPath, both flags are moot and the name comes back unchanged, even if it
            // contains '*'.
            if (!stripPath)
            {
                return companyFileName;
            }

            // A name must not be null at this point, since Contains is called on it. A name with
            // exactly one '*' splits into two parts, and only the file name of the second part is
            // shown, with its extension kept even when stripExtension is true. For example,
            // "a*C:\x\Co.dat" gives "Co.dat".
            if (companyFileName.Contains("*"))
            {
                string[] splitPath = companyFileName.Split('*');
                if (splitPath.Length == 2)
                {
                    return Path.GetFileName(splitPath[1]);
                }
            }

            return stripExtension ? Path.GetFileNameWithoutExtension(companyFileName) : Path.GetFileName(companyFileName);
        }

        public Guid? GetCloudFileId()
        {
            if (!CompanyFileConstants.IsCloudFile(CompanyFileName))
            {
                return null;
            }

            // The text after the cloud prefix must parse as a GUID; otherwise the Guid constructor
            // throws FormatException.
            return new Guid(CompanyFileName.Substring(CompanyFileConstants.CloudFilePrefix.Length));
        }
    }
}
