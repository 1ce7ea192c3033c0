/*
 * Shows and edits the general settings of one Modbus slave device, identified by DeviceUniqueId,
 * through ISlaveDevicesComponent. The constructor reads the stored device data and fills the
 * backing fields directly, so loading writes nothing back. Most setters check the text with
 * Validate, send accepted values to the component, and keep the typed text either way. The
 * interface, IP address, port and address setters each pass the current values of the other three,
 * so the component can check them together. Errors the component raises are mapped onto the
 * matching properties, and the tree node label is then rebuilt from the stored data.
 */
using System.ComponentModel.DataAnnotations;
using System.Drawing;
using System.Linq;
using MasterModbus.Domain;
using MasterModbus.Domain.Exceptions;
using MasterModbus.Presentation.Adapters;
using MasterModbus.Presentation.Properties;
using MVP;
using System;
using System.Collections.Generic;
using MasterModbus.Application;
using MasterModbus.Application.BoundaryDataObjects;
using MasterModbus.Application.Exceptions;
using Nevron.UI.WinForm.Controls;
using Jalmenex.ExternalInterfaces.Controls.TreeView;

namespace MasterModbus.Presentation.Adapters
{
    /// <summary>
    /// Модель представления общих свойств ведомого устройства
    /// </summary>
    public sealed class SlaveDeviceTopViewModel : BaseViewModelWithDataAnnotation
    {
        #region Const

        /// <summary>
        /// Display labels for the four status bytes; the Byte1Text to Byte4Text getters choose
        /// among them from the two byte-order flags.
        /// </summary>
        private const string Num1 = "1";
        private const string Num2 = "2";
        private const string Num3 = "3";
        private const string Num4 = "4";
        
        #endregion

        #region Fields
        
        /// <summary>
        /// Every write goes through this component together with DeviceUniqueId, and the
        /// constructor, RestoreValid and UpdateTreeNodeText read the stored device data back from
        /// it.
        /// </summary>
        private readonly ISlaveDevicesComponent _slaveDevicesComponent;

        /// <summary>
        /// Searched by DeviceUniqueId both for the node whose label UpdateTreeNodeText rewrites and
        /// for the node whose context commands Commands copies.
        /// </summary>
        private readonly TreeNodeCollection _treeNodeRepository;

        /// <summary>
        /// Position in the key order of InterfaceItems. The constructor sets it to -1 when the
        /// stored interface name matches no key, and ElementAtOrDefault then yields a pair with a
        /// null key.
        /// </summary>
        private int _interfacesSelectedIndex;

        /// <summary>
        /// Position in ProtocolItems. It is mapped back to a ModbusProtocol by matching the display
        /// text against _protocolValues.
        /// </summary>
        private int _protocolSelectedIndex;
        
        /// <summary>
        /// Follows the order of UseGroupRequestItems, so 0 is the first item (No) and 1 is the
        /// second (Yes).
        /// </summary>
        private int _useGroupRequestIndex;

        /// <summary>
        /// Адрес устройства
        /// </summary>
        private string _address;

        /// <summary>
        /// Значения доступных протоколов
        /// </summary>
        private Dictionary<ModbusProtocol, string> _protocolValues;

        /// <summary>
        /// RS-485 Значения доступных протоколов
        /// </summary>
        private readonly Dictionary<ModbusProtocol, string> _rs485ProtocolValues = new Dictionary<ModbusProtocol, string>
        {
            { ModbusProtocol.Rtu, Resources.Rtu },
            { ModbusProtocol.Ascii, Resources.Ascii }
        };

        /// <summary>
        /// Ethernet значения доступных протоколов
        /// </summary>
        private readonly Dictionary<ModbusProtocol, string> _ethernetProtocolValues = new Dictionary<ModbusProtocol, string>
        {
            { ModbusProtocol.TcpIp, Resources.TcpIp }
        };

        /// <summary>
        /// Тип интерфейса
        /// </summary>
        private InterfaceType _currentInterfaceType;

        /// <summary>
        /// Доступные протоколы
        /// </summary>
        private List<string> _protocolItems;

        /// <summary>
        /// Количество попыток запроса
        /// </summary>
        private string _attemptCount;

        /// <summary>
        /// Таймаут ответа
        /// </summary>
        private string _responseTimeout;

