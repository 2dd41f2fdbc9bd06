/*
 * Pairs a company file with the view factory used for it, plus a settable IsActive flag.
 */
using MT = VALNEVIK.Huxley.UI.API.Base;

namespace VALNEVIK.Huxley.UI.Framework.Presenter
{
    internal class CompanyFileUIViewFactoryMapping
    {
        private readonly MT.IUICompanyFile _companyFile;
        private readonly UIViewFactory _uiViewFactory;

        public CompanyFileUIViewFactoryMapping(MT.IUICompanyFile companyFile, UIViewFactory uiViewFactory)
        {
            // When companyFile is null, neither field is set, so the factory passed in is dropped
            // and both properties return null.
            if (companyFile != null)
            {
                _companyFile = companyFile;
                _uiViewFactory = uiViewFactory;
            }
        }

        public MT.IUICompanyFile CompanyFile
        {
            get { return _companyFile; }
        }
        public UIViewFactory UIViewFactory
        {
            get { return _uiViewFactory; }
        }

        public bool IsActive { get; set; }
    }
}
