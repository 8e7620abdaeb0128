using System;
using System.Runtime.InteropServices;

namespace galneTra.Platform.Standard.Win32;

/// <summary>
/// P/Invoke declarations for Windows Application Restart and Recovery.
/// </summary>
public class WindowsARR
{
    /// <summary>
    /// Registers an application to restart if it is terminated by an unhandled
    /// exception, or stops responding to Windows.
    /// </summary>
    /// <param name="commandLineArgs">
    /// A pointer to a Unicode string that specifies the command line for the
    /// application to restart. This parameter can be <strong>NULL</strong> to 
    /// use the command-line string from the registration for the current process.
    /// </param>
    /// <param name="flags">One or more <strong><see cref="RestartRestrictions"></see></strong></param>
    /// <returns>Returns S_OK if successful, or an <strong>HRESULT</strong> error 
    /// code otherwise.</returns>
    [DllImport("kernel32.dll", EntryPoint = "RegisterApplicationRestart")]
    public static extern int RegisterApplicationRestart(
        [MarshalAs(UnmanagedType.LPWStr)]
        string commandLineArgs,
        RestartRestrictions flags);
 
    /// <summary>
    /// Cancels the registration that was made by calling the <strong>
    /// <see cref="RegisterApplicationRestart"/></strong> function.
    /// </summary>
    [DllImport("kernel32.dll", EntryPoint = "UnregisterApplicationRestart")]
    public static extern int UnregisterApplicationRestart();
 
    /// <summary>
    /// The application to be restarted is identified by passing the <strong>
    /// RecoveryDelegate</strong> to the <strong><see cref="RegisterApplicationRecoveryCallback"/>
    /// </strong>
    /// function. When Windows calls the recovery delegate, the data parameter
    /// is the parameterData parameter of the <strong><see cref="RegisterApplicationRecoveryCallback"></see></strong> function.
    /// </summary>
    /// <returns>Returns S_OK if successful, or an HRESULT error code otherwise.</returns>
    public delegate int RecoveryDelegate(IntPtr parameterData);
    
    /// <summary>
    /// Registers an application recovery callback for the application. Windows
    /// calls the application's callback routine if the user decides to recover
    /// the application.
    /// </summary>
    /// <param name="recoveryCallback">
    /// Registers a recovery callback, a routine to be called if the user decides to 
    /// recover the application. Application Restart and Recovery uses the 
    /// address of the procedure to identify the application to be recovered. 
    /// You must register exactly one procedure for each recoverable application.
    /// </param>
    /// <param name="parameter">A pointer to a parameter to be passed to the recovery
    /// callback routine.<para/>
    /// If the application has internal state information (such as an in-process
    /// file or unsaved user data), use the parameterData parameter to pass a
    /// pointer to that data. This value can be NULL.
    /// <para/>
    /// The application must ensure that the memory pointed to by this value
    /// remains valid until Windows calls the recovery routine.</param>
    /// <param name="pingInterval">Frequency at which Windows calls the recovery callback if no other events occur.</param>
    /// <param name="flags">
    /// Variable that specifies the function's behavior. Currently, no 
    /// flags are defined for this parameter. Set it to zero.
    /// </param>
    /// <returns>Returns S_OK if successful, or an <strong>HRESULT</strong> error code
    /// otherwise.</returns>
    /// <remarks> The recovery callback must begin by calling the 
    /// <strong><see cref="ApplicationRecoveryInProgress"></see></strong> function to confirm 
    /// that it is needed and establish a critical section. 
    /// If the callback completes its work, it must call the 
    /// <strong><see cref="ApplicationRecoveryFinished"></see></strong> function before leaving. 
    /// If the work takes longer than the specified ping interval, the callback 
    /// should call <strong><see cref="ApplicationRecoveryInProgress" /></strong> periodically to 
    /// reestablish the critical section and respond to cancellation.
    /// </remarks>
    [DllImport("kernel32.dll", EntryPoint = "RegisterApplicationRecoveryCallback")]
    public static extern int RegisterApplicationRecoveryCallback(
        RecoveryDelegate recoveryCallback, IntPtr parameter,
        uint pingInterval, uint flags);
 
    /// <summary>
    /// Cancels the registration that was made by calling the 
    /// <strong>RegisterApplicationRecoveryCallback</strong> function.
    /// </summary>
    [DllImport("kernel32.dll", EntryPoint = "UnregisterApplicationRecoveryCallback")]
    public static extern int UnregisterApplicationRecoveryCallback();
 
 
    /// <summary>
    /// Inform Windows when the recovery is finished.
    /// </summary>
    /// <param name="success">
    /// Determines whether the recovery completed successfully or
    /// abnormally. Specify <strong>TRUE</strong> if the recovery completed successfully.
    /// Specify <strong>FALSE</strong> if the work was stopped before completion, for example
    /// if the user decides to exit the application or if power to the system is
    /// about to be turned off.
    /// <para/>
    /// If you specify <strong>FALSE</strong>, Windows goes to the next step in its shutdown
    /// procedure, which might result in a forced shutdown.
    /// </param>
    [DllImport("kernel32.dll", EntryPoint = "ApplicationRecoveryFinished")]
    public static extern void ApplicationRecoveryFinished(bool success); 
    
    /// <summary>
    /// Confirms that the recovery callback is still required and indicates whether
    /// the user has canceled the operation. Call this function periodically if your
    /// recovery responsibilities take more than a few seconds, for example if saving
    /// multiple documents.
    /// </summary>
    /// <param name="canceled">
    /// Receives a value that indicates whether the user has canceled the operation.
    /// If <strong>TRUE</strong> the user has canceled the operation and the recovery program
    /// should abort its work and call <strong>ApplicationRecoveryFinished.</strong>
    /// <para/>
    /// The user might have pressed the CANCEL button in the user interface, or the 
    /// shutdown operation might have timed out.
    /// </param>
    /// <remarks>Re-establish the critical section and indicate that progress is 
    /// being made. This function should be called every few seconds while the 
    /// recovery process continues. This helps notify Windows that the recovery 
    /// operation has not stalled.</remarks>
    [DllImport("kernel32.dll", EntryPoint = "ApplicationRecoveryInProgress")]
    public static extern int ApplicationRecoveryInProgress(out bool canceled);
    
    /// <summary>
    /// Specifies flags that describe an application's restart restrictions.
    /// </summary>
    [Flags]
    public enum RestartRestrictions
    {
        /// <summary>
        /// No flags.
        /// </summary>
        None = 0,
        /// <summary>
        /// The application is not restarted if it terminates due to an
        /// unhandled exception.
        /// </summary>
        NotOnCrash = 0x1,
        /// <summary>
        /// The application is not restarted if it terminates because it
        /// stopped responding.
        /// </summary>
        NotOnHang = 0x2,
        /// <summary>
        /// The application is not restarted for termination due to 
        /// servicing operations.
        /// </summary>
        NotOnPatch = 0x4,
        /// <summary>
        /// The application is not restarted when the computer restarts
        /// as the result of an update.
        /// </summary>
        NotOnReboot = 0x8
    }
}
