/*
 * Evaluates validation rules held as a binary tree of nodes. Leaf nodes resolve two text
 * expressions against a source object by reflection and compare the results. Inner nodes combine
 * their children's results with AND, OR or THEN. CalculateCondition does not recurse, so children
 * must be calculated before their parent. Leaves that fail are added to the parser's shared
 * ErrorNodes, and OR and THEN nodes take leaves back out of it when their branch passes or does
 * not apply.
 */
using Framework.Functions;
using Framework.XPO;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Resources;

namespace Framework.Validation.Rules {
    public class ValidationRuleNode {
        #region Attributes
        /// <summary>
        /// Backing field, false until the node is calculated; a parent's CalculateCondition reads
        /// its children's field directly.
        /// </summary>
        bool result = false;
        #endregion
        #region Properties
        public bool Result { set { result = value; } get { return result; } }
        public object Value { get; set; }
        public string LeftExpression { get; set; }
        public string RightExpression { get; set; }
        /// <summary>
        /// A leaf with Operation None takes its left value as the result, so a single boolean
        /// expression can stand as a rule.
        /// </summary>
        public ValidationOperation Operation { get; set; }
        public ValidationRuleNode Left { get; set; }
        public ValidationRuleNode Right { get; set; }
        public ValidationRuleNode Parent { get; set; }
        public int Level { get; set; }
        /// <summary>
        /// Supplies the shared ErrorNodes collection that failing leaves are added to and removed
        /// from.
        /// </summary>
        public ValidationRuleParser Parser { get; set; }
        public string ValidationMember { get; set; }


        /// <summary>
        /// Leaves evaluate LeftExpression and RightExpression; non-leaves only combine the results
        /// of Left and Right.
        /// </summary>
        public bool IsLeaf {
            get { return Left == null && Right == null; }
        }
        public bool IsRoot {
            get { return Parent == null; }
        }
        /// <summary>
        /// True only when the node has no children, no expressions and no operation.
        /// </summary>
        public bool IsEmpty {
            get { return Left == null && Right == null && String.IsNullOrEmpty(LeftExpression) && String.IsNullOrEmpty(RightExpression) && Operation == ValidationOperation.None; }
        }
        #endregion
        #region Constructors

        public ValidationRuleNode() : base() { }
        public ValidationRuleNode(ValidationRuleParser parser)
            : this() {
            this.Parser = parser;
        }
        public ValidationRuleNode(ValidationOperation operation, ValidationRuleNode left, ValidationRuleNode right, ValidationRuleNode parent, int level, ValidationRuleParser parser)
            : this(parser) {
            this.Operation = operation;
            this.Left = left;
            this.Right = right;
            this.Parent = parent;
            this.Level = level;
        }
        /// <summary>
        /// The operator text goes through GetOperation, so text that is not recognised leaves the
        /// node with Operation None.
        /// </summary>
        public ValidationRuleNode(String operatorText, ValidationRuleNode left, ValidationRuleNode right, ValidationRuleNode parent, int level, ValidationRuleParser parser)
            : this(parser) {
            this.Operation = GetOperation(operatorText);
            this.Left = left;
            this.Right = right;
            this.Parent = parent;
            this.Level = level;
        }
        #endregion
        #region Services

