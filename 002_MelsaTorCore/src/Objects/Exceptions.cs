/*
 * Each class is a refusal raised by a model rule. The ones taking a message pass it on unchanged,
 * the parameterless ones always carry one fixed localised text, and the registration-code one
 * fills its text with the code and the code's current holder.
 */
using Framework.Exceptions;

namespace MelsaTor.Core.Objects.Exceptions;

/// <summary>
/// Model rule refusals; they derive from IgnoredException so the screens show them as plain messages.
/// </summary>
public class AssemblyRollException(string message) : IgnoredException(message);

public class BenefitException(string message) : IgnoredException(message);

public class VoucherUsageException(string message) : IgnoredException(message);

public class VoucherApprovalException() : IgnoredException(Localization.Entities.Accounting.Voucher.ApprovalRefused);

public class MembershipApplicationDecidedException() : IgnoredException(Localization.Entities.Transactors.MembershipApplication.AlreadyDecided);

/// <summary>
/// The code fills placeholder {0} of the RegCodeTaken text and the holder fills {1}.
/// </summary>
public class MembershipApplicationRegCodeTakenException(string regCode, string holder)
    : IgnoredException(string.Format(Localization.Entities.Transactors.MembershipApplication.RegCodeTaken, regCode, holder));

public class MemberChangeDecidedException() : IgnoredException(Localization.Entities.Transactors.MemberChange.AlreadyDecided);

public class MemberCertificateFromListException() : IgnoredException(Localization.Entities.Transactors.MemberCertificate.OnlyFromMember);

public class SurveyAnsweredException() : IgnoredException(Localization.Entities.Surveys.Survey.AlreadyAnswered);
