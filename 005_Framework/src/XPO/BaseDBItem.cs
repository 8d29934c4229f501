using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using DevExpress.Xpo.DB;
using DevExpress.Xpo.Metadata;
using Framework.Attributes;
using Framework.Automations;
using Framework.Entities.Automations;
using Framework.Entities.Binaries;
using Framework.Entities.ChangeLogs;
using Framework.Entities.Custom;
using Framework.Entities.Filters;
using Framework.Entities.ProgressLogs;
using Framework.Enums;
using Framework.Functions;
using Framework.Import;
using Framework.Localization;
using Framework.Validation;
using Framework.Validation.Rules;
using Framework.XPO;
using System.ComponentModel;
using System.Reflection;
using System.Text.Json.Serialization;
using System.Xml.Serialization;

namespace Framework.XPO
{
    /// <summary>
    /// Root of the entity hierarchy. The constructors assign a RecordId at once, and the class
    /// provides change logging, validation, access to properties by path and direct SQL saving.
    /// </summary>
    [NonPersistent]
    /// <summary>
    /// Base class for all XPO entities.
    /// This class inherits from XPLiteObject instead of XPObject to keep performance at a maximum.
    /// The XPObject class has extra properties that we don't need. 
    /// </summary>
    public class BaseDBItem : XPLiteObject
    {
        protected int _recordId;
        public event EventHandler<ProgressEventArgs>? ProgressChanged;

        [NonPersistent]
        [MemberDesignTimeVisibility(false)]
        [JsonIgnore, Newtonsoft.Json.JsonIgnore]
        /// <summary>
        /// Set this property to false to prevent from saving change logs on deleting the current object 
        /// and set it to true to return to the default behavior.
        /// </summary>
        public virtual Boolean EnableChangeLog { get; set; } = true;

        [MemberDesignTimeVisibility(false)]
        /// <summary>
        /// A GUID to identify all records across multiple databases
        /// </summary>
        public Guid RowGuid { get; set; } = Guid.NewGuid();

        public static Boolean IncludeBaseGridFilters { get { return true; } }
        protected Boolean _valid = true;
        /// <summary>
        /// Created on the first read of Binaries and then reused for the lifetime of this object.
        /// </summary>
        private XPCollection<Binary>? _binaries;

        /// <summary>
        /// The internal database row id (Primary key by Convention)
        /// </summary>
        [NonPersistent]
        [MemberDesignTimeVisibility(false)]
        [JsonIgnore, Newtonsoft.Json.JsonIgnore]
        public int RecordId
        {
            get => _recordId;
            set => SetPropertyValue(nameof(RecordId), ref _recordId, value);
        }

        /// <summary>
        /// Binary attachments
        /// </summary>
        [JsonIgnore, Newtonsoft.Json.JsonIgnore]
        [Delayed(true)]
        public XPCollection<Binary>? Binaries
        {
            get
            {
                // The filter captures RecordId and the full type name at first access. If RecordId
                // changes later, for example after SaveDirect, the cached collection still uses
                // the old id.
                if (_binaries == null)
                {
                    CriteriaOperator? criteria = CriteriaOperator.Parse("ParentId = ? AND ParentTypeString = ?", RecordId, GetType().FullName);
                    _binaries = new XPCollection<Binary>(Session, criteria);
                }
                return _binaries;
            }
        }

        /// <summary>
        /// Gets the default header value
        /// </summary>
        [NonPersistent]
        [MemberDesignTimeVisibility(false)]
        public virtual String Header
        {
            get
            {
                return String.Empty;
            }
        }


        [NonPersistent]
        [MemberDesignTimeVisibility(false)]
        public String EntityType
        {
            get { return GetType().GetCaption(CaptionType.Singular); }
        }

