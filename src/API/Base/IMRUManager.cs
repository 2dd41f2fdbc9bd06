/*
 * Gets, adds and removes CompanyFileInformation entries, with GetList returning them as a List.
 */
using System.Collections.Generic;

namespace VALNEVIK.Huxley.UI.API.Base
{
    public interface IMRUManager
    {
        List<CompanyFileInformation> GetList();
        void Add(CompanyFileInformation newcompanyFileInfo);
        void Remove(CompanyFileInformation newcompanyFileInfo);
    }
}