        /// <summary>
        /// Имя устройства
        /// </summary>
        private string _deviceName;

        /// <summary>
        /// Комментарий
        /// </summary>
        private string _comment;

        /// <summary>
        /// Ip-адрес
        /// </summary>
        private string _ipAddress;

        /// <summary>
        /// Порт
        /// </summary>
        private string _port;
        
        /// <summary>
        /// Флаг видимости элементов UI
        /// </summary>
        private bool _areEthernetItemsVisible;
        
        /// <summary>
        /// Имя переменной статуса
        /// </summary>
        private string _statusVariableName;
        
        /// <summary>
        /// Имя переменной запроса
        /// </summary>
        private string _pollVariableName;
        
        /// <summary>
        /// Признак перестановки регистров (старшим регистром вперед)
        /// </summary>
        private bool _isElderRegisterForward;
        
        /// <summary>
        /// Признак перестановки байт в регистрах (Регистры старшим байтом вперед)
        /// </summary>
        private bool _isElderByteForward;

        /// <summary>
        /// Признак использования групповых запросов
        /// </summary>
        private bool _useGroupRequests;

        /// <summary>
        /// Количество запрашиваемых регистров в групповом запросе
        /// </summary>
        private string _registersPerRequestCount;

        #endregion
        
        #region Properties

