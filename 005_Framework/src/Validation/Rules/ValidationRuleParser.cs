/*
 * Turns a textual validation rule into a binary tree of ValidationRuleNode objects and evaluates
 * it against a source object. Parse clears ErrorNodes, then calls GetValidationRuleTree. That
 * method pads operators and brackets through FixRuleString, splits the text into tokens and links
 * nodes around each operator. CalculateTreeNodeValues then computes each node's condition,
 * children first, from Source and ValueSource. ValidationStatement is a separate plain holder of
 * two expressions and an operator. The string constants define the rule syntax shared by the
 * parser and GetFieldTag.
 */
using System.Linq;
using System.Text.RegularExpressions;

namespace Framework.Validation.Rules;

public class ValidationStatement {
    public ValidationStatement ParentStatement;
    public string LeftExpression;
    public string RightExpression;
    public string Operator;

    /// <summary>
    /// Prints in brackets, for example (Age &gt; 18).
    /// </summary>
    public override string ToString() {
	    return $"({LeftExpression} {Operator} {RightExpression})";
    }
}

public class ValidationRuleParser {

	#region Constants
	public const string Operator_Equal = "==";
	public const string Operator_Less = "<";
	public const string Operator_More = ">";
	public const string Operator_LessEqual = "<=";
	public const string Operator_MoreEqual = ">=";
	public const string Operator_NotEqual = "!=";
	public const string Operator_Logical_AND = "AND";
	public const string Operator_Logical_OR = "OR";
	public const string Operator_Logical_AND2 = "&&";
	public const string Operator_Logical_OR2 = "||";
	public const string Operator_Logical_THEN = "THEN";
	public const string Operator_StartsWith = "#STARTS_WITH#";
	public const string Operator_EndsWith = "#ENDS_WITH#";
	public const string Operator_Contains = "#CONTAINS#";
	public const string Field_Separator = ".";
	public const string Inner_Field_Separator = "@";
	public const string Parameter_Separator = ";";
	public const string Property_Start = "[";
	public const string Property_End = "]";
	public const string Method_Start = "{";
	public const string Method_End = "}";
	public const string Statement_Start = "(";
	public const string Statement_End = ")";
	public const string Special_Value_Start = "$";
	public const string NULL_VALUE = "$NULL";
	public const string EMPTY_VALUE = "$EMPTY";
	public const string Quote = "\"";
	public const string Enum_Start = "<e>";
	public const string Enum_End = "<\\e>";
	public const string ResourcedText_Start = "<rt>";
	public const string ResourcedText_End = @"<\rt>";
    #endregion

	#region Fields
	/// <summary>
	/// Passed as the first argument to every node's CalculateCondition; Parse returns null while it
	/// is null.
	/// </summary>
	object _source;
	/// <summary>
	/// Passed as the second argument to CalculateCondition; unlike Source, it may stay null.
	/// </summary>
	object _valueSource;
	#endregion

	#region Properties
	/// <summary>
	/// Public list that Parse empties at the start of each run.
	/// </summary>
	public System.Collections.Generic.List<ValidationRuleNode> ErrorNodes = new System.Collections.Generic.List<ValidationRuleNode>();

	public static string[] specialValues = [NULL_VALUE, EMPTY_VALUE];
	public static string[] stringOperators = [Operator_StartsWith, Operator_EndsWith, Operator_Contains];
	/// <summary>
	/// A token equal to any entry of the compare, logical or string operator arrays is treated as
	/// an operator when the tree is built.
	/// </summary>
	public static string[] compareOperators = [Operator_Equal, Operator_NotEqual, Operator_Less, Operator_More,
											   Operator_MoreEqual, Operator_LessEqual];
	public static string[] logicalOperators = [Operator_Logical_AND, Operator_Logical_OR, Operator_Logical_AND2,
											   Operator_Logical_OR2, Operator_Logical_THEN];
	public const string ValidationMember = "#VALIDATE_MEMBER#";
	/// <summary>
	/// Marker tokens that are not operators; the token after #VALIDATE_MEMBER# becomes the node's
	/// ValidationMember. FixRuleString does not pad this marker, so it must stand in the rule as
	/// its own space-separated token.
	/// </summary>
	public static string[] nodeOperators = [ValidationMember];

	public object Source {
		get { return this._source; }
		set { this._source = value; }
	}
	public object ValueSource {
		get { return this._valueSource; }
		set { this._valueSource = value; }
	}
	#endregion

