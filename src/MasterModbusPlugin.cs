/*
 * Builds the plug-in's object graph by hand, in dependency order. One tree node collection and two
 * in-memory repositories are created first and passed to the components, services, presenter and
 * factories built after them, so these share one set of devices and variables. The finished root
 * container is then added as the root tree node with its three commands, and a handler for
 * logic-context events is subscribed. Only after that does the container load the models.
 */
using CommandProcessor;
using MasterModbus.Application;
using MasterModbus.Domain;
using MasterModbus.Presentation.Adapters;
using MasterModbus.Presentation.Details;
using MasterModbus.Presentation.Details.Views;
using MasterModbus.Presentation.Properties;
using MasterModbus.Presentation.Views;
using Jalmenex.DeviceTemplates.InfrastructureLayer.Adapters;
using Jalmenex.ExternalInterfaces;
using Jalmenex.ExternalInterfaces.Interfaces;
using FunctionTexts = MasterModbus.Properties.Resources;

namespace MasterModbus.Presentation
{
    /// <summary>
    /// The plug-in's start: the configurator calls it with what it supplies, and gets back the
    /// "MasterModbus" root node container with the devices the logic context already holds.
    /// </summary>
    public static class MasterModbusPlugin
    {
        public static INodeContainer CreateRootNodeContainer(
            ICommandProcessor logicCommandProcessor,
            IEventAggregator logicEventAggregator,
            IModelInfo modelInfo,
            IReadDeviceTemplateFromFileService readDeviceTemplateFromFileService,
            IWriteDataToFileService writeDataToFileService,
            IShowOpenFileDialog showOpenFileDialog,
            IShowSaveFileDialog showSaveFileDialog)
        {
            // These three stores are the plug-in's shared state; each is created once here and
            // handed down, so every consumer below works on the same instances.
            var treeNodeRepository = new TreeNodeCollection();
            var slaveDeviceRepository = new InMemorySlaveDeviceRepository();
            var variableModelRepository = new InMemoryVariableModelRepository();
            // The output adapter wraps the logic-side command processor and event aggregator, and
            // is the object passed below to each service and component that takes it.
            var outputAdapter = new OutputAdapter(logicCommandProcessor, logicEventAggregator);
            var getInterfaceService = new GetInterfaceService(outputAdapter, slaveDeviceRepository);
            var truncateNameService = new TruncateNameToMaxLengthService();
            var slaveDevicesComponent = new SlaveDevicesComponent(slaveDeviceRepository, variableModelRepository, outputAdapter, getInterfaceService, modelInfo);
            var variableComponent = new VariableComponent(variableModelRepository, slaveDeviceRepository, outputAdapter, truncateNameService);

            // The type keys are alias names: DiscretInput is Coil (0), InputReg is InputRegister
            // (2) and Container is HoldingRegister (3). Discrete (1) is given no display name
            // here, and ModbusFunction.None has no text among the eight function entries.
            var presenter = new SlaveDevicePresenter(
                variableComponent,
                slaveDevicesComponent,
                new SlaveDeviceViewModelFactory(slaveDevicesComponent, treeNodeRepository, getInterfaceService),
                new Dictionary<VariableType, string>
                {
                    [VariableType.DiscretInput] = Resources.BooleanName,
                    [VariableType.Container] = Resources.LongName,
                    [VariableType.InputReg] = Resources.FloatName,
                },
                new Dictionary<ModbusFunction, string>
                {
                    [ModbusFunction.ReadCoils] = FunctionTexts.ReadCoilsFunctionText,
                    [ModbusFunction.ReadDiscreteData] = FunctionTexts.ReadDiscreteInputsFunctionText,
                    [ModbusFunction.ReadHoldingRegisters] = FunctionTexts.ReadHoldingRegistersFunctionText,
                    [ModbusFunction.ReadInputRegisters] = FunctionTexts.ReadInputRegistersFunctionText,
                    [ModbusFunction.WriteCoil] = FunctionTexts.WriteSingleCoilFunctionText,
                    [ModbusFunction.WriteHoldingRegister] = FunctionTexts.WriteSingleRegisterFunctionText,
                    [ModbusFunction.WriteMultipleCoils] = FunctionTexts.WriteMultipleCoilsFunctionText,
                    [ModbusFunction.WriteMultipleHoldingRegisters] = FunctionTexts.WriteMultipleRegistersFunctionText,
                },
                slaveDeviceRepository,
                variableModelRepository,
                outputAdapter,
                truncateNameService,
                new ShowInformationalMessageService());

            // Renaming variables needs its own service over the same repositories, output adapter
            // and name truncation, next to the logic command processor.
            var toolbarCommandFactory = new ToolbarCommandFactory(
                logicCommandProcessor,
                new RenameDeviceVariablesService(slaveDeviceRepository, variableModelRepository, outputAdapter, truncateNameService));
            // The top view is built at once, while the Lazy defers constructing the variable table
            // view until its value is first read; both views and the factory use the one
            // presenter.
            var nodeContainerFactory = new SlaveDeviceNodeContainerFactory(
                slaveDevicesComponent,
                treeNodeRepository,
                new SlaveDeviceTopView(presenter),
                new Lazy<VariableTableView>(() => new VariableTableView(presenter, toolbarCommandFactory)),
                presenter);

            // One file dialog presenter serves both the import and the export service, each of
            // which also gets its own load or save service over the host's file service.
            var fileDialogPresenter = new OpenFileDialogPresenter(showOpenFileDialog, showSaveFileDialog);
            var commandFactory = new MasterModbusNodeCommandFactory(
                slaveDevicesComponent,
                logicCommandProcessor,
                getInterfaceService,
                new ImportDeviceFromTemplateService(fileDialogPresenter, new LoadDeviceTemplateDataService(readDeviceTemplateFromFileService),
                    slaveDeviceRepository, variableModelRepository, outputAdapter, getInterfaceService),
                new ExportDeviceTemplateService(fileDialogPresenter, new SaveDeviceTemplateService(writeDataToFileService),
                    slaveDeviceRepository, variableModelRepository));

            // The root view is set as the container's content at construction.
            var rootNodeContainer = new MasterModbusNodeContainer(treeNodeRepository, slaveDevicesComponent, logicCommandProcessor,
                nodeContainerFactory, commandFactory, variableComponent, modelInfo) { Content = new RootView() };
            // The node's commands are created for this container, so the container has to exist
            // before the node; the node's text comes from the resources.
            treeNodeRepository.AddRootNode(new TreeNodeEx(rootNodeContainer, new[]
            {
                commandFactory.CreateAddSlaveDeviceCommand(rootNodeContainer),
                commandFactory.CreateAddDeviceFromTemplateCommand(rootNodeContainer),
                commandFactory.CreateSortCommand(rootNodeContainer),
            }) { Text = Resources.MasterModbusTreeNodeName });

            // The update-by-remote service works on the same variable repository as the
            // components. The handler is subscribed before the stored models are loaded.
            logicEventAggregator.Subscribe(new LogicContextEventHandler(presenter, variableComponent, slaveDevicesComponent,
                new UpdateVariableByRemoteService(variableModelRepository)));
            // Loading runs last, once every factory, view and handler above is wired, and uses the
            // same interface service as the components.
            rootNodeContainer.LoadStoreModels(getInterfaceService);
            return rootNodeContainer;
        }
    }
}
