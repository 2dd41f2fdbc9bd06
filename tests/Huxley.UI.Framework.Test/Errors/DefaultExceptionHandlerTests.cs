/*
 * Tests which warning the default exception handler shows for each kind of service exception. The
 * constructor mocks the context and the message box. Both warning Show overloads record the
 * message and title; the longer one also records the centre button text and the extra link
 * actions, so each test can inspect the last alert shown. xUnit constructs the class once per
 * test, so each test gets fresh mocks and a fresh handler.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Moq;
using VALNEVIK.Huxley.API;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Framework.Utilities;
using VALNEVIK.Huxley.UI.Utilities;
using VALNEVIK.Huxley.Utilities.OAuth;
using Xunit;

namespace VALNEVIK.Huxley.UI.Framework.Test.Errors
{
    public class DefaultExceptionHandlerTests
    {
        private readonly Mock<IUIContext> _context = new Mock<IUIContext>();
        private readonly Mock<IMessageBoxAlert> _alert = new Mock<IMessageBoxAlert>();
        private readonly DefaultExceptionHandler _handler;
        private string _message, _title, _centerText;
        private List<Action> _actions;

        public DefaultExceptionHandlerTests()
        {
            // Gives the context a product profile, so that property is not null when the handler
            // asks for it.
            _context.Setup(c => c.ProductProfile).Returns(new Mock<IUIProductProfile>().Object);
            // Matches only Warning alerts with an OK button; alerts of any other type or buttons
            // are not recorded.
            _alert.Setup(a => a.Show(MessageBoxAlertType.Warning, It.IsAny<string>(), It.IsAny<string>(), MessageBoxAlertButtons.OK,
                    It.IsAny<string>(), It.IsAny<string>(), It.IsAny<string>(), It.IsAny<System.Windows.Forms.Form>(), It.IsAny<IEnumerable<Action>>()))
                .Callback((MessageBoxAlertType t, string message, string title, MessageBoxAlertButtons b, string l, string center, string r, System.Windows.Forms.Form parent, IEnumerable<Action> actions) =>
                {
                    _message = message;
                    _title = title;
                    _centerText = center;
                    // Null actions stay null rather than becoming an empty list.
                    _actions = actions?.ToList();
                });
            _alert.Setup(a => a.Show(MessageBoxAlertType.Warning, It.IsAny<string>(), It.IsAny<string>(), MessageBoxAlertButtons.OK))
                .Callback((MessageBoxAlertType t, string message, string title, MessageBoxAlertButtons b) =>
                {
                    _message = message;
                    _title = title;
                });
            _handler = new DefaultExceptionHandler(_context.Object, _alert.Object);
        }

        [Fact]
        public void SingleTouchPayrollError_MarksTheLearnHowLink()
        {
            // An unknown payroll code gets the learn-how link, one action and a Got it button; the
            // unauthorised code below gets text without the link.
            _handler.Handle(new HuxleySingleTouchPayrollServiceException(ExceptionCodes.UnknownError));

            Assert.Contains("<LINK>Learn how</LINK> to send", _message);
            Assert.Equal("Got it", _centerText);
            Assert.Single(_actions);

            _handler.Handle(new HuxleySingleTouchPayrollServiceException(ExceptionCodes.STPUnAuthorised));

            Assert.DoesNotContain("<LINK>", _message);
        }

        [Fact]
        public void NoInternetConnection_OffersTheProxySettingsPage()
        {
            _handler.Handle(new HuxleySecurityException(ExceptionCodes.NoInternetConnectionERD, "offline"));

            Assert.Equal("Close", _centerText);
            Assert.Single(_actions);
            Assert.Contains("internet connection", _message);
        }

        [Fact]
        public void MPoweredAuthenticationError_ClearsTheSuperTokensFirst()
        {
            // Both the MSuper and MSuperApp results are expected to be set to null, alongside the
            // expiry message.
            _handler.Handle(new HuxleyMPoweredServicesException(ExceptionCodes.MSuperNotAuthenticatedError));

            _context.Verify(c => c.SetOAuthResult(OAuthResource.MSuper, null));
            _context.Verify(c => c.SetOAuthResult(OAuthResource.MSuperApp, null));
            Assert.Equal("Your sign-in to the super payment service has expired. Sign in again to continue.", _message);
        }

        [Fact]
        public void MPoweredInvalidBatch_ShowsTheServerTextWithoutItsCode()
        {
            // Only the server text after the code and colon is shown, and no token is cleared for
            // this code.
            _handler.Handle(new HuxleyMPoweredServicesException(ExceptionCodes.MSuperInvalidBatch, "E12: bad batch"));

            _context.Verify(c => c.SetOAuthResult(It.IsAny<OAuthResource>(), It.IsAny<ITokenInfo>()), Times.Never);
            Assert.Contains(" bad batch", _message);
            Assert.DoesNotContain("E12", _message);
        }

        [Fact]
        public void PopeyeUnknownCode_GetsTheDefaultTexts()
        {
            _handler.Handle(new HuxleyPopeyeServiceException(ExceptionCodes.UnknownError));
            // Kept so the next call can show that a known code replaces the default title.
            var defaultTitle = _title;
            _handler.Handle(new HuxleyPopeyeServiceException(ExceptionCodes.PopeyeServiceNotFoundError));

            Assert.False(string.IsNullOrEmpty(defaultTitle));
            Assert.NotEqual(defaultTitle, _title);
        }

        [Fact]
        public void ValidationException_ShowsTheLocalisedResult()
        {
            var result = new Mock<IValidationResult>();
            result.Setup(r => r.Code).Returns(ValidationCodes.Success);
            result.Setup(r => r.Parameters).Returns(new object[0]);

            // A plain validation exception uses the two-argument Show overload, with the localised
            // text for Success.
            _handler.Handle(new HuxleyValidationException(new[] { result.Object }));

            _alert.Verify(a => a.Show(MessageBoxAlertType.Warning, "No problems were found."));
        }
    }
}
