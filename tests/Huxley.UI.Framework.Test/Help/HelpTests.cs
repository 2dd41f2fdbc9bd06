using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Web;
using System.Windows.Forms;
using System.Xml.Linq;
using Moq;
using VALNEVIK.Huxley.Context;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.API.Enums;
using VALNEVIK.Huxley.UI.Framework.Test.MessageBoxes;
using VALNEVIK.Huxley.UI.Framework.Utilities;
using VALNEVIK.Huxley.UI.Utilities;
using VALNEVIK.Huxley.Utilities;
using VALNEVIK.Huxley.VersionIndependent.Utilities.Logging;
using Xunit;

namespace VALNEVIK.Huxley.UI.Framework.Test.Help
{
    public class HelpTests
    {
        [Fact]
        public void NanorepHelper_RegisteredContextOpensTheVersionedPageWithSerialAndFileId()
        {
            var fileId = Guid.NewGuid();
            var context = new Mock<IUIContext>();
            context.Setup(c => c.License.SerialNumber).Returns("612345678901");
            context.Setup(c => c.CompanyLicence.DataFileGuid).Returns(fileId);
            context.Setup(c => c.FeatureIsEnabled(Features.NanoRepIntegration)).Returns(true);
            context.Setup(c => c.Version).Returns(new Version(2019, 2));
            var launcher = new Mock<INanorepLauncher>();
            var helper = new NanorepHelper(launcher.Object, Mock.Of<ILogger>());
            // The finally block resets NanorepFeatureOn even when an assert fails, so the flag set
            // from the registered context does not outlive this test.
            try
            {
                helper.RegisterContext(Mock.Of<IController>(c => c.Context == context.Object));

                Assert.True(helper.IsVisible(WindowID.Begin, (int)InfoProperties.SyncCompanyFile));
                // A window and property pair with no help topic must not show the help.
                Assert.False(helper.IsVisible(WindowID.CardLookup, 4));
                Assert.True(helper.Launch("10100c.htm"));
                // Worked example: topic "10100c.htm" becomes ID=10100c, version 2019 gives
                // "ar2019", and the serial and data file GUID come last.
                launcher.Verify(l => l.Launch("https://help.example/ar2019/?ID=10100c&nanorep=True&serialnumber=612345678901&CFID=" + fileId));
            }
            finally
            {
                helper.NanorepFeatureOn = false;
            }
        }

        [Fact]
        public void NanorepHelper_LaunchReportsFailureWhenTheLauncherThrows()
        {
            var launcher = new Mock<INanorepLauncher>();
            // The launcher throws, and Launch must log the exception and return false rather than
            // let it escape.
            launcher.Setup(l => l.Launch(It.IsAny<string>())).Throws(new InvalidOperationException("no domain"));
            var logger = new Mock<ILogger>();

            Assert.False(new NanorepHelper(launcher.Object, logger.Object).Launch("60000c.htm"));
            logger.Verify(l => l.ErrorException("Error when opening nanorep", It.IsAny<InvalidOperationException>()));
        }

        [Fact]
        public void TellMeAbout_ReadsTheWindowTopicsShippedBesideTheAssembly()
        {
            // The topics are read from files deployed next to the assembly, so this test depends
            // on them being copied to the test output.
            var entry = Assert.Single(TellMeAboutManager.GetTellMeAboutEntries(WindowID.Begin, (int)InfoProperties.SyncCompanyFile, 0));

            Assert.Equal("Syncing a company file", entry.Title);
            Assert.Equal("10100c.htm", entry.URL);
            // A window with no topics gives null, not an empty list.
            Assert.Null(TellMeAboutManager.GetTellMeAboutEntries(WindowID.CardLookup, 9, 0));
        }

        [Fact]
        public void HoverHelp_FallsBackToTheGeneralWindow()
        {
            // The expected text belongs to the general window, while a field found in neither
            // window gives null.
            var entry = HoverHelpManager.GetHoverHelp("Invoice", "Cancel", "AU", "AR");

            Assert.Equal("Cancel", entry.HelpTitle);
            Assert.Equal(new[] { "Closes the window without saving your changes." }, entry.HelpText);
            Assert.Null(HoverHelpManager.GetHoverHelp("Invoice", "NoSuchField", "AU", "AR"));
        }

        [Fact]
        public void HelpDocumentParser_KeepsOnlyTextTaggedForTheCountryAndEdition()
        {
            // Each field exercises one filter: a ph for another country, a Premier-only product,
            // an NZ-only field, a field with no tooltiptext, and a repeated id.
            var document = XDocument.Parse(
                "<hoverhelp>" +
                "<field id='Rate'><title>Rate</title><tooltiptext>Tax<ph country='AU'> (GST)</ph><ph country='NZ'> (NZ GST)</ph> rate</tooltiptext></field>" +
                "<field id='Payroll' product='Premier'><title>Payroll</title><tooltiptext>Pay</tooltiptext></field>" +
                "<field id='Ird' country='NZ'><title>IRD</title><tooltiptext>IRD number</tooltiptext></field>" +
                "<field id='Memo'><title>Memo</title></field>" +
                "<field id='Rate'><title>Second</title><tooltiptext>ignored</tooltiptext></field>" +
                "</hoverhelp>");

            var entries = new HelpDocumentParser("Tax", "AU", "Basics").Read(document);

            // Payroll is dropped under the Basics edition, Ird under AU, and the second Rate
            // because its id was already read.
            Assert.Equal(new[] { "Memo", "Rate" }, entries.Keys.OrderBy(k => k));
            // Worked example: "Tax" + " (GST)" + " rate", with the NZ ph left out.
            Assert.Equal(new[] { "Tax (GST) rate" }, entries["Rate"].HelpText);
            // Memo has no tooltiptext, so its accessibility text is its title.
            Assert.Equal("Memo", entries["Memo"].AccessibilityText);
        }

