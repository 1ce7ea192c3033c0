using MasterModbus.Domain;

namespace MasterModbus.Application.BoundaryDataObjects
{
    /// <summary>
    /// A condition a variable must meet to be offered when a variable is selected.
    /// </summary>
    public abstract class BaseCriteriaData
    {
    }

    public sealed class VariableTypeCriteriaData : BaseCriteriaData
    {
        public VariableTypeCriteriaData(VariableType variableType)
        {
            VariableType = variableType;
        }

        public VariableType VariableType { get; }
    }

    public sealed class BindingTypeCriteriaData : BaseCriteriaData
    {
        public BindingTypeCriteriaData(BindingType bindingType)
        {
            BindingType = bindingType;
        }

        public BindingType BindingType { get; }
    }

    public enum BindingType
    {
        NoBinding,
        DiscreteInput,
        HoldingRegister
    }
}
