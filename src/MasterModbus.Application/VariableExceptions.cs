namespace MasterModbus.Application
{
    /// <summary>
    /// The logic context found variables whose addresses overlap the changed variable's.
    /// </summary>
    public sealed class VariableAddressesIntersectedException : Exception
    {
        public VariableAddressesIntersectedException(string message, IEnumerable<Guid> intersectedVariableGuids)
            : base(message)
        {
            IntersectedVariableGuids = intersectedVariableGuids;
        }

        public IEnumerable<Guid> IntersectedVariableGuids { get; }
    }

    /// <summary>
    /// The logic context refused to add a variable.
    /// </summary>
    public sealed class VariableCannotAddException : Exception
    {
        public VariableCannotAddException(string message) : base(message)
        {
        }
    }

    /// <summary>
    /// The logic context refused to remove a variable that is still referenced.
    /// </summary>
    public sealed class VariableCannotRemoveException : Exception
    {
        public VariableCannotRemoveException(string message) : base(message)
        {
        }
    }
}
