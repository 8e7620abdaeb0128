/*
 * Builds the subject and HTML body of outgoing emails. The main Render method takes a queued
 * DeliveryItem and picks a layout by its EmailDetails.Template. For account-related templates it
 * first loads the account, which also switches the culture used for localized strings. Some
 * templates rewrite the template field and call Render again, so one template can hand off to
 * another. Links carry account tokens from the inherited _accounts service and point to the
 * request host or the configured AppLink. The other public methods fill placeholders in plain text
 * templates and build staff notifications for contact and feedback forms, and both notifications
 * share the Footer block.
 */
using System.Globalization;
using System.Text.Json;

using galneTra.Communication.Standard;
using galneTra.Communication.Standard.Models;
using galneTra.Platform.API;
using galneTra.Platform.Models;
using galneTra.Platform.Models.Communication;
using galneTra.Platform.Models.Communication.Socials;
using galneTra.Platform.Models.Geo;
using galneTra.Platform.Models.Organizations;
using galneTra.Platform.Models.Security.Identity;
using galneTra.Platform.Standard;
using galneTra.Platform.Standard.Constructs;
using galneTra.Platform.Standard.Constructs.Types;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Entities;
using galneTra.Platform.Standard.Models.Settings;
using galneTra.Platform.Standard.Models.Shared;
using galneTra.Platform.Standard.Models.Shared.Enums;
using galneTra.Platform.ViewModels.Communication.Deliveries.Details;

using MailBodyPack;

using Microsoft.EntityFrameworkCore;

using AccountResource = galneTra.Platform.Standard.Lang;

namespace galneTra.Data.Templates;

/// <summary>
/// Relies on _repository and _accounts from BaseAPI for data access and token creation. The two
/// settings objects supply the product name, the links and the signature.
/// </summary>
public class TemplatesService : BaseAPI<DeliveryItem, TemplatesService>
{
    /// <summary>
    /// Source of the product name, AppLink and LoginPath used in the templates' text and links.
    /// </summary>
    private readonly BusinessSetting _business;
    /// <summary>
    /// Only its Team name is read, as the signature of the Custom template and of Footer.
    /// </summary>
    private readonly SalesSetting _sales;

    public TemplatesService(Factory factory, BusinessSetting business, SalesSetting sales) : base(factory)
    {
        _business = business;
        _sales = sales;
    }

