// Stand-in for the configurator's project model info that a host hands to a plug-in.
namespace Jalmenex.ExternalInterfaces.Interfaces
{
    public sealed class ModelInfo : IModelInfo
    {
        public bool IsModified { get; set; }
    }
}
