namespace Lorbenia.Logging
{
    using System.Threading.Tasks;
    using Writers;

    /// <summary>
    /// Entry point for creating entries and getting writers; both factories are built once when the
    /// type is first used.
    /// </summary>
    public static class Logger
    {
        private static readonly ILogWriterFactory LogWriterFactory = CreateLogWriterFactory();
        private static readonly ILogEntryFactory LogEntryFactory = CreateLogEntryFactory();

        private static ILogWriterFactory CreateLogWriterFactory()
        {
            return new LogWriterFactory();
        }

        private static ILogEntryFactory CreateLogEntryFactory()
        {
            return new LogEntryFactory();
        }


        public static LogEntry NewLogEntry()
        {
            return LogEntryFactory.NewLogEntry(false);
        }

        public static LogEntry NewLogEntry(bool includeStack)
        {
            return LogEntryFactory.NewLogEntry(includeStack);
        }

        /// <summary>
        /// Each access asks the factory again for a writer.
        /// </summary>
        public static ILogWriter TraceLog => LogWriterFactory.GetTraceLogWriter();

        public static ILogWriter BusinessLog => LogWriterFactory.GetBusinessLogWriter();

        /// <summary>
        /// Tries to write the <see cref="LogEntry"/> by calling <see cref="IAsyncLogWriter.WriteAsync"/> 
        /// if the writer implements the <see cref="IAsyncLogWriter"/> interface; 
        /// otherwise it calls the synchronous <see cref="ILogWriter.Write"/> method.
        /// </summary>
        /// <param name="writer">Log writer to use to write the log entry.</param>
        /// <param name="entry">Log entry to write</param>
        /// <remarks>
        /// This is a utility to overcome the .NET language limitation that interface cannot have 
        /// a default virtual implementation of a method.
        /// </remarks>
        public static async Task TryWriteAsync(this ILogWriter writer, LogEntry entry)
        {
            // The check is on the runtime type, so a writer gets the async path only if it
            // implements IAsyncLogWriter itself.
            var asyncWriter = writer as IAsyncLogWriter;
            if (asyncWriter != null)
            {
                await asyncWriter.WriteAsync(entry);
            }
            else
            {
                writer.Write(entry);
            }
        }
    }
}
