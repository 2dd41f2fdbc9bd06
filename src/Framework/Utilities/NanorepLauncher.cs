/*
 * Opens the Nanorep form for a uri in a newly created application domain, whose initializer starts
 * its own message loop for the form. Launch(uri) supplies ShowNanoRep as that initializer and
 * passes the uri as its only argument. If creating the domain throws, the error is logged and the
 * form is shown on the calling thread instead.
 */
using System;
using System.Security;
using System.Security.Permissions;
using System.Security.Policy;
using System.Windows.Forms;
using VALNEVIK.Huxley.UI.Utilities;
using VALNEVIK.Huxley.VersionIndependent.Utilities.Logging;

namespace VALNEVIK.Huxley.UI.Framework.Utilities
{
    using Exception = System.Exception;
    public class NanorepLauncher : INanorepLauncher
    {
        private readonly ILogger _logger;

        public NanorepLauncher(ILogger logger)
        {
            _logger = logger;
        }

        public void Launch(string uri)
        {
            Launch(uri, ShowNanoRep);
        }

        public void Launch(string uri, AppDomainInitializer startFormCallback)
        {
            try
            {
                // The initializer receives this array, so the uri must stay at index 0, where
                // ShowNanoRep reads it.
                string[] commandLine = { uri };

                AppDomainSetup appSetup = new AppDomainSetup
                {
                    AppDomainInitializer = startFormCallback,
                    AppDomainInitializerArguments = commandLine,
                    ApplicationBase = AppDomain.CurrentDomain.BaseDirectory
                };


                var permSet = new PermissionSet(PermissionState.Unrestricted);
                _logger.Information("ApplicationBase where NanoRep App is being launched: {0}", appSetup.ApplicationBase);
                permSet.AddPermission(new SecurityPermission(SecurityPermissionFlag.Execution));

                var adEvidence = new Evidence();
                // The domain is created with Internet-zone host evidence together with the
                // permission set built above.
                adEvidence.AddHostEvidence(new Zone(SecurityZone.Internet));

                // Each launch gets a fresh GUID as the domain name, so repeated launches never
                // share a name.
                AppDomain.CreateDomain(Guid.NewGuid().ToString(),
                                       adEvidence, appSetup, permSet);
            }
            catch (Exception ex)
            {
                _logger.Error("Couldn't load NanoRep using AppDomain.. falling back to form.show");
                _logger.ErrorException(ex);

                // The fallback form is shown modelessly on the caller's thread, using the caller's
                // message loop.
                var nanorep = new Nanorep(uri);
                nanorep.Show();
            }
        }

        private static void ShowNanoRep(string[] args)
        {
            string uri = args[0];
            var nanorep = new Nanorep(uri);
            // Application.Run starts a message loop inside the new domain for the form.
            Application.Run(nanorep);
        }
    }
}