        /// <summary>
        /// A list of grid viewfilters 
        /// </summary>
        [MemberDesignTimeVisibility(false)]
        public static List<GridViewFilterItem> GridFilters
        {
            get
            {
                // A new list is built on every read, so callers may change it without affecting
                // other callers.
                List<GridViewFilterItem> items =
                [
                    new GridViewFilterItem(Generic.All, null, null),
                ];
                return items;
            }
        }

        [MemberDesignTimeVisibility(false)]
        /// <summary>
        /// List of derivatives of this object that can be created from the record view (NewItemRecordSource)
        /// </summary>
        public static Type[]? NewRecordTypes { get; }

        [NonPersistent]
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never), XmlIgnore, JsonIgnore, Newtonsoft.Json.JsonIgnore]
        /// <summary>
        /// Use this property (for example "BaseObject["SomeProperty"] ) of a BaseDBItem for
        /// late binding on a property. Needed for reports where the property name is only known
        /// during runtime and not at design time.
        /// </summary>
        public object? this[string propertyName]
        {
            get => GetNestedValue(propertyName);
            set => SetNestedValue(propertyName, value);
        }

        public BaseDBItem()
        {
            // Set a unique RecordId immediately, so that this record can be used right away for parent-child relations.
            // This is especially useful when working with (UnitOfWork) Session.CommitChanges() for a number of 
            // related records.
            if (!IsLoading)
                _recordId = (Session as DBItemSession)!.GetNextMinorID();
        }

        public BaseDBItem(Session session) : base(session)
        {
            // Set a unique RecordId immediately, so that this record can be used right away for parent-child relations.
            // This is especially useful when working with UnitOfWork Session.CommitChanges() for a number of 
            // related records. Note that for nested UnitOfWork's (having another UnitOfWork as the top), the _recordId
            // must be unique across the DB, because a nested UnitOfWork does not save the record to DB ..
            // only the top level UnitOfWork does: that's why we need to lookup the "Parent" Session.
            if (!IsLoading)
            {
                // A nested unit of work only saves into its parent, so the id must come from the
                // parent. That keeps it unique among the records the top level will write.
                if (Session is NestedUnitOfWork nestedSession)
                    _recordId = (nestedSession.Parent as IDBItemSession)!.GetNextMinorID();
                else
                    _recordId = (Session as IDBItemSession)!.GetNextMinorID();
            }
        }

        public BaseDBItem(Session session, XPClassInfo classInfo) : base(session, classInfo)
        {
            // Set a unique RecordId immediately, so that this record can be used right away for parent-child relations.
            // This is especially useful when working with (UnitOfWork) Session.CommitChanges() for a number of 
            // related records.
            if (!IsLoading)
                _recordId = (Session as DBItemSession)!.GetNextMinorID();
        }

        [NonPersistent]
        [JsonIgnore, Newtonsoft.Json.JsonIgnore]
        public Boolean CanSaveItem
        {
            get
            {
                // Only the first invalid property is needed to decide the result, so the query
                // stops there.
                return this.GetInvalidProperties().FirstOrDefault() == null;
            }
        }

        [NonPersistent]
        [Browsable(false), XmlIgnore, JsonIgnore, Newtonsoft.Json.JsonIgnore]
        public Boolean IsValid { get; set; } = true;

        [NonPersistent]
        [Browsable(false), XmlIgnore, JsonIgnore, Newtonsoft.Json.JsonIgnore]
        public Boolean HasChanges
        {
            get
            {
                try
                {
                    // A flag set on the session counts as a change even when no persistent member
                    // is modified.
                    if (Session is DBItemSession session && session.HasChanges)
                        return true;

                    // Only track changed properties if the persistent object is not deleting and doesn't have delayed properties pending for update (B108468).
                    return !IsDeleted && Session?.TrackPropertiesModifications == true && 
                        Enumerable.Any(ClassInfo.PersistentProperties.Cast<XPMemberInfo>(), m => m.GetModified(this));
                }
                catch (ObjectDisposedException)
                {
                    // A disposed session can no longer report changes, so this is treated as
                    // unchanged rather than an error.
                    return false;
                }
            }
            set
            {
                // Sessions other than DBItemSession have no flag to store, so setting the value on
                // them has no effect.
                if (Session is DBItemSession session)
                {
                    switch (value)
                    {
                        case true:
                            session.HasChanges = true;
                            break;
                        default:
                            session.HasChanges = false;
                            break;
                    }
                }

            }
        }

        public override string ToString()
        {
            return Header;
        }

        protected override void OnChanged(string propertyName, object? oldValue, object? newValue)
        {
            // Triggers the OnPropertyChange Automation event explicitly 
            if (!IsLoading)
            {
                // Skipping automation records keeps a change to an automation from starting
                // automations itself.
                if( this is not AutomationDBItem)
                    AutomationHelper.ExecuteAutomations(AutomationType.Automation, this, AutomationEvent.OnPropertyChange, propertyName);
            }

            base.OnChanged(propertyName, oldValue, newValue);
        }

        protected override void OnLoaded()
        {
            base.OnLoaded();

            // Call a CustomMethod with event call OnLoaded 
            CustomDBItemHelper.OnRecordLoaded(this);
        }

        public Boolean IsNew(Session? session = null)
        {
            bool isNewObject = false;
            try
            {
                if (session is null)
                {
                    session = Session;
                }

                // If a disposed session throws here, the method returns false.
                isNewObject = session.IsNewObject(this);
            }
            catch (ObjectDisposedException)
            {
            }
            return isNewObject;
        }

        /// <summary>
        /// Stores the last change for this item in the database.
        /// </summary>
        public void SaveChangeLog()
        {
            // The change-log and app-log types are never logged themselves. Logging them would
            // create a log entry for every log entry saved.
            if (this is ChangeLogDefinition)
            {
                return;
            }
            if (this is ChangeLog)
            {
                return;
            }
            if (this is ChangeLogProperty)
            {
                return;
            }
            if (this is Framework.Entities.AppLogs.AppLog)
            {
                return;
            }

            if (EnableChangeLog == false)
            {
                return;
            }

            // It shouldn't be possible to have this object deleted, but just in case
            // and also new objects should never be stored in change log .. and the 
            // Session must be able to find the user.

            if (IsDeleted == true || IsNew() == true || GlobalVariables.CustomerUser?.UserRowId == null)
            {
                return;
            }

            IXPModificationsStore? modificationStore = GetModificationsStore(this);
            if (modificationStore == null)
            {
                return;
            }

            ChangeLog? changeLog = null;

            // Loop through the properties and update only the ones that are modified
            foreach (XPMemberInfo member in ClassInfo.PersistentProperties.Cast<XPMemberInfo>())
            {
                if (NotInChangeLog.Contains(member.Name))
                {
                    continue;
                }
                // Binary columns are left out, since their string form would only show the type
                // name.
                if(member.MemberType == typeof(byte[]))
                {
                    continue;
                }
                if (modificationStore.GetPropertyModified(member) == true)
                {
                    // Get the changed value, make it a string for readability and store it in the change log
                    string oldValue = ChangeLogValue(modificationStore.GetPropertyOldValue(member));

                    string newValue = ChangeLogValue(member.GetValue(this));

                    // Values are compared after string conversion. A change that gives the same
                    // caption, such as a reference to another record with the same Header, is not
                    // logged.
                    if (oldValue != newValue)
                    {
                        // The header row is created only when the first real difference is found,
                        // so saves without differences write no ChangeLog.
                        if (changeLog == null)
                        {
                            changeLog = new ChangeLog(Session)
                            {
                                ObjectName = GetType().FullName,
                                ObjectId = RecordId,
                                UserRowId = GlobalVariables.CustomerUser?.UserRowId,
                                DateChanged = DateTime.Now,
                            };
                        }
                        ChangeLogProperty changeLogProperty = new ChangeLogProperty(Session)
                        {
                            ChangeLogId = changeLog,
                            PropertyName = member.Name,
                            OldValue = oldValue,
                            NewValue = newValue,
                        };
                        // Each property row is saved as it is created. The header row is saved
                        // once after the loop.
                        changeLogProperty.Save();
                    }
                }
            }
            changeLog?.Save();
        }

        private static string ChangeLogValue(object? value)
        {
            // For example, true becomes Generic.Yes and a referenced record becomes its Header
            // instead of its id.
            return value switch
            {
                null => String.Empty,
                // Make booleans a real Yes or No text
                Boolean boolValue => boolValue ? Generic.Yes : Generic.No,
                // Use the Enum Caption
                Enum enumValue => enumValue.GetEnumItemCaption(),
                // Do not store full objects: convert it into their names.
                BaseDBItem dbItem => dbItem.Header,
                _ => $"{value}",
            };
        }

        /// <summary>
        /// Assign a value to a property
        /// </summary>
        /// <param name="propertyName"></param>
        /// <param name="value"></param>
        public void AssignValue(string propertyName, object? value)
        {
            // Only public properties declared on the runtime type are found by this lookup. An
            // unknown name is ignored silently.
            PropertyInfo? propInfo = this.GetType().GetProperty(propertyName);
            if (propInfo == null)
            {
                return;
            }
            if (value == DBNull.Value || value == null)
            {
                propInfo.SetValue(this, null);
            }
            else
            {
                // Converts to the type returned by GetActualType. For example, the string "12"
                // becomes 12 for an int property. Values that cannot be converted throw.
                propInfo.SetValue(this, Convert.ChangeType(value, propInfo.PropertyType.GetActualType()));
            }
        }

        protected void RaiseProgressChanged(ProgressBase progress)
        {
            ProgressChanged?.Invoke(this, new ProgressEventArgs(progress));
        }

        /// <summary>
        /// Marks the new collection item as deleted and 
        /// removes it from the List<BaseDBItem>. This method is needed 
        /// by the record detail view.
        /// </summary>
        public virtual void DeleteFromList()
        {
            Delete();
        }

        public virtual void SaveDirect()
        {
            // Builds and runs an INSERT or UPDATE directly against the mapped table, bypassing the
            // normal XPO save. scope_identity() is SQL Server syntax.
            string tableCommand;
            if (IsNew() == true)
            {
                tableCommand = $"INSERT INTO ";
            }
            else
            {
                tableCommand = $"UPDATE ";
            }
            tableCommand = $"{tableCommand}{ClassInfo.TableName} ";

            List<string> fieldNames = new List<string>();
            List<object> fieldValues = new List<object>();

            DevExpress.Xpo.DB.QueryParameterCollection parameters = new DevExpress.Xpo.DB.QueryParameterCollection();
            List<string> parameterNames = new List<string>();

            // Handle all of this objects' persistent properties
            ClassInfo.PersistentProperties.Cast<XPMemberInfo>().ToList().ForEach(prop =>
            {
                // Get the value
                object? value = prop.GetValue(this);
                // Null members get no parameter and no field. An UPDATE therefore leaves those
                // columns unchanged, and an INSERT leaves them to the database default.
                if (value == null)
                    return;

                parameters.Add(new DevExpress.Data.Filtering.OperandValue(value));
                // A parameter name is added before the key check. For a new object the key's name
                // is removed again below, so that parameterNames and fieldValues stay the same
                // length and in the same order.
                parameterNames.Add($"@{prop.Name}");

                if (prop.IsKey == true && IsNew())
                {
                    // If this is a new object, we don't want the key value to be added to the params.
                    return;
                }

                // For an enum, GetHashCode returns its underlying integer value, which is what
                // gets stored.
                if (value is Enum val)
                    value = val.GetHashCode();

                if (value is XPObjectType oType)
                    value = oType.Oid;

                // Referenced records are stored by their RecordId
                if (value.GetType().IsSubclassOf(typeof(BaseDBItem)))
                    value = value.GetType().GetProperty("RecordId")?.GetValue(value);

                // For an update the key gets a parameter and a value but is not part of the SET
                // list. It is used only in the WHERE clause.
                if (prop.IsKey == false || IsNew() == true)
                {
                    fieldNames.Add(prop.Name);
                }
                fieldValues.Add(value!);
            });

            if (IsNew() == true)
            {
                //Remove the key property
                parameterNames.Remove($"@{ClassInfo.KeyProperty.Name}");

                //Append Field Names
                tableCommand = $"{tableCommand}({String.Join(",", fieldNames)}) VALUES ";

                //Append Field Values
                tableCommand = $"{tableCommand}(@{String.Join(",@", fieldNames)})";

                // Return the ID
                tableCommand += "; SELECT CAST(scope_identity() AS int);";
            }
            else
            {
                tableCommand = $"{tableCommand}SET ";

                String fields = String.Empty;

                for (int i = 0; i < fieldNames.Count; i++)
                {
                    if (fields.Length > 0)
                    {
                        fields += ",";
                    }
                    fields = $"{fields}{fieldNames[i]} = @{fieldNames[i]}";
                }
                tableCommand = $"{tableCommand}{fields}";

                //Append where clause
                tableCommand = $"{tableCommand} WHERE {ClassInfo.KeyProperty.Name} = @{ClassInfo.KeyProperty.Name}";
            }

            // For a new object we can set it's ID right away

            var result = Session.ExecuteScalar(tableCommand, parameterNames.ToArray(), fieldValues.ToArray());
            // Only the INSERT branch selects a value. For an UPDATE, RecordId is left unchanged.
            if (result is int RecordID)
                RecordId = RecordID;
        }

        /// <summary>
        /// Finds a binary of a specified type for a BaseDBItem. 
        /// If not found, creates a new one.
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public Binary GetBinary(BinaryContentType type, String? filename = null)
        {
            // Looks up an existing attachment by content type, owner type, RecordId and optional
            // file name. The first match is reused.
            Binary? binary = Enumerable.FirstOrDefault(Binary.Find(Session, type, GetType().FullName, RecordId, filename));

            if (binary == null)
            {
                // The new binary is created in the same Session, so it is saved when that session
                // commits.
                binary = new Binary(Session, this) { ContentType = type };
            }

            return binary;
        }

        /// <summary>
        /// Sets the value of the specified property and notifies the XPPropertyChanged event. 
        /// If you modify a property in the JSON without calling this method the datasource doesn't update.
        /// </summary>
        /// <param name="propertyName"></param>
        /// <param name="value"></param>
        protected void SetDBItemPropertyValue(object? value, [System.Runtime.CompilerServices.CallerMemberName] string propertyName = null) => SetDBItemPropertyValue(propertyName, value);

        protected void SetDBItemPropertyValue(string propertyName, object? value)
        {
            //Base the propertyValue
            base.SetPropertyValue(propertyName, value);

            if (!IsLoading)
            {
                // No event is raised while loading, so loading from the database does not look
                // like a user edit.
                RaisePropertyChangedEvent(propertyName);
            }
        }

        /// <summary>
        /// Validates all properties of this object
        /// </summary>
        public virtual ErrorInfoExtCollection ValidateEntity(ValidationOptions? options = null, ValidationRuleParser? parser = null)
        {
            ErrorInfoExtCollection collection = new ErrorInfoExtCollection();
            // Errors for single fields come first in the result, followed by the entity-level
            // checks.
            ErrorInfoExtCollection tableErrors = this.ValidateItems(parser);
            ErrorInfoExtCollection customErrors = ValidateCustomProperties();
            collection.AddRange(tableErrors);
            collection.AddRange(customErrors);
            return collection;
        }


        public static Boolean IsPersistent (PropertyInfo propInfo)
        {
            // The lookup includes inherited attributes, so a NonPersistent attribute on an
            // overridden property still counts.
            return propInfo.GetCustomAttribute(typeof(NonPersistentAttribute), true) == null;
        }

        private Boolean PropertyIsNotValid(PropertyInfo? property)
        {
            Boolean result = false;
            // Collections and filter lists are never reported as missing values, because they are
            // not stored as column values.
            if (property == null)
                return result;
            else if (property.PropertyType.IsSubclassOf(typeof(XPBaseCollection)))
                return result;
            else if (property.PropertyType == typeof(List<FieldMatch>))
                return result;
            else if (property.PropertyType == typeof(List<GridViewFilterItem>))
                return result;

            if (property.CanWrite == true)
            {
                object? value = property.GetValue(this);
                string editValue = $"{value}";
                // A property is treated as empty when its string form is empty. This assumes every
                // checked property has column info, otherwise the null-forgiving access throws.
                result = !XPOHelper.GetColumnInfo(ClassInfo, property.Name)!.IsNullable && String.IsNullOrEmpty(editValue);
            }
            return result;
        }

        public virtual List<PropertyInfo> GetInvalidProperties()
        {
            return this.GetType().GetProperties().Where<PropertyInfo>(t => IsPersistent(t) && PropertyIsNotValid(t)).ToList();
        }

        public virtual void InitializeExtendedDBItem()
        {
            // Set a unique RecordId immediately, so that this record can be used right away for parent-child relations.
            // This is especially useful when working with (UnitOfWork) Session.CommitChanges() for a number of 
            // related records.
            _recordId = (Session as DBItemSession)!.GetNextMinorID();
        }

        /// <summary>
        /// Gets the nested value of a property that has nested properties
        /// </summary>
        /// <param name="fieldNavigation"></param>
        /// <returns></returns>
        protected object? GetNestedValue(String fieldNavigation)
        {
            object? value = null;
            if (String.IsNullOrEmpty(fieldNavigation))
                return value;
            // For example, "Customer.City" reads Customer from this object and then City from that
            // customer.
            string[] fieldNameParts = fieldNavigation.Split('.');

            PropertyInfo? property = null;
            PropertyInfo? prevProperty = null;
            object? scope = this;

            foreach (String name in fieldNameParts)
            {
                // The first name is resolved on the runtime type of this object. Later names are
                // resolved on the declared type of the previous property, so members that exist
                // only on a subclass are not found.
                if (property == null)
                    property = GetProperty(name, scope!.GetType());
                else
                    property = GetProperty(name, property.PropertyType);

                if (property == null || !property.CanRead)
                {
                    scope = null;
                    property = null;
                    break;
                }
                // Once a value along the path is null, the rest of the path is only checked
                // against the types, and the result is null.
                if (scope != null)
                    scope = property.GetValue(scope, null);
                prevProperty = property;
            }
            value = scope;
            return value;
        }

        /// <summary>
        /// Sets the value of a property with nested properties
        /// </summary>
        /// <param name="fieldNavigation"></param>
        /// <param name="value"></param>
        protected void SetNestedValue(String fieldNavigation, object? value)
        {
            if (String.IsNullOrEmpty(fieldNavigation))
                return;
            string[] fieldNameParts = fieldNavigation.Split('.');

            PropertyInfo? propInfo = null;
            PropertyInfo? property = null;

            object? scope = this;
            object? lastScope = null;

            foreach (String name in fieldNameParts)
            {
                // At the last segment, lastScope holds the object that owns the final property,
                // and that is where the value is written.
                propInfo = property;
                lastScope = scope;

                if (propInfo == null)
                    property = GetProperty(name, scope!.GetType());
                else
                    property = GetProperty(name, propInfo.PropertyType);

                if (property == null || !property.CanRead)
                {
                    scope = null;
                    property = null;
                    break;
                }

                // Get next scope
                scope = property.GetValue(scope, null);
            }

            // Found the right scope!
            if (lastScope != null && property != null && property.CanWrite)
            {
                Type? valueType = value?.GetType();
                if (valueType != null)
                {
                    // Values that already have a matching type are assigned as they are. Any other
                    // value goes through Convert.ChangeType, for example "5" to int.
                    if (valueType == property.PropertyType || valueType.IsSubclassOf(property.PropertyType))
                    {
                        property.SetValue(lastScope, value, null);
                        return;
                    }
                }
                value = Convert.ChangeType(value, Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType);
                property.SetValue(lastScope, value, null);
            }
        }

        protected PropertyInfo? GetProperty(string fieldname, Type type)
        {
            PropertyInfo? result = null;
            if (type == null || String.IsNullOrEmpty(fieldname))
                return result;
            result = type.GetProperty(fieldname);
            return result;
        }

        /// <summary>
        /// Validate the item entered fields
        /// </summary>
        /// <returns></returns>
        public virtual ErrorInfoExtCollection ValidateItems(ValidationRuleParser? parser = null)
        {
            ErrorInfoExtCollection propertyErrors = new ErrorInfoExtCollection();
            PropertyInfo[] properties = this.GetType().GetProperties();
            foreach (PropertyInfo property in properties)
            {
                // Unlike GetInvalidProperties, this lookup does not include inherited
                // NonPersistent attributes.
                NonPersistentAttribute? persistentAttribute = property.GetCustomAttribute<NonPersistentAttribute>();
                PropertySettingsAttribute? propertySettingsAttribute = property.GetCustomAttribute<PropertySettingsAttribute>();
                // Skip non persistent properties
                if (persistentAttribute != null)
                {
                    continue;
                }
                object? value = property.GetValue(this);
                ErrorInfoExt errorInfo = new ErrorInfoExt();
                ValidateProperty(errorInfo, property,value);
                // Only critical and warning entries are collected. A property that passes leaves
                // its ErrorInfoExt without either type.
                if (errorInfo.ErrorType == DevExpress.XtraEditors.DXErrorProvider.ErrorType.Critical
                    || errorInfo.ErrorType == DevExpress.XtraEditors.DXErrorProvider.ErrorType.Warning
                    )
                {
                    propertyErrors.Add(errorInfo);
                }
            }

            return propertyErrors;
        }

        /// <summary>
        /// Validate the items of each table (to be implemented when needed)
        /// </summary>
        /// <returns></returns>
        public virtual ErrorInfoExtCollection ValidateCustomProperties()
        {
            return new ErrorInfoExtCollection();
        }

        /// <summary>
        /// Checks are made in this order: required, then unique, then maximum length. The method
        /// stops at the first failure, so each property reports at most one error.
        /// </summary>
        public virtual void ValidateProperty(ErrorInfoExt errorInfo, PropertyInfo? propertyInfo = null, object? value = null)
        {
            if (propertyInfo == null)
            {
                return;
            }
            if (errorInfo == null)
                return;

            Boolean isCollection = propertyInfo.PropertyType.GetInterface(nameof(System.Collections.ICollection)) != null;
            string editValue = value == null ? String.Empty : value.ToString()!;
            string displayName = String.Empty;

            DBColumn? columnInfo = XPOHelper.GetColumnInfo(ClassInfo, propertyInfo.Name);
            PropertySettingsAttribute? propertySettingsAttribute = propertyInfo.GetCustomAttribute<PropertySettingsAttribute>(true);

            // First we check for a displayed property name
            if (!String.IsNullOrWhiteSpace(errorInfo.DisplayedPropertyName))
            {
                displayName = errorInfo.DisplayedPropertyName;
            } else
            {
                string? caption = propertyInfo.GetCaption();
                if (String.IsNullOrEmpty(caption))
                {
                    displayName = propertyInfo.Name;
                } else
                {
                    displayName = caption;
                }
            }

            // We do the check for collections here and exclude it from the other checks.
            if (isCollection == true)
            {
                // the properties can not be empty when not nullable in columninfo.IsNullable
                object? valueAsCollection = value;
                string message = "";
                // A null collection counts as empty, with a count of 0.
                int count = valueAsCollection == null ? 0 : (valueAsCollection as System.Collections.ICollection)!.Count;
                if (columnInfo != null)
                {
                    _valid = true;
                    if (columnInfo.IsNullable == false && count <= 0)
                    {
                        _valid = false;
                        message = String.Format(Generic.NotNullableFieldIsEmpty, displayName);
                    }
                    if (_valid == false)
                    {
                        errorInfo.SetProperties(this, propertyInfo, message, DevExpress.XtraEditors.DXErrorProvider.ErrorType.Critical);
                        this.IsValid = false;
                        return;
                    }
                }
            } 
            else
            {
                // the properties can not be empty when not nullable in columninfo.IsNullable
                if (columnInfo != null && columnInfo.IsNullable == false && String.IsNullOrEmpty(editValue))
                {
                    string message = String.Format(Generic.NotNullableFieldIsEmpty, displayName);
                    errorInfo.SetProperties(this, propertyInfo, message, DevExpress.XtraEditors.DXErrorProvider.ErrorType.Critical);
                    this.IsValid = false;
                    return;
                }

                // the property can not be unique, when it is not unique in the database
                if (propertySettingsAttribute != null && propertySettingsAttribute.IsUnique == true)
                {
                    if (this != null)
                    {
                        if (IsUniqueValue(propertyInfo.Name, value) == false)
                        {
                            string message = String.Format(Generic.FieldValueIsNotUnique, value, displayName);
                            errorInfo.SetProperties(this, propertyInfo, message, DevExpress.XtraEditors.DXErrorProvider.ErrorType.Critical);
                            this.IsValid = false;
                            return;
                        }
                    }
                }

                // the size of the entered value may not exceed the size in the database
                if (columnInfo != null 
                    && columnInfo.Size > 0 
                    && editValue.Length > columnInfo.Size)
                {
                    string message = String.Format(Generic.FieldValueExceedsMax, displayName, columnInfo.Size);
                    errorInfo.SetProperties(this, propertyInfo, message, DevExpress.XtraEditors.DXErrorProvider.ErrorType.Critical);
                    this.IsValid = false;
                    return;
                }
            }

        }

        public virtual Boolean IsUniqueValue(string propertyName, object? editValue)
        {
            Boolean result = true;
            if (String.IsNullOrEmpty(propertyName))
                return result;
            // Null values are never treated as duplicates.
            if(editValue == null || editValue == DBNull.Value)
                return result;

            // Empty strings should be exempted from uniqueness check, otherwise, the second item with an empty
            // value cannot be created.
            if(editValue is string tempString && String.IsNullOrEmpty(tempString))
                return result;
            PropertyInfo? prop = GetType().GetProperty(propertyName);
            if (prop == null)
                return result;
            PropertySettingsAttribute? propertySettingsAttribute = prop.GetCustomAttributes<PropertySettingsAttribute>(true).FirstOrDefault();
            if (propertySettingsAttribute == null || propertySettingsAttribute.IsUnique == false)
                return result;

            // Prepare filter that searches for duplicate (except current) item.
            CriteriaOperator criteria = CriteriaOperator.Parse($"{propertyName} = ? AND {ClassInfo.KeyProperty.Name} != ?", editValue, RecordId);

            // FindObject also sees unsaved objects in this session, depending on its default
            // options.
            result = Session.FindObject(GetType(), criteria) is not BaseDBItem;

            return result;
        }

        /// <summary>
        /// These are identity and audit columns that change on every save, so logging them would
        /// only add noise.
        /// </summary>
        private static readonly HashSet<String> NotInChangeLog = new HashSet<string>(StringComparer.Ordinal)
        {
            "RowGuid",
            "RecordId",
            "DateCreated",
            "UserCreatedId",
            "DateLastModified",
            "UserLastModifiedId"
        };

    }
}
