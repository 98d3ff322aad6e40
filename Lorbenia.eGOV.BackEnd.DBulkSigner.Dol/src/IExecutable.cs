/// <summary>
/// Internal contract for anything run by one parameterless Execute call.
/// </summary>
internal interface IExecutable
{
    void Execute();
}
