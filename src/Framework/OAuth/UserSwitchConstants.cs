namespace VALNEVIK.Huxley.UI.Framework.OAuth
{
    /// <summary>
    /// Commands and reply codes passed between running instances when the signed-in user is checked
    /// or switched.
    /// </summary>
    public static class UserSwitchConstants
    {
        /// <summary>
        /// Ends with a colon, so the user to compare follows the command in the same message.
        /// </summary>
        public const string CommandCompareUser = "COMPARE_USER:"; // command to request user identification
        public const string CommandSignOut = "SIGN_OUT"; // Command to start sign out
        public const string CommandSignOutSameAccount = "SIGN_OUT_SAME_ACCOUNT";

        /// <summary>
        /// Reply values are -1, 0 and 1; a caller must tell not signed in apart from a different
        /// user.
        /// </summary>
        public const int
            UserCompareResultNotLoggedIn = -1; // se receives this from other instance when not logged in

        public const int
            UserCompareResultSameUser = 0; // se receives this from other instance when user matches same

        public const int
            UserCompareResultDifferentUser = 1; //se receives this from other instance when user differs

        /// <summary>
        /// Same value as UserCompareResultDifferentUser; which one is meant depends on the message
        /// being answered.
        /// </summary>
        public const int ResponseAcknowledged = 1; // acknowledged that logins do not match
    }
}