    /// <summary>
    /// Returns (null, null) when no mail should go out, which is a confirmed account with a
    /// password. Returns empty strings for a null item or for an invitation without a Model. Throws
    /// ArgumentOutOfRangeException when the template matches no case. When a template is rewritten
    /// before recursion, the caller's DeliveryItem is changed in place and keeps the new template.
    /// </summary>
    public async Task<(string subject, string html)> Render(DeliveryItem deliveryItem, CancellationToken token)
    {
        if (deliveryItem is null)
            return (String.Empty, string.Empty);

        var emailDetails = deliveryItem.EmailDetails;

        // A null EmailDetails skips the switch and reaches the throw at the end.
        if (emailDetails is not null)
            switch (emailDetails.Template)
            {
                case EmailTemplate.EmailConfirmation:
                    {
                        // GetAccount also applies the account's preferred culture, so localized
                        // text built after this uses it.
                        var account = await GetAccount(deliveryItem.AccountId, token);

                        // Only an account that has a password and is still unconfirmed gets the
                        // confirmation mail. An account with a password that is already confirmed
                        // gets no mail. An account without a password is sent the password-reset
                        // mail, which lets it set a password.
                        if (account.PasswordHash is not null)
                        {
                            if (!account.EmailConfirmed)
                            {
                                return await ConfirmAccount(deliveryItem, token);
                            }
                            else
                                return (null, null);
                        }
                        else
                        {
                            // Setting the template on the shared item and calling Render again
                            // reuses the ForgetPassword case rather than repeating it.
                            deliveryItem.EmailDetails.Template = EmailTemplate.ForgetPassword;

                            return await Render(deliveryItem, token);
                        }
                    }

                case EmailTemplate.Simple:
                    // Subject and body are passed through unchanged, with no layout around them.
                    return (deliveryItem.EmailDetails.Subject, deliveryItem.EmailDetails.Body);

                case EmailTemplate.Custom:
                    // No account is loaded here, so localized strings use whatever culture is
                    // already current. The Referrer gives both the logo image (its /favicon.ico)
                    // and the base of the login button link.
                    return (
                        subject: emailDetails.Subject,
                        html: MailBody.CreateBody()
                            .Image(emailDetails.Referrer.Combine("/favicon.ico").OriginalString, _business.Product)

                            .Title(string.Format(Lang.Hi___0_, emailDetails.Name))

                            .LineBreak()

                            .Paragraph(emailDetails.Body)

                            .LineBreak()

                            .Button(emailDetails.Referrer.Combine(_business.LoginPath).AbsoluteUri,
                                string.Format(Lang.Login_to__0_, _business.Product))

                            .Paragraph(string.Format(Lang.Thanks_you_for_using__0__, _business.Product))

                            .Paragraph("— " + _sales.Team)

                            .GenerateHtml()
                    );

                case EmailTemplate.ForgetPassword:
                    {
                        // Loading the account switches the culture before the subject string
                        // Lang.Reset_your_password is read.
                        var account = await GetAccount(deliveryItem.AccountId, token);

                        return (
                            subject: Lang.Reset_your_password,
                            html: await ResetPassword(deliveryItem, token)
                        );
                    }

                case EmailTemplate.NewAccount:
                    // Reads the Account navigation already on the item instead of loading it, and
                    // writes fixed English labels. A null Country falls back to the enum's default
                    // value, whose name is shown.
                    return (
                        subject: string.Format(Lang.An_account_just_signed_up_on__0_, _business.Product),
                        html: MailBody.CreateBlock()
                            .LineBreak()
                            .Paragraph(MailBody.CreateBlock()

                                .Paragraph("Hello,")
                                .Paragraph("A account just signed up on " + _business.Product)

                                .Paragraph(
                                    MailBody.CreateBlock().StrongText("First name: ").Text(deliveryItem.Account.FirstName)
                                )

                                .Paragraph(
                                    MailBody.CreateBlock().StrongText("Last name: ").Text(deliveryItem.Account.LastName)
                                )

                                .Paragraph(
                                    MailBody.CreateBlock().StrongText("Email: ").Text(deliveryItem.Account.Email)
                                )

                                .Paragraph(
                                    MailBody.CreateBlock().StrongText("Country: ")
                                        .Text(deliveryItem.Account.Address.Country.GetValueOrDefault().GetName())
                                )

                                .Paragraph(
                                    MailBody.CreateBlock().StrongText("City: ").Text(deliveryItem.Account.Address.City)
                                )
                            )
                            .LineBreak()
                            .GenerateHtml()
                    );

                // Recursion depth is bounded: Invitation can hand off to EmailConfirmation. For an
                // account with a password that is still unconfirmed, EmailConfirmation always goes
                // to ConfirmAccount and never comes back here. A staff member added (PasswordReset)
                // and a student approved (StudentApproved) are invited the same way to their record.
                case EmailTemplate.PasswordReset:
                case EmailTemplate.StudentApproved:
                case EmailTemplate.Invitation:
                    {
                        // Loaded first so the culture is set, and so the password and confirmation
                        // state can decide the path.
                        var account = await GetAccount(deliveryItem.AccountId, token);

                        if (account.PasswordHash is not null && !account.EmailConfirmed)
                        {
                            deliveryItem.EmailDetails.Template = EmailTemplate.EmailConfirmation;

                            return await Render(deliveryItem, token);
                        }

                        // Without a Model there is no target record to describe, so an empty
                        // subject and body are returned.
                        if (deliveryItem.EmailDetails.Model is null)
                            return (string.Empty, string.Empty);

                        // Model is cast to JsonElement, so it must hold parsed JSON. That JSON
                        // names the invited record by Kind and Id.
                        var target = JsonSerializer.Deserialize<EntityTarget>((JsonElement)deliveryItem.EmailDetails.Model);
                        // The kind's definition finds the owning organization and a display name
                        // for a record of that kind, both through the same DbContext.
                        var entityDefinition = EntityKind.Get(target.Kind);
                        var context = _repository.Db();

                        var organizationId = await entityDefinition.GetOrganizationById(target.Id, context, token);

                        var organization = await _repository
                            .Of<Organization>(true)
                            .FirstAsync(organizationId, token);

                        // Only the name part of the description is used. When it is empty, the
                        // greeting uses the invited account's own full name.
                        var (name, _) = await entityDefinition.DescribeById(target.Id, context, token);

                        if (name.IsEmpty())
                            name = account.FullName;

                        // FindAsync loads the record by its primary key so its creator can be
                        // read. A record that is missing or is not an IRootEntity gives creator 0.
                        var entity = await context.FindAsync(entityDefinition.Type, new object[] { target.Id }, token);

                        var creatorId = (entity as IRootEntity)?.CreatedBy ?? 0;
                        var inviterId = creatorId;

                        // Creator 0 skips the inviter lookup. Otherwise the inviter's first and
                        // last names are joined with a space, and a missing account gives null.
                        var inviterName = inviterId == 0
                            ? null
                            : await _repository.Of<Account>(true)
                                .Where(e => e.Id == inviterId)
                                .Select(e => e.FirstName + " " + e.LastName)
                                .FirstOrDefaultAsync(token);

                        // Trim drops the joining space when a name part is empty. First name "Ana"
                        // with an empty last name gives "Ana ", trimmed to "Ana". Both empty gives
                        // " ", trimmed to "", which selects the message without an inviter.
                        inviterName = inviterName?.Trim();

                        var message = inviterName.IsEmpty()
                            ? string.Format(Lang.You_have_been_invited_to_join__0_, organization.Name)
                            : string.Format(Lang.You_have_been_invited_to_join__0__by__1_, organization.Name, inviterName);

                        // The subject always uses the wording without the inviter, whatever the
                        // message says.
                        var description = string.Format(Lang.You_have_been_invited_to_join__0_, organization.Name);


                        // Whether the account has a password picks the link, the text and the
                        // button. With a password the mail accepts the invitation; without one it
                        // sets a password first.
                        var hasPassword = account.PasswordHash is not null;

                        // A host from the request wins over AppLink. With a password the path is
                        // /invitation/{organization Id}, otherwise /reset-password. Either path
                        // carries one token from _accounts, made for the account with a seven-day
                        // span.
                        var referer =
                            (deliveryItem.EmailDetails.Host ?? _business.AppLink)
                            .Combine($"{(hasPassword ? $"/invitation/{organization.Id}?token={_accounts.GenerateToken(deliveryItem.AccountId, TimeSpan.FromDays(7), token)}" : $"/reset-password?token={_accounts.GenerateToken(deliveryItem.AccountId, TimeSpan.FromDays(7), token)}")}");

                        var content = hasPassword
                            ? Lang.Please_click_the_link_below_to_accept_the_invitation_
                            : Lang.To_get_started__please_set_your_password_using_the_link_below_;

                        var nameButton = hasPassword
                            ? Lang.Accept_Invitation
                            : Lang.Set_Password;

                        var html = MailBody.CreateBlock()
                            .LineBreak()
                            .Paragraph(MailBody.CreateBlock()

                                .Paragraph(string.Format(Lang.Hello___0__, name))
                                .Paragraph(message)
                                .Paragraph(content)

                                .LineBreak()

                                .Button(referer.AbsoluteUri, nameButton)

                                .LineBreak()

                                .Paragraph("— " + organization.Name)
                            )
                            .GenerateHtml();

                        return (description, html);
                    }
            }

        // Reached when EmailDetails is null or its template value has no case above.
        throw new ArgumentOutOfRangeException(nameof(deliveryItem), deliveryItem, null);
    }

