namespace Alneren.XNA.Organization
{
    /// <summary>
    /// The IO game that a CBaseCore creates and runs.
    /// </summary>
    public class CBaseIO : CGame
    {
    }
}
