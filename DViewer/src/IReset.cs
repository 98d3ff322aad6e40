/// <summary>
/// Declares one parameterless Reset method that each implementing type supplies.
/// </summary>
interface IReset
{
    void Reset();
}