    /// <summary>
    /// Replaces each placeholder, the key between Lang.DoubleOpenBrakets and
    /// Lang.DoubleClosedBrakets, with its value, in list order. Each step works on the previous
    /// output, so a value that contains a later key's placeholder is replaced too. For a duplicate
    /// key only the first entry takes effect, because its placeholder is gone afterwards. A key
    /// with no placeholder leaves the text unchanged.
    /// </summary>
    public string Render(string template, List<KeyValue<string, string>> values)
    {
        // An empty template gives an empty string without reading values.
        if (template.IsEmpty())
            return string.Empty;

        return values
            .Aggregate(template, (current, item) =>
                current.Replace(Lang.DoubleOpenBrakets + item.Key + Lang.DoubleClosedBrakets, item.Value));
    }

    /// <summary>
    /// Returns null for a null id. Otherwise loads the account with its Preference.Culture. When a
    /// culture name is set, it becomes the culture of Lang, of CultureInfo's current and UI
    /// culture, and of the current thread, so localized lookups and string.Format calls that follow
    /// in this flow use it.
    /// </summary>
    private async Task<Account> GetAccount(long? accountId, CancellationToken token)
    {
        if (accountId == null)
            return null;

        var account = await _repository
            .Of<Account>(true)
            .Include(e => e.Preference)
            .ThenInclude(e => e.Culture)
            .FirstAsync(accountId.Value, token);

        var cultureName = account?.Preference?.Culture?.Name;

        if (cultureName is not null)
        {
            // GetCultureInfo throws CultureNotFoundException for a name .NET does not know.
            var culture = CultureInfo.GetCultureInfo(cultureName);

            Lang.Culture = culture;

            CultureInfo.CurrentCulture = culture;
            CultureInfo.CurrentUICulture = culture;

            Thread.CurrentThread.CurrentCulture = culture;
            Thread.CurrentThread.CurrentUICulture = culture;
        }

        return account;
    }

