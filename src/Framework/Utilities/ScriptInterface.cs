/*
 * Gives a page hosted in the WebBrowser control script access to its host. The class is
 * COM-visible so the page script can call its public methods; each one forwards to a delegate
 * supplied by the creator. With no serial-number delegate the serial call returns an empty string.
 */
using System;

namespace VALNEVIK.Huxley.UI.Framework.Utilities
{
    [System.Runtime.InteropServices.ComVisible(true)]
    public class ScriptInterface
    {
        private readonly Action<string> _onOkCallback;
        private readonly Action<string, string> _onErrorCallback;
        private readonly Action _onCancelCallback;
        private readonly Func<string> _onGetAuthToken;
        private readonly Func<string> _onGetSerialNumber;

        public ScriptInterface(Action<string> onOk, Action<string,string> onError, Action onCancel, Func<string> onGetAuthToken, Func<string> onGetSerialNumber)
        {
            _onOkCallback = onOk;
            _onErrorCallback = onError;
            _onCancelCallback = onCancel;
            _onGetAuthToken = onGetAuthToken;
            _onGetSerialNumber = onGetSerialNumber;
        }

        public void ArlBrowserFormOkCallback(string message)
        {
            _onOkCallback(message);
        }
        public void ArlBrowserFormCancelCallback()
        {
            _onCancelCallback();
        }
        public void ArlBrowserFormErrorCallback(string errorCode, string message)
        {
            _onErrorCallback(errorCode, message);
        }
        public string ArlBrowserFormGetAuthTokenCallback()
        {
            return _onGetAuthToken();
        }
        public string ArlBrowserFormGetSerialNumberCallback()
        {
            if (_onGetSerialNumber == null)
            {
                return "";
            }
            return _onGetSerialNumber();
        }
    }
}
