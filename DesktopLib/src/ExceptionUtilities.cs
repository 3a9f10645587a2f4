/*
 * Builds plain-text diagnostic reports: ExceptionToString follows an exception's inner chain by
 * recursion, puts a system-information block from SysInfoToString at the top of the outermost
 * call, and writes full details only for the deepest exception reached. Stack traces come from the
 * EnhancedStackTrace overloads, which filter frames and format each one through
 * StackFrameToString. Host, user and assembly facts come from small helpers that mostly catch
 * their own failures and return placeholder values, so one refused query does not stop the report.
 * Every assembly lookup goes through ParentAssembly, which is resolved again on each call.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Management;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Security.Principal;
using System.Text;
using System.Text.RegularExpressions;

namespace DesktopLib
{
    /// <summary>
    /// Utility functions related to exception handling
    /// </summary>
    public static class ExceptionUtilities
    {
        /// <summary>
        /// Checked first by ParentAssembly; while it is null, resolution falls through to the entry
        /// assembly and then to the calling assembly.
        /// </summary>
        private static readonly Assembly sm_ParentAssembly;
        /// <summary>
        /// Unix epoch base: AssemblyBuildDate adds the linker's seconds to it, and AssemblyFileTime
        /// returns it as the last-resort value.
        /// </summary>
        private static DateTime sm_NineteenSeventy = new DateTime(1970, 1, 1, 0, 0, 0);
        /// <summary>
        /// Under the PE format, the DOS header stores at this byte offset the file position of the
        /// PE signature.
        /// </summary>
        private const int PeFileHeaderOffset = 60;
        /// <summary>
        /// The linker timestamp sits 8 bytes past the PE signature: a 4-byte signature, then a
        /// 2-byte machine field and a 2-byte section count.
        /// </summary>
        private const int PeFileLinkerTimestampOffset = 8;
        /// <summary>
        /// Only this many leading bytes are read, so the header pointer plus 8 plus 4 must fit
        /// inside them; if it does not, BitConverter throws and the file time is used instead.
        /// </summary>
        private const int PeFileBytesToRead = 1024;
        /// <summary>
        /// Depth limit for ExceptionToString: levels 0 to 9 are formatted, and reaching level 10
        /// produces a single marker line.
        /// </summary>
        private const int MaxExceptionLevel = 10;

        #region Methods

        /// <summary>
        /// Prepare a stackframe for printing.
        /// </summary>
        /// <param name="ourStackFrame">The stackframe needing data.</param>
        /// <returns></returns>
        private static string StackFrameToString(StackFrame ourStackFrame)
        {
            var returnStringBuilder = new StringBuilder();
            var ourMethod = ourStackFrame.GetMethod();

            returnStringBuilder.Append(" ");
            returnStringBuilder.Append(ourMethod.DeclaringType.Namespace);
            returnStringBuilder.Append(".");
            returnStringBuilder.Append(ourMethod.DeclaringType.Name);
            returnStringBuilder.Append(".");
            returnStringBuilder.Append(ourMethod.Name);

            // The first line reads like " Ns.Type.Method(String name, Int32 count)": type names
            // are short, not namespace-qualified, and are separated by a comma and a space.
            var ourParameters = ourStackFrame.GetMethod().GetParameters();
            returnStringBuilder.Append("(");
            var first = true;
            foreach (var pi in ourParameters)
            {
                if (first)
                    first = false;
                else
                    returnStringBuilder.Append(", ");
                returnStringBuilder.Append(pi.ParameterType.Name);
                returnStringBuilder.Append(" ");
                returnStringBuilder.Append(pi.Name);
            }
            returnStringBuilder.Append(")");
            returnStringBuilder.Append(Environment.NewLine);


            // The location goes on a second line, indented four spaces.
            returnStringBuilder.Append("    ");
            // Without a source file name, usually because there are no symbols, the frame's own
            // module and the native offset are shown instead of file, line and column.
            if (string.IsNullOrEmpty(ourStackFrame.GetFileName()))
            {
                returnStringBuilder.Append(ourMethod.Module.Name);
                returnStringBuilder.Append(": N ");
                // "N" marks a native offset, which is zero-padded to at least five digits, so 42
                // becomes "00042".
                returnStringBuilder.Append(string.Format("{0:#00000}", ourStackFrame.GetNativeOffset()));
            }
            else
            {
                // Only the file name is kept; the directory part of the symbol path is dropped.
                returnStringBuilder.Append(Path.GetFileName(ourStackFrame.GetFileName()));
                returnStringBuilder.Append(string.Format(": line {0}, col {1}", ourStackFrame.GetFileLineNumber(), ourStackFrame.GetFileColumnNumber()));
                // The IL offset is added only when the runtime knows it; it is padded to four
                // digits, so 7 becomes "0007".
                if (ourStackFrame.GetILOffset() != StackFrame.OFFSET_UNKNOWN)
                {
                    returnStringBuilder.Append(", IL Ofs ");
                    returnStringBuilder.Append(string.Format("{0:#0000}", ourStackFrame.GetILOffset()));
                }
            }
            returnStringBuilder.Append(Environment.NewLine);
            return returnStringBuilder.ToString();
        }

        /// <summary>
        /// Gets the system information.
        /// </summary>
        /// <returns></returns>
        public static string SysInfoToString(bool includeStackTrace)
        {
            // Each field that can fail gets its own try, so a refused query writes the exception
            // message into that field and the rest of the report is still built.
            var returnStringBuilder = new StringBuilder();

            returnStringBuilder.Append("Date and Time:         ");
            returnStringBuilder.Append(DateTime.Now);
            returnStringBuilder.Append(Environment.NewLine);

            returnStringBuilder.Append("Machine Name:          ");
            try { returnStringBuilder.Append(Environment.MachineName); }
            catch (Exception ex) { returnStringBuilder.Append(ex.Message); }
            returnStringBuilder.Append(Environment.NewLine);

            returnStringBuilder.Append("IP Address:            ");
            // Called without a local try; GetCurrentIP itself catches only SocketException.
            returnStringBuilder.Append(GetCurrentIP());
            returnStringBuilder.Append(Environment.NewLine);

            returnStringBuilder.Append("Current User:          ");
            // UserIdentity returns an empty string rather than throwing when neither identity
            // source works.
            returnStringBuilder.Append(UserIdentity());
            returnStringBuilder.Append(Environment.NewLine);
            returnStringBuilder.Append(Environment.NewLine);

            returnStringBuilder.Append("Application Domain:    ");
            try { returnStringBuilder.Append(AppDomain.CurrentDomain.FriendlyName); }
            catch (Exception ex) { returnStringBuilder.Append(ex.Message); }
            returnStringBuilder.Append(Environment.NewLine);

            returnStringBuilder.Append("Assembly Codebase:     ");
            try { returnStringBuilder.Append(ParentAssembly().CodeBase); }
            catch (Exception ex) { returnStringBuilder.Append(ex.Message); }
            returnStringBuilder.Append(Environment.NewLine);

            returnStringBuilder.Append("Assembly Full Name:    ");
            try { returnStringBuilder.Append(ParentAssembly().FullName); }
            catch (Exception ex) { returnStringBuilder.Append(ex.Message); }
            returnStringBuilder.Append(Environment.NewLine);

            returnStringBuilder.Append("Assembly Version:      ");
            try { returnStringBuilder.Append(ParentAssembly().GetName().Version.ToString()); }
            catch (Exception ex) { returnStringBuilder.Append(ex.Message); }
            returnStringBuilder.Append(Environment.NewLine);

            returnStringBuilder.Append("Assembly Build Date:   ");
            // AssemblyBuildDate falls back on its own; the DateTime is written in the current
            // culture's format.
            try { returnStringBuilder.Append(AssemblyBuildDate()); }
            catch (Exception ex) { returnStringBuilder.Append(ex.Message); }
            returnStringBuilder.Append(Environment.NewLine);
            returnStringBuilder.Append(Environment.NewLine);

            // The parameterless overload drops frames whose type name contains
            // "ExceptionUtilities", so the trace starts at whoever called into this class.
            if (includeStackTrace)
            {
                returnStringBuilder.Append(EnhancedStackTrace());
            }
            return returnStringBuilder.ToString();
        }

        /// <summary>
        /// Converts an Exception into a semi-user readable string.
        /// </summary>
        /// <param name="ourException"></param>
        /// <returns></returns>
        public static string ExceptionToString(this Exception ourException)
        {
            // Level 0 marks the outermost call, which adds the report header and the system
            // information.
            return ExceptionToString(ourException, 0);
        }

        /// <summary>
        /// Converts an Exception into a semi-user readable string.
        /// </summary>
        /// <param name="ourException">The exception.</param>
        /// <param name="level">If this is an inner exception, the nesting level.</param>
        /// <returns></returns>
        public static string ExceptionToString(Exception ourException, int level)
        {
            // A null yields an empty string, so the recursive call below can pass InnerException
            // without checking it first.
            if (ourException == null)
            {
                return string.Empty;
            }

            // Very simple infinite-loop protection.  I have no reason to believe that this 
            // may be an issue, but just in case...
            if (level >= MaxExceptionLevel)
            {
                return string.Format("-- Maximum Exception Nesting Level of {0} Exceeded.--", level);
            }


            var returnStringBuilder = new StringBuilder();
            // Only level 0 writes the header, so a chain of nested exceptions produces a single
            // header and one system block, which has no stack trace of the current call.
            if (level == 0)
            {
                returnStringBuilder.Append("------ ** Exception Report ** ------");
                returnStringBuilder.Append(Environment.NewLine);
                returnStringBuilder.Append(SysInfoToString(false));
            }
            // When an inner exception exists, only that inner one is rendered and this level's own
            // details are not written. For A wrapping B wrapping C, the output is the header
            // followed by C, labelled "(Inner Exception - level 2)" with C's details and stack.
            if (ourException.InnerException != null)
            {
                returnStringBuilder.Append(ExceptionToString(ourException.InnerException, level + 1));
                returnStringBuilder.Append(Environment.NewLine);
            }
            else if (ourException is TargetInvocationException)
            {
                // Reached only when the invocation exception has no inner exception, so only its
                // message and its base exception's message are written, with no stack.
                var tie = ourException as TargetInvocationException;
                returnStringBuilder.Append(string.Format("(TargetInvocation exception: '{0}' level {1})", tie.Message, level));
                returnStringBuilder.Append(Environment.NewLine);
                returnStringBuilder.Append(string.Format("Base exception: '{0}'", tie.GetBaseException().Message));
                returnStringBuilder.Append(Environment.NewLine);
            }
            else
            {
                // "(Outer Exception)" appears only when the top-level exception has no inner
                // exception at all.
                returnStringBuilder.Append(level > 0 ? string.Format("(Inner Exception - level {0})", level) : "(Outer Exception)");
                returnStringBuilder.Append(Environment.NewLine);

                returnStringBuilder.Append("Exception Source:      ");
                try { returnStringBuilder.Append(ourException.Source); }
                catch (Exception ex) { returnStringBuilder.Append(ex.Message); }
                returnStringBuilder.Append(Environment.NewLine);

                returnStringBuilder.Append("Exception Type:        ");
                try { returnStringBuilder.Append(ourException.GetType().FullName); }
                catch (Exception ex) { returnStringBuilder.Append(ex.Message); }
                returnStringBuilder.Append(Environment.NewLine);

                returnStringBuilder.Append("Exception Message:     ");
                try { returnStringBuilder.Append(ourException.Message); }
                catch (Exception ex) { returnStringBuilder.Append(ex.Message); }
                returnStringBuilder.Append(Environment.NewLine);

                returnStringBuilder.Append("Exception Target Site: ");
                // TargetSite can be null, for example for an exception that was never thrown; the
                // catch then writes the resulting error's message in this field.
                try { returnStringBuilder.Append(ourException.TargetSite.Name); }
                catch (Exception ex) { returnStringBuilder.Append(ex.Message); }
                returnStringBuilder.Append(Environment.NewLine);

                try
                {
                    // Uses the exception's own recorded frames, with no class filter, because an
                    // empty skip name disables skipping.
                    var st = EnhancedStackTrace(ourException);
                    returnStringBuilder.Append(st);
                }
                catch (Exception ex)
                {
                    returnStringBuilder.Append(ex.Message);
                }
            }
            // Each rendered level ends with a blank line, and the recursive branch adds one more
            // after the inner text.
            returnStringBuilder.Append(Environment.NewLine);

            return returnStringBuilder.ToString();
        }

        /// <summary>
        /// Generates a stacktrace for the current state.
        /// </summary>
        /// <returns></returns>
        public static string EnhancedStackTrace()
        {
            // Passing true captures file, line and column data where symbols exist; this method's
            // own frame is removed by the class-name filter.
            var ourStackTrace = new StackTrace(true);
            return EnhancedStackTrace(ourStackTrace, "ExceptionUtilities");
        }

        /// <summary>
        /// Generates a stacktrace from an exception.
        /// </summary>
        /// <param name="ourException"></param>
        /// <returns></returns>
        public static string EnhancedStackTrace(Exception ourException)
        {
            // Frames come from the exception's recorded trace rather than from the current call
            // stack.
            var ourStackTrace = new StackTrace(ourException, true);
            return EnhancedStackTrace(ourStackTrace, string.Empty);
        }

        /// <summary>
        /// Generates a stacktrace from another stacktrace.
        /// </summary>
        /// <param name="ourStackTrace"></param>
        /// <param name="skipClassName"></param>
        /// <returns></returns>
        public static string EnhancedStackTrace(StackTrace ourStackTrace, string skipClassName)
        {
            var returnStringBuilder = new StringBuilder();
            returnStringBuilder.Append(Environment.NewLine);
            // With a skip name the header count is FrameCount minus one, whatever the number of
            // frames actually skipped: 5 frames gives "(4 frames)".
            returnStringBuilder.Append(string.Format("---- Stack Trace ({0} frames) ----",
                                                     string.IsNullOrEmpty(skipClassName)
                                                         ? ourStackTrace.FrameCount
                                                         : ourStackTrace.FrameCount - 1));
            returnStringBuilder.Append(Environment.NewLine);

            var ourStackFrames = ourStackTrace.GetFrames();
            // GetFrames may return null, for example for an exception that was never thrown, and
            // then only the header is written.
            if (ourStackFrames != null)
                foreach (var sf in ourStackFrames)
                {
                    var ourMethod = sf.GetMethod();

                    // skip unknowns.
                    if (ourMethod == null)
                        continue;

                    // If 'skipclass' is not null of empty, check if 
                    // the stack frame's type is the same.  If it is
                    // we skip it.
                    if (!string.IsNullOrEmpty(skipClassName))
                    {
                        // Substring match on the short type name, so "ExceptionUtilitiesTests"
                        // would also be skipped.
                        if (ourMethod.DeclaringType.Name.IndexOf(skipClassName) > -1)
                        {
                            continue;
                        }
                    }
                    returnStringBuilder.Append(StackFrameToString(sf));
                }
            returnStringBuilder.Append(Environment.NewLine);
            return returnStringBuilder.ToString();
        }

        /// <summary>
        /// Gets your current IP address.
        /// </summary>
        /// <returns></returns>
        public static string GetCurrentIP()
        {
            try
            {
                // Takes the first resolved address, which may be IPv4 or IPv6 depending on the
                // resolver's order.
                return Dns.GetHostEntry(Dns.GetHostName()).AddressList[0].ToString();
            }
            catch (SocketException)
            {
                // A failed DNS lookup reports the loopback address instead of throwing.
                return "127.0.0.1";
            }
        }

        /// <summary>
        /// Gets your current machine domain.
        /// </summary>
        /// <returns></returns>
        public static string GetCurrentDomain()
        {
            try
            {
                // Falls back first to the host name, then to an empty string, so this method does
                // not throw.
                return Environment.UserDomainName;
            }
            catch
            {
                try
                {
                    return Dns.GetHostName();
                }
                catch
                {
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// Gets the identity of the current user, as best it can be determined.
        /// </summary>
        /// <returns></returns>
        public static string UserIdentity()
        {
            // The Windows identity is tried first, then domain and user from Environment, then an
            // empty string.
            return CurrentWindowsIdentity() ?? CurrentEnvironmentIdentity() ?? string.Empty;
        }

        /// <summary>
        /// Gets the current Environment Identity.
        /// </summary>
        /// <returns></returns>
        public static string CurrentEnvironmentIdentity()
        {
            try
            {
                // Produces the domain and the user name joined by one backslash; if either
                // property throws, null lets UserIdentity move to its next fallback.
                return String.Format("{0}\\{1}", Environment.UserDomainName, Environment.UserName);
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Gets the current Windows Identity.
        /// </summary>
        /// <returns></returns>
        public static string CurrentWindowsIdentity()
        {
            try
            {
                var ourCurrentWindowsIdentity = WindowsIdentity.GetCurrent();
                // Any failure becomes null, so the ?? chain in UserIdentity can continue.
                return ourCurrentWindowsIdentity == null ? null : ourCurrentWindowsIdentity.Name;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Gets the path to the current assembly's application directory.
        /// </summary>
        /// <returns></returns>
        public static string GetApplicationPath()
        {
            return !ParentAssembly().CodeBase.StartsWith("http://")
                ? string.Concat(AppDomain.CurrentDomain.BaseDirectory, AppDomain.CurrentDomain.FriendlyName, ".")
                : string.Concat("c:\\", Regex.Replace(ParentAssembly().CodeBase, @"[\/\\\:\*\?\""\<\>\|]", "_"), ".");
        }

        /// <summary>
        /// Returns the parent calling assembly. Prefers the entry assembly.
        /// If no entry assembly, returns the calling assembly. You can't combine these
        /// two calls because GetCallingAssembly() will almost certainly return
        /// a different assembly.
        /// </summary>
        /// <returns></returns>
        public static Assembly ParentAssembly()
        {
            // GetCallingAssembly returns the assembly of the method that called ParentAssembly,
            // which is this library's own assembly when the caller is a method of this class.
            return sm_ParentAssembly ?? Assembly.GetEntryAssembly() ?? Assembly.GetCallingAssembly();
        }

        /// <summary>
        /// Returns the assembly's link-time, if it can, the file-time if it can't, or a failsafe.
        /// </summary>
        /// <returns></returns>
        public static DateTime AssemblyBuildDate()
        {
            try
            {
                var fileData = new byte[PeFileBytesToRead];

                // One Read call may return fewer bytes than requested; any bytes not filled stay
                // zero.
                using (var fileStream = new FileStream(ParentAssembly().Location, FileMode.Open, FileAccess.Read))
                    fileStream.Read(fileData, 0, fileData.Length);

                // Reads the PE signature position from the DOS header; with a value of 128, the
                // timestamp is read from bytes 136 to 139.
                int offset = BitConverter.ToInt32(fileData, PeFileHeaderOffset);
                var secondsSince1970 = BitConverter.ToInt32(fileData, offset + PeFileLinkerTimestampOffset);
                // The DateTime kind is unspecified, so ToLocalTime treats the sum as UTC: a stamp
                // of 86400 is one day after the epoch in UTC, shifted to local time.
                return sm_NineteenSeventy.AddSeconds(secondsSince1970).ToLocalTime();
            }
            catch
            {
                // Any failure, such as an assembly with no file location or a header pointer past
                // the buffer, falls back to the file's write time.
                return AssemblyFileTime();
            }
        }

        /// <summary>
        /// Gets the file time of the assembly file itself.
        /// </summary>
        /// <returns></returns>
        public static DateTime AssemblyFileTime()
        {
            try
            {
                // Local last-write time of the assembly file.
                return File.GetLastWriteTime(ParentAssembly().Location);
            }
            catch
            {
                // Falls back to the epoch value when the file time cannot be read, so this method
                // does not throw.
                return sm_NineteenSeventy;
            }
        }

        /// <summary>
        /// Gets the processor information.
        /// </summary>
        /// <returns>A string containing the processor information or an error message.</returns>
        public static string GetProcessorInfo()
        {
            try
            {
                // Queries WMI for Win32_Processor and returns the ProcessorId of the first
                // instance only, disposing that instance before returning.
                using (var ourMachineClass = new ManagementClass("Win32_Processor"))
                using (var ourManagementObjectCollection = ourMachineClass.GetInstances())
                    foreach (ManagementObject mo in ourManagementObjectCollection)
                        using (mo)
                            return mo.Properties["ProcessorId"].Value.ToString();
                // Reached only when WMI returns no processor instances.
                return string.Empty;
            }
            catch (Exception ex)
            {
                // Any failure, including a null ProcessorId value, is returned as the error
                // message instead of being thrown.
                return ex.Message;
            }
        }

        /// <summary>
        /// Gets the environment info.
        /// </summary>
        /// <returns>A string containing the environment information.</returns>
        public static string GetEnvironmentInfo()
        {
            var returnStringBuilder = new StringBuilder();
            // Entries are written as key=value followed by a semicolon, in the dictionary's
            // enumeration order; semicolons inside values are not escaped.
            IDictionary environmentVariables = Environment.GetEnvironmentVariables();
            foreach (DictionaryEntry de in environmentVariables)
            {
                returnStringBuilder.Append(de.Key);
                returnStringBuilder.Append('=');
                returnStringBuilder.Append(de.Value);
                returnStringBuilder.Append(';');
            }
            // The command line and CLR version follow the variables, with no trailing semicolon
            // after the last one.
            returnStringBuilder.Append("CommandLine=");
            returnStringBuilder.Append(Environment.CommandLine);
            returnStringBuilder.Append(";ClrVersion=");
            returnStringBuilder.Append(Environment.Version);
            return returnStringBuilder.ToString();
        }

        #endregion
    }
}
