/*
 * Internal attribute holding one byte flag, with warnings suppressed around it. It can go on
 * classes, methods, interfaces, delegates and structs, at most once per target, and derived types
 * do not inherit it.
 */
#pragma warning disable
namespace System.Runtime.CompilerServices
{
    [AttributeUsage(
        AttributeTargets.Class |
        AttributeTargets.Method |
        AttributeTargets.Interface |
        AttributeTargets.Delegate |
        AttributeTargets.Struct,
        AllowMultiple = false,
        Inherited = false)]
    internal sealed class NullableContextAttribute : Attribute
    {
        public readonly byte Flag;

        public NullableContextAttribute(byte flag)
        {
            Flag = flag;
        }
    }
}
#pragma warning restore
