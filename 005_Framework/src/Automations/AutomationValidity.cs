using DevExpress.Xpo;
using Framework.Enums;
using Messages = Framework.Localization.Messages;
using Framework.XPO;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace Framework.Automations;

/// <summary>
/// Απόφαση σχετικά με τι θα κάνουμε στη περίπτωση που αποτύχει ένα <see cref="AutomationValidity"/>
/// </summary>
public enum AutomationValidityFailureAction
{
    /// <summary>
    /// Δεν θα κάνουμε τίποτα
    /// </summary>
    Skip = 1,
    /// <summary>
    /// Ενημέρωση στο report/console
    /// </summary>
    Inform = 3,
    /// <summary>
    /// Προειδοποίηση στο report/console
    /// </summary>
    Warn = 4,
    /// <summary>
    /// Διακοπή της επεξεργασίας
    /// </summary>
    Stop = 5
}

[Serializable]
public class AutomationValidity : AutomationBase
{
    /// <summary>
    /// Top-level automations accept only scripts; validities under an action also accept a source
    /// expression. SupportedInputTypes picks between these two arrays by the parent's type.
    /// </summary>
    private static readonly AutomationInputType[] _automationInputTypes = [AutomationInputType.CustomScript];
    private static readonly AutomationInputType[] _actionInputTypes = [AutomationInputType.SourceExpression, AutomationInputType.CustomScript];

    private AutomationInputType? _type;
    private string _expression = string.Empty;
    private AutomationValidityFailureAction _failureAction;

    [XmlIgnore]
    public override string IconUri
    {
        get
        {
            return FailureAction switch
            {
                AutomationValidityFailureAction.Skip => "SvgImages/Icon Builder/Actions_Arrow4Down.svg",
                AutomationValidityFailureAction.Inform => "SvgImages/Outlook Inspired/About.svg",
                AutomationValidityFailureAction.Warn => "SvgImages/Business Objects/BO_Attention.svg",
                AutomationValidityFailureAction.Stop => "SvgImages/Icon Builder/Actions_RemoveCircled.svg",
                _ => string.Empty
            };
        }
    }

    [JsonIgnore]
    [XmlIgnore]
    public override IReadOnlyList<AutomationInputType> SupportedInputTypes
    {
        get
        {
            // Anything whose parent is not an Automation, including a null parent, gets the wider
            // action list.
            return Parent is not Automation ? _actionInputTypes : _automationInputTypes;
        }
    }

    public AutomationInputType? Type
    {
        get
        {
            return _type;
        }
        set
        {
            _type = value;
            RaisePropertyChanged(nameof(Type));
        }
    }

    public override string Expression
    {
        get
        {
            return _expression;
        }
        set
        {
            _expression = value;
            RaisePropertyChanged(nameof(Expression));
        }
    }

    public override string Script
    {
        get; set;
    }

    public AutomationValidityFailureAction FailureAction
    {
        get
        {
            return _failureAction;
        }
        set
        {
            _failureAction = value;
            RaisePropertyChanged(nameof(FailureAction));
        }
    }

    /// <summary>
    /// Επιστρέφει ή θέτει τη στιγμιαία ενέργεια (action) που θα πρέπει να ληφθεί. Για παράδειγμα αν το αποτέλεσμα της συνθήκης
    /// είναι false ώστε το validation να προβεί σε ενέργεια και να κόψει το φόρτωμα των δεδομένων ή με άλλο τρόπο να 
    /// επηρεάσει την ροή της διαδικασίας δίνοντάς της το περιεχόμενο της μεταβλητής <see cref="FailureAction"/> ή από το script.
    /// </summary>
    [XmlIgnore]
    public AutomationValidityFailureAction? RuntimeFailureAction
    {
        get
        {
            // A value set during this run takes precedence; once it is cleared to null, reads fall
            // back to the configured FailureAction. The getter therefore never returns null.
            return RunState.RuntimeFailureAction ?? FailureAction;
        }
        set
        {
            RunState.RuntimeFailureAction = value;
        }
    }

