using System.IO;
using System.Runtime.Serialization;
using System.Xml;
using VALNEVIK.Huxley.Context.CompanyFile;

namespace VALNEVIK.Huxley.API.Services.Helpers.NewCompanyFileService
{
    /// <summary>
    /// Writes company-file settings as XML that names their type, so any serialisable
    /// implementation comes back as the same type.
    /// </summary>
    public class NewCompanyFileSettingsHelper : INewCompanyFileSettingsHelper
    {
        public string SerializeToString(INewCompanyFileSettings settings)
        {
            var text = new StringWriter();
            using (var writer = XmlWriter.Create(text))
            {
                new NetDataContractSerializer().WriteObject(writer, settings);
            }

            return text.ToString();
        }

        public INewCompanyFileSettings DeserializeFromString(string settings)
        {
            using (var reader = XmlReader.Create(new StringReader(settings)))
            {
                return (INewCompanyFileSettings)new NetDataContractSerializer().ReadObject(reader);
            }
        }
    }
}
