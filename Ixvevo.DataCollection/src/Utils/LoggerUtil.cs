/*
 * Formats diagnostic messages and writes them to a shared DiagnosticsEventSource and, when
 * VerboseEnabled is set, to the console. Each public method captures the caller's member name,
 * file path and line through caller-info attributes. These pass down to private writers that build
 * a "[File:Member:Line] " prefix with _GetMessagePrefix and GetBaseName. Entry and exit helpers
 * can add a run of padding characters and blank lines to mark method boundaries. The private
 * writers catch and drop any exception, so a failure while logging does not reach the code being
 * logged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ixvevo.Bridge.Logging;

namespace Ixvevo.DataCollection.Utils
{
    public static class LoggerUtil
    {
        /// <summary>
        /// One event source is shared by every call; no locking is done here.
        /// </summary>
        static DiagnosticsEventSource logger = DiagnosticsEventSource.Log;
        const string MethodEntryString = " Method entry. ";
        const string MethodExitString = " Method exit. ";
        const string ExceptionOccuredString = "=============================> Exception Occured. ";
        /// <summary>
        /// Off by default. Only the console copy depends on it; the event source always receives
        /// messages.
        /// </summary>
        public static bool VerboseEnabled { get; set; } = false;
        /// <summary>
        /// Padding length for single-line messages; the multi-line writer uses 80 instead.
        /// </summary>
        const int PaddingCharWidth = 110;
        static string _GetMessagePrefix(
        string memberName,
        string sourceFilePath,
        int sourceLineNumber
        )
        {
            return $"[{GetBaseName(sourceFilePath)}:{memberName}:{sourceLineNumber}] ";
        }
        static void _WriteToConsole(string message)
        {
            if (VerboseEnabled == false) return;
            // The timestamp holds only minutes and seconds, e.g. "[07:15]", so times from
            // different hours look alike.
            string time = $"{ DateTime.Now:[mm:ss]}";
            // Messages that mention either of two monitor names get an arrow in front of the time
            // so they stand out on the console.
            if (message.Contains("HPPrinterHealthMonitor") || message.Contains("HPPSDrPrinterHealthMonitor"))
            {
                time = "====>" + time;
            }
            System.Console.WriteLine(time + message);
        }
        static void _LogMultiLineInfo(string message, char paddingChar, string memberName, string sourceFilePath, int sourceLineNumber)
        {
            try
            {
                string messageWithPrefix = _GetMessagePrefix(
                    memberName,
                    sourceFilePath,
                    sourceLineNumber
                    ) + message;
                // A space means no padding; any other character appends 80 copies of it.
                if (paddingChar != ' ')
                {
                    messageWithPrefix += new string(paddingChar, 80);
                }

                // Only "\r\n" splits lines, so a bare "\n" stays inside one event entry. Each line
                // goes to the event source separately, but the console gets the whole message
                // once.
                var lines = messageWithPrefix.Split(new[] { "\r\n" }, StringSplitOptions.None);
                foreach (var item in lines ?? Enumerable.Empty<string>())
                {
                    logger.Info(item);
                }
                _WriteToConsole(messageWithPrefix);
            }
            catch (Exception)
            {
            }
        }
        static void _LogInfo(string message, char paddingChar, string memberName, string sourceFilePath, int sourceLineNumber)
        {
            try
            {
                string messageWithPrefix = _GetMessagePrefix(
                    memberName,
                    sourceFilePath,
                    sourceLineNumber
                    ) + message;
                if (paddingChar != ' ')
                {
                    // For example, paddingChar '=' puts 110 '=' characters after the message on
                    // the same line.
                    messageWithPrefix += new string(paddingChar, PaddingCharWidth);
                }
                logger.Info(messageWithPrefix);
                _WriteToConsole(messageWithPrefix);
            }
            catch (Exception)
            {
            }
        }

        static void _LogError(string message, string memberName, string sourceFilePath, int sourceLineNumber)
        {
            try
            {
                string messageWithPrefix = _GetMessagePrefix(
                    memberName,
                    sourceFilePath,
                    sourceLineNumber
                    ) + message;

                // Errors are written twice, once as Info and once as Error, so they appear in both
                // streams.
                logger.Info(messageWithPrefix);
                logger.Error(messageWithPrefix);
                _WriteToConsole(messageWithPrefix);
            }
            catch (Exception)
            {
            }
        }

        static void _LogError(Exception ex, string customMessage, string memberName, string sourceFilePath, int sourceLineNumber)
        {
            // Produces text such as "...Exception Occured.  [Message=..., HResult=
            // 0x<hex>][custom]", with the HResult in upper-case hex.
            _LogError($"{ExceptionOccuredString} [Message={ex.Message}, HResult= 0x{ex.HResult:X}]" +
                $"[{customMessage}]", memberName, sourceFilePath, sourceLineNumber);
        }

        static void _AddErrorContext(Exception exception,
            int errorCode,
            string location,
            string description)
        {
            var count = exception.Data.Count;
        }

        /// <summary>
        /// Always returns the exception it was given, or null when given null. The location text
        /// has the form File.Member:Line. For an AggregateException, the description gathers every
        /// flattened inner message.
        /// </summary>
        public static Exception AddErrorContext(Exception exception,
            [System.Runtime.CompilerServices.CallerMemberName] string memberName = "",
            [System.Runtime.CompilerServices.CallerFilePath] string sourceFilePath = "",
            [System.Runtime.CompilerServices.CallerLineNumber] int sourceLineNumber = 0)
        {
            Exception finalResult = exception;
            if (finalResult == null)
            {
                return null;
            }
            string location = $"{GetBaseName(sourceFilePath)}.{memberName}:{sourceLineNumber}";
            string description = $"PrintScanDoctorLibrary:" +
                location + ": Exception occured in library.";
            try
            {
                if (exception is AggregateException)
                {
                    foreach (Exception item in (exception as AggregateException).Flatten().InnerExceptions)
                    {
                        description += $"[0x{item.HResult}:{item.Message}]";
                    }
                    finalResult = new Exception();
                }
                _AddErrorContext(
                    finalResult,
                    errorCode: 0,
                    location: location,
                    description: description
                    );
            }
            catch (Exception)
            {
            }
            return exception;
        }

        /// <summary>
        /// Strips everything from the last dot, then everything up to the last directory separator:
        /// "C:\src\Utils\HttpUtil.cs" gives "HttpUtil".
        /// </summary>
        private static string GetBaseName(string file)
        {
            if (string.IsNullOrEmpty(file))
            {
                return string.Empty;
            }

            string fileName = file;
            string fileBaseName = file;
            int lastIndexOfDot = -1;
            int lastIndexOfPathSep = -1;
            lastIndexOfDot = file.LastIndexOf('.');
            if (lastIndexOfDot >= 0)
            {
                fileName = file.Remove(lastIndexOfDot);
            }

            lastIndexOfPathSep = fileName.LastIndexOfAny(new char[]
            {
                System.IO.Path.DirectorySeparatorChar,
                System.IO.Path.AltDirectorySeparatorChar
            });
            // When no separator lies after position 0, the original path is returned whole,
            // extension included: "Ping.cs" stays "Ping.cs".
            if (lastIndexOfPathSep > 0)
            {
                fileBaseName = fileName.Remove(0, lastIndexOfPathSep + 1);
            }

            return fileBaseName;
        }


        public static void LogException(Exception ex, string customMessage = "",
        [System.Runtime.CompilerServices.CallerMemberName] string memberName = "",
        [System.Runtime.CompilerServices.CallerFilePath] string sourceFilePath = "",
        [System.Runtime.CompilerServices.CallerLineNumber] int sourceLineNumber = 0)
        {
            // An AggregateException is flattened, so each inner exception, however deeply nested,
            // becomes its own error entry with the same caller details. The aggregate's own
            // message is not logged.
            if (ex is AggregateException)
            {
                foreach (Exception item in (ex as AggregateException).Flatten().InnerExceptions)
                {
                    _LogError(item, customMessage, memberName, sourceFilePath, sourceLineNumber);
                }
            }
            else
            {
                _LogError(ex, customMessage, memberName, sourceFilePath, sourceLineNumber);
            }
        }
        public static void LogStringList(List<string> stringList,
        [System.Runtime.CompilerServices.CallerMemberName] string memberName = "",
        [System.Runtime.CompilerServices.CallerFilePath] string sourceFilePath = "",
        [System.Runtime.CompilerServices.CallerLineNumber] int sourceLineNumber = 0)
        {
            // Each string becomes a separate Info entry, all with the caller's prefix and no
            // padding.
            foreach (string item in stringList)
            {
                _LogInfo(item, ' ', memberName, sourceFilePath, sourceLineNumber);
            }
        }

        /// <summary>
        /// Logs at error level through _LogError, so the text also appears as Info.
        /// </summary>
        public static void LogError(string message,
        [System.Runtime.CompilerServices.CallerMemberName] string memberName = "",
        [System.Runtime.CompilerServices.CallerFilePath] string sourceFilePath = "",
        [System.Runtime.CompilerServices.CallerLineNumber] int sourceLineNumber = 0)
        {
            _LogError(message, memberName, sourceFilePath, sourceLineNumber);
        }


        /// <summary>
        /// Writes a single Info entry; an embedded "\r\n" stays in it, unlike LogMultiLineInfo.
        /// </summary>
        public static void LogInfo(string message,
        [System.Runtime.CompilerServices.CallerMemberName] string memberName = "",
        [System.Runtime.CompilerServices.CallerFilePath] string sourceFilePath = "",
        [System.Runtime.CompilerServices.CallerLineNumber] int sourceLineNumber = 0)
        {
            _LogInfo(message, ' ', memberName, sourceFilePath, sourceLineNumber);
        }

        public static void LogMultiLineInfo(string message,
        [System.Runtime.CompilerServices.CallerMemberName] string memberName = "",
        [System.Runtime.CompilerServices.CallerFilePath] string sourceFilePath = "",
        [System.Runtime.CompilerServices.CallerLineNumber] int sourceLineNumber = 0)
        {
            _LogMultiLineInfo(message, ' ', memberName, sourceFilePath, sourceLineNumber);
        }

        /// <summary>
        /// A call with no arguments binds to this overload with a space as padding, giving one
        /// plain entry line.
        /// </summary>
        public static void LogEntry(char paddingChar = ' ',
        [System.Runtime.CompilerServices.CallerMemberName] string memberName = "",
        [System.Runtime.CompilerServices.CallerFilePath] string sourceFilePath = "",
        [System.Runtime.CompilerServices.CallerLineNumber] int sourceLineNumber = 0)
        {
            // With padding, two blank prefixed lines come first, then the entry marker followed by
            // 110 padding characters. LogExit(char) mirrors this, with the blank lines after.
            if (paddingChar != ' ')
            {
                _LogInfo("", ' ', memberName, sourceFilePath, sourceLineNumber);
                _LogInfo(string.Empty, ' ', memberName, sourceFilePath, sourceLineNumber);
            }
            _LogInfo(MethodEntryString, paddingChar, memberName, sourceFilePath, sourceLineNumber);
        }

        /// <summary>
        /// Appends the message to the entry marker on one unpadded line.
        /// </summary>
        public static void LogEntry(string message,
        [System.Runtime.CompilerServices.CallerMemberName] string memberName = "",
        [System.Runtime.CompilerServices.CallerFilePath] string sourceFilePath = "",
        [System.Runtime.CompilerServices.CallerLineNumber] int sourceLineNumber = 0)
        {
            _LogInfo(MethodEntryString + message, ' ', memberName, sourceFilePath, sourceLineNumber);
        }

        /// <summary>
        /// Writes two lines: the padded entry marker, then the message.
        /// </summary>
        public static void LogEntry(string message,
        char paddingChar,
        [System.Runtime.CompilerServices.CallerMemberName] string memberName = "",
        [System.Runtime.CompilerServices.CallerFilePath] string sourceFilePath = "",
        [System.Runtime.CompilerServices.CallerLineNumber] int sourceLineNumber = 0)
        {
            _LogInfo(MethodEntryString, paddingChar, memberName, sourceFilePath, sourceLineNumber);
            _LogInfo(message, ' ', memberName, sourceFilePath, sourceLineNumber);
        }


        public static void LogExit(char paddingChar = ' ',
        [System.Runtime.CompilerServices.CallerMemberName] string memberName = "",
        [System.Runtime.CompilerServices.CallerFilePath] string sourceFilePath = "",
        [System.Runtime.CompilerServices.CallerLineNumber] int sourceLineNumber = 0)
        {
            _LogInfo(MethodExitString, paddingChar, memberName, sourceFilePath, sourceLineNumber);
            if (paddingChar != ' ')
            {
                _LogInfo(string.Empty, ' ', memberName, sourceFilePath, sourceLineNumber);
                _LogInfo(string.Empty, ' ', memberName, sourceFilePath, sourceLineNumber);
            }
        }

        /// <summary>
        /// Appends the message to the exit marker on one line; e.g. LogExit("result=3") writes
        /// "...Method exit. result=3".
        /// </summary>
        public static void LogExit(string message,
        [System.Runtime.CompilerServices.CallerMemberName] string memberName = "",
        [System.Runtime.CompilerServices.CallerFilePath] string sourceFilePath = "",
        [System.Runtime.CompilerServices.CallerLineNumber] int sourceLineNumber = 0)
        {
            _LogInfo(MethodExitString + message, ' ', memberName, sourceFilePath, sourceLineNumber);
        }

        /// <summary>
        /// The order is reversed from LogEntry(string, char): message first, then the padded exit
        /// marker, so the padding band closes the method's block.
        /// </summary>
        public static void LogExit(string message,
        char paddingChar,
        [System.Runtime.CompilerServices.CallerMemberName] string memberName = "",
        [System.Runtime.CompilerServices.CallerFilePath] string sourceFilePath = "",
        [System.Runtime.CompilerServices.CallerLineNumber] int sourceLineNumber = 0)
        {
            _LogInfo(message, ' ', memberName, sourceFilePath, sourceLineNumber);
            _LogInfo(MethodExitString, paddingChar, memberName, sourceFilePath, sourceLineNumber);
        }
    }

}
