/*
 * Coordinates with other running copies of this executable by sending WM_COPYDATA messages to
 * their main windows. FindOtherArlInstances lists processes with the same name, excluding this one
 * and any without a main window. HasDifferentUserInOtherInstance asks each instance in turn to
 * compare a username and stops at the first that answers with the different-user code.
 * SignOutOtherInstances sends each instance a sign-out string and ignores the answers. Every
 * message carries the window handle given to the constructor as its sender.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Text;
using VALNEVIK.Huxley.UI.Utilities;
using VALNEVIK.Huxley.VersionIndependent.Utilities.Logging;

namespace VALNEVIK.Huxley.UI.Framework.OAuth
{
    using Exception = System.Exception;
    public class UserSwitchDetector
    {
        private static readonly ILogger _logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Sent as wParam of every WM_COPYDATA message, where the Windows convention puts the
        /// sender's window handle.
        /// </summary>
        private readonly IntPtr _currentWindowHandle;

        public UserSwitchDetector(IntPtr currentWindowHandle)
        {
            _currentWindowHandle = currentWindowHandle;
        }

        public bool HasDifferentUserInOtherInstance(string newUsername)
        {
            _logger.Information($"[UserSwitch] HasDifferentUserInOtherInstance called with newUsername='{newUsername}'");

            // A null or empty name never triggers a query.
            if (string.IsNullOrEmpty(newUsername))
            {
                _logger.Warning("[UserSwitch] newUsername is null or empty, returning false");
                return false;
            }

            var otherInstances = FindOtherArlInstances();
            // FindOtherArlInstances returns null on failure, so null is treated the same as
            // finding no instances.
            if (otherInstances == null || otherInstances.Length == 0)
            {
                _logger.Information("[UserSwitch] No other ARL instances found, returning false");
                return false;
            }

            _logger.Information($"[UserSwitch] Found {otherInstances.Length} other ARL instance(s)");

            try
            {
                foreach (var process in otherInstances)
                {
                    try
                    {
                        var targetWindow = process.MainWindowHandle;
                        if (targetWindow == IntPtr.Zero)
                        {
                            process.Dispose();
                            continue;
                        }

                        // SendMessage blocks until the other instance's window procedure answers,
                        // so an unresponsive instance stalls this loop.
                        int result = SendCompareUserMessage(targetWindow, newUsername);
                        process.Dispose();
                        // Only the different-user code ends the search early. Any other answer,
                        // including zero from a window that does not handle the command, moves on
                        // to the next instance.
                        if (result == UserSwitchConstants.UserCompareResultDifferentUser)
                        {
                            return true;
                        }
                    }
                    catch (Exception ex)
                    {
                        _logger.WarningException("[UserSwitch] Error querying instance for user comparison", ex);
                        process.Dispose();
                    }
                }
                return false;
            }
            finally
            {
                // Disposes the Process objects on every exit path, including an early true return
                // and instances the loop never reached.
                foreach (var process in otherInstances)
                {
                    try { process?.Dispose(); }
                    catch (Exception ex) { _logger.WarningException($"[UserSwitch] Error disposing process PID={process?.Id}", ex); }
                }
            }
        }

        public void SignOutOtherInstances(string signOutType)
        {
            var otherInstances = FindOtherArlInstances();
            if (otherInstances == null || otherInstances.Length == 0)
            {
                return;
            }

            // Each instance is messaged whether or not earlier ones failed, and errors are logged
            // per instance.
            foreach (var process in otherInstances)
            {
                try
                {
                    var targetWindow = process.MainWindowHandle;
                    if (targetWindow == IntPtr.Zero)
                    {
                        process.Dispose();
                        continue;
                    }

                    SendSignOutMessage(targetWindow, signOutType);
                    _logger.Information($"Sent sign-out signal to instance PID {process.Id}");
                    process.Dispose();
                }
                catch (Exception ex)
                {
                    _logger.WarningException($"Error sending sign-out to instance PID {process.Id}", ex);
                    process.Dispose();
                }
            }
        }

        private Process[] FindOtherArlInstances()
        {
            try
            {
                using (var currentProcess = Process.GetCurrentProcess())
                {
                    var currentProcessName = currentProcess.ProcessName;
                    _logger.Information($"[UserSwitch] Looking for other instances with process name: '{currentProcessName}'");

                    // Matching is by process name only, so any process sharing this executable
                    // name counts as an instance.
                    var allProcesses = Process.GetProcessesByName(currentProcessName);
                    _logger.Information($"[UserSwitch] Found {allProcesses.Length} total process(es) with name '{currentProcessName}'");

                    var otherInstances = new List<Process>();
                    foreach (var process in allProcesses)
                    {
                        _logger.Debug($"[UserSwitch] Checking process PID={process.Id}, MainWindowHandle={process.MainWindowHandle}");
                        // Processes kept here are handed to the caller, which disposes them;
                        // skipped ones are disposed right away.
                        if (process.Id != currentProcess.Id && process.MainWindowHandle != IntPtr.Zero)
                        {
                            _logger.Information($"[UserSwitch] Found other instance: PID={process.Id}, MainWindowHandle={process.MainWindowHandle}");
                            otherInstances.Add(process);
                        }
                        else if (process.Id == currentProcess.Id)
                        {
                            _logger.Debug($"[UserSwitch] Skipping current process PID={process.Id}");
                            process.Dispose();
                        }
                        else
                        {
                            _logger.Debug($"[UserSwitch] Skipping process PID={process.Id} with zero MainWindowHandle");
                            process.Dispose();
                        }
                    }

                    _logger.Information($"[UserSwitch] Returning {otherInstances.Count} other instance(s)");
                    return otherInstances.ToArray();
                }
            }
            catch (Exception ex)
            {
                _logger.ErrorException("[UserSwitch] Error finding other ARL instances", ex);
                return null;
            }
        }

        private int SendCompareUserMessage(IntPtr targetWindowHandle, string username)
        {
            // The payload is the compare-user command prefix followed directly by the username,
            // with no separator.
            var message = UserSwitchConstants.CommandCompareUser + username;
            // Encoded with Encoding.Default and null-terminated, and cbData counts the terminator.
            // For example, a 12-character single-byte message gives 13 bytes.
            byte[] buffer = Encoding.Default.GetBytes(message + "\0");
            var pBuffer = Marshal.AllocHGlobal(buffer.Length);
            try
            {
                Marshal.Copy(buffer, 0, pBuffer, buffer.Length);

                var cds = new User32.COPYDATASTRUCT
                {
                    dwData = IntPtr.Zero,
                    cbData = buffer.Length,
                    lpData = pBuffer
                };

                _logger.Information($"[UserSwitch] Sending WM_COPYDATA to window {targetWindowHandle}: message='{message}', cbData={buffer.Length}");
                var result = User32.SendMessage(targetWindowHandle, User32.WM_COPYDATA, _currentWindowHandle, ref cds);
                _logger.Information($"[UserSwitch] WM_COPYDATA response from window {targetWindowHandle}: result={result.ToInt32()}");
                // The value is whatever the other instance's window procedure returned for
                // WM_COPYDATA, and the caller compares it with the UserSwitchConstants codes.
                return result.ToInt32();
            }
            finally
            {
                Marshal.FreeHGlobal(pBuffer);
            }
        }

        private void SendSignOutMessage(IntPtr targetWindowHandle, string signOutType)
        {
            // Uses the same framing as SendCompareUserMessage, but sends the sign-out type alone,
            // with no command prefix, and the reply is ignored.
            byte[] rmtMessageByteArray = Encoding.Default.GetBytes(signOutType + "\0");
            var rmtMessageBytePtr = Marshal.AllocHGlobal(rmtMessageByteArray.Length);

            try
            {
                Marshal.Copy(rmtMessageByteArray, 0, rmtMessageBytePtr, rmtMessageByteArray.Length);

                var cds = new User32.COPYDATASTRUCT
                {
                    dwData = IntPtr.Zero,
                    cbData = rmtMessageByteArray.Length,
                    lpData = rmtMessageBytePtr
                };

                User32.SendMessage(targetWindowHandle, User32.WM_COPYDATA, _currentWindowHandle, ref cds);
            }
            finally
            {
                Marshal.FreeHGlobal(rmtMessageBytePtr);
            }
        }
    }
}