    /// <summary>
    /// Επιστρέφει το µήνυµα που περιγράφει τις συνθήκες που απέτυχαν και δεν ικανοποιήθηκαν κατά την αξιολόγηση
    /// του <see cref="AutomationValidity"/>
    /// </summary>
    [XmlIgnore]
    public string FailureMessage
    {
        get
        {
            return RunState.FailureMessage;
        }
        set
        {
            RunState.FailureMessage = value;
        }
    }

    // Μηνυμα τις ενέργειες στο report
    public string? FailureMessageExpression
    {
        get;
        set;
    }

    [XmlIgnore]
    public bool IsExpression
    {
        get
        {
            return Type == AutomationInputType.SourceExpression;
        }
    }

    [XmlIgnore]
    public bool IsScript
    {
        get
        {
            return Type == AutomationInputType.CustomScript;
        }
    }

    /// <summary>
    /// Επιστρέφει ή θέτει το αποτέλεσμα που προέκυψε κατά την αξιολόγηση του <see cref="AutomationValidity"/>
    /// </summary>
    [XmlIgnore]
    public bool Result
    {
        get
        {
            return RunState.ValidityResult;
        }
        set
        {
            RunState.ValidityResult = value;
        }
    }

    [XmlIgnore]
    public bool IsEvaluated
    {
        get
        {
            return RunState.ValidityEvaluated;
        }
    }

    [XmlIgnore]
    public IReadOnlyList<AutomationValidityFailure> Failures
    {
        get
        {
            return RunState.ValidityFailures ?? [];
        }
    }

    internal void RecordFailure()
    {
        // Only an evaluated validity that ended false produces a failure. A passing or not-yet-run
        // validity records nothing.
        if (!IsEvaluated || Result)
        {
            return;
        }

        var failure = new AutomationValidityFailure(FailureMessage, RuntimeFailureAction ?? FailureAction);
        // The list is created lazily in RunState on the first failure, so Failures stays empty
        // until then.
        var failures = RunState.ValidityFailures ?? (RunState.ValidityFailures = []);

        // A pair with the same message and action is added once, so repeated evaluations over many
        // records do not multiply identical entries.
        if (!failures.Any(f => f.Message == failure.Message && f.FailureAction == failure.FailureAction))
        {
            failures.Add(failure);
        }
    }

    [XmlIgnore]
    public override string LocalizedName
    {
        get
        {
            return FailureAction.GetDescription();
        }
    }

    [XmlIgnore]
    public override string DisplayText
    {
        get
        {
            var exp = IsExpression ? " '" + Expression + "'" : string.Empty;
            // Only source expressions show their text. A script shows just the type description.
            return Type.GetDescription() + exp;
        }
    }

    [XmlIgnore]
    public override string LogDisplayText
    {
        get
        {
            return DisplayText;
        }
    }

    [XmlIgnore]
    public override string Name
    {
        get
        {
            return FailureAction.GetDescription();
        }
    }

    public override string ToString()
    {
        return $"{Index}. {FailureAction} {DisplayText}";
    }

    [XmlIgnore]
    public bool ControlIsVisible
    {
        get;
        set;
    } = true;

    [XmlIgnore]
    public bool ControlIsReadOnly
    {
        get;
        set;
    }

    /// <summary>
    /// Constructs AutomationValidity (νέο αντικείμενο). Add to Validities list of parent.
    /// </summary>
    /// <param name="parent"></param>
    public AutomationValidity(AutomationUpperBase parent) : base(parent)
    {
        // Creating through this constructor also appends the validity to the parent's indexed
        // list. Callers must not add it a second time.
        parent.Validities.AddIndexed(this);
    }

    [Obsolete("Μόνο για serialization. Για δημιουργία νέου αντικειμένου χρησιμοποιούμε τον contructor που πέρνει ως όρισμα τον parent.")]
    public AutomationValidity()
    {
    }

