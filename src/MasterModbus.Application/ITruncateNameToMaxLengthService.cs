namespace MasterModbus.Application
{
    public interface ITruncateNameToMaxLengthService
    {
        /// <summary>
        /// The name cut to the maximum variable name length, 35 characters.
        /// </summary>
        string Truncate(string name);
    }
}