	#region Methods
	public ValidationRuleParser() {}
	public ValidationRuleParser(object source)
		: this() {
		this.Source = source;
	}
	public ValidationRuleParser(object source, object valueSource)
		: this(source) {
		this.ValueSource = valueSource;
	}
	
	/// <summary>
	/// Overridable factory that lets derived parsers build their own node type; every node in the
	/// tree is created here.
	/// </summary>
	protected virtual ValidationRuleNode CreateNewRuleNodeInstance() {
		return new ValidationRuleNode(this);
	}
	/// <summary>
	/// Pads every operator and bracket with spaces so the rule can be split on spaces. Each
	/// operator is padded at every occurrence; "<" and ">" are skipped where they belong to
	/// "<=", ">=" or an enum or resourced-text tag.
	/// </summary>
	protected virtual string FixRuleString(string rule) {
		string result = rule;
		foreach(string compareOperator in compareOperators) {
			int pos = result.IndexOf(compareOperator);
			// "<" and ">" are skipped at each occurrence followed by "=", so "a<=b" is not
			// torn into "<" and "=". The angle brackets of enum and resourced-text tags are
			// skipped as well.
			if(compareOperator.Equals(Operator_Less) || compareOperator.Equals(Operator_More)) {
				// The optional \\? in both patterns allows for the backslash in the closing tags
				// <\e> and <\rt>. The lookbehind keeps the > of <e>, <rt>, <\e> and <\rt> intact,
				// so <e>X<\e> is not split.
				string pattern = compareOperator.Equals(Operator_Less) ? @"<(?!=|\\?(e|rt)>)" : @"(?<!<\\?(e|rt))>(?!=)";
				result = Regex.Replace(result, pattern, " " + compareOperator + " ");
			} else
				result = result.Replace(compareOperator, " " + compareOperator + " ");
		}
		foreach(string logicalOperator in logicalOperators) {
			result = result.Replace(logicalOperator, " " + logicalOperator + " ");
		}
		foreach(string stringOperator in stringOperators) {
			result = result.Replace(stringOperator, " " + stringOperator + " ");
		}
		// Each bracket is padded so it becomes a token of its own. The extra spaces this leaves do
		// no harm, because the tokenizer matches runs of non-space characters.
		result = result.Replace(Statement_Start, " " + Statement_Start + " ");
		result = result.Replace(Statement_End, " " + Statement_End + " ");
		return result;
	}