    public void Evaluate(object source)
    {
        // Per-run state is reset first, so a message or Stop decision left over from a previous
        // source record cannot leak into this evaluation.
        RuntimeFailureAction = null;
        FailureMessage = null;
        RunState.ValidityEvaluated = true;

        try
        {
            var result = GetValueBasedOnAutomationInputType(Type, null, null, source);
            // Any non-boolean or null value counts as a failure. For example, a script returning
            // the string "true" yields Result false.
            Result = result.Value as bool? ?? false;

            if (!string.IsNullOrEmpty(result.ErrorMessage))
            {
                Result = false;
                FailureMessage = result.ErrorMessage;
                // An evaluation error always stops processing, whatever FailureAction is
                // configured.
                RuntimeFailureAction = AutomationValidityFailureAction.Stop;
            }

            RaiseReportProgress(new AutomationProgressEventArgs(NotificationType.Debug, $"= {Result.ToString().ToUpper()}", this));

            // The custom message expression is evaluated only for a plain false result. An error
            // message that is already set takes priority over it.
            if (!Result && string.IsNullOrEmpty(FailureMessage) && !string.IsNullOrEmpty(FailureMessageExpression))
            {
                FailureMessage = AutomationHelper.EvaluateExpression(source, FailureMessageExpression, GetVariablesAsKeyValuePairs) as string;
            }
        }
        catch (Exception ex)
        {
            // An exception is handled like an error result: the validity fails, its message is
            // reported, and processing stops.
            Result = false;
            FailureMessage = ex.Message;
            RuntimeFailureAction = AutomationValidityFailureAction.Stop;
        }
        finally
        {
            // If no message exists, a generic text is reported against this validity. It is an
            // error when the outcome is Stop, otherwise a warning.
            if (!Result && string.IsNullOrEmpty(FailureMessage))
            {
                // αν δεν έχει οριστεί μήνυμα κατά την αξιολόγηση διότι αποτύχει ή δεν έχει θέσει το αποτέλεσμα κάποιο μήνυμα
                // τότε θέτουμε service runtime generic μήνυμα
                var outcome = RuntimeFailureAction == AutomationValidityFailureAction.Stop ? NotificationType.Error : NotificationType.Warning;

                RaiseReportProgress(new AutomationProgressEventArgs(outcome, Messages.Automation.Automation_ValidityFailed, this));
            }

            // Messages are reported against the parent rather than the validity. Their severity
            // follows the effective action: Skip becomes a debug entry and Stop becomes an error.
            if (!Result && !string.IsNullOrEmpty(FailureMessage))
            {
                switch (RuntimeFailureAction)
                {
                    case AutomationValidityFailureAction.Skip:
                        RaiseReportProgress(new AutomationProgressEventArgs(NotificationType.Debug, FailureMessage, Parent));
                        break;
                    case AutomationValidityFailureAction.Inform:
                        RaiseReportProgress(new AutomationProgressEventArgs(NotificationType.Information, FailureMessage, Parent));
                        break;
                    case AutomationValidityFailureAction.Warn:
                        RaiseReportProgress(new AutomationProgressEventArgs(NotificationType.Warning, FailureMessage, Parent));
                        break;
                    case AutomationValidityFailureAction.Stop:
                        RaiseReportProgress(new AutomationProgressEventArgs(NotificationType.Error, FailureMessage, Parent));
                        break;
                    default:
                        break;
                }
            }
        }
    }
}

/// <summary>
/// Αποθηκεύει πληροφορίες για το validation failure στο validation που βρίσκεται στο RunState
/// </summary>
public class AutomationValidityFailure(string message, AutomationValidityFailureAction failureAction)
{
    /// <summary>
    /// message που ορίζει το validity
    /// </summary>
    public string Message
    {
        // Message and FailureAction are fixed at construction. RecordFailure compares both to
        // detect duplicates.
        get;
    } = message;

    /// <summary>
    /// failure action που ορίζει το validity
    /// </summary>
    public AutomationValidityFailureAction FailureAction
    {
        get;
    } = failureAction;
}
