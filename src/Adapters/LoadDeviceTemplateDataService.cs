using MasterModbus.Application;
using MasterModbus.Application.BoundaryDataObjects;
using MasterModbus.Domain;
using Jalmenex.DeviceTemplates.InfrastructureLayer.Adapters;
using Jalmenex.DeviceTemplates.InfrastructureLayer.Adapters.Serialization;
using Jalmenex.DeviceTemplates.InfrastructureLayer.Adapters.StoreModels;
using System.Net;

namespace MasterModbus.Presentation.Adapters
{
	/// <summary>
	/// Данный класс должен быть общедоступным.
	/// Сборка MasterModbus.Presentation является плагином к среде конфигуратора, данный класс является договорным.
	/// </summary>
	public sealed class LoadDeviceTemplateDataService : ILoadDeviceTemplateDataService
	{
		/// <summary>
		/// Fallback and cap for registers per request in older-format templates: a stored 0 or 20
		/// becomes 16, while 8 stays 8.
		/// </summary>
		private const ushort DefaultRegistersPerRequestCount = 16;
		/// <summary>
		/// Register count forced for FloatUInt16WOrder variables, whatever count is stored.
		/// </summary>
		private const int FloatRegistersCount = 2;
		/// <summary>
		/// Polling period used whenever the resolved period is 0.
		/// </summary>
		private const int DefaultPeriod = 100;
		private const string DefaultIpAddress = "0.0.0.0";
		private const uint DefaultPort = 502;

		/// <summary>
		/// Для чтения файлов с шаблонами, данная зависимость добавлена в приложении конфигуратора.
		/// </summary>
		private readonly IReadDeviceTemplateFromFileService _readDeviceTemplateFromFile;

		public LoadDeviceTemplateDataService(IReadDeviceTemplateFromFileService readDeviceTemplateFromFile)
		{
			_readDeviceTemplateFromFile = readDeviceTemplateFromFile;
		}

		public async Task<IReadOnlyCollection<DeviceTemplateData>> LoadFromFiles(IEnumerable<string> fileNames)
		{
			IEnumerable<byte[]> fileData = await _readDeviceTemplateFromFile.Read(fileNames.ToArray());
			DeviceTemplateSerializer storeContext = new DeviceTemplateSerializer();
			storeContext.Deserialize(fileData.ToArray());
			IEnumerable<DeviceStoreModel> deviceStoreModels = storeContext.LoadAll();
			List<DeviceTemplateData> templatesData = new List<DeviceTemplateData>();

			foreach (DeviceStoreModel deviceStoreModel in deviceStoreModels)
			{
				bool isTemplateFromContainersVer2 = IsDeviceTemplateFromContainersVer2(deviceStoreModel.Template);
				// ToVariablesData is lazy and calls Guid.NewGuid on each enumeration, so it is
				// materialized once here; otherwise the ids given to the device would not match
				// the variables stored in the template data.
				VariableModelData[] variablesData = ToVariablesData(deviceStoreModel.Template, isTemplateFromContainersVer2).ToArray();
				SlaveDeviceData deviceData = ToDeviceData(deviceStoreModel, variablesData.Select(item => item.UniqueId).ToArray(), isTemplateFromContainersVer2);
				templatesData.Add(new DeviceTemplateData(deviceData, variablesData));
			}

			return templatesData;
		}

		private static bool IsDeviceTemplateFromContainersVer2(DeviceTemplateStoreModel deviceTemplateModel)
		{
			// Enum.ToObject does not validate the value, so any stored protocol number other than
			// the one for Unknown marks the newer format.
			return (ModbusProtocol)Enum.ToObject(typeof(ModbusProtocol), deviceTemplateModel.Protocol) != ModbusProtocol.Unknown;
		}

