/*
 * Internal attribute holding a byte array of nullability flags, with warnings suppressed around
 * it. It is allowed once per target and is not inherited.
 */
#pragma warning disable
namespace System.Runtime.CompilerServices
{
    // This attribute is used to represent the nullability of reference types.
    [AttributeUsage(
        AttributeTargets.Class |
        AttributeTargets.Property |
        AttributeTargets.Field |
        AttributeTargets.Event |
        AttributeTargets.Parameter |
        AttributeTargets.ReturnValue |
        AttributeTargets.GenericParameter,
        AllowMultiple = false,
        Inherited = false)]
    internal sealed class NullableAttribute : Attribute
    {
        /// <summary>
        /// Holds the flags as bytes; how each value is read is left to whoever reads this
        /// attribute.
        /// </summary>
        public readonly byte[] NullableFlags;

        public NullableAttribute(byte flag)
        {
            // A single flag is wrapped in a one-element array so both constructors expose flags
            // the same way.
            NullableFlags = new byte[1] { flag };
        }

        public NullableAttribute(byte[] flags)
        {
            // Keeps the caller's array reference, so later changes to that array show through.
            NullableFlags = flags;
        }

    }
}
#pragma warning restore
