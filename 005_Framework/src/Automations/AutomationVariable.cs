/*
 * Defines a named variable of an automation or action tree: its settings say where the value comes
 * from (typed direct values, user input, SQL, script, expressions, an action result or a stored
 * runtime value), and the value itself lives in RunState, not in the serialized data. SetValue
 * asks GetValueBasedOnAutomationInputType for a value, stores it in Value and reports the outcome
 * through RaiseReportProgress. A second group of members treats the variable as a filter
 * parameter: allowed, default and selected operators, their mapping to legacy symbols, and
 * GetUserParameter, which packs everything into a UserParameter. The public constructor that takes
 * a parent registers the variable in the parent's Variables collection, while CreateDetached
 * builds one that stays outside any collection.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using DevExpress.Data;
using DevExpress.XtraEditors.Filtering;
using Framework.Entities;
using Framework.Enums;
using Framework.Functions;
using Framework.SqlFilters;
using Newtonsoft.Json;

namespace Framework.Automations
{
    [Serializable]
    public class AutomationVariable : AutomationBase, IParameter, IFilterParameter
    {
        #region Legacy type to ConditionalOperator mapping
        /// <summary>
        /// Only these seven operators have a legacy symbol, so ToLegacyOperator returns null for
        /// every other one (IN, NOT_IN, LIKE, NOT_LIKE, IS_NULL, IS_NOT_NULL and so on). Each
        /// symbol is distinct, which lets FromLegacyOperator search the values in reverse.
        /// </summary>
        private static readonly Dictionary<ConditionalOperator, string> _legacyOperators = new()
        {
            { ConditionalOperator.EQUAL, "=" },
            { ConditionalOperator.GREATER, ">" },
            { ConditionalOperator.GREATER_EQUAL, ">=" },
            { ConditionalOperator.LESS, "<" },
            { ConditionalOperator.LESS_EQUAL, "<=" },
            { ConditionalOperator.NOT_EQUAL, "<>" },
            { ConditionalOperator.BETWEEN, "=><=" },
        };
        #endregion Legacy type to ConditionalOperator mapping

        #region Input type arrays
        /// <summary>
        /// Input types offered when the parent is an Automation; UserInput and Value appear only
        /// here.
        /// </summary>
        private static readonly AutomationInputType[] _automationInputTypes = new[]
        {
            AutomationInputType.CustomScript,
            AutomationInputType.Direct,
            AutomationInputType.UserInput,
            AutomationInputType.SqlScalarResult,
            AutomationInputType.SqlSelectResult,
            AutomationInputType.Value
        };

        /// <summary>
        /// Input types offered for any other parent, or no parent; ActionResult and the two
        /// expression types appear only here.
        /// </summary>
        private static readonly AutomationInputType[] _actionInputTypes = new[]
        {
            AutomationInputType.ActionResult,
            AutomationInputType.SourceExpression,
            AutomationInputType.ResultExpression,
            AutomationInputType.CustomScript,
            AutomationInputType.Direct,
            AutomationInputType.SqlScalarResult,
            AutomationInputType.SqlSelectResult
        };
        #endregion Input type arrays

        #region Private fields
        private string _description = string.Empty;
        /// <summary>
        /// Stays null until an input type is chosen, so every Is… check that compares Type is false
        /// for a new variable.
        /// </summary>
        private AutomationInputType? _type = null;
        private string _expression = string.Empty;
        /// <summary>
        /// Backs SqlQuery; it is separate from _sql, which backs Sql and is passed to UserParameter
        /// as SqlDatasourceXml.
        /// </summary>
        private string _sqlScalar = string.Empty;
        private string _sql = string.Empty;
        private Type _enumType = null;
        private AutomationVariableValueType _valueType;
        private string _valueString = string.Empty;
        private int _valueNumber = 0;
        private DateTime _valueDateTime = DateTime.MinValue;
        private bool _valueBoolean = false;
        private bool _mandatory;
        /// <summary>
        /// Defaults to true, so a variable switched to the Select value type is treated as
        /// multi-value and offered only IN and NOT_IN.
        /// </summary>
        private bool _multiSelect = true;
        private bool _isVisible = true;
        private bool _isDynamic = true;
        private Guid _actionGuid;
        private ConditionalOperator _defaultOperator = ConditionalOperator.EQUAL;
        private string _allowedOperators = string.Empty;
        private string _defaultValueExpression = string.Empty;
        private string _defaultValueExpressionTo = string.Empty;
        /// <summary>
        /// Null means no operator has been chosen at run time, and SelectedOperator then reads
        /// DefaultOperator.
        /// </summary>
        private ConditionalOperator? _selectedOperator;
        #endregion Private fields

        #region Description
        public string Description
        {
            get => _description;
            set { _description = value; RaisePropertyChanged(nameof(Description)); }
        }
        #endregion Description

        #region Type
        public AutomationInputType? Type
        {
            get => _type;
            set
            {
                _type = value;
                RaisePropertyChanged(nameof(Type));
                // DisplayText is derived from Type, so bound views are told to refresh it as well.
                RaisePropertyChanged(nameof(DisplayText));
            }
        }
        #endregion Type

        #region Expression
        public override string Expression
        {
            get => _expression;
            set { _expression = value; RaisePropertyChanged(nameof(Expression)); }
        }
        #endregion Expression

        #region SqlQuery
        public override string SqlQuery
        {
            get => _sqlScalar;
            set { _sqlScalar = value; RaisePropertyChanged(nameof(SqlQuery)); }
        }
        #endregion SqlQuery

        #region Sql
        public string Sql
        {
            get => _sql;
            set { _sql = value; RaisePropertyChanged(nameof(Sql)); }
        }
        #endregion Sql

        #region EnumType
        /// <summary>
        /// A Type cannot be written by XmlSerializer, so it is excluded here and carried by
        /// EnumTypeString instead.
        /// </summary>
        [XmlIgnore]
        public Type EnumType
        {
            get => _enumType;
            set { _enumType = value; RaisePropertyChanged(nameof(EnumType)); }
        }

        /// <summary>
        /// Written under the element name EnumType as the type's full name; reading it back
        /// resolves the name through GetTypeFromLocalAssemblies, and the getter yields null while
        /// no EnumType is set.
        /// </summary>
        [XmlElement("EnumType")]
        public string EnumTypeString
        {
            get => EnumType?.FullName;
            set => EnumType = value.GetTypeFromLocalAssemblies();
        }
        #endregion EnumType

        #region Script
        /// <summary>
        /// Unlike the other settings, this auto-property raises no change notification.
        /// </summary>
        public override string Script { get; set; }
        #endregion Script

        #region ValueType
        public AutomationVariableValueType ValueType
        {
            get => _valueType;
            set { _valueType = value; RaisePropertyChanged(nameof(ValueType)); }
        }
        #endregion ValueType

        #region Value
        /// <summary>
        /// Kept in RunState and not serialized, so it holds only the value of the current run, as
        /// set by SetValue or directly.
        /// </summary>
        [XmlIgnore]
        public object Value
        {
            get => RunState.Value;
            set { RunState.Value = value; RaisePropertyChanged(nameof(Value)); }
        }
        #endregion Value

        #region ValueString
        /// <summary>
        /// ValueString, ValueNumber, ValueDateTime and ValueBoolean hold the value a Direct
        /// variable returns; ValueType picks which one GetValueBasedOnAutomationInputType reads,
        /// and FileDialog also uses ValueString.
        /// </summary>
        public string ValueString
        {
            get => _valueString;
            set { _valueString = value; RaisePropertyChanged(nameof(ValueString)); }
        }
        #endregion ValueString

        #region ValueNumber
        public int ValueNumber
        {
            get => _valueNumber;
            set { _valueNumber = value; RaisePropertyChanged(nameof(ValueNumber)); }
        }
        #endregion ValueNumber

        #region ValueDateTime
        public DateTime ValueDateTime
        {
            get => _valueDateTime;
            set { _valueDateTime = value; RaisePropertyChanged(nameof(ValueDateTime)); }
        }
        #endregion ValueDateTime

        #region ValueBoolean
        public bool ValueBoolean
        {
            get => _valueBoolean;
            set { _valueBoolean = value; RaisePropertyChanged(nameof(ValueBoolean)); }
        }
        #endregion ValueBoolean

        #region Mandatory
        public bool Mandatory
        {
            get => _mandatory;
            set { _mandatory = value; RaisePropertyChanged(nameof(Mandatory)); }
        }
        #endregion Mandatory

        #region MultiSelect
        public bool MultiSelect
        {
            get => _multiSelect;
            set { _multiSelect = value; RaisePropertyChanged(nameof(MultiSelect)); }
        }
        #endregion MultiSelect

        #region IsVisible
        public bool IsVisible
        {
            get => _isVisible;
            set { _isVisible = value; RaisePropertyChanged(nameof(IsVisible)); }
        }
        #endregion IsVisible

        #region IsDynamic
        public bool IsDynamic
        {
            get => _isDynamic;
            set { _isDynamic = value; RaisePropertyChanged(nameof(IsDynamic)); }
        }
        #endregion IsDynamic

        #region DefaultOperator
        public ConditionalOperator DefaultOperator
        {
            get => _defaultOperator;
            set { _defaultOperator = value; RaisePropertyChanged(nameof(DefaultOperator)); }
        }
        #endregion DefaultOperator

        #region AllowedOperators
        /// <summary>
        /// Comma-separated list of allowed ConditionalOperator values.
        /// </summary>
        public string AllowedOperators
        {
            get => _allowedOperators;
            // Null is stored as an empty string, so GetAllowedOperators then yields an empty list.
            set { _allowedOperators = value ?? string.Empty; RaisePropertyChanged(nameof(AllowedOperators)); }
        }
        #endregion AllowedOperators

        #region DefaultValueExpression
        public string DefaultValueExpression
        {
            get => _defaultValueExpression;
            // Null becomes empty, and an empty or blank expression means no default, as
            // EvaluateDefaultValue and GetUserParameter both check.
            set { _defaultValueExpression = value ?? string.Empty; RaisePropertyChanged(nameof(DefaultValueExpression)); }
        }
        #endregion DefaultValueExpression

        #region DefaultValueExpressionTo
        public string DefaultValueExpressionTo
        {
            get => _defaultValueExpressionTo;
            set { _defaultValueExpressionTo = value ?? string.Empty; RaisePropertyChanged(nameof(DefaultValueExpressionTo)); }
        }
        #endregion DefaultValueExpressionTo

        #region SelectedOperator (runtime choice by user or binding evaluation)
        [XmlIgnore]
        public ConditionalOperator SelectedOperator
        {
            // Not persisted; until something is assigned it follows DefaultOperator, so a later
            // change to DefaultOperator shows here only while no operator has been selected.
            get => _selectedOperator ?? DefaultOperator;
            set => _selectedOperator = value;
        }
        #endregion SelectedOperator

        #region ValueTo (second value for BETWEEN operator)
        [XmlIgnore]
        public object ValueTo { get; set; }
        #endregion ValueTo

        #region Helper methods
        /// <summary>
        /// Returns the distinct operators parsed from <see cref="AllowedOperators"/>.
        /// Unrecognised entries are skipped.
        /// </summary>
        public List<ConditionalOperator> GetAllowedOperators()
        {
            // Splits on commas and semicolons, trims, parses names case-insensitively, drops what
            // fails to parse and keeps the first occurrence of each operator. Example: "EQUAL;
            // like,,bogus,EQUAL" splits into "EQUAL", " like", "bogus" and "EQUAL", which parse to
            // EQUAL, LIKE, (skipped) and EQUAL, so the result is [EQUAL, LIKE].
            return (AllowedOperators ?? string.Empty).Split(new[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(s => Enum.TryParse<ConditionalOperator>(s.Trim(), true, out var op) ? op : (ConditionalOperator?)null)
                .Where(op => op.HasValue)
                .Select(op => op.Value)
                .Distinct()
                .ToList();
        }

        /// <summary>
        /// Returns the operators that are compatible with this variable's type and ValueType.
        /// Uses <see cref="AutomationHelper.GetSqlTemplateDataType"/> for consistent type resolution.
        /// </summary>
        public List<ConditionalOperator> GetCompatibleOperators()
        {
            var dataType = AutomationHelper.GetSqlTemplateDataType(this);
            // A variable counts as multi-value only when its value type is Select and MultiSelect
            // is on; EnumSelect is never multi-value here.
            bool isMultiValue = MultiSelect && IsSelect;
            return GetCompatibleOperators(dataType, isMultiValue);
        }

        /// <summary>
        /// Static version — no instance needed. Returns compatible operators for the specified type.
        /// </summary>
        public static List<ConditionalOperator> GetCompatibleOperators(ParameterDataType dataType, bool isMultiValue)
        {
            // Multi-value returns only IN and NOT_IN, whatever the data type.
            if (isMultiValue)
                return [ConditionalOperator.IN, ConditionalOperator.NOT_IN];

            // Every single-value type gets equality and null checks.
            var result = new List<ConditionalOperator>
            {
                ConditionalOperator.EQUAL, ConditionalOperator.NOT_EQUAL,
                ConditionalOperator.IS_NULL, ConditionalOperator.IS_NOT_NULL
            };
            if (dataType == ParameterDataType.String)
                result.AddRange([ConditionalOperator.LIKE, ConditionalOperator.NOT_LIKE]);
            // This range test relies on the numeric order of ParameterDataType: String, DateTime
            // and any member whose value lies between them also get ordering comparisons and
            // BETWEEN. A String parameter therefore ends with eleven operators: the four base
            // ones, LIKE, NOT_LIKE and these five.
            if (dataType is >= ParameterDataType.String and <= ParameterDataType.DateTime)
                result.AddRange([ConditionalOperator.GREATER, ConditionalOperator.GREATER_EQUAL,
                               ConditionalOperator.LESS, ConditionalOperator.LESS_EQUAL,
                               ConditionalOperator.BETWEEN]);
            return result;
        }
        #endregion Helper methods

        #region Helper methods for operator evaluation (runtime bridge)
        public object EvaluateDefaultValue(bool to = false)
        {
            // The to flag selects the second expression, the upper bound of a BETWEEN range.
            var expr = to ? DefaultValueExpressionTo : DefaultValueExpression;
            if (string.IsNullOrWhiteSpace(expr))
                return null;
            try
            {
                // Evaluated against a fresh empty object with the global variables as named
                // values; any exception gives null, so an expression that cannot be evaluated
                // counts the same as no default.
                return AutomationHelper.EvaluateExpression(new object(), expr, GlobalVariables.GetKeyValuePairs());
            }
            catch { return null; }
        }

        /// <summary>
        /// Converts a <see cref="ConditionalOperator"/> to its legacy string symbol (e.g. "EQUAL" → "=").
        /// Returns null if no mapping exists.
        /// </summary>
        public static string ToLegacyOperator(ConditionalOperator op) =>
            _legacyOperators.TryGetValue(op, out var symbol) ? symbol : null;

        /// <summary>
        /// Converts a legacy operator symbol (e.g. "=") to <see cref="ConditionalOperator"/>.
        /// Returns null if not found.
        /// </summary>
        public static ConditionalOperator? FromLegacyOperator(string symbol)
        {
            if (string.IsNullOrWhiteSpace(symbol))
                return null;
            // Example: " >= " becomes ">=", which matches GREATER_EQUAL.
            var trimmed = symbol.Trim();
            // Match "><" shorthand for BETWEEN
            if (trimmed == "><")
                return ConditionalOperator.BETWEEN;
            // Without a match, FirstOrDefault returns a default pair whose Value is null, and that
            // null is the signal for no match; "LIKE", for example, returns null.
            var kvp = _legacyOperators.FirstOrDefault(kvp => kvp.Value == trimmed);
            return kvp.Value != null ? kvp.Key : null;
        }
        #endregion Helper methods for operator evaluation (runtime bridge)

        #region Overrides
        /// <summary>
        /// Stores the GUID of a related action; this class only stores it and raises a change
        /// notification.
        /// </summary>
        public override Guid ActionGuid
        {
            get => _actionGuid;
            set { _actionGuid = value; RaisePropertyChanged(nameof(ActionGuid)); }
        }

        [XmlIgnore]
        public override string DisplayText => Type.GetDescription();

        [XmlIgnore]
        public override string LogDisplayText => Name;

        /// <summary>
        /// Prefers Description and falls back to Name when Description is null or empty.
        /// </summary>
        public override string LocalizedName
        {
            get
            {
                var localizedName = Description;
                if (string.IsNullOrEmpty(localizedName))
                    localizedName = Name;
                return localizedName;
            }
        }

        /// <summary>
        /// The Is… flags are read-only views over Type and ValueType: IsSelect and IsEnumSelect
        /// look only at ValueType, while the Direct and UserInput variants require both values to
        /// match.
        /// </summary>
        [XmlIgnore]
        public bool IsExpression => Type == AutomationInputType.SourceExpression || Type == AutomationInputType.ResultExpression;
        [XmlIgnore]
        public bool IsScript => Type == AutomationInputType.CustomScript;
        [XmlIgnore]
        public bool IsSqlQuery => Type == AutomationInputType.SqlScalarResult || Type == AutomationInputType.SqlSelectResult;
        [XmlIgnore]
        public bool IsActionResult => Type == AutomationInputType.ActionResult;
        [XmlIgnore]
        public bool IsSelect => ValueType == AutomationVariableValueType.Select;
        [XmlIgnore]
        public bool IsEnumSelect => ValueType == AutomationVariableValueType.EnumSelect;
        [XmlIgnore]
        public bool IsDirectString => Type == AutomationInputType.Direct && ValueType == AutomationVariableValueType.String;
        [XmlIgnore]
        public bool IsDirectNumber => Type == AutomationInputType.Direct && ValueType == AutomationVariableValueType.Number;
        [XmlIgnore]
        public bool IsDirectDateTime => Type == AutomationInputType.Direct && ValueType == AutomationVariableValueType.DateTime;
        [XmlIgnore]
        public bool IsDirectBoolean => Type == AutomationInputType.Direct && ValueType == AutomationVariableValueType.Boolean;
        [XmlIgnore]
        public bool IsDirectFile => Type == AutomationInputType.Direct && ValueType == AutomationVariableValueType.FileDialog;
        [XmlIgnore]
        public bool IsFileDialog => Type == AutomationInputType.UserInput && ValueType == AutomationVariableValueType.FileDialog;
        [XmlIgnore]
        public bool IsUserInput => Type == AutomationInputType.UserInput;
        [XmlIgnore]
        public bool IsValue => Type == AutomationInputType.Value;
        [XmlIgnore]
        public bool IsUserSelect => Type == AutomationInputType.UserInput && ValueType == AutomationVariableValueType.Select;

        [XmlIgnore]
        [JsonIgnore]
        public override IReadOnlyList<AutomationInputType> SupportedInputTypes
        {
            // A variable with no parent gets the action list, since a null Parent is not an
            // Automation.
            get => Parent is Automation ? _automationInputTypes : _actionInputTypes;
        }

        public override string IconUri
        {
            get
            {
                // Direct variables get an icon per ValueType. The Object value type, a null Type
                // and any unlisted case fall back to the letter icon.
                return Type switch
                {
                    AutomationInputType.UserInput => "SvgImages/Icon Builder/Actions_Question.svg",
                    AutomationInputType.SourceExpression => "SvgImages/Spreadsheet/ShowFormulas.svg",
                    AutomationInputType.ResultExpression => "SvgImages/Spreadsheet/ShowFormulas.svg",
                    AutomationInputType.CustomScript => "SvgImages/XAF/Action_ShowScript.svg",
                    AutomationInputType.SqlScalarResult => "SvgImages/Icon Builder/Actions_Database.svg",
                    AutomationInputType.SqlSelectResult => "SvgImages/Icon Builder/Actions_Database.svg",
                    AutomationInputType.ActionResult => "SvgImages/Icon Builder/Weather_Lightning.svg",
                    AutomationInputType.Value => "SvgImages/Spreadsheet/EqualTo.svg",
                    AutomationInputType.Direct => ValueType switch
                    {
                        AutomationVariableValueType.String => "SvgImages/Spreadsheet/Text.svg",
                        AutomationVariableValueType.Number => "SvgImages/Spreadsheet/Math&Trig.svg",
                        AutomationVariableValueType.DateTime => "SvgImages/Spreadsheet/Date&Time.svg",
                        AutomationVariableValueType.Boolean => "SvgImages/Spreadsheet/Logical.svg",
                        AutomationVariableValueType.FileDialog => "SvgImages/Business Objects/BO_FileAttachment.svg",
                        AutomationVariableValueType.Select => "SvgImages/Business Objects/BO_List.svg",
                        AutomationVariableValueType.EnumSelect => "SvgImages/Business Objects/BO_List.svg",
                        AutomationVariableValueType.PrinterDialog => "SvgImages/Icon Builder/Electronics_Printer.svg",
                        _ => "SvgImages/Outlook Inspired/ALetter.svg"
                    },
                    _ => "SvgImages/Outlook Inspired/ALetter.svg"
                };
            }
        }

        /// <summary>
        /// Default name built from the position, for example Index 3 gives "Variable3".
        /// </summary>
        protected override string _nameNew => $"Variable{Index}";

        /// <summary>
        /// Explicit implementation so that, seen as a filter parameter, Type means the CLR type
        /// from GetActualType and not the input type held by the public Type property.
        /// </summary>
        Type IFilterParameter.Type => GetActualType();

        #endregion Overrides
        #region AutomationUserFile

        /// <summary>
        /// Starts non-null and is passed as-is to the UserParameter built by GetUserParameter.
        /// </summary>
        public AutomationUserFile AutomationUserFile { get; set; } = new AutomationUserFile();

        #endregion AutomationUserFile
        #region Constructors
        /// <summary>
        /// Does not put the variable in any collection; during deserialization the collection's Add
        /// sets Parent from its Owner.
        /// </summary>
        [Obsolete("Μόνο για serialization. Για δημιουργία νέου αντικειμένου χρησιμοποιούμε τον contructor που πέρνει ως όρισμα τον parent.")]
        public AutomationVariable() { }

        /// <summary>
        /// Appends itself through AddIndexed with no index, so it takes NextIndex: indexes 1, 2 and
        /// 5 give 6, and an empty collection gives 1. AddIndexed then sets Parent to the
        /// collection's Owner when one is set.
        /// </summary>
        public AutomationVariable(AutomationUpperBase parent) : base(parent) => parent.Variables.AddIndexed(this);

        /// <summary>
        /// Creates a standalone expression variable with the given name,
        /// NOT added to any owning automation object's collection.
        /// Used by the expression sandbox and similar isolated contexts.
        /// </summary>
        private AutomationVariable(AutomationUpperBase parent, string name) : base(parent, name) { }

        /// <summary>
        /// Creates a standalone expression variable detached from any automation tree.
        /// Use this instead of the constructor when building expression sandboxes or
        /// other isolated contexts where the owning tree should not be modified.
        /// </summary>
        /// <param name="parent">The UpperBase that provides expression functions (e.g. Automation or Rule).</param>
        /// <param name="name">The variable name (e.g. "P1", "P2").</param>
        internal static AutomationVariable CreateDetached(AutomationUpperBase parent, string name) =>
            new AutomationVariable(parent, name);

        public override string ToString() => Name ?? "";
        #endregion Constructors
        #region Methods
        public UserParameter GetUserParameter()
        {
            // Filter AllowedOperators to only those convertible to legacy string representation.
            // Operators without a legacy equivalent (e.g. LIKE) are dropped.
            var legacyOperators = GetAllowedOperators()
                .Select(ToLegacyOperator)
                .Where(op => op != null)
                .ToList();

            return new UserParameter()
            {
                Name = Name,
                DisplayText = string.IsNullOrEmpty(LocalizedName) ? Name : LocalizedName,
                Visible = IsVisible,
                Required = Mandatory,
                MultiSelect = MultiSelect,
                FieldName = Name,
                FieldType = GetActualType(),
                AutomationUserFile = AutomationUserFile,
                SqlDatasourceXml = Sql,
                IsDynamic = IsDynamic,

                // Operator fields:
                DefaultOperator = ToLegacyOperator(DefaultOperator) ?? "=",
                AllowedOperators = legacyOperators.Any() ? legacyOperators : null,
                DefaultValueFrom = string.IsNullOrWhiteSpace(DefaultValueExpression) ? null : DefaultValueExpression,
                DefaultValueTo = string.IsNullOrWhiteSpace(DefaultValueExpressionTo) ? null : DefaultValueExpressionTo,
                EvaluatedDefaultValueFrom = EvaluateDefaultValue(to: false),
                EvaluatedDefaultValueTo = EvaluateDefaultValue(to: true)
            };
        }

        /// <summary>
        /// Maps ValueType to the CLR type a filter or UI should expect: Number gives int, Select
        /// gives IEnumerable, and EnumSelect gives EnumType, which may be null. Any value type not
        /// listed returns null.
        /// </summary>
        public Type GetActualType()
        {
            switch (ValueType)
            {
                case AutomationVariableValueType.Boolean:
                    return typeof(bool);
                case AutomationVariableValueType.DateTime:
                    return typeof(DateTime);
                case AutomationVariableValueType.Number:
                    return typeof(int);
                case AutomationVariableValueType.Object:
                    return typeof(object);
                case AutomationVariableValueType.String:
                    return typeof(string);
                case AutomationVariableValueType.FileDialog:
                    return typeof(AutomationUserFile);
                case AutomationVariableValueType.Select:
                    return typeof(IEnumerable);
                case AutomationVariableValueType.EnumSelect:
                    return EnumType;
                case AutomationVariableValueType.PrinterDialog:
                    return typeof(AutomationPrinterDialog);
            }

            return null;
        }
        public bool SetValue(object source, object result)
        {
            bool res = true;
            try
            {
                // The variable's own Type is passed as the input type, and source and result are
                // forwarded for input types that need the surrounding run data.
                var getValueResult = GetValueBasedOnAutomationInputType(Type, source: source, result: result);
                // An empty error message means success; only then is Value replaced.
                if (string.IsNullOrEmpty(getValueResult.ErrorMessage))
                {
                    Value = getValueResult.Value;
                    var nt = NotificationType.Debug;
                    var displayValue = getValueResult.GetValueDisplayText();
                    // In developer mode a null result is reported as "= null" with a Warning, not
                    // as a Debug message, so it stands out in the log.
                    if (GlobalVariables.DeveloperMode && Value == null)
                    {
                        // δείξιμο του null και ΠΡΟΕΙΔΟΠΟΙΗΣΗ στα μηνύματα debug.
                        displayValue = "null";
                        nt = NotificationType.Warning;
                    }
                    this.RaiseReportProgress(new AutomationProgressEventArgs(nt: nt,
                                                                             message: $"= {displayValue}",
                                                                             automationBase: this));
                }
                else
                {
                    // Value keeps its earlier content here, unlike the exception path below.
                    res = false;
                    this.RaiseReportProgress(new AutomationProgressEventArgs(nt: NotificationType.Error,
                                                                             message: getValueResult.ErrorMessage,
                                                                             automationBase: this));
                }
            }
            catch (Exception ex)
            {
                // After an exception Value is cleared, and the report uses the inner exception and
                // its message when there is one, as with exceptions wrapped by reflection or
                // script calls.
                Value = null;
                res = false;
                this.RaiseReportProgress(new AutomationProgressEventArgs(ex.InnerException ?? ex,
                                                                         ex.InnerException?.Message ?? ex.Message,
                                                                         this));
            }

            return res;
        }

        /// <summary>
        /// The Direct and Value branches test this variable's own Type rather than
        /// automationInputType; the parameter reaches only the base call. Under Direct, value types
        /// other than the five listed leave res.Value at its default.
        /// </summary>
        public override AutomationInputTypeValue GetValueBasedOnAutomationInputType(AutomationInputType? automationInputType, object targetProperty = null, int? selectId = null, object source = null, object result = null)
        {
            AutomationInputTypeValue res = new AutomationInputTypeValue();
            if (Type == AutomationInputType.Direct)
            {
                switch (ValueType)
                {
                    case AutomationVariableValueType.Boolean:
                        res.Value = ValueBoolean;
                        break;
                    case AutomationVariableValueType.DateTime:
                        res.Value = ValueDateTime;
                        break;
                    case AutomationVariableValueType.Number:
                        res.Value = ValueNumber;
                        break;
                    case AutomationVariableValueType.String:
                    case AutomationVariableValueType.FileDialog:
                        res.Value = ValueString;
                        break;
                }
            }
            else if (Type == AutomationInputType.Value)
            {
                // The Value input type returns whatever is currently in RunState, without
                // computing anything.
                res.Value = Value;
            }
            else
            {
                // Every other input type, including a null Type, is resolved by the base class.
                res = base.GetValueBasedOnAutomationInputType(automationInputType, targetProperty, selectId, source, result);
            }
            return res;
        }

        /// <summary>
        /// Example: a variable named Total gives var Total = (parameters[1] as
        /// Automation).GetVariableValue("…"); with this variable's Guid in its default format, so
        /// the script host must pass the running Automation as parameters[1].
        /// </summary>
        public string GetScriptCode() => $"var {Name} = (parameters[1] as {typeof(Automation).Name}).GetVariableValue(\"{Guid}\");";
        #endregion Methods
    }
}
