/*
 * Parses a device description JSON string and projects each element of
 * DeviceFamily.DeviceInterfaces into an InterfaceDescriptionData, where a missing InterfaceType
 * becomes 0 and a missing MaxDeviceCount becomes -1. If the root or either step of that path is
 * absent, it throws InvalidOperationException.
 */
using System.Text.Json.Nodes;
using MasterModbus.Application.BoundaryDataObjects;
using MasterModbus.Domain;

namespace MasterModbus.Presentation.Adapters
{
	internal sealed class DeviceDescriptionTranslator
	{
		internal static IEnumerable<InterfaceDescriptionData> ConvertInterfaceDescriptionsFrom(string deviceDescription) => JsonNode
				.Parse(deviceDescription)?["DeviceFamily"]?["DeviceInterfaces"]
					?.AsArray()
					.Select(item => new InterfaceDescriptionData(
						item!["Name"]?.GetValue<string>(),
						item["DisplayName"]?.GetValue<string>(),
						(InterfaceType)(item["InterfaceType"]?.GetValue<int>() ?? 0),
						item["MaxDeviceCount"]?.GetValue<int>() ?? -1))
				?? throw new InvalidOperationException();
	}
}