        #region NodeMethods
        /// <summary>
        /// Matching is exact and case-sensitive: "AND" and "&amp;&amp;" both give LogicalAND, but
        /// "and" gives None.
        /// </summary>
        public virtual ValidationOperation GetOperation(String operant) {
            ValidationOperation result = ValidationOperation.None;
            switch (operant) {
                case "==": result = ValidationOperation.Equal; break;
                case "<": result = ValidationOperation.Less; break;
                case "<=": result = ValidationOperation.LessEqual; break;
                case "&&": result = ValidationOperation.LogicalAND; break;
                case "AND": result = ValidationOperation.LogicalAND; break;
                case "OR": result = ValidationOperation.LogicalOR; break;
                case "||": result = ValidationOperation.LogicalOR; break;
                case ">": result = ValidationOperation.More; break;
                case ">=": result = ValidationOperation.MoreEqual; break;
                case "!=": result = ValidationOperation.NotEqual; break;
                case "#CONTAINS#": result = ValidationOperation.Contains; break;
                case "#ENDS_WITH#": result = ValidationOperation.EndsWith; break;
                case "#STARTS_WITH#": result = ValidationOperation.StartsWith; break;
                case "THEN": result = ValidationOperation.LogicalTHEN; break;
            }
            return result;
        }
        /// <summary>
        /// Looks the property name up in the resource manager and falls back to the raw name when
        /// there is no manager or no entry.
        /// </summary>
        public virtual string GetDisplayedPropertyName(string propertyName, object validatingObject, ResourceManager resourceManager) {
            string displayedName = "";
            if (String.IsNullOrEmpty(displayedName) && resourceManager != null) {
                displayedName = resourceManager.GetString(propertyName);
            }
            if (String.IsNullOrEmpty(displayedName)) {
                displayedName = propertyName;
            }
            return displayedName;
        }
        /// <summary>
        /// Keeps only the last dot-separated segment and strips its marker, for example
        /// "Order.[Name]" gives "Name" and "{Total}" gives "Total".
        /// </summary>
        public virtual string GetPropertyName(string expression) {
            string result = "";
            if (String.IsNullOrEmpty(expression)) return result;
            string[] names = expression.Split(".".ToCharArray());
            result = names[names.Length - 1];
            if (result.StartsWith("<e>")) {
                result = result.Replace("<e>", "").Replace(@"<\e>", "");
            } else
            if (result.StartsWith("<rt>")) {
                result = result.Replace("<rt>", "").Replace(@"<\rt>", "");
            } else
            if (result.StartsWith("\"")) {
                result = result.Replace("\"", "");
            } else
            if (result.StartsWith("[")) {
                result = result.Replace("[", "").Replace("]", "");
            } else
            if (result.StartsWith("{")) {
                result = result.Replace("{", "").Replace("}", "");
            }
            return result;
        }

        /// <summary>
        /// Reads through the BaseDBItem indexer and returns null when no item is given.
        /// </summary>
        public virtual object GetDBItemPropertyValue(string propertyName, BaseDBItem sourceItem) {
            object result = null;
            if (sourceItem == null) return result;
            result = sourceItem[propertyName];
            return result;
        }

