/*
 * Builds an organisation-wide balance tree for the organisation that owns the requested campaign:
 * organisation, tracks, groups, group payment plans, accepted enrollments and, at the leaves,
 * invoices that are already due. After a read-permission check, it loads the
 * track/group/plan/invoice structure, the enrollments and the matching payments in three separate
 * queries, then joins them in memory through hash sets and dictionaries. Each level's Total and
 * Paid are sums of its children, and a node is attached only when its Total is above zero, so
 * branches with nothing owed are dropped.
 */
using AutoMapper;
using galneTra.Academics.ViewModels.Finances.Shared;
using galneTra.Platform.API;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.ViewModels;
using galneTra.Platform.ViewModels.Finance;
using Microsoft.AspNetCore.Mvc;
using galneTra.Platform.Models.Finance.Payments;
using galneTra.Security.Standard;
using System.Linq.Expressions;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Academics.Models.Groups;
using galneTra.Academics.Models.Finance;
using galneTra.Academics.ViewModels.Studies.Enums;
using galneTra.Academics.ViewModels;
using galneTra.Platform.Standard.Models.Entities;
using galneTra.Platform.Standard.Models.Currencies;
using galneTra.Platform.Models.Organizations;
using Microsoft.EntityFrameworkCore;
using galneTra.Platform.Models.Organizations.Campaigns;

namespace galneTra.Academics.Finance;

