/// <summary>
/// How often FileDownloader raises its progress event while a download runs.
/// </summary>
internal enum ProgressReportMode
{
    EveryByteRead,
    EveryHalfSecond,
    EverySecond
}