        /// <summary>
        /// Tries a public property first, then an instance field of any visibility, and returns
        /// null when neither exists.
        /// </summary>
        public virtual object GetPropertyValue(string propertyName, object source) {
            object result = null;
            if (source == null) return result;
            Type sourceType = source.GetType();
            if (sourceType == null || String.IsNullOrEmpty(propertyName)) return result;
            PropertyInfo pi = sourceType.GetProperty(propertyName);
            if (pi == null) {
                FieldInfo fi = sourceType.GetField(propertyName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (fi != null) {
                    result = fi.GetValue(source);
                }
            } else {
                result = pi.GetValue(source);
            }
            return result;
        }
        /// <summary>
        /// Uses the same lookup as GetPropertyValue but reports whether a member was found, so a
        /// member holding null is told apart from a missing one; GetExpressionValue relies on this.
        /// </summary>
        public virtual bool TryGetPropertyValue(string propertyName, object source, ref object result) {
            // This reset is safe even when a caller passes one variable as both source and ref
            // result, because source already holds its own copy of the reference.
            result = null;
            bool success = false;
            if (source == null) return success;
            Type sourceType = source.GetType();
            if (sourceType == null || String.IsNullOrEmpty(propertyName)) return success;
            PropertyInfo pi = sourceType.GetProperty(propertyName);
            success = pi != null;
            if (pi == null) {
                FieldInfo fi = sourceType.GetField(propertyName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                success = fi != null;
                if (fi != null) {
                    result = fi.GetValue(source);
                }
            } else {
                result = pi.GetValue(source);
            }
            return success;
        }
        /// <summary>
        /// The name may carry arguments after semicolons, as in "Between;\"1\";\"10\"". Each
        /// argument is resolved with GetExpressionValue against the same source, using "@" rather
        /// than "." as the path separator. The method is found by name alone.
        /// </summary>
        public virtual object CallMethod(string methodName, object source) {
            object result = null;
            List<object> methodParams = new List<object>();
            if (source == null) return result;
            Type sourceType = source.GetType();
            if (sourceType == null || String.IsNullOrEmpty(methodName)) return result;
            string currentMethodName = methodName;
            if (currentMethodName.Contains(";")) {
                string[] paramsStrArray = currentMethodName.Split(";".ToCharArray());
                currentMethodName = paramsStrArray[0];
                for (int i = 1; i < paramsStrArray.Length; i++) {
                    methodParams.Add(GetExpressionValue(paramsStrArray[i], source, "@"));
                }
            }
            MethodInfo mi = sourceType.GetMethod(currentMethodName);
            if (mi == null) return result;
            // At least as many arguments as parameters must be given, or indexing methodParams
            // throws. When the method takes no parameters, any arguments are dropped.
            ParameterInfo[] pis = mi.GetParameters();
            if (pis != null && pis.Length > 0) {
                for (int i = 0; i < pis.Length; i++) {
                    Type piType = pis[i].ParameterType;
                    // A null argument counts as already matching the parameter type, so it is
                    // replaced by ReflectionFunctions.GetDefaultValue for that type and never
                    // converted.
                    Type variableType = methodParams[i] == null ? piType : methodParams[i].GetType();
                    if (methodParams[i] == null) methodParams[i] = ReflectionFunctions.GetDefaultValue(piType);
                    if (piType != null && variableType != null && variableType != piType) {
                        // Literal arguments arrive as strings, so "10" becomes the int 10 for an
                        // int parameter; a value that cannot be converted throws.
                        methodParams[i] = Convert.ChangeType(methodParams[i], piType);
                    }
                }
            } else {
                methodParams.Clear();
            }
            result = mi.Invoke(source, methodParams.ToArray());
            return result;
        }

        /// <summary>
        /// Recurses down to the leaves because only leaves are ever added to ErrorNodes, and
        /// removes each leaf found beneath the given node.
        /// </summary>
        protected virtual void RemoveNodeFromErrorList(ValidationRuleNode node) {
            if (node == null) return;
            if (node.IsLeaf) {
                if (Parser.ErrorNodes.Contains(node)) Parser.ErrorNodes.Remove(node);
            } else {
                RemoveNodeFromErrorList(node.Left);
                RemoveNodeFromErrorList(node.Right);
            }

        }
        /// <summary>
        /// Computes this node only. A leaf reads its left side from source and its right side from
        /// valueSource, or from source when valueSource is null. It then converts the right value
        /// to the left value's type, so left 5 with right "5" compares 5 with 5, and an enum left
        /// with right "Open" is parsed as that enum's Open.
        /// </summary>
        public virtual void CalculateCondition(object source, object valueSource) {
            result = true;
            dynamic left = null;
            dynamic right = null;
            try {
                if (IsLeaf) {
                    left = GetExpressionValue(LeftExpression, source, ".");
                    right = GetExpressionValue(RightExpression, valueSource == null ? source : valueSource, ".");
                    if (right != null && left != null && right.GetType() != left.GetType()) {
                        if (left.GetType().IsEnum)
                            right = Enum.Parse(left.GetType(), String.Format("{0}", right));
                        else
                            right = Convert.ChangeType(right, left.GetType());
                    }
                } else {
                    // A missing child leaves its side null.
                    if (Left != null) left = Left.result;
                    if (Right != null) right = Right.result;
                }
                // Because left and right are dynamic, operators bind to the runtime types, so two
                // boxed ints compare by value. A pair of types with no such operator throws and is
                // caught below.
                switch (Operation) {
                    case ValidationOperation.Equal:
                        Result = left == right; break;
                    case ValidationOperation.NotEqual:
                        Result = left != right; break;
                    case ValidationOperation.Less:
                        Result = left < right; break;
                    case ValidationOperation.LessEqual:
                        Result = left <= right; break;
                    case ValidationOperation.More:
                        Result = left > right; break;
                    case ValidationOperation.MoreEqual:
                        Result = left >= right; break;
                    case ValidationOperation.StartsWith:
                        // The string operations need a left value that has the method, such as a
                        // string; otherwise the call throws and the node fails.
                        Result = left.StartsWith(right); break;
                    case ValidationOperation.EndsWith:
                        Result = left.EndsWith(right); break;
                    case ValidationOperation.Contains:
                        Result = left.Contains(right); break;
                    case ValidationOperation.LogicalAND:
                        // AND changes nothing in the error list, so every failing leaf below it
                        // stays recorded.
                        Result = left && right; break;
                    case ValidationOperation.LogicalOR:
                        // Once either side holds, the whole branch passes, so every leaf beneath
                        // this node is cleared from the errors, including the leaves of the side
                        // that failed.
                        Result = left || right; if (Result) RemoveNodeFromErrorList(this); break;
                    // THEN is an implication. When the condition holds, the result is the
                    // consequence, and the condition's leaves are cleared so only the
                    // consequence's failures remain. When the condition is false, the rule does
                    // not apply: the result stays true and every leaf beneath is cleared.
                    case ValidationOperation.LogicalTHEN:
                        Result = true;
                        if (left) {
                            Result = right;
                            RemoveNodeFromErrorList(Left);
                        } else RemoveNodeFromErrorList(this);
                        break;
                    default:  // Validation.There is the only leaf and the result is set here
                        Result = left; break;
                }
            } catch {
                // Any exception, such as a failed conversion, a failed binding or a failed method
                // call, makes the node fail.
                Result = false;
            } finally {
                // Only leaves are recorded, and only when a parser is set.
                if (IsLeaf && Parser != null && !Result) Parser.ErrorNodes.Add(this);
            }
        }
        /// <summary>
        /// Walks the expression segment by segment, each segment reading from the previous result,
        /// or from source at the start of the chain. Example: "Order.Customer.Name" reads
        /// Order from source, then Customer from it, then Name.
        /// </summary>
        public virtual object GetExpressionValue(string expression, object source, string separator) {
            // The split happens before any marker is read, so a marker's content must not contain
            // the separator. Literal segments replace the current result whatever their position
            // in the chain.
            object result = null;
            if (String.IsNullOrEmpty(expression)) return result;
            string[] names = expression.Split(separator.ToCharArray());
            bool started = false;
            foreach (string identifier in names) {
                // The first segment reads from source; every later segment reads from the result
                // so far.
                bool first = !started;
                started = true;
                if (identifier.StartsWith("<e>")) {
                    // The form is "<e>TypeName;ValueName<\e>", and both parts are required. When
                    // the type cannot be found, result keeps its previous value.
                    string[] enumValue = identifier.Replace("<e>", "").Replace(@"<\e>", "").Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries);
                    string enumTypeName = enumValue[0];
                    string enumValueName = enumValue[1];
                    Type enumType = ReflectionFunctions.GetTypeFromExactString(enumTypeName);
                    if (enumType != null) {
                        result = Enum.Parse(enumType, enumValueName);
                    }
                } else
                if (identifier.StartsWith("<rt>")) {
                    // Pauses in the debugger only when one is attached; the segment's value is the
                    // text between the tags.
                    if (System.Diagnostics.Debugger.IsAttached) System.Diagnostics.Debugger.Break();
                    result = identifier.Replace("<rt>", "").Replace(@"<\rt>", "");
                } else
                if (identifier.StartsWith("\"")) {
                    // Every quote character is removed, not only those at the ends.
                    result = identifier.Replace("\"", "").Replace("\"", "");
                } else
                if (identifier.StartsWith("[")) {
                    string itemIdentifier = identifier.Replace("[", "").Replace("]", "");
                    if (first)
                        result = ReflectionFunctions.GetNestedValue(source, itemIdentifier, BindingFlags.Default);
                    else result = ReflectionFunctions.GetNestedValue(result, itemIdentifier, BindingFlags.Default);
                } else if (identifier.StartsWith("{")) {
                    string methodName = identifier.Replace("{", "").Replace("}", "");
                    if (first)
                        result = CallMethod(methodName, source);
                    else result = CallMethod(methodName, result);
                } else if (identifier == "$NULL") { result = null; } else if (identifier == "$EMPTY") { result = ""; } else {
                    // A null result part way along the chain counts as success, so it is not
                    // replaced by the identifier text.
                    bool success = false;
                    // A null intermediate result stays null for the rest of the chain, so a null
                    // in the middle of a chain yields null.
                    if (first)
                        success = TryGetPropertyValue(identifier, source, ref result);
                    else if (result != null) success = TryGetPropertyValue(identifier, result, ref result);
                    else success = true;
                    // An identifier that names no member becomes its own value, so a bare "10"
                    // yields the string "10", which CalculateCondition then converts to the left
                    // value's type.
                    if (!success) {
                        result = identifier;
                    }
                }
            }
            return result;
        }
        #endregion
        #endregion
    }
}