    private async Task<(string subject, string html)> ConfirmAccount(DeliveryItem deliveryItem, CancellationToken token)
    {
        // A null AccountId becomes 0 before the lookup.
        var account = await _repository.Of<Account>(true).FirstAsync(deliveryItem.AccountId.GetValueOrDefault(), token);

        // The subject is the product name, a spaced dash, then the localized Confirm_Your_Account
        // text.
        var subject = $"{_business.Product} - {AccountResource.Confirm_Your_Account}";

        var referer = deliveryItem.EmailDetails.Host ?? _business.AppLink;

        // This login token gets a seven-day span. The email confirmation token in the next
        // statement is escaped with Uri.EscapeDataString, so reserved characters such as + or /
        // stay part of its value.
        var tokenString = _accounts.GenerateToken(deliveryItem.AccountId, TimeSpan.FromDays(7), token);

        // Both tokens go into the query string of the path that Combine joins to the host.
        var url = referer.Combine($"/verify-email?token={tokenString}" +
                                  $"&confirmation={Uri.EscapeDataString(await _accounts.GenerateEmailConfirmationTokenAsync(account.Id, token))}");

        // Signed with the product name rather than the sales team, unlike the Custom template and
        // Footer.
        var html = MailBody.CreateBlock()
            .LineBreak()
            .Paragraph(MailBody.CreateBlock()

                .Paragraph(string.Format(AccountResource.Hello___0__, account.FullName))
                .Paragraph(string.Format(AccountResource.Welcome_to__0_, _business.Product))
                .Paragraph(AccountResource.Please_confirm_your_email_address_by_clicking_the_button_below_)

                .LineBreak()

                .Button(url.AbsoluteUri, AccountResource.Confirm_Email)

                .LineBreak()

                .Paragraph(string.Format(AccountResource.Thanks_for_using__0__, _business.Product))

                .Paragraph("— " + _business.Product)
            )
            .GenerateHtml();

        return (subject, html);
    }

    /// <summary>
    /// Like the other links, this one uses the request host when given, otherwise AppLink.
    /// </summary>
    private async Task<string> ResetPassword(DeliveryItem deliveryItem, CancellationToken token)
    {
        // The account is loaded for the greeting name, and a null AccountId becomes 0. The subject
        // for this body is set by the Render caller.
        var account = await _repository.Of<Account>(true).FirstAsync(deliveryItem.AccountId.GetValueOrDefault(), token);

        // The link is built on the request host or AppLink, and the resulting Uri is turned into
        // text with ToString.
        var url = (deliveryItem.EmailDetails.Host ?? _business.AppLink).Combine($"/reset-password?token={_accounts.GenerateToken(deliveryItem.AccountId, TimeSpan.FromDays(7), token)}")
            ?.ToString();

        return MailBody.CreateBlock()
            .LineBreak()
            .Paragraph(MailBody.CreateBlock()
                .Paragraph(string.Format(AccountResource.Hello___0__, account.FullName))
                .Paragraph(AccountResource.You_have_requested_to_reset_your_password_)
                .Paragraph(AccountResource.Please_click_the_link_below_to_reset_your_password_)

                .LineBreak()

                .Button(url, AccountResource.Reset_Password)

                .LineBreak()

                .Paragraph(string.Format(AccountResource.Thanks_for_using__0__, _business.Product))

                .Paragraph("— " + _business.Product)
            )
            .GenerateHtml();
    }

    /// <summary>
    /// The login button uses LoginPath combined with AppLink, so the link is absolute.
    /// </summary>
    public MailBlockFluent Footer()
    {
        // Returns the block before rendering, so ContactUs and FeedBackUs can nest it and then
        // call GenerateHtml once.
        return MailBody.CreateBlock()
            .LineBreak()

            .Button(_business.AppLink.Combine(_business.LoginPath)?.AbsoluteUri, string.Format(Lang.Login_to__0_, _business.Product))

            .Paragraph(string.Format(Lang.Thanks_you_for_using__0__, _business.Product))

            .Paragraph("— " + _sales.Team);
    }

