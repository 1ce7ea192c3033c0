/*
 * Keeps at most the first 35 characters of a name; shorter names pass unchanged.
 */
namespace MasterModbus.Application
{
    public sealed class TruncateNameToMaxLengthService : ITruncateNameToMaxLengthService
    {
        private const int MaxLength = 35;

        public string Truncate(string name) => name.Length > MaxLength ? name.Substring(0, MaxLength) : name;
    }
}
