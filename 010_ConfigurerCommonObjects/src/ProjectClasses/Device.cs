/*
 * Represents one device in a configuration project: a tree of parameter catalogues plus a
 * communication object used to read, write and compare parameter values on the real device. The
 * catalogue tree is flattened on demand into one list, and three lookup dictionaries (parameter by
 * Guid, communication by communication id, parameter by communication id) are built from that list
 * on their first use. Reads and writes go through Retry.Do, then reset or mark parameter statuses
 * from the returned result, and offline or conflict errors inside an AggregateException are
 * rethrown on their own. Assigning DeviceCommunication links the communication back to this
 * device, and OnDeserialized rebuilds the lazy caches because they are not serialized. Equality
 * compares the communication objects and the shape of the two catalogue trees.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading.Tasks;
using Configurer.CommonObjects.CommunicationClasses;
using Configurer.CommonObjects.ConfigurationClasses;
using Configurer.CommonObjects.DeviceInfoClasses;
using Configurer.CommonObjects.Exceptions;
using Configurer.CommonObjects.Options;
using Configurer.CommonObjects.Services;
using Configurer.CommonObjects.ValueTypes;
using Jalmenex.Common.Tools.Crypto;
using Jalmenex.Common.Tools.Logging;
using Jalmenex.Configuration;

namespace Configurer.CommonObjects.ProjectClasses
{
    /// <summary>
    /// Класс представляет входящее в проект устройство.
    /// </summary>
    [DataContract(IsReference = true)]
    public class Device : IPasswordProtected
    {
        /// <summary>
        /// Backing field for IsDeviceOnline; it is not serialized, so a deserialized device starts
        /// as offline (false) until the property is set.
        /// </summary>
        [IgnoreDataMember]
        private bool _isDeviceOnline;
        [IgnoreDataMember]
        private bool _isDeviceConflict;
        /// <summary>
        /// Passed to Retry.Do by both ReadAllParameters and WriteAllParameters, together with a
        /// one-second delay.
        /// </summary>
        private const int NumberOfRetries = 3;
        /// <summary>
        /// Flattened parameter list. It is filled only once, on the first read of
        /// AllDeviceParameters, so catalogues or parameters added to the tree later do not appear
        /// in it or in the three dictionaries below.
        /// </summary>
        [IgnoreDataMember]
        private Lazy<List<Parameter>> _allDeviceParameters;
        [IgnoreDataMember]
        private Lazy<Dictionary<object, IParametersCommunication>> _idToCommunication;
        [IgnoreDataMember]
        private Lazy<Dictionary<Guid, Parameter>> _idToParameter;
        [IgnoreDataMember]
        private Lazy<Dictionary<object, Parameter>> _comIdToParameter;

        /// <summary>
        /// Инициализатор устройства.
        /// </summary>
        /// <param name="parameterCatalogue">корневой справочник параметров.</param>
        /// <param name="communication">коммуникационное устройство.</param>
        /// <param name="projectConfigurationName">имя устройства.</param>
        /// <param name="statuses">дополнительные статусы.</param>
        /// <param name="unknownData">Ключ, предназначенный для хранения пароля</param>
        public Device(ParameterCatalogue parameterCatalogue, IDeviceCommunication communication, string projectConfigurationName,
            IList<AdditionalStatus> statuses = null, object unknownData = null)
        {
            this.DeviceName = projectConfigurationName;
            // A null catalogue becomes ParameterCatalogue.Empty, so flattening and tree comparison
            // always have a root to walk.
            this.RootParameterCatalogue = parameterCatalogue ?? ParameterCatalogue.Empty;
            this.DeviceCommunication = communication;
            this.DeviceCommunication?.CurrentDevice = this;
            // Each constructed device gets a fresh Id, while a deserialized device keeps the Id
            // stored with it.
            this.Id = Guid.NewGuid();
            this.Statuses = statuses ?? new List<AdditionalStatus>();
            Key = unknownData;
            // This only creates the Lazy wrappers. The tree is walked on first access, so it reads
            // whatever RootParameterCatalogue holds at that moment.
            this.LazyInitialization();
        }

        /// <summary>
        /// Корневой справочник параметров.
        /// </summary>
        [DataMember]
        public ParameterCatalogue RootParameterCatalogue { get; private set; }

        /// <summary>
        /// Id устройства.
        /// </summary>
        [DataMember]
        public Guid Id { get; private set; }

        /// <summary>
        /// Имя устройства.
        /// </summary>
        [DataMember]
        public string DeviceName { get; private set; }

        /// <summary>
        /// Коммуникационное устройство.
        /// </summary>
        [DataMember]
        public IDeviceCommunication DeviceCommunication
        {
            get { return _deviceCommunication; }
            set
            {
                _deviceCommunication = value;
                // Gives the communication a back-reference to its owning device. Assigning null
                // stores null and links nothing.
                _deviceCommunication?.CurrentDevice = this;
            }
        }

        /// <summary>
        /// Дополнительные статусы.
        /// </summary>
        [DataMember]
        public IList<AdditionalStatus> Statuses { get; private set; }

        /// <summary>
        /// Ключ, предназначенный для хранения пароля
        /// </summary>
        [DataMember]        
        private object _key;
        /// <summary>
        /// Not a data member itself; the serialized value travels through the DeviceCommunication
        /// property, so on load it is written by that setter, which also links the back-reference.
        /// </summary>
        private IDeviceCommunication _deviceCommunication;        

        /// <summary>
        /// Доступное состояние устройства.
        /// </summary>
        public bool IsDeviceOnline
        {
            get
            {
                return _isDeviceOnline;
            }
            set
            {
                // Setting the value the property already holds returns early, so
                // DeviceOnlineStatusChanged fires only on a real change.
                if (_isDeviceOnline == value)
                    return;

                _isDeviceOnline = value;
                // The field is updated before the event is raised, so handlers receive and can
                // read the new value.
                RaiseDeviceOnlineStatusChanged();
            }
        }

        /// <summary>
        /// Состояние конфликта устройства.
        /// </summary>
        public bool IsDeviceConflict
        {
            get
            {
                return _isDeviceConflict;
            }
            set
            {
                // Same rule as IsDeviceOnline: DeviceConflictStatusChanged fires only when the
                // value actually changes.
                if (_isDeviceConflict == value)
                    return;

                _isDeviceConflict = value;
                RaiseDeviceConflictStatusChanged();
            }
        }

        /// <summary>
        /// Считать все параметры устройства.
        /// </summary>
        public async Task<ReadWriteResult> ReadAllParameters()
        {
            var method = "ReadAllParameters";
            var type = GetType();
            var sw = new System.Diagnostics.Stopwatch();
            sw.Start();
            JalmenexLogging.LogMethodStartingFinished(type, method);
            try
            {
                // The query is built inside the lambda, so every attempt re-filters the list: only
                // parameters that have CommunicationParameters and Read or ReadWrite rights are
                // read. Parameters with Write or None rights are never read.
                var readParametersResult = await Retry.Do(
                    () => DeviceCommunication.UpdateParameters(AllDeviceParameters
                        .Where(par => par.CommunicationParameters != null
                            && (par.AccessRights == AccessRights.Read || par.AccessRights == AccessRights.ReadWrite))),
                    TimeSpan.FromSeconds(1), NumberOfRetries);
                // Only parameters updated without a value error are marked unchanged and cleared.
                // A parameter that came back with IsValueError keeps its previous IsChanged flag
                // and Status.
                foreach (var parameter in readParametersResult.UpdatedParameters.Where(e => !e.IsValueError))
                {
                    parameter.IsChanged = false;
                    parameter.Status = null;
                }
                // Parameters the communication reports as failed get an ErrorStatus. Their
                // IsChanged flag is left as it was.
                foreach (var param in readParametersResult.FailedParameters)
                    param.Status = new ErrorStatus();

                return readParametersResult;
            }
            catch (AggregateException aggregateException)
            {
                // DeviceOfflineException and DeviceConflictException are thrown on their own, so
                // callers can catch them by type. If the aggregate contains both, whichever comes
                // first in InnerExceptions wins.
                foreach (var ex in aggregateException.InnerExceptions)
                {
                    if (ex is DeviceOfflineException)
                        throw ex;
                    if (ex is DeviceConflictException)
                        throw ex;
                }

                // Any other aggregate is logged at info level with the device address and then
                // rethrown unchanged as the AggregateException.
                JalmenexLogging.LogInfoException(type, method, DeviceCommunication.Address, aggregateException);
                throw;
            }
            finally
            {
                // Runs on success and on every exception path, so each call logs both its finish
                // and its elapsed time.
                JalmenexLogging.LogMethodStartingFinished(type, method, isStart: false);
                sw.Stop();
                JalmenexLogging.LogElapsedTime(type, method, sw.Elapsed);
            }
        }

        /// <summary>
        /// Записать все параметры устройства.
        /// </summary>
        public async Task<ReadWriteResult> WriteAllParameters()
        {
            var method = "WriteAllParameters";
            var type = GetType();
            var sw = new System.Diagnostics.Stopwatch();
            sw.Start();
            JalmenexLogging.LogMethodStartingFinished(type, method);
            try
            {
                // Refuses to write while any edited parameter holds an invalid value. This is
                // checked before any communication, so nothing is sent; the exception is not an
                // AggregateException, so it skips the catch below, but the finally block still
                // logs.
                if (AllDeviceParameters.Any(param => param.IsValueError && param.IsChanged))
                    throw new ParameterErrorValueException();

                // Writes only edited parameters that have CommunicationParameters and whose rights
                // are neither Read nor None. For example, a ReadWrite parameter with IsChanged
                // true is sent, while an unedited one is skipped.
                var writeParametersResult = await Retry.Do(
                    () => DeviceCommunication.WriteParameters(AllDeviceParameters
                        .Where(par => par.CommunicationParameters != null && par.IsChanged
                            && !((par.AccessRights == AccessRights.Read) || (par.AccessRights == AccessRights.None)))),
                    TimeSpan.FromSeconds(1), NumberOfRetries);
                // Unlike the read path, every parameter the write reports as updated is reset,
                // whether or not it has a value error.
                foreach (var parameter in writeParametersResult.UpdatedParameters)
                {
                    parameter.IsChanged = false;
                    parameter.Status = null;
                }
                foreach (var param in writeParametersResult.FailedParameters)
                    param.Status = new ErrorStatus();

                return writeParametersResult;
            }
            catch (AggregateException aggregateExceptions)
            {
                foreach (var exception in aggregateExceptions.InnerExceptions)
                {
                    if (exception is DeviceOfflineException)
                        throw exception;
                    if (exception is DeviceConflictException)
                        throw exception;
                }

                JalmenexLogging.LogInfoException(type, method, DeviceCommunication.Address, aggregateExceptions);
                throw;
            }
            finally
            {
                JalmenexLogging.LogMethodStartingFinished(type, method, isStart: false);
                sw.Stop();
                JalmenexLogging.LogElapsedTime(type, method, sw.Elapsed);
            }
        }

        /// <summary>
        /// Проверка параметров на разницу значений между файлом проекта и устройством.
        /// </summary>
        public async Task CheckParameterValuesForDifference()
        {
            try
            {
                // Compares only ReadWrite parameters with communication data, no
                // CommunicationConfigurationOption and a valid value. Parameters with the
                // configuration option are never flagged by this check.
                var dataParameters =
                    AllDeviceParameters.Where(
                        param =>
                            param.CommunicationParameters != null && param.AccessRights == AccessRights.ReadWrite
                            && (param.Options.OfType<CommunicationConfigurationOption>().Any() == false
                                && param.IsValueError == false));

                // A single read with no Retry.Do, unlike ReadAllParameters and WriteAllParameters.
                var parameterValuesForDifference =
                    await DeviceCommunication.ReadParametersValues(dataParameters);

                foreach (var parameter in parameterValuesForDifference.Keys)
                {
                    // A value that differs from the device is marked changed with an EditedStatus,
                    // so a later WriteAllParameters sends it. Equal values leave IsChanged and
                    // Status untouched rather than clearing them.
                    if (!parameter.Value.Equals(parameterValuesForDifference[parameter]))
                    {
                        parameter.IsChanged = true;
                        parameter.Status = new EditedStatus();
                    }
                }
            }
            catch (DeviceConflictException)
            {
                // Conflict and offline errors are not rethrown. They become state changes, which
                // raise the matching events if the state actually changed.
                IsDeviceConflict = true;
            }
            catch (DeviceOfflineException)
            {
                IsDeviceOnline = false;
            }
            catch (Exception ex)
            {
                // Every other exception is logged at error level and rethrown.
                JalmenexLogging.LogErrorException(typeof(Device), "CheckParameterValuesForDifference", "", ex);
                throw;
            }
        }

        /// <summary>
        /// Получить список всех параметров устройства.
        /// </summary>
        public IReadOnlyList<Parameter> AllDeviceParameters
        {
            // Built once, on first access, from the catalogue tree by GetAllParameters.
            get { return _allDeviceParameters.Value; }
        }

        private List<Parameter> GetAllParameters()
        {
            return GetAllParameters(this.RootParameterCatalogue);
        }

        /// <summary>
        /// Pre-order walk of the tree: a catalogue's own parameters come first, then each
        /// sub-catalogue in turn. For example, a root with A and B and one sub-catalogue holding C
        /// gives [A, B, C]. Recursion depth equals tree depth.
        /// </summary>
        private static List<Parameter> GetAllParameters(ParameterCatalogue parameterCatalogue)
        {
            var parameters = new List<Parameter>();
            parameters.AddRange(parameterCatalogue.Parameters);

            foreach (var subCatalogue in parameterCatalogue.SubCatalogues)
                parameters.AddRange(GetAllParameters(subCatalogue));

            return parameters;
        }

        /// <summary>
        /// ToDictionary throws if two parameters share a communication id; parameters with null
        /// CommunicationParameters are skipped. The exception surfaces on the first lookup, not here.
        /// </summary>
        private Dictionary<object, IParametersCommunication> IdToComminicationInitilize()
        {
            return
                AllDeviceParameters.Where(par => par.CommunicationParameters != null)
                    .ToDictionary(par => par.CommunicationParameters.Id, par => par.CommunicationParameters);
        }

        /// <summary>
        /// Получить коммуникационный параметр по его id.
        /// </summary>
        public IParametersCommunication GetParameterCommunicationById(object id)
        {
            // The first call builds the dictionary, so a duplicate communication id throws here. A
            // null id makes ContainsKey throw ArgumentNullException.
            if (_idToCommunication.Value.ContainsKey(id))
                return _idToCommunication.Value[id];

            // Если данного параметра нет в каталоге параметров, то вернем null
            return null;
        }

        private Dictionary<Guid, Parameter> IdToParameter()
        {
            // Keyed by Parameter.Id; two parameters with the same Guid make the first
            // GetParameterById call throw.
            return AllDeviceParameters.ToDictionary(par => par.Id, par => par);
        }

        /// <summary>
        /// Получить конфигурационный параметр по его id.
        /// </summary>
        public Parameter GetParameterById(Guid id)
        {
            // The first call builds the Guid dictionary, so the cost of walking the tree is paid
            // here. An unknown Guid returns null.
            if (_idToParameter.Value.ContainsKey(id))
                return _idToParameter.Value[id];

            // Если данного параметра нет в каталоге параметров, то вернем null
            return null;
        }

        /// <summary>
        /// Same key rule as the communication map: duplicate communication ids make the first call
        /// to GetParameterByCommunication throw; parameters without CommunicationParameters are
        /// skipped.
        /// </summary>
        private Dictionary<object, Parameter> ComIdToParameter()
        {
            return AllDeviceParameters.Where(par => par.CommunicationParameters != null)
                .ToDictionary(par => par.CommunicationParameters.Id, par => par);
        }

        /// <summary>
        /// Получить конфигурационный параметр по его коммуникационному параметру.
        /// </summary>
        /// <param name="communication">коммуникационный параметр.</param>
        /// <returns>конфигурационный параметр.</returns>
        public Parameter GetParameterByCommunication(IParametersCommunication communication)
        {
            // Matches by communication.Id, not by reference, so a different communication object
            // with the same id still finds the parameter.
            if (_comIdToParameter.Value.ContainsKey(communication.Id))
                return _comIdToParameter.Value[communication.Id];

            // Если данного параметра нет в каталоге параметров, то вернем null
            return null;
        }

        /// <summary>
        /// Список известных типов.
        /// </summary>
        public static readonly List<Type> KnownTypes = new List<Type>
        {
            typeof (Device),
            typeof (Parameter),
            typeof (ValueTypes.EnumValue),
            typeof (ValueTypes.Enum),
            typeof (FixPoint),
            typeof(List<ValueTypes.Enum>),
            // System.Net.IPAddress stood here: on .NET it has no data contract, and a known type
            // the serializer cannot handle makes every project fail to save.
            typeof (ParameterCatalogue),
            typeof(ConfigurationClasses.Attribute),
            typeof(AccessRights),
            typeof(ElementType),
            typeof(Guid),
            typeof(ErrorLevel),
            typeof(CommunicationOption),
            typeof(CommunicationConfigurationOption),
            typeof(TimeSettingsOption),
            typeof(AdditionalIdOption),
            typeof(List<Configurer.CommonObjects.Interfaces.IOption>),
            typeof(List<AdditionalStatus>),
            typeof(AdditionalStatus),
            typeof(DataValidators.NumericValidator<decimal>),
            typeof(DataValidators.NumericValidator<long>),
            typeof(DataValidators.NumericValidator<ulong>),
            typeof(DataValidators.NumericValidator<int>),
            typeof(DataValidators.NumericValidator<FixPoint>),
            typeof(DataValidators.NumericValidator<DateTime>),
            typeof(DataValidators.NumericValidator<TimeSpan>),
            typeof(DataValidators.BaseStringValidator),
            typeof(DataValidators.LinkedValueValidator)
        };

        /// <summary>
        /// Добавление в список известных типов.
        /// </summary>
        public static void AddKnownTypes(IEnumerable<Type> knownTypes)
        {
            // Appends to the static KnownTypes list shared by every Device. Types already in the
            // list are skipped, so registering the same type twice leaves a single entry.
            foreach (Type type in knownTypes)
            {
                if (!KnownTypes.Contains(type))
                {
                    KnownTypes.Add(type);
                }
            }
        }

        /// <summary>
        /// Cерализовать в сроку.
        /// </summary>
        public override string ToString()
        {
            // Returns the device name, which is null if the device was constructed with a null
            // name.
            return this.DeviceName;
        }

        /// <summary>
        /// Сравнить с другим типом.
        /// </summary>
        public override bool Equals(object obj)
        {
            var deviceClass = obj as Device;
            
            if (deviceClass == null)
                return false;

            // Devices whose communications have different runtime types are never equal, even if
            // the communications' own Equals would accept them.
            if (DeviceCommunication.GetType() != deviceClass.DeviceCommunication.GetType())
                return false;

            // Needs equal communications, both roots non-null, and structurally matching trees
            // from CompareTrees. GetHashCode uses only the root catalogue Id, which CompareTrees
            // requires to match.
            return this.DeviceCommunication.Equals(deviceClass.DeviceCommunication) 
                && deviceClass.RootParameterCatalogue != null && this.RootParameterCatalogue != null
                && this.CompareTrees(deviceClass.RootParameterCatalogue);
        }

        /// <summary>
        /// Получить хэш-код.
        /// </summary>
        public override int GetHashCode()
        {
            // The hash uses the root catalogue id, which Equals requires to match, so devices
            // that compare equal give the same hash code.
            return this.RootParameterCatalogue == null ? 0 : this.RootParameterCatalogue.Id.GetHashCode();
        }

        /// <summary>
        /// Событие изменения состояния устройства. 
        /// </summary>
        public event EventHandler<bool> DeviceOnlineStatusChanged;

        /// <summary>
        /// Событие изменения конфликта устройства. 
        /// </summary>
        public event EventHandler<bool> DeviceConflictStatusChanged;

        /// <summary>
        /// Сравнение одного дерева параметров с другим.
        /// </summary>
        public bool CompareTrees(ParameterCatalogue rootCatalogue)
        {
            try
            {
                // CompareTrees returns false rather than throwing. A missing root, a different
                // root Id, different counts or any exception raised during the walk all give
                // false.
                if (this.RootParameterCatalogue == null || rootCatalogue == null)
                    return false;

                if (!this.RootParameterCatalogue.Id.Equals(rootCatalogue.Id))
                    return false;

                // Checking the sub-catalogue counts first keeps the indexed access below in range
                // for the root level.
                if (this.RootParameterCatalogue.Parameters.Count != rootCatalogue.Parameters.Count
                    || this.RootParameterCatalogue.SubCatalogues.Count != rootCatalogue.SubCatalogues.Count)
                    return false;

                if (!CompareParameters(this.RootParameterCatalogue.Parameters, rootCatalogue.Parameters))
                    return false;

                return
                    !rootCatalogue.SubCatalogues.Where((catalog, i) => !CompareCatalogues(this.RootParameterCatalogue.SubCatalogues[i], catalog))
                        .Any();
            }
            catch (Exception)
            {
                return false;
            }
        }

        private bool CompareCatalogues(ParameterCatalogue catalogOne, ParameterCatalogue catalogueTwo)
        {
            // Compares Id, sub-catalogue count and then parameters. The parameter count is checked
            // inside CompareParameters. Exceptions are not caught here; they reach the catch in
            // CompareTrees.
            if (!catalogOne.Id.Equals(catalogueTwo.Id))
                return false;

            if (catalogOne.SubCatalogues.Count != catalogueTwo.SubCatalogues.Count)
                return false;

            if (!CompareParameters(catalogOne.Parameters, catalogueTwo.Parameters))
                return false;

            return
                !catalogOne.SubCatalogues.Where(
                    (catalog, i) => !CompareCatalogues(catalog, catalogueTwo.SubCatalogues[i])).Any();
        }

        private bool CompareParameters(IList<Parameter> groupOne, IList<Parameter> groupTwo)
        {
            // The count check keeps groupTwo[i] in range. For example, [A, B] against [A, B, C]
            // returns false before any pairing.
            if (groupOne.Count != groupTwo.Count)
                return false;

            // Pairs parameters by position and tests them with ParameterTypeEquality, so the same
            // parameters in another order do not match.
            return !groupOne.Where((t, i) => !t.ParameterTypeEquality(groupTwo[i])).Any();
        }

        private void RaiseDeviceOnlineStatusChanged()
        {
            // Copying the delegate to a local means a handler unsubscribing between the null check
            // and the call cannot cause a null invocation.
            var onlineStatus = this.DeviceOnlineStatusChanged;
            if (onlineStatus != null)
                onlineStatus(this, this.IsDeviceOnline);
        }

        private void RaiseDeviceConflictStatusChanged()
        {
            var conflictStatus = this.DeviceConflictStatusChanged;
            if (conflictStatus != null)
                conflictStatus(this, this.IsDeviceConflict);
        }

        private void LazyInitialization()
        {
            // Lazy<T> built from a factory alone uses ExecutionAndPublication mode, so concurrent
            // first accesses run each factory only once. The three dictionaries all read
            // AllDeviceParameters. Calling this method again discards any caches already built.
            _allDeviceParameters = new Lazy<List<Parameter>>(GetAllParameters);
            _idToCommunication = new Lazy<Dictionary<object, IParametersCommunication>>(IdToComminicationInitilize);
            _idToParameter = new Lazy<Dictionary<Guid, Parameter>>(IdToParameter);
            _comIdToParameter = new Lazy<Dictionary<object, Parameter>>(ComIdToParameter);
        }

        /// <summary>
        /// Ключ, предназначенный для хранения пароля
        /// </summary>
        public object Key
        {
            get { return _key; }
            set
            {
                _key = value;
            }
        }

        /// <summary>
        /// Свойство, указывающее: есть ли пароль на устройстве
        /// </summary>
        public bool IsPasswordProtected
        {
            // True whenever any key object is stored, whatever its type.
            get { return _key != null; }
        }

        /// <summary>
        /// Проверить пароль на корректность
        /// </summary>
        public bool VerifyPassword(string password)
        {
            try
            {
                // The stored key must be a byte array. A key of any other type throws
                // InvalidCastException, which the catch turns into false.
                var res = new CryptoService().VerifyPassword(password, (byte[])_key);
                // The session password is stored only when verification succeeds, and a
                // failure to get the password service also makes the method return false.
                if (res)
                    DeviceCommunication.GetService<IPasswordService>().CurrentSessionPassword = password;
                return res;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Флаг, указывающий: хранится ли пароль в заблокированном виде
        /// </summary>
        [IgnoreDataMember]        
        public bool IsLocked { get; set; }

        /// <summary>
        /// DataContractSerializer does not run constructors, so the Lazy fields are null after
        /// loading. They are recreated here before any parameter access.
        /// </summary>
        [OnDeserialized]
        private void OnDeserialized(StreamingContext context)
        {
            LazyInitialization();
            // Sets the back-reference only when none exists, so a link made by the
            // DeviceCommunication setter during loading is kept.
            if (this.DeviceCommunication.CurrentDevice == null)
                this.DeviceCommunication.CurrentDevice = this;
        }
    }
}