    /// <summary>
    /// account must not be null, since its members are read directly. Each field takes the
    /// account's value first, then the form model's, then an empty string. For Country the first
    /// non-null value wins, and if both are null the enum's default value name is shown. The
    /// subject and labels are fixed English.
    /// </summary>
    public (string subject, string html) ContactUs(Account account, ContactUsDetails model)
    {
        var html = MailBody.CreateBlock()
            .LineBreak()
            .Paragraph(MailBody.CreateBlock()

                .Paragraph("Hello,")
                .Paragraph("A customer just contacted us")

                .Paragraph(MailBody.CreateBlock().StrongText("Name: ")
                    .Text(account.FullName ?? model.Name ?? string.Empty))

                .Paragraph(MailBody.CreateBlock().StrongText("School: ")
                    .Text(account.Address?.Company ?? model.Address?.Company ?? string.Empty))

                .Paragraph(MailBody.CreateBlock().StrongText("Email: ").Text(account.Email ?? account.Address?.Email
                    ?? model.Address?.Email ?? string.Empty))

                .Paragraph(MailBody.CreateBlock().StrongText("Phone: ")
                    .Text(account.PhoneNumber ?? account.Address?.Phone
                    ?? model.Address?.Phone ?? string.Empty))

                .Paragraph(MailBody.CreateBlock().StrongText("Country: ")
                    .Text((account.Address?.Country ?? model.Address?.Country).GetValueOrDefault().GetName()))

                .Paragraph(MailBody.CreateBlock().StrongText("City: ")
                    .Text(account.Address?.City ?? model.Address?.City ?? string.Empty))
            )
            .LineBreak()
            .Paragraph(MailBody.CreateBlock()
                .Paragraph("Message:")
                .Paragraph(model.Message)
            )

            .LineBreak()

            .Paragraph(Footer())
            .GenerateHtml();

        return ("A customer just contacted us", html);
    }

    /// <summary>
    /// Here account may be null, so every field reads through ?. and ends in an empty string. The
    /// four feedback answers follow under their property names, each after a line break, and a
    /// missing answer shows as empty.
    /// </summary>
    public (string subject, string html) FeedBackUs(Account? account, FeedBack feedBack)
    {
        var html = MailBody.CreateBlock()
            .LineBreak()
            .Paragraph(MailBody.CreateBlock()

                .Paragraph("Hello,")
                .Paragraph("A customer just left a feedback")

                .Paragraph(MailBody.CreateBlock().StrongText("Name: ").Text(account?.FullName ?? string.Empty))

                .Paragraph(MailBody.CreateBlock().StrongText("School: ")
                    .Text(account?.Address?.Company ?? string.Empty))

                .Paragraph(MailBody.CreateBlock().StrongText("Email: ")
                    .Text(account?.Email ?? account?.Address?.Email ?? string.Empty))

                .Paragraph(MailBody.CreateBlock().StrongText("Phone: ")
                    .Text(account?.PhoneNumber ?? account?.Address?.Phone ?? string.Empty))

                .Paragraph(MailBody.CreateBlock().StrongText("Country: ")
                    .Text((account?.Address?.Country).GetValueOrDefault().GetName()))

                .Paragraph(MailBody.CreateBlock().StrongText("City: ")
                    .Text(account?.Address?.City ?? string.Empty))

                .Paragraph(MailBody.CreateBlock().StrongText("GeneralSatisfaction")
                    .LineBreak()
                    .Text(feedBack.GeneralSatisfaction ?? string.Empty))

                .Paragraph(MailBody.CreateBlock().StrongText("UsefulFeatures")
                    .LineBreak()
                    .Text(feedBack.UsefulFeatures ?? string.Empty))

                .Paragraph(MailBody.CreateBlock().StrongText("Problems")
                    .LineBreak()
                    .Text(feedBack.Problems ?? string.Empty))

                .Paragraph(MailBody.CreateBlock().StrongText("MissingFeatures")
                    .LineBreak()
                    .Text(feedBack.MissingFeatures ?? string.Empty))

            )
            .LineBreak()

            .LineBreak()

            .Paragraph(Footer())
            .GenerateHtml();

        return ("A customer just left a feedback", html);
    }
}
