/*
 * Builds new LogEntry objects filled from the environment and the call stack. The constructor
 * reads the common logging section once from the application's config file. NewLogEntry sets
 * machine name, a sequential Id, UTC time, and correlation and transaction ids from the call
 * context. It then walks the stack to find the calling method, taking Source, Code and Categories
 * from that frame and its attributes. Application comes from configuration, the process module or
 * the application folder, in that order.
 */
namespace Lorbenia.Logging
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Runtime.CompilerServices;
    using Common;
    using Configuration;
    using System.Configuration;

    public class LogEntryFactory : ILogEntryFactory
    {
        private const string CodeNamespace = "Lorbenia.Logging";
        private const string ClrModuleScopeName = "CommonLanguageRuntimeLibrary";
        /// <summary>
        /// Created once per factory and used for every entry it builds.
        /// </summary>
        private readonly ISequentialIdGenerator _sequentialIdGenerator = CreateIdGenerator();

        /// <summary>
        /// Null when the config file has no LoggingSectionGroup; GetProcessName then falls back to
        /// the next source.
        /// </summary>
        private readonly ICommonLoggingSection _commonConfigSection;

        public LogEntryFactory()
        {
            var configuration = ConfigurationManager.OpenMappedExeConfiguration(
                new ExeConfigurationFileMap { ExeConfigFilename = AppDomain.CurrentDomain.SetupInformation.ConfigurationFile },
                ConfigurationUserLevel.None);
            // Taken by index: Mono enumerates the collection's names, .NET Framework its groups.
            var sectionGroups = configuration.RootSectionGroup.SectionGroups;
            // Takes the first section group of type LoggingSectionGroup, whatever name it is
            // registered under.
            var loggingGroup = Enumerable.Range(0, sectionGroups.Count).Select(sectionGroups.Get).OfType<LoggingSectionGroup>().FirstOrDefault();
            if (loggingGroup != null)
            {
                _commonConfigSection = loggingGroup.Common;
            }
        }

        private static ISequentialIdGenerator CreateIdGenerator()
        {
            return new SimpleSequentialIdGenerator();
        }

        public LogEntry NewLogEntry()
        {
            return NewLogEntry(false);
        }

        public LogEntry NewLogEntry(bool includeStack)
        {
            var result = new LogEntry
            {
                Computer = Environment.MachineName,
                Id = _sequentialIdGenerator.NewId(),
                TimeCreated = DateTime.UtcNow,
                CorrelationId = CallContextHelper.GetCorrelationId(),
                TransactionId = CallContextHelper.GetTransactionId()
            };

            StackFrame callerFrame = null;
            var stack = new StackTrace();
            var i = 0;
            // Frame 0 is this method, so the walk starts at frame 1. Example: when App.Orders.Save
            // calls Logger.NewLogEntry, frames inside this library set Source to a
            // Lorbenia.Logging name and the loop goes on; at App.Orders.Save, Source becomes
            // App.Orders.Save and the loop stops.
            while (i < stack.FrameCount - 1)
            {
                // Stops at the last frame if every frame is skipped or in this library.
                callerFrame = stack.GetFrame(++i);
                if (!ShouldSkipCallerMethod(callerFrame))
                {
                    result.Source = GetSource(callerFrame);
                    // Skipped frames leave Source unchanged; a frame in this library's namespace
                    // sets Source, but the walk continues.
                    if (!result.Source.StartsWith(CodeNamespace, StringComparison.OrdinalIgnoreCase)) break;
                }
            }

            // Code and Categories come from the frame where the walk stopped, which may be a
            // skipped frame if the stack ran out first.
            result.Code = GetCode(callerFrame);
            result.Categories.AddRange(GetCategories(callerFrame));

            // A type marked with LogEntrySourceAttribute passes Source to its own caller. The next
            // frame's method becomes Source and adds its categories, while Code stays as taken
            // from the marked type's frame.
            if (callerFrame?.GetMethod().ReflectedType?.GetCustomAttribute<LogEntrySourceAttribute>() != null)
            {
                callerFrame = stack.GetFrame(++i);
                result.Source = GetSource(callerFrame);
                result.Categories.AddRange(GetCategories(callerFrame));
            }

            result.Application = GetProcessName();

            // The whole stack, this library's frames included, is attached as a non-sensitive
            // StackTrace data item.
            if (includeStack)
            {
                result.Data.Add(new DataItem
                {
                    Name = "StackTrace",
                    IsSensitive = false,
                    Data = stack.ToString()
                });
            }

            return result;
        }

        /// <summary>
        /// Class-level categories come first, then method-level ones; CategoryCollection.Add drops
        /// duplicates.
        /// </summary>
        private IEnumerable<string> GetCategories(StackFrame callerFrame)
        {
            return callerFrame.GetMethod().ReflectedType.GetCustomAttributes<LogEntryCategoryAttribute>()
                                  .Concat(callerFrame.GetMethod().GetCustomAttributes<LogEntryCategoryAttribute>()).Select(a => a.Name);
        }

        /// <summary>
        /// Starts from the reflected type's full name and the method name. A type-level
        /// LogEntryCodeAttribute can replace either part, and a method-level one replaces them
        /// again, so the method wins. Example: a class attribute with Namespace Billing plus a
        /// method attribute with Name Charge give Billing.Charge.
        /// </summary>
        private string GetCode(StackFrame callerFrame)
        {
            var callerMethod = callerFrame.GetMethod();
            var code = callerMethod.ReflectedType.FullName;
            var name = callerMethod.Name;

            var codeAttribute = callerMethod.ReflectedType.GetCustomAttribute<LogEntryCodeAttribute>();
            if (codeAttribute != null)
            {
                if (!String.IsNullOrEmpty(codeAttribute.Namespace))
                    code = codeAttribute.Namespace;
                if (!String.IsNullOrEmpty(codeAttribute.Name))
                    name = codeAttribute.Name;
            }
            codeAttribute = callerMethod.GetCustomAttribute<LogEntryCodeAttribute>();
            if (codeAttribute != null)
            {
                if (!String.IsNullOrEmpty(codeAttribute.Namespace))
                    code = codeAttribute.Namespace;
                if (!String.IsNullOrEmpty(codeAttribute.Name))
                    name = codeAttribute.Name;
            }

            code = code + "." + name;
            return code;
        }

        /// <summary>
        /// Builds the same type-and-method string as GetCode but with no attribute overrides, so
        /// Source always names the real method.
        /// </summary>
        private string GetSource(StackFrame callerFrame)
        {
            var callerMethod = callerFrame.GetMethod();
            var source = callerMethod.ReflectedType.FullName;
            var name = callerMethod.Name;

            source = source + "." + name;
            return source;
        }

        /// <summary>
        /// A LogEntryCodeAttribute on the method decides outright, even keeping a frame that would
        /// otherwise be skipped. Without one, frames from async state machines, compiler-generated
        /// types and the core runtime library are skipped.
        /// </summary>
        private bool ShouldSkipCallerMethod(StackFrame callerFrame)
        {
            var callerMethod = callerFrame.GetMethod();

            var codeAttribute = callerMethod.GetCustomAttribute<LogEntryCodeAttribute>();
            if (codeAttribute != null)
            {
                return codeAttribute.SkipFrame;
            }

            return callerMethod.ReflectedType.GetInterfaces().Any(t => t == typeof(IAsyncStateMachine))
                || callerMethod.ReflectedType.GetCustomAttribute<CompilerGeneratedAttribute>() != null
                || callerMethod.ReflectedType.Module.ScopeName == ClrModuleScopeName;
        }
        
        private string GetProcessName()
        {
            if (!string.IsNullOrWhiteSpace(_commonConfigSection?.Application))
            {
                return _commonConfigSection.Application;
            }
            if (Assembly.GetEntryAssembly() != null)
            {
                return Process.GetCurrentProcess().MainModule.ModuleName;
            }
            return Path.GetFileName(Path.GetDirectoryName(AppDomain.CurrentDomain.SetupInformation.ApplicationBase)) + ".www";
        }
    }
}
