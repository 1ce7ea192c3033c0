/*
 * Declares an internal, sealed, memberless attribute with warnings suppressed around it.
 */
#pragma warning disable
namespace Microsoft.CodeAnalysis
{
    internal sealed class EmbeddedAttribute : System.Attribute
    {
    }
}
#pragma warning restore