		private static IEnumerable<VariableModelData> ToVariablesData(DeviceTemplateStoreModel deviceTemplateModel, bool isTemplateFromContainersVer2)
		{
			foreach (VariableStoreModel variableModel in deviceTemplateModel.VariableModels)
			{
				// The stored DataType number is first cast to the relay VariableType enum and then
				// mapped to the domain VariableType.
				VariableType variableType = SlaveDeviceTranslator.FromVariableType((Jalmenex.ProgrammableRelay.VariableType)Enum.ToObject(typeof(Jalmenex.ProgrammableRelay.VariableType), variableModel.DataType));
				uint pollingPeriod = isTemplateFromContainersVer2
					? variableModel.PollingPeriod
					: deviceTemplateModel.Polling;

				if (pollingPeriod == 0)
				{
					pollingPeriod = DefaultPeriod;
				}

				// A missing WritedVariableToChanged value is treated as false.
				bool byChanging = variableModel.WritedVariableToChanged ?? false;
				int registersCount = variableType == VariableType.FloatUInt16WOrder ? FloatRegistersCount : variableModel.RegisterCount;

				// A variable with both a read and a write function is split into two variables,
				// each with its own new Guid but the same register, type and bit; for example
				// "Temp" becomes "Temp_read" and "Temp_write". A variable with neither function
				// above 0 yields nothing.
				if (variableModel.ReadFunction > 0 && variableModel.WriteFunction > 0)
				{
					string readVariableName = variableModel.Name + "_read";
					ModbusFunction readFunction = SlaveDeviceTranslator.FromReadFunction((Jalmenex.ProgrammableRelay.Rs485ReadFunction)Enum.ToObject(typeof(Jalmenex.ProgrammableRelay.Rs485ReadFunction), variableModel.ReadFunction));
					yield return new VariableModelData(Guid.NewGuid(), readVariableName, variableType, variableModel.Register, readFunction, (int)pollingPeriod, variableModel.Comment, variableModel.BitNumber, Guid.Empty, byChanging, registersCount);
					string writeVariableName = variableModel.Name + "_write";
					ModbusFunction writeFunction = SlaveDeviceTranslator.FromWriteFunction((Jalmenex.ProgrammableRelay.Rs485WriteFunction)Enum.ToObject(typeof(Jalmenex.ProgrammableRelay.Rs485WriteFunction), variableModel.WriteFunction));
					yield return new VariableModelData(Guid.NewGuid(), writeVariableName, variableType, variableModel.Register, writeFunction, (int)pollingPeriod, variableModel.Comment, variableModel.BitNumber, Guid.Empty, byChanging, registersCount);
				}
				else if (variableModel.ReadFunction > 0)
				{
					ModbusFunction readFunction = SlaveDeviceTranslator.FromReadFunction((Jalmenex.ProgrammableRelay.Rs485ReadFunction)Enum.ToObject(typeof(Jalmenex.ProgrammableRelay.Rs485ReadFunction), variableModel.ReadFunction));
					yield return new VariableModelData(Guid.NewGuid(), variableModel.Name, variableType, variableModel.Register, readFunction, (int)pollingPeriod, variableModel.Comment, variableModel.BitNumber, Guid.Empty, byChanging, registersCount);
				}
				else if (variableModel.WriteFunction > 0)
				{
					ModbusFunction writeFunction = SlaveDeviceTranslator.FromWriteFunction((Jalmenex.ProgrammableRelay.Rs485WriteFunction)Enum.ToObject(typeof(Jalmenex.ProgrammableRelay.Rs485WriteFunction), variableModel.WriteFunction));
					yield return new VariableModelData(Guid.NewGuid(), variableModel.Name, variableType, variableModel.Register, writeFunction, (int)pollingPeriod, variableModel.Comment, variableModel.BitNumber, Guid.Empty, byChanging, registersCount);
				}
			}
		}

		private static SlaveDeviceData ToDeviceData(DeviceStoreModel storeModel, Guid[] variablesId, bool isTemplateFromContainersVer2)
		{
			// Older-format templates replace 0 with 16 and cap the count at 16; newer-format
			// templates use the stored value as is, including 0.
			ushort registersPerRequestCount = !isTemplateFromContainersVer2
				? (storeModel.Template.RegistersPerRequestCount == 0 || storeModel.Template.RegistersPerRequestCount > DefaultRegistersPerRequestCount 
																	 ? DefaultRegistersPerRequestCount 
																	 : storeModel.Template.RegistersPerRequestCount)
				: storeModel.Template.RegistersPerRequestCount;

			InterfaceType interfaceType = isTemplateFromContainersVer2
				? (InterfaceType)Enum.ToObject(typeof(InterfaceType), storeModel.Template.InterfaceType)
				: InterfaceType.CommunicationRS485;

			ModbusProtocol modbusProtocol = isTemplateFromContainersVer2
				? (ModbusProtocol)Enum.ToObject(typeof(ModbusProtocol), storeModel.Template.Protocol)
				: ModbusProtocol.Rtu;

			// Newer-format templates build the address from the stored value; older ones always
			// get 0.0.0.0.
			IPAddress ipAddress = isTemplateFromContainersVer2 
				? new IPAddress(storeModel.Template.IpAddress) 
				: IPAddress.Parse(DefaultIpAddress);

			uint port = (uint)(isTemplateFromContainersVer2 
				? storeModel.Template.Port 
				: DefaultPort);

			// The creation time is stored in DateTime binary form; when it is absent, the update
			// time is default(DateTime).
			DateTime updateTime = storeModel.MetaData.CreationDateTime.HasValue 
				? DateTime.FromBinary(storeModel.MetaData.CreationDateTime.Value) 
				: default;

			DeviceTemplateMetaData metaData = new DeviceTemplateMetaData(storeModel.MetaData.UniqueId, updateTime);
			
			// Each load creates a new device id, while the template's own UniqueId is kept in the
			// metadata.
			return new SlaveDeviceData(
				 Guid.NewGuid()
				 , storeModel.MetaData.Name
				 , interfaceType 
				 , null 
				 , 0 //Это поле устаревшее, но для сборки релиза оно пока нужно
				 , storeModel.Template.Comment
				 , (int)storeModel.Template.Attempts
				 , modbusProtocol
				 , ipAddress 
				 , port 
				 , Guid.Empty, 
				 Guid.Empty 
				 , storeModel.Template.IsElderByteForward
				 , storeModel.Template.IsElderRegForward
				 , storeModel.Template.UseGroupRequests
				 , registersPerRequestCount
				 , (int)storeModel.Template.TimeOut
				 , variablesId
				 , metaData
				 , storeModel.Template.VariableNamesPrefix ?? string.Empty
				 , storeModel.Template.VariableNamesPostfix ?? string.Empty);
		}
	}
}