        [Fact]
        public void LiveSuper_OpensTheSignUpPageWithTheCompanyDetailsPresent()
        {
            var fileId = Guid.NewGuid();
            var context = new Mock<IUIContext>();
            context.Setup(c => c.CompanyLicence.DataFileGuid).Returns(fileId);
            context.Setup(c => c.Company.CompanyName).Returns("Acme & Co");
            context.Setup(c => c.Company.Email).Returns("pay@acme.example");
            context.Setup(c => c.Config.LiveSuperBrowserUrl).Returns("https://super.example/join");
            string url = null;
            var browser = new Mock<IBrowserUtility>();
            browser.Setup(b => b.LaunchWebBrowser(It.IsAny<string>())).Callback<string>(u => url = u);

            new LiveSuperHelper(browser.Object, context.Object).LaunchMPoweredUrl();

            Assert.StartsWith("https://super.example/join?", url);
            var query = HttpUtility.ParseQueryString(new Uri(url).Query);
            // The keys must come in this order.
            Assert.Equal(new[] { "learn_more[cfId]", "learn_more[business_name]", "learn_more[email]" }, query.AllKeys);
            // "Acme & Co" comes back whole only if the & was escaped, because an unescaped & would
            // split the query.
            Assert.Equal(new[] { fileId.ToString(), "Acme & Co", "pay@acme.example" }, query.AllKeys.Select(k => query[k]));
        }

        [Fact]
        public void IdToUIViewMapping_MapsOldIdsBothWays()
        {
            Assert.Equal(UIViewType.SellingInvoice, IdToUIViewMapping.GetUIViewTypeForId(31));
            Assert.Equal(206, IdToUIViewMapping.GetIdForUIViewType(UIViewType.InventoryItemLinePurchase));
            // An id with no mapping gives NotSet, and NotSet maps back to int.MinValue.
            Assert.Equal(UIViewType.NotSet, IdToUIViewMapping.GetUIViewTypeForId(1));
            Assert.Equal(int.MinValue, IdToUIViewMapping.GetIdForUIViewType(UIViewType.NotSet));
        }

        [Fact]
        public void BrowserForm_ScriptObjectIsComVisibleAndThePageCallbackGivesTheResult()
        {
            // WebBrowser.ObjectForScripting accepts only objects visible to COM (Mono lacks
            // Marshal.IsTypeVisibleFromCom): the type's ComVisible, else the assembly's.
            var type = typeof(ScriptInterface);
            Assert.True((type.GetCustomAttribute<ComVisibleAttribute>() ?? type.Assembly.GetCustomAttribute<ComVisibleAttribute>()).Value);

            using (var form = new BrowserForm(() => "token"))
            {
                // This calls the error callback the way page script would through
                // ObjectForScripting, which ends the dialog with an Error result.
                DialogDriver.WhenShown<BrowserForm>(f =>
                    ((ScriptInterface)DialogDriver.All<WebBrowser>(f).Single().ObjectForScripting).ArlBrowserFormErrorCallback("402", "declined"));

                // Show blocks in the modal loop, and the driver's timer makes the callback while
                // it runs.
                var result = form.Show("Pay", new System.Drawing.Size(300, 200), "https://pay.example/start");

                Assert.Equal(BrowserPageResultType.Error, result.PageResult);
                Assert.Equal("402", result.StatusCode);
                Assert.Equal("declined", result.PageMessage);
            }
        }

        [Fact]
        public void LokenFile_ReturnsThePickedFile()
        {
            // A random folder keeps runs apart, and it is deleted in the finally block.
            var folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
            try
            {
                var file = Path.Combine(folder, "licence.loken");
                File.WriteAllText(file, "x");
                // The poll is registered before GetLokenFileName because the open file dialog is
                // modal and blocks that call.
                DialogDriver.Poll(() =>
                {
                    // The file dialog is found as a visible form holding a combo box, and the name
                    // is typed into its editable one.
                    var dialog = System.Windows.Forms.Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && DialogDriver.All<ComboBox>(f).Any());
                    if (dialog == null)
                    {
                        return false;
                    }
                    DialogDriver.All<ComboBox>(dialog).First(c => c.Visible && c.DropDownStyle == ComboBoxStyle.DropDown).Text = "licence.loken";
                    DialogDriver.Click(dialog, "Open");
                    return true;
                });

                Assert.Equal(file, LokenFileUtility.GetLokenFileName(folder));
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }
    }
}