	public virtual ValidationRuleNode GetValidationRuleTree(string rule) {
		var root = CreateNewRuleNodeInstance();
		// An empty rule yields a single empty node rather than null.
		if(string.IsNullOrEmpty(rule)) {
			return root;
		}
		string fixedRule = FixRuleString(rule);
		// Tokens are split on spaces outside quotes, so a quoted value that contains a space
		// stays one token.
		string[] tokens = Regex.Matches(fixedRule, "(?:\"[^\"]*\"|\\S)+").Cast<Match>().Select(m => m.Value).ToArray();
		var currentNode = root;
		string previousToken = "";
		// A single flag, set by ( and cleared by ), that decides how an operator inserts its node;
		// it does not count nesting depth.
		bool braketExist = false;
		foreach(string token in tokens) {
			string tokenLocal = token.Trim();
			if(tokenLocal == Statement_Start) {
				braketExist = true;
				// An opening bracket on a node that is still empty just reuses that node.
				// Otherwise the new node is placed under the current node's parent, or under the
				// current node when it is the root, in the first empty slot of Left, then Right.
				if(!currentNode.IsEmpty) {
					var newNode = CreateNewRuleNodeInstance();
					currentNode = currentNode.Parent == null ? currentNode : currentNode.Parent;
					newNode.Parent = currentNode;
					if(currentNode.Left == null || currentNode.Left.IsEmpty) {
						currentNode.Left = newNode;
					} else if(currentNode.Right == null || currentNode.Right.IsEmpty) {
						currentNode.Right = newNode;
					}
					currentNode = newNode;
				}
				previousToken = tokenLocal;
				continue;
			}
			if(tokenLocal == Statement_End) {
				braketExist = false;
				previousToken = tokenLocal;
				continue;
			}
			if(logicalOperators.Contains(tokenLocal) || compareOperators.Contains(tokenLocal) || stringOperators.Contains(tokenLocal)) {
				// A node that already has a right side is complete, so the operator starts a new
				// node above it. Otherwise the token is just that node's own operator, as == is in
				// a == 1.
				if(!string.IsNullOrEmpty(currentNode.RightExpression) || currentNode.Right != null) {
					var newNode = CreateNewRuleNodeInstance();
					newNode.Operation = newNode.GetOperation(tokenLocal);
					if(braketExist) {
						// Inside brackets the new node takes the current node as its Left and
						// replaces it as its parent's Right, without climbing a level first.
						currentNode.Level++;
						newNode.Parent = currentNode.Parent;
						newNode.Left = currentNode;
						newNode.Level++;
						if(currentNode.Parent != null) {
							currentNode.Parent.Right = newNode;
						}
						currentNode = newNode;
					} else {
						if(currentNode.Parent != null) {
							currentNode.Level++;
							currentNode = currentNode.Parent;
						}
						if(currentNode.Parent != null) {
							newNode.Parent = currentNode.Parent;
							currentNode.Parent.Right = newNode;
						}
						currentNode.Level++;
						currentNode.Parent = newNode;
						newNode.Left = currentNode;
					}
					// Every operator node gets an empty Right child that becomes current, so the
					// operands that follow fill it.
					newNode.Right = CreateNewRuleNodeInstance();
					newNode.Right.Parent = newNode;
					currentNode = newNode.Right;
				} else {
					currentNode.Operation = currentNode.GetOperation(tokenLocal);
				}
			} else {
				if(nodeOperators.Contains(tokenLocal)) {
					previousToken = tokenLocal;
					continue;
				}
				// The token right after the member marker is stored as ValidationMember and is not
				// read as an operand.
				if(previousToken.Equals(ValidationMember)) {
					currentNode.ValidationMember = tokenLocal;
					previousToken = tokenLocal;
					continue;
				}

				// Operands fill LeftExpression first, then RightExpression; a further operand for
				// a node that already has both is ignored.
				if(string.IsNullOrEmpty(currentNode.LeftExpression))
					currentNode.LeftExpression = tokenLocal;
				else if(string.IsNullOrEmpty(currentNode.RightExpression)) {
					currentNode.RightExpression = tokenLocal;
				}
			}
			previousToken = tokenLocal;
		}		
		// Operators can insert nodes above the first root, so the real root is found by climbing
		// Parent links from the last current node.
		root = FindRootNode(currentNode);
		return root;
	}
	protected ValidationRuleNode FindRootNode(ValidationRuleNode node) {
		var resultNode = node;
		while(resultNode.Parent != null)
			resultNode = resultNode.Parent;
		return resultNode;
	}
	/// <summary>
	/// Evaluates in post-order: a leaf is computed on its own, and every other node is computed
	/// after its Left and Right subtrees.
	/// </summary>
	public void CalculateTreeNodeValues(ValidationRuleNode node) {
		if(node == null)
			return;
		if(node.IsLeaf) {
			node.CalculateCondition(Source, ValueSource);
			return;
		}
		if(node.Left != null) CalculateTreeNodeValues(node.Left);
		if(node.Right != null) CalculateTreeNodeValues(node.Right);
		node.CalculateCondition(Source, ValueSource);
	}

	/// <summary>
	/// Returns the opening or closing marker for a property node type; Text uses the quote for both
	/// ends, and unknown types get an empty string.
	/// </summary>
	public static string GetFieldTag(PropertyNodeDataType nodeType, 
									 bool start = true) {
		switch(nodeType) {
			case PropertyNodeDataType.Enum:
				return (start) ? Enum_Start : Enum_End;
			case PropertyNodeDataType.Property:
				return (start) ? Property_Start : Property_End;
			case PropertyNodeDataType.Method:
				return (start) ? Method_Start : Method_End;
			case PropertyNodeDataType.ResourcedText:
				return start ? ResourcedText_Start : ResourcedText_End;
			case PropertyNodeDataType.Text:
				return Quote;
			default:
				return "";
		}
	}
	
	/// <summary>
	/// Returns null, with no tree built, when Source is null or the rule is empty; otherwise the
	/// returned root carries the computed conditions.
	/// </summary>
	public ValidationRuleNode Parse(string rule) {
		ValidationRuleNode root = null;
		this.ErrorNodes.Clear();
		if(this.Source == null || string.IsNullOrEmpty(rule)) {
			return root;
		}
		root = GetValidationRuleTree(rule);
		CalculateTreeNodeValues(root);
		return root;
	}
	#endregion
}