        /// <summary>
        /// Имя переменной статуса
        /// </summary>
        public string StatusVariableName
        {
            get => _statusVariableName;
            // Only the displayed name is stored and announced. Unlike the byte-order flags,
            // nothing is written to the component here.
            set
            {
                _statusVariableName = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Имя переменной запроса
        /// </summary>
        public string PollVariableName
        {
            get => _pollVariableName;
            set
            {
                _pollVariableName = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Признак перестановки байт в регистрах (Регистры старшим байтом вперед)
        /// </summary>
        public bool IsElderByteForward
        {
            get => _isElderByteForward;
            set
            {
                // There is no equality check, so setting the same value writes to the component
                // again. The Byte1Text to Byte4Text getters read this flag, so the numbering shown
                // depends on it.
                _isElderByteForward = value;
                _slaveDevicesComponent.SetElderByteForward(value, DeviceUniqueId);
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Индекс для определения использования групповых запросов
        /// </summary>
        public int UseGroupRequestIndex
        {
            get => _useGroupRequestIndex;
            set
            {
                // Any non-zero index counts as using group requests. The UseGroupRequests setter
                // does the write and the notification; this setter raises none for the index
                // itself.
                _useGroupRequestIndex = value;
                UseGroupRequests = value != 0;
            }
        }

        /// <summary>
        /// Признак использования групповых запросов
        /// </summary>
        public bool UseGroupRequests
        {
            get => _useGroupRequests;
            set
            {
                // Re-selecting the current state returns early, so the component is not written
                // again and no change is announced.
                if (_useGroupRequests == value)
                    return;

                // The component is written before the field. If the call throws, nothing catches
                // it here, so _useGroupRequests keeps its old value.
                _slaveDevicesComponent.SetUseGroupRequests(value, DeviceUniqueId);

                _useGroupRequests = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Доступные элементы для определения использования групповых запросов
        /// </summary>
        public List<string> UseGroupRequestItems { get; }

        /// <summary>
        /// Количество запрашиваемых регистров в групповом запросе
        /// </summary>
        [Required(AllowEmptyStrings = false,
            ErrorMessageResourceType = typeof(Resources), ErrorMessageResourceName = "RegistersPerRequestOutOfRange")]
        [Range(2, 16,
            ErrorMessageResourceType = typeof(Resources), ErrorMessageResourceName = "RegistersPerRequestOutOfRange")]
        public string RegistersPerRequestCount
        {
            get => _registersPerRequestCount;
            set
            {
                // The attributes above allow 2 to 16, and Convert.ToUInt16 is reached only when
                // Validate accepts the text. For example, "8" writes 8, while "20" writes nothing
                // and leaves the component holding its previous count.
                if (Validate(value))
                    _slaveDevicesComponent.SetRegistersPerRequestCount(Convert.ToUInt16(value), DeviceUniqueId);

                // The typed text is stored even when it was rejected, so the view keeps showing
                // what the user entered next to the error.
                _registersPerRequestCount = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Признак перестановки регистров (старшим регистром вперед)
        /// </summary>
        public bool IsElderRegisterForward
        {
            get => _isElderRegisterForward;
            set
            {
                _isElderRegisterForward = value;
                _slaveDevicesComponent.SetElderRegisterForward(value, DeviceUniqueId);
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Первый байт статуса
        /// </summary>
        public Color Byte1Color
        {
            get
            {
                // Bytes 1 and 2 take the active caption color only when registers are not swapped,
                // and Byte3Color and Byte4Color return the opposite colors, so exactly one pair is
                // highlighted.
                if (_isElderRegisterForward)
                    return SystemColors.InactiveCaption;
                
                return SystemColors.ActiveCaption;

            }
        }

        /// <summary>
        /// Второй байт статуса
        /// </summary>
        public Color Byte2Color
        {
            get
            {
                if (_isElderRegisterForward)
                    return SystemColors.InactiveCaption;
                
                return SystemColors.ActiveCaption;

            }
        }

        /// <summary>
        /// Третий байт статуса
        /// </summary>
        public Color Byte3Color
        {
            get
            {
                if (_isElderRegisterForward)
                    return SystemColors.ActiveCaption;
                
                return SystemColors.InactiveCaption;
                
            }
        }

        /// <summary>
        /// Четвертый байт статуса
        /// </summary>
        public Color Byte4Color
        {
            get
            {
                if (_isElderRegisterForward)
                    return SystemColors.ActiveCaption;
                
                return SystemColors.InactiveCaption;
                
            }
        }

        /// <summary>
        /// Текст первого байта
        /// </summary>
        public string Byte1Text
        {
            get
            {
                // The register flag swaps the pairs (1,2) and (3,4), and the byte flag swaps
                // within each pair. Reading positions 1 to 4: neither flag gives 1,2,3,4; bytes
                // only gives 2,1,4,3; registers only gives 3,4,1,2; both give 4,3,2,1. Every case
                // uses each number once.
                if (_isElderRegisterForward)
                {
                    if (_isElderByteForward)
                        return Num4;
                    
                    return Num3;
                }
                
                if (_isElderByteForward)
                    return Num2;
                
                return Num1;
            }
        }

        /// <summary>
        /// Текст второго байта
        /// </summary>
        public string Byte2Text
        {
            get
            {
                // In the same table this getter gives 2, 1, 4 and 3 for neither flag, bytes only,
                // registers only and both.
                if (_isElderRegisterForward)
                {
                    if (_isElderByteForward)
                        return Num3;
                    
                    return Num4;
                }
                
                if (_isElderByteForward)
                    return Num1;

                return Num2;
            }
        }

        /// <summary>
        /// Текст третьего байта
        /// </summary>
        public string Byte3Text
        {
            get
            {
                // In the same table this getter gives 3, 4, 1 and 2 for neither flag, bytes only,
                // registers only and both.
                if (_isElderRegisterForward)
                {
                    if (_isElderByteForward)
                        return Num2;
                    
                    return Num1;
                }
                
                if (_isElderByteForward)
                    return Num4;

                return Num3;
            }
        }

        /// <summary>
        /// Текст четвертого байта
        /// </summary>
        public string Byte4Text
        {
            get
            {
                // In the same table this getter gives 4, 3, 2 and 1 for neither flag, bytes only,
                // registers only and both.
                if (_isElderRegisterForward)
                {
                    if (_isElderByteForward)
                        return Num1;
                    
                    return Num2;
                }
                
                if (_isElderByteForward)
                    return Num3;

                return Num4;
            }
        }

        /// <summary>
        /// Комментарий
        /// </summary>
        public string Comment
        {
            get => _comment;
            set
            {
                // Comment carries no validation attributes here. It is written when Validate
                // accepts it, and the text is kept in either case.
                if (Validate(value))
                    _slaveDevicesComponent.SetComment(value, DeviceUniqueId);
                
                _comment = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Задержка обработки ответа от устройства
        /// </summary>
        [Required(AllowEmptyStrings = false,
            ErrorMessageResourceType = typeof(Resources), ErrorMessageResourceName = "ResponseTimeoutRange")]
        [Range(10, 10000,
            ErrorMessageResourceType = typeof(Resources), ErrorMessageResourceName = "ResponseTimeoutRange")]
        public string ResponseTimeout
        {
            get => _responseTimeout;
            set
            {
                // The attributes allow 10 to 10000, and Convert.ToInt32 runs only on text that
                // Validate accepted.
                if (Validate(value))
                    _slaveDevicesComponent.SetResponseTimeout(Convert.ToInt32(value), DeviceUniqueId);
                
                _responseTimeout = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Уникальный идентификатор устройства
        /// </summary>
        public Guid DeviceUniqueId { get; }

        /// <summary>
        /// Доступные протоколы
        /// </summary>
        public List<string> ProtocolItems
        {
            get => _protocolItems;
            set
            {
                _protocolItems = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Справочник интерфейсов
        /// </summary>
        public Dictionary<string, string> InterfaceItems { get; }
        
        /// <summary>
        /// Тип интерфейса
        /// </summary>
        public Dictionary<string, InterfaceType> InterfaceTypeItems { get; }

        /// <summary>
        /// Количество попыток запроса
        /// </summary>
        [Required(AllowEmptyStrings = false,
            ErrorMessageResourceType = typeof(Resources), ErrorMessageResourceName = "AttemptCountRange")]
        [Range(0, 3,
            ErrorMessageResourceType = typeof(Resources), ErrorMessageResourceName = "AttemptCountRange")]
        public string AttemptCount
        {
            get => _attemptCount;
            set
            {
                // The attributes allow 0 to 3 attempts, and the text is converted to an int only
                // after Validate accepts it.
                if (Validate(value))
                    _slaveDevicesComponent.SetAttemptCount(Convert.ToInt32(value), DeviceUniqueId);
                
                _attemptCount = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Имя устройства
        /// </summary>
        [Required(AllowEmptyStrings = false, ErrorMessageResourceType = typeof(Resources), 
            ErrorMessageResourceName = "DeviceNameEmptyOrWhitespace")]
        [StringLength(25, MinimumLength = 1,
            ErrorMessageResourceType = typeof(Resources), ErrorMessageResourceName = "DeviceNameLength")]
        public string DeviceName
        {
            get => _deviceName;
            set
            {
                // The name must be 1 to 25 characters. UpdateTreeNodeText reads the name from the
                // component, so a rejected name, which is never written, leaves the label showing
                // the stored name.
                if (Validate(value))
                    _slaveDevicesComponent.SetDeviceName(value, DeviceUniqueId);
                
                _deviceName = value;
                UpdateTreeNodeText();
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Changing the type swaps which fixed protocol dictionary is active. Types other than
        /// Rs485 and Ethernet throw before anything else changes.
        /// </summary>
        private InterfaceType CurrentInterfaceType
        {
            get => _currentInterfaceType;
            set
            {
                _currentInterfaceType = value;
                _protocolValues = _currentInterfaceType switch
                {
                    InterfaceType.Rs485 => _rs485ProtocolValues,
                    InterfaceType.Ethernet => _ethernetProtocolValues,
                    _ => throw new NotSupportedException(),
                };
                // ProtocolItems is replaced before the index is reset, because the
                // ProtocolSelectedIndex setter looks its text up in ProtocolItems.
                ProtocolItems = _protocolValues.Values.ToList();
                // Going through the property setter writes the first protocol of the new list to
                // the component, so the stored protocol always fits the new interface type.
                ProtocolSelectedIndex = 0;
                
                // The AreEthernetItemsVisible getter reads _currentInterfaceType directly. This
                // assignment only decides whether a change notification is raised.
                AreEthernetItemsVisible = _currentInterfaceType == InterfaceType.Ethernet;
            }
        }

        /// <summary>
        /// Ip-адрес для устройства
        /// </summary>
        [Required(AllowEmptyStrings = false, ErrorMessageResourceType = typeof(Resources), 
            ErrorMessageResourceName = "IpAddressRange")]
        [RegularExpression(@"^((25[0-5]|2[0-4][0-9]|[01]?[0-9][0-9]?)\.){3}(25[0-5]|2[0-4][0-9]|[01]?[0-9][0-9]?)$",
            ErrorMessageResourceType = typeof(Resources), ErrorMessageResourceName = "IpAddressRange")]
        public string IpAddress
        {
            get => _ipAddress;
            set
            {
                // Errors on the three companion fields are cleared first, because the component
                // checks all four together and may now report a different field.
                if (Validate(value))
                {
                    RemoveError(nameof(Address));
                    RemoveError(nameof(Port));
                    RemoveError(nameof(InterfacesSelectedIndex));

                    // The interface key passed is null when _interfacesSelectedIndex is -1 or out
                    // of range. Each HandleException entry sends one component exception type to
                    // the property it names, with the given message resource.
                    CatchExceptions(() =>
                        {
                            _slaveDevicesComponent.SetIpAddress(value, 
                                InterfaceItems.ElementAtOrDefault(_interfacesSelectedIndex).Key, CurrentInterfaceType,
                                Address, Port, DeviceUniqueId);
                        } , nameof(IpAddress))
                        .HandleException<DeviceAddressException>(nameof(Address), 
                            MasterModbus.Properties.Resources.DeviceAddressRange)
                        .HandleException<DevicePortException>(nameof(Port), 
                            MasterModbus.Properties.Resources.PortRange)
                        .HandleException<DeviceWithThisAddressExistAlreadyException>();
                }

                // The text is kept even if it was rejected, while UpdateTreeNodeText builds the
                // label only from the data stored in the component.
                _ipAddress = value;
                UpdateTreeNodeText();
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Порт интерфейса ethernet
        /// </summary>
        [Required(AllowEmptyStrings = false, ErrorMessageResourceType = typeof(Resources), 
            ErrorMessageResourceName = "PortRange")]
        [Range(0, 65535,
            ErrorMessageResourceType = typeof(Resources), ErrorMessageResourceName = "PortRange")]
        public string Port
        {
            get => _port;
            set
            {
                // The attributes allow 0 to 65535. The port is passed on as text, and the other
                // address fields are cleared and checked together, as in IpAddress.
                if (Validate(value))
                {
                    RemoveError(nameof(Address));
                    RemoveError(nameof(IpAddress));
                    RemoveError(nameof(InterfacesSelectedIndex));
                    
                    CatchExceptions(() =>
                        {
                            _slaveDevicesComponent.SetPort(value, 
                                InterfaceItems.ElementAtOrDefault(_interfacesSelectedIndex).Key, CurrentInterfaceType,
                                Address, IpAddress, DeviceUniqueId);
                        } , nameof(Port))
                        .HandleException<DeviceAddressException>(nameof(Address), 
                            MasterModbus.Properties.Resources.DeviceAddressRange)
                        .HandleException<DeviceIpAddressException>(nameof(IpAddress), 
                            MasterModbus.Properties.Resources.IpAddressRange)
                        .HandleException<DeviceWithThisAddressExistAlreadyException>();
                }

                // The text is stored whether or not the component accepted it, and the label is
                // rebuilt from the stored data.
                _port = value;
                UpdateTreeNodeText();
                OnPropertyChanged();
            }
        }
        
        /// <summary>
        /// Видимость элементов UI
        /// </summary>
        public bool AreEthernetItemsVisible
        {
            // The getter ignores _areEthernetItemsVisible. That field only suppresses repeated
            // notifications when the setter is called with an unchanged value.
            get => _currentInterfaceType == InterfaceType.Ethernet;
            set
            {
                if (_areEthernetItemsVisible == value)
                    return;

                _areEthernetItemsVisible = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Индекс выбранного элемента типа интерфейса
        /// </summary>
        public int InterfacesSelectedIndex
        {
            get => _interfacesSelectedIndex;
            set
            {
                // The early return stops a repeated selection from resetting the protocol and
                // writing the interface to the component again.
                if (_interfacesSelectedIndex == value)
                    return;
                
                _interfacesSelectedIndex = value;
                
                RemoveError(nameof(Address));
                RemoveError(nameof(IpAddress));
                RemoveError(nameof(Port));

                // RestoreValid runs while CurrentInterfaceType still holds the previous type. When
                // leaving Ethernet, the IP and port text is reset to the stored values; when
                // leaving Rs485, nothing is reset. Those fields are written directly, without
                // notification.
                RestoreValid();
                
                var selectedInterface = InterfaceItems.ElementAtOrDefault(value);
                // The indexer throws KeyNotFoundException when the selected key has no type entry.
                // This includes an out-of-range index, which yields a default pair whose key is
                // null.
                // This must run before SetInterfaceName because it swaps the protocol list, resets
                // the protocol to the first entry and toggles Ethernet visibility for the new
                // type.
                CurrentInterfaceType = InterfaceTypeItems[selectedInterface.Key];

                // The component gets the new interface together with the current address, IP
                // address and port, so all of them are checked against the new interface at once.
                CatchExceptions(() =>
                    {
                        _slaveDevicesComponent.SetInterfaceName(selectedInterface.Key, selectedInterface.Value,
                            CurrentInterfaceType, Address, IpAddress, Port, DeviceUniqueId);
                    }, nameof(InterfacesSelectedIndex))
                    .HandleException<InterfaceBusyException>(message: Properties.Resources.InterfaceBusy)
                    .HandleException<DeviceAddressException>(nameof(Address),
                        MasterModbus.Properties.Resources.DeviceAddressRange)
                    .HandleException<DeviceIpAddressException>(nameof(IpAddress),
                        MasterModbus.Properties.Resources.IpAddressRange)
                    .HandleException<DevicePortException>(nameof(Port),
                        MasterModbus.Properties.Resources.PortRange)
                    .HandleException<DeviceWithThisAddressExistAlreadyException>();

                // The label refresh follows the write, so it shows the interface the component now
                // holds.
                UpdateTreeNodeText();
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Индекс выбранного элемента протокола
        /// </summary>
        public int ProtocolSelectedIndex
        {
            get => _protocolSelectedIndex;
            set
            {
                // There is no equality check, so every assignment writes a protocol to the
                // component, including the reset done by CurrentInterfaceType.
                _protocolSelectedIndex = value;

                var protocol = ProtocolItems.ElementAtOrDefault(value);
                
                // The display text is matched back to its ModbusProtocol key with an invariant,
                // case-sensitive comparison against the active dictionary.
                _slaveDevicesComponent.SetProtocol(
                    _protocolValues.FirstOrDefault(item => string.Equals(item.Value, protocol, StringComparison.InvariantCulture)).Key, DeviceUniqueId);
                
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Базовый адрес slave-устройства
        /// </summary>
        public string Address
        {
            get => _address;
            set
            {
                // There is no Validate call. The component alone checks the address text against
                // the interface, IP address and port, after the errors on those three are cleared.
                RemoveError(nameof(InterfacesSelectedIndex));
                RemoveError(nameof(IpAddress));
                RemoveError(nameof(Port));
                
                // The catch-all Exception handler is last, so any exception from SetAddress not
                // matched by the earlier handlers is reported with the device-address range
                // message.
                CatchExceptions(() =>
                {
                    _slaveDevicesComponent.SetAddress(value, CurrentInterfaceType,
                        InterfaceItems.ElementAtOrDefault(_interfacesSelectedIndex).Key, IpAddress, Port,
                        DeviceUniqueId);
                } , nameof(Address))
                    .HandleException<DeviceAddressException>()
                    .HandleException<DeviceIpAddressException>(nameof(IpAddress), 
                        MasterModbus.Properties.Resources.IpAddressRange)
                    .HandleException<DevicePortException>(nameof(Port), 
                        MasterModbus.Properties.Resources.PortRange)
                    .HandleException<DeviceWithThisAddressExistAlreadyException>()
                    .HandleException<InterfaceBusyException>(nameof(InterfacesSelectedIndex), Properties.Resources.InterfaceBusy)
                    .HandleException<Exception>(message: MasterModbus.Properties.Resources.DeviceAddressRange);

                // The text is stored even after a rejected write. The label reads the address from
                // the component, so it still shows the stored value.
                _address = value;
                UpdateTreeNodeText();
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Команды контекстного меню элемента дерева представления
        /// </summary>
        public IEnumerable<NCommand> Commands
        {
            get
            {
                // Returns no commands when no node is found or the node is not a TreeNodeEx.
                if (_treeNodeRepository.GetBySlaveDeviceUniqueId(DeviceUniqueId) is not Jalmenex.ExternalInterfaces.TreeNodeEx treeNode)
                    return Enumerable.Empty<NCommand>(); 

                // Select is lazy, so each enumeration clones the node's commands again, and an
                // element is null if Clone returns something other than an NCommand.
                return treeNode.ContextCommands.Select(command => command.Clone() as NCommand);
            }
        }

        #endregion
        
        #region Constructors

        /// <summary>
        /// Создание модели представления быстрой информации ведомого устройства
        /// </summary>
        /// <param name="deviceUniqueId">Уникальный идентификатор ведомого устройства</param>
        /// <param name="slaveDevicesComponent">Сервис управления ведомыми устройствами</param>
        /// <param name="treeNodeRepository">Репозитарий в котором хранятся элементы дерева представления</param>
        /// <param name="interfaceItems">Справочник с интерфейсами</param>
        /// <param name="interfaceTypeItems">Справочник с типами интерфейса</param>
        internal SlaveDeviceTopViewModel(Guid deviceUniqueId, ISlaveDevicesComponent slaveDevicesComponent, 
            TreeNodeCollection treeNodeRepository, 
            IEnumerable<(string Key, string Value)> interfaceItems = null,
            IEnumerable<(string Key, InterfaceType Value)> interfaceTypeItems = null)
        {
            // The constructor fills backing fields rather than setters wherever possible, so
            // loading the view model writes nothing to the component.
            DeviceUniqueId = deviceUniqueId;
            
            // Only the component is null-checked. The tree node collection is stored as given.
            _slaveDevicesComponent = slaveDevicesComponent ?? throw new ArgumentNullException(nameof(slaveDevicesComponent));
            _treeNodeRepository = treeNodeRepository;
            var deviceData = slaveDevicesComponent.GetSlaveDeviceDataByGuid(deviceUniqueId);
            _currentInterfaceType = deviceData.InterfaceType;
            // Other interface types throw ArgumentOutOfRangeException here, which stops
            // construction.
            _protocolValues = deviceData.InterfaceType switch
            {
                InterfaceType.Rs485 => _rs485ProtocolValues,
                InterfaceType.Ethernet => _ethernetProtocolValues,
                _ => throw new ArgumentOutOfRangeException()
            };
            // Going through the ProtocolItems setter raises its change notification during
            // construction.
            ProtocolItems = _protocolValues.Values.ToList();
            
            // A null sequence gives an empty dictionary, and a repeated key makes ToDictionary
            // throw ArgumentException.
            InterfaceItems = interfaceItems?
                .ToDictionary(item => item.Key, item => item.Value) ?? new Dictionary<string, string>();
            InterfaceTypeItems = interfaceTypeItems?
                .ToDictionary(item => item.Key, item => item.Value) ?? new Dictionary<string, InterfaceType>();
            
            // Seeds the notification cache to agree with what the AreEthernetItemsVisible getter
            // will return.
            _areEthernetItemsVisible = deviceData.InterfaceType == InterfaceType.Ethernet;
            
            // Stores the address text and clears any Address error in one step.
            UpdateViewModelByAddress(deviceData.Address.ToString());
            
            // When the stored protocol is not in the active dictionary, the text becomes empty.
            // Every string contains the empty string, so FindIndex then returns 0; for example, an
            // Ethernet device with a stored Rtu protocol selects the first item.
            var currentProtocol = _protocolValues.TryGetValue(deviceData.Protocol, out var valueProtocol)
                ? valueProtocol
                : string.Empty;
            _protocolSelectedIndex = ProtocolItems.FindIndex(item => item.Contains(currentProtocol));

            var currentInterface = deviceData.InterfaceName ?? string.Empty;
            // The stored interface name is matched exactly against the keys, so a null name
            // becomes empty and, like an empty InterfaceItems, gives -1.
            _interfacesSelectedIndex = InterfaceItems.Keys.ToList().FindIndex(item => string.Equals(item, currentInterface, StringComparison.CurrentCulture));

            // The numeric settings become the text that the validated string properties edit.
            _attemptCount = deviceData.AttemptCount.ToString();
            _responseTimeout = deviceData.ResponseTimeout.ToString();
            _deviceName = deviceData.Name;
            _comment = deviceData.Comment;
            _ipAddress = deviceData.IpAddress.ToString();
            _port = deviceData.Port.ToString();
            
            // Guid.Empty means no variable is bound, which shows the NotSelected text. A bound id
            // that GetBindingVariable cannot resolve to a name throws InvalidOperationException
            // and stops construction.
            _statusVariableName = Equals(Guid.Empty, deviceData.StatusVariableUId) 
                ? MasterModbus.Properties.Resources.NotSelected 
                : slaveDevicesComponent.GetBindingVariable(deviceData.StatusVariableUId)?.VariableName 
                  ?? throw new InvalidOperationException();
            _pollVariableName = Equals(Guid.Empty, deviceData.PollVariableUId) 
                ? MasterModbus.Properties.Resources.NotSelected 
                : slaveDevicesComponent.GetBindingVariable(deviceData.PollVariableUId)?.VariableName 
                  ?? throw new InvalidOperationException();
                
            _isElderRegisterForward = deviceData.IsElderRegisterForward;
            _isElderByteForward = deviceData.IsElderByteForward;

            // The flag is set before the index, and the index is derived from it, so the combo box
            // starts on Yes (1) or No (0) to match the stored setting.
            UseGroupRequestItems = new List<string> { Resources.No, Resources.Yes };
            _useGroupRequests = deviceData.UseGroupRequests;
            _useGroupRequestIndex = UseGroupRequests ? 1 : 0;
            _registersPerRequestCount = deviceData.RegistersPerRequestCount.ToString();
        }
        
        #endregion

        /// <summary>
        /// Builds a new instance from the data now stored in the component, dropping any rejected
        /// text held in this one. The same interface dictionaries are passed back as tuple
        /// sequences.
        /// </summary>
        internal SlaveDeviceTopViewModel AsLastValid() => 
            new(DeviceUniqueId, _slaveDevicesComponent, _treeNodeRepository,
                InterfaceItems.Select(item => (item.Key, item.Value)),
                InterfaceTypeItems.Select(item => (item.Key, item.Value)));

        /// <summary>
        /// Reloads the stored device data and resets the IP address and port text for Ethernet,
        /// leaves Rs485 as it is, and throws for any other type. Nothing is written to the
        /// component and no change is announced.
        /// </summary>
        private void RestoreValid()
        {
            var lastValid = _slaveDevicesComponent.GetSlaveDeviceDataByGuid(DeviceUniqueId);

            switch (CurrentInterfaceType)
            {
                case InterfaceType.Rs485:
                    break;
                
                case InterfaceType.Ethernet:
                    _ipAddress = lastValid.IpAddress.ToString();
                    _port = lastValid.Port.ToString();
                    break;
                
                default:
                    throw new NotSupportedException();
            }
        }
        
        /// <summary>
        /// Обновляет свойства адреса в модели представления
        /// </summary>
        /// <param name="address">Адрес ведомого устройства</param>
        private void UpdateViewModelByAddress(string address)
        {
            // Used by the constructor: it sets the field directly, clears the Address error and
            // announces the change without calling the component.
            _address = address;
            RemoveError(nameof(Address));
            OnPropertyChanged(nameof(Address));
        }
        
        /// <summary>
        /// Обновляет текст в элементе дерева
        /// </summary>
        private void UpdateTreeNodeText()
        {
            // Without a matching tree node there is no label to update, so the method returns
            // quietly.
            if (_treeNodeRepository.GetBySlaveDeviceUniqueId(DeviceUniqueId) is not { } nTreeNode)
                return;

            // The label is built from the component's stored data, not from the view model's
            // fields, so rejected text never reaches the tree.
            var deviceData = _slaveDevicesComponent.GetSlaveDeviceDataByGuid(DeviceUniqueId) 
                             ?? throw new InvalidOperationException();
            // The label needs the display name of the stored interface. A null name or one missing
            // from InterfaceItems skips the label update; a missing device throws.
            if (deviceData.InterfaceName == null || !InterfaceItems.TryGetValue(deviceData.InterfaceName, out var interfaceName))
                return;
            
            // The label combines the stored device name, the interface display name taken from
            // InterfaceItems, and the stored address, placed through the TreeNodeDeviceName format
            // resource.
            nTreeNode.Text = string.Format(Resources.TreeNodeDeviceName, deviceData.Name, interfaceName,
                deviceData.Address);
        }
    }
}
