/*
 * Converts application-side criteria data into message-layer criteria by testing the runtime type
 * of the input. Variable-type criteria are mapped through VariableTranslator, and binding-type
 * criteria go through the private BindingType-to-ReferenceType switch. Any other criteria type
 * throws NotSupportedException carrying its full type name, and so does a binding value outside
 * the three mapped ones.
 */
using MasterModbus.Application.BoundaryDataObjects;
using ProgramRelayFbd.Messages.Criteria;

namespace MasterModbus.Presentation.Adapters
{
	internal class CriteriaTranslator
	{
		internal static BaseCriteria To(BaseCriteriaData baseCriteriaData)
		{
			if (baseCriteriaData is VariableTypeCriteriaData variableTypeCriteriaData)
			{
				return new VariableTypeCriteria(VariableTranslator.ToLogicContext(variableTypeCriteriaData.VariableType));
			}
			if (baseCriteriaData is BindingTypeCriteriaData bindingTypeCriteriaData)
			{
				return new ReferenceTypeCriteria(To(
					bindingTypeCriteriaData.BindingType));
			}

			throw new NotSupportedException(baseCriteriaData.GetType().FullName);
		}

		private static ProgramRelayFbd.Messages.ReferenceType To(BindingType bindingType)
		{
			return bindingType switch
			{
				BindingType.NoBinding => ProgramRelayFbd.Messages.ReferenceType.NoBinding,
				BindingType.DiscreteInput => ProgramRelayFbd.Messages.ReferenceType.DiscreteInput,
				BindingType.HoldingRegister => ProgramRelayFbd.Messages.ReferenceType.HoldingRegister,
				_ => throw new NotSupportedException()
			};
		}
	}
}
