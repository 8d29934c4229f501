using System;
using System.Collections.Generic;

namespace Framework.WebApi.Client;

/// <summary>요금사항 한 줄 — 항목, 연 금액, 청구 금액.</summary>
public sealed record QuoteLine(string Item, decimal Yearly, decimal Amount);

/// <summary>
///     견적 — 플랜, 기간, 모듈과 요금 행, 그리고 Net/Vat/Total 합계.
/// </summary>
public sealed record SubscriptionQuote(
    string Kind,
    Guid PlanId,
    string PlanName,
    decimal PlanPrice,
    DateOnly PeriodStart,
    DateOnly PeriodEnd,
    List<string> Modules,
    List<QuoteLine> Lines,
    decimal Net,
    decimal Vat,
    decimal Total);

/// <summary>주문 결과 — 주문서와 결제 응답이 한 번에 내려온다.</summary>
public sealed record PlacedOrder(SubscriptionOrder Order, string Url, BankAccount? Transfer);

/// <summary>
/// Request body for a price quote; carries only the subscription kind and plan, so the amounts in
/// the returned quote come from the service.
/// </summary>
internal sealed record QuoteRequest(string Kind, Guid PlanId);

internal sealed record OrderRequest(string Kind, Guid PlanId, string Method);

/// <summary>
/// All three fields are nullable, so one request can change only the paid period or only the plan.
/// </summary>
internal sealed record SetSubscriptionRequest(DateOnly? PaidFrom, DateOnly? PaidUntil, Guid? PlanId);
