using VALNEVIK.Huxley.API;

namespace VALNEVIK.Huxley.UI.Framework.Utilities
{
    public partial class DefaultExceptionHandler
    {
        /// <summary>
        /// Codes that say the stored MSuper authorisation is no longer accepted.
        /// </summary>
        private void ResetAuthTokenIfRequired(ExceptionCodes exceptionCode)
        {
            if (exceptionCode == ExceptionCodes.MSuperNotAuthenticatedError ||
                exceptionCode == ExceptionCodes.MSuperMultipleProductNeedReAuthorisationError)
            {
                ResetAuthToken();
            }
        }
    }
}
