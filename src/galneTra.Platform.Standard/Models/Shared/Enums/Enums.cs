/*
 * Gathers small enums for form attributes, day parts, email templates, personal details, file
 * formats, fulfilment handlers, printing, requirements, SMS providers, screen states, months and
 * health. Most members carry a Display attribute whose strings are keys on Lang, so the shown text
 * comes from that resource. Members without explicit numbers take their position, so inserting one
 * renumbers stored values; UxState and the flag enums need the most care, since aliases share
 * values and flags combine by bits.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace galneTra.Platform.Standard.Models.Shared.Enums
{
    /// <summary>
    /// Uses Description, not Name, as the Lang key, and Boolean's key is Yes_No; Text is 0, so an
    /// unset attribute type reads as Text.
    /// </summary>
    public enum AttributeType { [Display(Description = "Text", ResourceType = typeof(Lang))] Text, [Display(Description = "RichText", ResourceType = typeof(Lang))] RichText, [Display(Description = "Email", ResourceType = typeof(Lang))] Email, [Display(Description = "Link", ResourceType = typeof(Lang))] Link, [Display(Description = "Date", ResourceType = typeof(Lang))] Date, [Display(Description = "Time", ResourceType = typeof(Lang))] Time, [Display(Description = "Integer", ResourceType = typeof(Lang))] Integer, [Display(Description = "Yes_No", ResourceType = typeof(Lang))] Boolean, [Display(Description = "Decimal", ResourceType = typeof(Lang))] Decimal, [Display(Description = "Dropdown", ResourceType = typeof(Lang))] Dropdown, [Display(Description = "File", ResourceType = typeof(Lang))] File, [Display(Description = "Picture", ResourceType = typeof(Lang))] Picture }

    /// <summary>
    /// Default is 0, so an unset value reads as Default; Morning to Evening are 1 to 3.
    /// </summary>
    public enum DayTime { [Display(Description = "Default", ResourceType = typeof(Lang))] Default, [Display(Description = "Morning", ResourceType = typeof(Lang))] Morning, [Display(Description = "Afternoon", ResourceType = typeof(Lang))] Afternoon, [Display(Description = "Evening", ResourceType = typeof(Lang))] Evening }

    /// <summary>
    /// Keys the Templates dictionary of IHaveEmailTemplates; no member has a Display attribute, and
    /// values run from None 0 to StudentApproved 14, so adding a template at the end keeps stored
    /// numbers stable.
    /// </summary>
    public enum EmailTemplate
    {
        None, Raw, WelcomeEmail,
        ResetPasswordEmail,
        EmailVerification,
        SignUpDesktop,
        OrganizationInvitation,
        PasswordReset,
        EmailConfirmation,
        ForgetPassword,
        Simple,
        Custom,
        NewAccount,
        Invitation,
        StudentApproved
    }

    /// <summary>
    /// Default is -1 and Male 0, so a Gender field that is never assigned holds Male, not Default;
    /// code that needs to recognise a missing value must set Default explicitly.
    /// </summary>
    public enum Gender
    {
        [Display(Name = "Default", ResourceType = typeof(Lang))]
        Default = -1,

        [Display(Name = "Male", ResourceType = typeof(Lang))]
        Male = 0,

        [Display(Name = "Female", ResourceType = typeof(Lang))]
        Female = 1,

        [Display(Name = "Others", ResourceType = typeof(Lang))]
        Others = 2
    }

    /// <summary>
    /// Default is 0 and Single 1; Married and Divorced follow as 2 and 3.
    /// </summary>
    public enum MaritalStatus
    {
        [Display(Name = "Default", ResourceType = typeof(Lang))]
        Default = 0,

        [Display(Name = "Single", ResourceType = typeof(Lang))]
        Single = 1,

        [Display(Name = "Married", ResourceType = typeof(Lang))]
        Married,

        [Display(Name = "Divorced", ResourceType = typeof(Lang))]
        Divorced
    }

    /// <summary>
    /// With ResourceType set, GetShortName and GetGroupName also resolve ShortName and GroupName
    /// through Lang, while reading the raw properties gives the strings as written; Markdown is 0,
    /// so an unset format reads as Markdown.
    /// </summary>
    public enum FileFormat
    {
        [Display(Name = "Markdown_file", ShortName = "md", GroupName = "text_markdown", ResourceType = typeof(Lang))]
        Markdown,
        [Display(Name = "PDF_file", ShortName = "pdf", GroupName = "application_pdf", ResourceType = typeof(Lang))]
        Pdf,
        [Display(Name = "Doc_file", ShortName = "doc", GroupName = "application_msword", ResourceType = typeof(Lang))]
        Doc,
        [Display(Name = "Docx_file", ShortName = "docx", GroupName = "application_vnd_openxmlformats_officedocument_wordprocessingml_document", ResourceType = typeof(Lang))]
        Docx,
        [Display(Name = "Xls_file", ShortName = "xls", GroupName = "application_vnd_ms_excel", ResourceType = typeof(Lang))]
        Xls,
        [Display(Name = "Xlsx_file", ShortName = "xlsx", GroupName = "application_vnd_openxmlformats_officedocument_spreadsheetml_sheet", ResourceType = typeof(Lang))]
        Xlsx,
        [Display(Name = "Ppt_file", ShortName = "ppt", GroupName = "application_vnd_ms_powerpoint", ResourceType = typeof(Lang))]
        Ppt,
        [Display(Name = "Pptx_file", ShortName = "pptx", GroupName = "application_vnd_openxmlformats_officedocument_presentationml_presentation", ResourceType = typeof(Lang))]
        Pptx,
        [Display(Name = "Jpg_file", ShortName = "jpg", GroupName = "image_jpeg", ResourceType = typeof(Lang))]
        Jpg,
        /// <summary>
        /// Jpg, Jpeg and Jfif share image_jpeg, so mapping from a MIME type back to a format is not
        /// unique.
        /// </summary>
        [Display(Name = "Jpeg_file", ShortName = "jpeg", GroupName = "image_jpeg", ResourceType = typeof(Lang))]
        Jpeg,
        [Display(Name = "Png_file", ShortName = "png", GroupName = "image_png", ResourceType = typeof(Lang))]
        Png,
        /// <summary>
        /// The short name here is capitalised, unlike the other extensions, so case matters when
        /// matching. A JFIF file is a JPEG image and shares image_jpeg.
        /// </summary>
        [Display(Name = "Jfif_file", ShortName = "Jfif", GroupName = "image_jpeg", ResourceType = typeof(Lang))]
        Jfif,
        [Display(Name = "Webp_file", ShortName = "webp", GroupName = "image_webp", ResourceType = typeof(Lang))]
        Webp,
        [Display(Name = "Tiff_file", ShortName = "tiff", GroupName = "image_tiff", ResourceType = typeof(Lang))]
        Tiff,
        [Display(Name = "Tif_file", ShortName = "tif", GroupName = "image_tif", ResourceType = typeof(Lang))]
        Tif,
        [Display(Name = "Gif_file", ShortName = "gif", GroupName = "image_gif", ResourceType = typeof(Lang))]
        Gif,
        [Display(Name = "Svg_file", ShortName = "svg", GroupName = "image_svg_xml", ResourceType = typeof(Lang))]
        Svg,
        [Display(Name = "Zip_file", ShortName = "zip", GroupName = "application_zip", ResourceType = typeof(Lang))]
        Zip,
        /// <summary>
        /// Folder has no GroupName, so reading it gives null.
        /// </summary>
        [Display(Name = "Folder", ShortName = "Folder", ResourceType = typeof(Lang))]
        Folder,
        [Display(Name = "Text", ShortName = "txt", GroupName = "text_plain", ResourceType = typeof(Lang))]
        Txt,
        [Display(Name = "Html", ShortName = "html", GroupName = "text_html", ResourceType = typeof(Lang))]
        Html
    }

    /// <summary>
    /// Default is 0 &lt;&lt; 1, which is 0, and the rest are single bits from 1 to 256, so handlers
    /// combine by OR: EmailDelivery | Licensing is 5; HasFlag(Default) is true for any value, since
    /// it tests no bits.
    /// </summary>
    [Flags]
    public enum FulfillmentHandler
    {
        Default = 0 << 1,
        EmailDelivery = 1 << 0,
        SmsDelivery = 1 << 1,
        Licensing = 1 << 2,
        Physical = 1 << 3,
        Digital = 1 << 4,
        Doorman = 1 << 5,
        Pickup = 1 << 6,
        SmsContent = 1 << 7,
        EmailContent = 1 << 8,
    }

    /// <summary>
    /// Image is 0, so an unset print type reads as Image.
    /// </summary>
    public enum PrintType
    {
        Image, Text
    }

    /// <summary>
    /// There is no zero member, so default(Requirement) is 0 with no name; Compulsory | Additional
    /// gives 5.
    /// </summary>
    [Flags]
    public enum Requirement
    {
        [Display(Description = "Compulsory", ResourceType = typeof(Lang))]
        Compulsory = 1 << 0,

        [Display(Description = "Optional", ResourceType = typeof(Lang))]
        Optional = 1 << 1,

        [Display(Description = "Additional", ResourceType = typeof(Lang))]
        Additional = 1 << 2
    }

    /// <summary>
    /// Default (0) has no Display attribute; every other member's Name is a Lang key, and the
    /// numbers follow the listed order from 1 to 7.
    /// </summary>
    public enum SmsProvider
    {
        Default,
        [Display(Name = "Twilio", ResourceType = typeof(Lang))] Twilio,
        [Display(Name = "Azure.Communication.Sms", ResourceType = typeof(Lang))] Azure,
        [Display(Name = "AfricasTalking", ResourceType = typeof(Lang))] AfricasTalking,
        [Display(Name = "MessageBird", ResourceType = typeof(Lang))] MessageBird,
        [Display(Name = "KingSmsPro", ResourceType = typeof(Lang))] KingSmsPro,
        [Display(Name = "Mtn", ResourceType = typeof(Lang))] Mtn,
        [Display(Name = "InfoBip", ResourceType = typeof(Lang))] InfoBip
    }

    /// <summary>
    /// Busy is 0, so default(UxState) is Busy even though UxState.Default is an alias of Ok (7).
    /// </summary>
    public enum UxState
    {
        /// <summary>
        /// The base states run from Busy 0 to ViewingForm 10 and every alias below reuses one of
        /// them, so a switch may list only one name per value (Loading beside Busy will not
        /// compile), and ToString on 7 may return any of Ok's names.
        /// </summary>
        Busy, Empty, Error, Waiting, TimedOut, Unauthorized, NoConnection, Ok,
        // The desktop's state panel (ControlState) tells these apart from Busy, Empty and Error.
        NotFound, ServerError,
        // A form on view, apart from the states a load or a save goes through (StaffSummary).
        ViewingForm,

        // Other names the desktop's screens use for the same states.
        // Nothing running, content shown:
        Idle = Ok, Default = Ok, Normal = Ok, Initial = Ok, Ready = Ok, Initialized = Ok, Success = Ok, Done = Ok,
        Finished = Ok, Completed = Ok, Loaded = Ok, Data = Ok, Content = Ok, Items = Ok, Result = Ok, Found = Ok,
        Available = Ok, IsPopulated = Ok, Acceptable = Ok, AllItemsHaveBeenLoaded = Ok, Display = Ok, View = Ok,
        Visible = Ok, Enabled = Ok, Fulfill = Ok, Edit = Ok, Editing = Ok, Form = Ok,
        // A load or a save under way:
        Loading = Busy, IsLoading = Busy, Load = Busy, Processing = Busy, Progress = Busy, Working = Busy,
        Saving = Busy, FormSubmitting = Busy, Navigating = Busy, OnGoing = Busy,
        // Nothing to show (nothing found, or what a load needs is not chosen yet):
        None = Empty, NoData = Empty, NoResult = Empty, EmptyResult = Empty, NoMatches = Empty, NoneMatched = Empty,
        Void = Empty, Unavailable = Empty, Warning = Empty, Check = Empty, Activation = Empty,
        // A load or a save that failed:
        Failed = Error, Failure = Error, Exception = Error, Unsuccessful = Error, Reject = Error,
    }

    /// <summary>
    /// Default takes 0, so January is 1 through December 12, matching DateTime.Month and allowing a
    /// direct cast from it.
    /// </summary>
    public enum MonthOfYear
    {
        Default,
        January, February, March, April, May, June, July, August, September, October, November, December
    }

    /// <summary>
    /// Default's Display sets Name, while Normal and Handicapped set only Description, so neither a
    /// name nor a description lookup finds a key for every member.
    /// </summary>
    public enum HealthStates
    {
        [Display(Name = "Default", ResourceType = typeof(Lang))]
        Default,
        [Display(Description = "Normal", ResourceType = typeof(Lang))]
        Normal,
        [Display(Description = "Handicapped", ResourceType = typeof(Lang))]
        Handicapped
    }
}