public sealed partial class FinanceController
    : ApiController<Payment, PaymentModel, PaymentCreateForm, PaymentUpdateForm, FinanceController>
{
    public async Task<BalanceHierarchy> GetBalanceAsync(
        [FromQuery] QueryFilter queryFilter, CancellationToken token = default)
    {
        // A query without a campaign id falls back to 0 here rather than failing.
        long campaignId = queryFilter.CampaignId.GetValueOrDefault();
        // Captured once so every invoice is tested against the same instant for "already due".
        var utcNow = DateTimeOffset.UtcNow;

        var organizationId = await GetOrganizationId(EntityKind.Of<Campaign>(), campaignId);
        // The organisation is found from the campaign, and permission is checked before any
        // financial data is read.
        await _authz.EnsureCanRead<Payment>(organizationId, token: token);

        // FirstAsync throws if the organisation row is not found.
        var organization = await _repository.Of<Organization>(true)
            .Where(e => e.Id == organizationId)
            .Select(e => new { e.Name })
            .FirstAsync(token);

        // Only top-level invoices (no ParentId) that are due by now are kept; child invoices count
        // only through the payments made against them further down.
        var trackList = await _repository.Of<Track>(true)
            .Where(e => e.School.OrganizationId == organizationId)
            .Select(e => new
            {
                e.Id,
                e.Name,
                Groups = e.Groups.Select(g => new
                {
                    g.Id,
                    g.Name,
                    PaymentPlans = g.PaymentPlans.Select(plan => new
                    {
                        plan.Id,
                        plan.PaymentPlanId,
                        PaymentPlan = new
                        {
                            plan.PaymentPlan.Name,
                            Invoices = plan.PaymentPlan.Invoices
                                .Where(invoice => invoice.ParentId == null && invoice.DueOn <= utcNow)
                                .Select(inv => new
                                {
                                    inv.Id,
                                    inv.Name,
                                    inv.Amount,
                                    inv.DueOn
                                }).ToList()
                        }
                    }).ToList()
                }).ToList()
            })
            .ToListAsync(token);

        var activeGroupIds = trackList
            .SelectMany(t => t.Groups)
            .Select(g => g.Id)
            .ToHashSet();

        // Cast to long? so Contains can be translated against the nullable PaymentPlanId of an
        // invoice and of its parent in the payments query.
        var paymentPlanIds = trackList
            .SelectMany(t => t.Groups)
            .SelectMany(g => g.PaymentPlans)
            .Select(p => (long?)p.PaymentPlanId)
            .ToHashSet();

        // These are ids of the group-to-plan link rows, not of the payment plans; an enrollment's
        // PlanId is matched against these.
        var groupPaymentPlanIds = trackList
            .SelectMany(t => t.Groups)
            .SelectMany(g => g.PaymentPlans)
            .Select(p => p.Id)
            .ToHashSet();

        var enrollments = await _repository.Of<Enrollment>(true)
            .Where(e => e.PlanId != null &&
                        e.CampaignId == campaignId &&
                        e.Status == EnrollmentStatus.Accepted)
            .Select(e => new
            {
                e.Id,
                e.GroupId,
                e.PlanId,
                Student = new
                {
                    e.Student.AccountBookId,
                    Name = e.Student.Account.FirstName + " " + e.Student.Account.LastName
                }
            })
            .ToListAsync(token);

        // PlanId!.Value cannot throw, because the query above already excludes enrollments without
        // a plan. Enrollments in groups or plans outside the loaded tracks are dropped.
        var validEnrollments =
            enrollments.Where(e =>
                activeGroupIds.Contains(e.GroupId) &&
                groupPaymentPlanIds.Contains(e.PlanId!.Value)
            );

        // The key is (GroupId, long? PlanId), so the lookup below must build the same tuple type
        // to find a match.
        var enrollsByGroupPlan = validEnrollments
            .GroupBy(e => (e.GroupId, e.PlanId))
            .ToDictionary(g => g.Key, g => g.ToList());

        // Only payments whose invoice, or its parent, is in one of the loaded payment plans are fetched.
        // This covers every student in the organisation, and they are split per account book of
        // their invoice (the student's copy, not the cashier's book that took them) below.
        var payments = await _repository.Of<Payment>(true)
            .Where(e => paymentPlanIds.Contains(e.Invoice.PaymentPlanId) ||
                        paymentPlanIds.Contains(e.Invoice.Parent.PaymentPlanId))
            .Select(e => new
            {
                e.Invoice.AccountBookId,
                e.InvoiceId,
                Invoice = new { ParentId = e.Invoice.ParentId },
                e.Amount
            })
            .ToListAsync(token);

        // Each student's payments are found through this dictionary by account book, instead of by
        // scanning every payment for each enrollment.
        var paymentsByAccountBook = payments
            .GroupBy(p => p.AccountBookId)
            .ToDictionary(g => g.Key, g => g.ToList());

        var result = new BalanceHierarchy
        {
            Id = organizationId,
            Name = organization.Name,
            Entity = EntityKind.Of<Organization>(),
            Children = []
        };

        foreach (var track in trackList)
        {
            var trackBalance = new BalanceHierarchy
            {
                Id = track.Id,
                Name = track.Name,
                Entity = EntityKind.Of<Track>(),
                Children = []
            };

            foreach (var group in track.Groups)
            {
                var groupBalance = new BalanceHierarchy
                {
                    Id = group.Id,
                    Name = group.Name,
                    Entity = EntityKind.Of<Group>(),
                    Children = []
                };

                foreach (var plan in group.PaymentPlans)
                {
                    // A plan with no invoices due yet adds nothing and is skipped before any node
                    // is built.
                    if (plan.PaymentPlan.Invoices.Count == 0)
                        continue;

                    // new long?(plan.Id) gives the tuple the same nullable element type as the
                    // dictionary key; a plain long would produce a different tuple type.
                    var key = (group.Id, new long?(plan.Id));
                    // A plan that no accepted enrollment uses is skipped.
                    if (!enrollsByGroupPlan.TryGetValue(key, out var enrolls))
                        continue;

                    var enrollBalance = new BalanceHierarchy
                    {
                        Id = plan.Id,
                        Name = plan.PaymentPlan.Name,
                        Entity = EntityKind.Of<PaymentPlan>(),
                        Children = []
                    };

                    foreach (var enroll in enrolls)
                    {
                        var accountBookId = enroll.Student?.AccountBookId ?? 0;
                        // When the book has no payments, accountPayments stays null and every
                        // invoice below shows zero paid.
                        var accountPayments = paymentsByAccountBook.TryGetValue(accountBookId, out var bookPayments)
                            ? bookPayments
                            : null;

                        var studentBalance = new BalanceHierarchy
                        {
                            Id = enroll.Id,
                            Name = enroll.Student?.Name,
                            Entity = EntityKind.Of<Enrollment>(),
                            Children = []
                        };
                        
                        foreach (var invoice in plan.PaymentPlan.Invoices)
                        {
                            // Paid counts payments on the invoice itself plus payments on any
                            // child invoice whose ParentId is this invoice. For example, invoice
                            // 10 for 500 with a payment of 200 on invoice 10 and 100 on a child of
                            // 10 shows Paid 300. A payment with a null Amount would throw at
                            // Value.
                            var paidAmount = accountPayments switch
                            {
                                not null => accountPayments
                                    .Where(p => p.InvoiceId == invoice.Id || p.Invoice.ParentId == invoice.Id)
                                    .Sum(p => p.Amount!.Value),
                                _ => decimal.Zero
                            };

                            // Paid takes its currency and country from the invoice amount, so
                            // Total and Paid of a leaf are in the same currency.
                            studentBalance.Children.Add(new BalanceHierarchy
                            {
                                Id = invoice.Id,
                                Name = invoice.Name,
                                Entity = EntityKind.Of<Invoice>(),
                                Date = invoice.DueOn.LocalDateTime(),
                                Total = invoice.Amount,
                                Paid = new MoneyModel
                                {
                                    Value = paidAmount,
                                    Currency = invoice.Amount.Currency,
                                    Country = invoice.Amount.Country
                                }
                            });
                        }

                        // The same roll-up is repeated at each level: sum the children's Total and
                        // Paid, then attach the node to its parent only if Total is above zero.
                        // For example, two students owing 500 and 0 give a plan node with Total
                        // 500 and one child.
                        studentBalance.Total = studentBalance.Children.Sum(c => c.Total);
                        studentBalance.Paid = studentBalance.Children.Sum(c => c.Paid);

                        // A student whose due invoices total zero is left out, even if they have
                        // made payments.
                        if (studentBalance.Total > 0) enrollBalance.Children.Add(studentBalance);
                    }
                    
                    enrollBalance.Total = enrollBalance.Children.Sum(c => c.Total);
                    enrollBalance.Paid = enrollBalance.Children.Sum(c => c.Paid);

                    // Plan nodes whose students were all dropped have no children, so their zero
                    // total keeps them out of the group.
                    if (enrollBalance.Total > 0) groupBalance.Children.Add(enrollBalance);
                }
                
                groupBalance.Total = groupBalance.Children.Sum(c => c.Total);
                groupBalance.Paid = groupBalance.Children.Sum(c => c.Paid);

                if (groupBalance.Total > 0) trackBalance.Children.Add(groupBalance);
            }

            trackBalance.Total = trackBalance.Children.Sum(c => c.Total);
            trackBalance.Paid = trackBalance.Children.Sum(c => c.Paid);

            if (trackBalance.Total > 0) result.Children.Add(trackBalance);
        }
        
        // The root node is always returned, even with no children; its totals are then sums over
        // an empty list.
        result.Total = result.Children.Sum(c => c.Total);
        result.Paid = result.Children.Sum(c => c.Paid);

        return result;
    }
}
