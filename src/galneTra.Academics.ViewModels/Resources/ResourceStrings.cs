namespace galneTra.Academics.ViewModels.Resources;

/// <summary>
///   A strongly-typed resource class, for looking up localized strings, etc.
/// </summary>
public partial class R {
    
    /// <summary>
    ///   Looks up a localized string similar to Failed to deliver ....
    /// </summary>
    public static string Failed_to_deliver_ {
        get {
            // Every property here returns the text stored under its key for resourceCulture. When
            // resourceCulture is null, ResourceManager uses the current UI culture. If a culture
            // lacks the key, lookup falls back to parent cultures and then the neutral resources.
            // If no set has the key, the result is null, so callers that format or concatenate it
            // must handle null.
            return ResourceManager.GetString("Failed_to_deliver_", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Failed To Disable Proxy.
    /// </summary>
    public static string Failed_To_Disable_Proxy {
        get {
            return ResourceManager.GetString("Failed_To_Disable_Proxy", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Failed to export {0} to {1} file {2}: {3}.
    /// </summary>
    public static string Failed_to_export__0__to__1__file__2__3_ {
        get {
            // The text takes four arguments, {0} to {3}. Fewer than four makes string.Format
            // throw.
            return ResourceManager.GetString("Failed_to_export__0__to__1__file__2__3_", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Failed to get value for &apos;{0}&apos; from &apos;{1}&apos;. {2}/{3}.
    /// </summary>
    public static string Failed_to_get_value_for__0__from__1___2__3_ {
        get {
            // The text takes four arguments, {0} to {3}. The single quotes around {0} and {1} are
            // literal, and the summary shows them as &apos; only because of XML escaping.
            return ResourceManager.GetString("Failed_to_get_value_for__0__from__1___2__3_", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Failed To Launch App Diagnostics.
    /// </summary>
    public static string Failed_To_Launch_App_Diagnostics {
        get {
            return ResourceManager.GetString("Failed_To_Launch_App_Diagnostics", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Failed to login.
    /// </summary>
    public static string Failed_to_login {
        get {
            return ResourceManager.GetString("Failed_to_login", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Failed to map &apos;{0}&apos; from &apos;{1}&apos;. {2}/{3}.
    /// </summary>
    public static string Failed_to_map__0__from__1___2__3_ {
        get {
            // The text takes four arguments, {0} to {3}, in the same shape as the "Failed to get
            // value" text above.
            return ResourceManager.GetString("Failed_to_map__0__from__1___2__3_", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Failed to open file for {0} export: {1}/{2}.
    /// </summary>
    public static string Failed_to_open_file_for__0__export__1__2_ {
        get {
            // The text takes three arguments, {0} to {2}.
            return ResourceManager.GetString("Failed_to_open_file_for__0__export__1__2_", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Failed to reset your password, please try again later!.
    /// </summary>
    public static string Failed_to_reset_your_password__please_try_again_later_ {
        get {
            return ResourceManager.GetString("Failed_to_reset_your_password__please_try_again_later_", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Failed To Send License Request..
    /// </summary>
    public static string Failed_to_send_license_request_ {
        get {
            return ResourceManager.GetString("Failed_to_send_license_request_", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Failed to Update the Database.
    /// </summary>
    public static string Failed_to_update_the_database {
        get {
            return ResourceManager.GetString("Failed_to_update_the_database", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Failure.
    /// </summary>
    public static string Failure {
        get {
            return ResourceManager.GetString("Failure", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Fair.
    /// </summary>
    public static string Fair {
        get {
            return ResourceManager.GetString("Fair", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Fairly Good.
    /// </summary>
    public static string Fairly_Good {
        get {
            return ResourceManager.GetString("Fairly_Good", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Fee.
    /// </summary>
    public static string Fee {
        get {
            return ResourceManager.GetString("Fee", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Fee with same name exist for this bill.
    /// </summary>
    public static string Fee_with_same_name_exist_for_this_bill {
        get {
            return ResourceManager.GetString("Fee_with_same_name_exist_for_this_bill", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Should contain at least 3 characters.
    /// </summary>
    public static string FeeRecipsRefValidator_at_least_3_characters {
        get {
            return ResourceManager.GetString("FeeRecipsRefValidator_at_least_3_characters", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to This reference already exists.
    /// </summary>
    public static string FeeRecipsRefValidator_This_reference_already_exists {
        get {
            return ResourceManager.GetString("FeeRecipsRefValidator_This_reference_already_exists", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Fees already paid.
    /// </summary>
    public static string Fees_already_paid {
        get {
            return ResourceManager.GetString("Fees_already_paid", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Depending {0}s should be deleted before deleting &apos;{1}&apos;.
    /// </summary>
    public static string FeesService_Depending__0_s_should_be_deleted_before_deleting__1_ {
        get {
            // {0} is joined directly to a literal "s" to form a plural. This works only for nouns
            // that take a plain "s" in the target language, so translators may need to reword it.
            return ResourceManager.GetString("FeesService_Depending__0_s_should_be_deleted_before_deleting__1_", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Feminine.
    /// </summary>
    public static string Feminine {
        get {
            return ResourceManager.GetString("Feminine", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Field Trip / Excursions.
    /// </summary>
    public static string Field_Trip___Excursions {
        get {
            return ResourceManager.GetString("Field_Trip___Excursions", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to File not found.
    /// </summary>
    public static string File_not_found {
        get {
            return ResourceManager.GetString("File_not_found", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to File saved successfully.
    /// </summary>
    public static string File_saved_successfully_ {
        get {
            return ResourceManager.GetString("File_saved_successfully_", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Files.
    /// </summary>
    public static string Files {
        get {
            return ResourceManager.GetString("Files", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Final Balance.
    /// </summary>
    public static string Final_Balance {
        get {
            return ResourceManager.GetString("Final_Balance", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Final exam.
    /// </summary>
    public static string Final_exam {
        get {
            return ResourceManager.GetString("Final_exam", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Finance.
    /// </summary>
    public static string Finance {
        get {
            return ResourceManager.GetString("Finance", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Financial Breakdown.
    /// </summary>
    public static string Financial_Breakdown {
        get {
            return ResourceManager.GetString("Financial_Breakdown", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Financial Health.
    /// </summary>
    public static string Financial_Health {
        get {
            return ResourceManager.GetString("Financial_Health", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Financial Resources Management.
    /// </summary>
    public static string Financial_Resources_Management {
        get {
            return ResourceManager.GetString("Financial_Resources_Management", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Financial statement  -  {1}.
    /// </summary>
    public static string Financial_statement____1_ {
        get {
            // The text uses only placeholder {1}, so string.Format needs at least two arguments
            // even though {0} never shows. With a single argument, the call throws
            // FormatException.
            return ResourceManager.GetString("Financial_statement____1_", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Financial statement saved successfully.
    /// </summary>
    public static string Financial_statement_saved_successfully_ {
        get {
            return ResourceManager.GetString("Financial_statement_saved_successfully_", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Finishing...  .
    /// </summary>
    public static string Finishing____ {
        get {
            return ResourceManager.GetString("Finishing____", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Firewall Allow Rule.
    /// </summary>
    public static string Firewall_Allow_Rule_Description {
        get {
            return ResourceManager.GetString("Firewall_Allow_Rule_Description", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Firewall_Allow_Rule.
    /// </summary>
    public static string Firewall_Allow_Rule_Name {
        get {
            // The stored value keeps underscores instead of spaces, unlike the matching
            // description entry. Translations should keep the same form if the value is used as a
            // name rather than shown as prose.
            return ResourceManager.GetString("Firewall_Allow_Rule_Name", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Firewall Check Failed.
    /// </summary>
    public static string Firewall_Check_Failed {
        get {
            return ResourceManager.GetString("Firewall_Check_Failed", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Firewall Inbound Rule.
    /// </summary>
    public static string Firewall_Inbound_Rule_Description {
        get {
            return ResourceManager.GetString("Firewall_Inbound_Rule_Description", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Firewall_Inbound_Rule.
    /// </summary>
    public static string Firewall_Inbound_Rule_Name {
        get {
            // The stored value keeps underscores, like the allow-rule name above, and differs from
            // its description entry.
            return ResourceManager.GetString("Firewall_Inbound_Rule_Name", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Firewall rule.
    /// </summary>
    public static string Firewall_Rule {
        get {
            return ResourceManager.GetString("Firewall_Rule", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Firewall Rule Configured.
    /// </summary>
    public static string Firewall_Rule_Configured {
        get {
            return ResourceManager.GetString("Firewall_Rule_Configured", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to first.
    /// </summary>
    public static string first {
        get {
            return ResourceManager.GetString("first", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to First Enrollment.
    /// </summary>
    public static string First_Enrollment {
        get {
            return ResourceManager.GetString("First_Enrollment", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to First Name.
    /// </summary>
    public static string First_Name {
        get {
            return ResourceManager.GetString("First_Name", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to First or lastname name.
    /// </summary>
    public static string First_or_lastname_name {
        get {
            return ResourceManager.GetString("First_or_lastname_name", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to First semester exam.
    /// </summary>
    public static string First_semester_exam {
        get {
            return ResourceManager.GetString("First_semester_exam", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Fix Action Not Configured.
    /// </summary>
    public static string Fix_Action_Not_Configured {
        get {
            return ResourceManager.GetString("Fix_Action_Not_Configured", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to For.
    /// </summary>
    public static string For {
        get {
            return ResourceManager.GetString("For", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to For any questions, please contact {0}.
    /// </summary>
    public static string For_any_questions__please_contact__0__ {
        get {
            // {0} is the only argument, the contact shown in the message.
            return ResourceManager.GetString("For_any_questions__please_contact__0__", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Forecast - Control by End of Campaign.
    /// </summary>
    public static string Forecast___Control_by_End_of_Campaign {
        get {
            return ResourceManager.GetString("Forecast___Control_by_End_of_Campaign", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Forecast and control.
    /// </summary>
    public static string Forecast_and_control {
        get {
            return ResourceManager.GetString("Forecast_and_control", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Four Point (Alpha); Grading - A+, A, A-, B+, B, B-, C+, C, C-, D+, D, F.
    /// </summary>
    public static string Four_Point_Alpha_Grading__A__A___B___B__B___C___C__C___D___D__F_ {
        get {
            // The long twelve-letter scale and the five-letter scale below differ only in their
            // texts. Both keys collapse punctuation to underscores, so pick by the full name.
            return ResourceManager.GetString("Four_Point_Alpha_Grading__A__A___B___B__B___C___C__C___D___D__F_", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Four Point (Alpha)  Grading - A, B, C, D, F.
    /// </summary>
    public static string Four_Point_Alpha_Grading__A__B__C__D__F_ {
        get {
            return ResourceManager.GetString("Four_Point_Alpha_Grading__A__B__C__D__F_", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Free.
    /// </summary>
    public static string Free {
        get {
            return ResourceManager.GetString("Free", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Free website.
    /// </summary>
    public static string Free_website {
        get {
            return ResourceManager.GetString("Free_website", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to French.
    /// </summary>
    public static string French {
        get {
            return ResourceManager.GetString("French", resourceCulture);
        }
    }
    
    /// <summary>
    /// Returns the short day label stored under "Fri" for the current culture. It sits beside
    /// Friday so the short and long forms can be translated separately.
    /// </summary>
    public static string Fri {
        get {
            return ResourceManager.GetString("Fri", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Friday.
    /// </summary>
    public static string Friday {
        get {
            return ResourceManager.GetString("Friday", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to From.
    /// </summary>
    public static string From {
        get {
            return ResourceManager.GetString("From", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Fula.
    /// </summary>
    public static string Fula {
        get {
            return ResourceManager.GetString("Fula", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Fulfilled.
    /// </summary>
    public static string Fulfilled {
        get {
            return ResourceManager.GetString("Fulfilled", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Fulfilling.
    /// </summary>
    public static string Fulfilling {
        get {
            return ResourceManager.GetString("Fulfilling", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Fulfillment method &apos;{0}&apos; is not implemented.
    /// </summary>
    public static string Fulfillment_method__0__is_not_implemented_ {
        get {
            // {0} is the only argument, shown inside single quotes.
            return ResourceManager.GetString("Fulfillment_method__0__is_not_implemented_", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Full Data Control.
    /// </summary>
    public static string Full_Data_Control {
        get {
            return ResourceManager.GetString("Full_Data_Control", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Full Name.
    /// </summary>
    public static string Full_Name {
        get {
            return ResourceManager.GetString("Full_Name", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Fundamental School.
    /// </summary>
    public static string Fundamental_School {
        get {
            return ResourceManager.GetString("Fundamental_School", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Fundraising.
    /// </summary>
    public static string Fundraising {
        get {
            return ResourceManager.GetString("Fundraising", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Galileo High school.
    /// </summary>
    public static string Galileo_High_school {
        get {
            return ResourceManager.GetString("Galileo_High_school", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Gathering {0} data...  .
    /// </summary>
    public static string Gathering__0__data____ {
        get {
            // {0} is the only argument, inserted before "data".
            return ResourceManager.GetString("Gathering__0__data____", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to GDPR Compliant.
    /// </summary>
    public static string GDPR_Compliant {
        get {
            return ResourceManager.GetString("GDPR_Compliant", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Email service provider's in license must be compliant with GDPR.
    /// </summary>
    public static string GDPR_Tooltip {
        get {
            return ResourceManager.GetString("GDPR_Tooltip", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Gender.
    /// </summary>
    public static string Gender {
        get {
            return ResourceManager.GetString("Gender", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Gender.
    /// </summary>
    public static string Gender_Label {
        get {
            // This has the same English text as Gender but a separate key, so each can be
            // translated differently depending on context.
            return ResourceManager.GetString("Gender_Label", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to General.
    /// </summary>
    public static string General {
        get {
            return ResourceManager.GetString("General", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to General Average.
    /// </summary>
    public static string General_Average {
        get {
            return ResourceManager.GetString("General_Average", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to General Averages.
    /// </summary>
    public static string General_Averages {
        get {
            return ResourceManager.GetString("General_Averages", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to General Avg.
    /// </summary>
    public static string General_Avg {
        get {
            return ResourceManager.GetString("General_Avg", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to General Avg 1st Trimester.
    /// </summary>
    public static string General_Avg_1st_Trimester {
        get {
            return ResourceManager.GetString("General_Avg_1st_Trimester", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to General Avg 2nd Trimester.
    /// </summary>
    public static string General_Avg_2nd_Trimester {
        get {
            return ResourceManager.GetString("General_Avg_2nd_Trimester", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to General Avg 3rd Trimester.
    /// </summary>
    public static string General_Avg_3rd_Trimester {
        get {
            return ResourceManager.GetString("General_Avg_3rd_Trimester", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Generate Planning.
    /// </summary>
    public static string Generate_Planning {
        get {
            return ResourceManager.GetString("Generate_Planning", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Generate Report Cards.
    /// </summary>
    public static string Generate_Report_Cards {
        get {
            return ResourceManager.GetString("Generate_Report_Cards", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Generated Schedule.
    /// </summary>
    public static string Generated_Schedule {
        get {
            return ResourceManager.GetString("Generated_Schedule", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Generating enrollments to .
    /// </summary>
    public static string Generating_enrollments_to_ {
        // The value ends in a space so a caller can append a name directly. Trimming the resource
        // value would join the words together.
        get {
            return ResourceManager.GetString("Generating_enrollments_to_", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Generating enrolls ..  .
    /// </summary>
    public static string Generating_enrolls____ {
        get {
            return ResourceManager.GetString("Generating_enrolls____", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Generating payments for .
    /// </summary>
    public static string Generating_payments_for_ {
        // The value ends with a trailing space for the same reason as the enrollments text above,
        // so callers can append a name.
        get {
            return ResourceManager.GetString("Generating_payments_for_", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Geography.
    /// </summary>
    public static string Geography {
        get {
            return ResourceManager.GetString("Geography", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Geometry.
    /// </summary>
    public static string Geometry {
        get {
            return ResourceManager.GetString("Geometry", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Get more out of galneTra.
    /// </summary>
    public static string Get_more_out_of_galneTra {
        get {
            return ResourceManager.GetString("Get_more_out_of_galneTra", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Get Started.
    /// </summary>
    public static string Get_Started {
        get {
            return ResourceManager.GetString("Get_Started", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Get started with galneTra.
    /// </summary>
    public static string Get_started_with_galneTra {
        get {
            return ResourceManager.GetString("Get_started_with_galneTra", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Gifts.
    /// </summary>
    public static string Gifts {
        get {
            return ResourceManager.GetString("Gifts", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Good.
    /// </summary>
    public static string Good {
        get {
            return ResourceManager.GetString("Good", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to GPA.
    /// </summary>
    public static string Gpa {
        get {
            return ResourceManager.GetString("Gpa", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Grade.
    /// </summary>
    public static string Grade {
        get {
            return ResourceManager.GetString("Grade", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Grade evaluations.
    /// </summary>
    public static string Grade_evaluations {
        get {
            return ResourceManager.GetString("Grade_evaluations", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Grade examinations assigned to you.
    /// </summary>
    public static string Grade_examinations_assigned_to_you {
        get {
            return ResourceManager.GetString("Grade_examinations_assigned_to_you", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Grade Calculus.
    /// </summary>
    public static string GradeCalculus {
        get {
            return ResourceManager.GetString("GradeCalculus", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Graded by.
    /// </summary>
    public static string Graded_by {
        get {
            return ResourceManager.GetString("Graded_by", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Graded on.
    /// </summary>
    public static string Graded_on {
        get {
            return ResourceManager.GetString("Graded_on", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Grade scale.
    /// </summary>
    public static string GradeScale {
        get {
            return ResourceManager.GetString("GradeScale", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Grading system.
    /// </summary>
    public static string GradingSystem {
        get {
            return ResourceManager.GetString("GradingSystem", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Graduate.
    /// </summary>
    public static string Graduate {
        get {
            return ResourceManager.GetString("Graduate", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Group.
    /// </summary>
    public static string Group {
        get {
            return ResourceManager.GetString("Group", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Group Code.
    /// </summary>
    public static string Group_Code {
        get {
            return ResourceManager.GetString("Group_Code", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Group Description.
    /// </summary>
    public static string Group_Description {
        get {
            return ResourceManager.GetString("Group_Description", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Group Income Percentage.
    /// </summary>
    public static string Group_Income_Percentage {
        get {
            return ResourceManager.GetString("Group_Income_Percentage", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Group is busy.
    /// </summary>
    public static string Group_is_busy {
        get {
            return ResourceManager.GetString("Group_is_busy", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Group name can not be empty.
    /// </summary>
    public static string Group_name_can_not_be_empty {
        get {
            return ResourceManager.GetString("Group_name_can_not_be_empty", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Group not found.
    /// </summary>
    public static string Group_not_found {
        get {
            return ResourceManager.GetString("Group_not_found", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Group with same code exists for this track.
    /// </summary>
    public static string Group_with_same_code_exists_for_this_track {
        get {
            return ResourceManager.GetString("Group_with_same_code_exists_for_this_track", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Group with same name and level exist . Please chose another name..
    /// </summary>
    public static string Group_with_same_name_and_level_exist__Please_chose_another_name_ {
        get {
            return ResourceManager.GetString("Group_with_same_name_and_level_exist__Please_chose_another_name_", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Attendances.
    /// </summary>
    public static string GroupAttendanceViewModel_Attendances {
        get {
            return ResourceManager.GetString("GroupAttendanceViewModel_Attendances", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Group&apos;s bills deleted successfully.
    /// </summary>
    public static string GroupBills_deleted_successfully {
        get {
            return ResourceManager.GetString("GroupBills_deleted_successfully", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Can not create a group with same name..
    /// </summary>
    public static string GroupCanNotCreateWithDuplicateNameRule {
        get {
            return ResourceManager.GetString("GroupCanNotCreateWithDuplicateNameRule", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Can not create a class with same name..
    /// </summary>
    public static string GroupCanNotCreateWithDuplicateNumberRule {
        get {
            return ResourceManager.GetString("GroupCanNotCreateWithDuplicateNumberRule", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Cannot delete a group that have active enrollment service..
    /// </summary>
    public static string GroupCanNotDeleteWithActiveEnrollmentsRule {
        get {
            return ResourceManager.GetString("GroupCanNotDeleteWithActiveEnrollmentsRule", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Group capacity cannot be exceeded..
    /// </summary>
    public static string GroupCapacityNotExceededRule {
        get {
            return ResourceManager.GetString("GroupCapacityNotExceededRule", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Billing plans allow students to pay for their courses in installments.
    ///
    ///When enrolling, a student can choose a billing plan that best suits them. 
    ///Some can chose to pay in full, others in monthly, quarterly or yearly installments.
    /// </summary>
    public static string GroupInvoicesViewModel_GroupInvoicesViewModel_Billing_plans_allow_students_to_pay_for_their_courses_in_installments__0_When_enrolling__a_student_can_choose_a_billing_plan_that_best_suit_them__1_Some_can_chose_to_pay_in_full__others_in_monthly__quarterly_or_yearly_installments__2_ {
        get {
            // The placeholders in the key name do not appear in the text shown in the summary,
            // which holds real line breaks instead. Go by the stored text when deciding whether to
            // call string.Format on it.
            return ResourceManager.GetString("GroupInvoicesViewModel_GroupInvoicesViewModel_Billing_plans_allow_students_to_pay_for_their_courses_in_installments__0_When_enrolling__a_student_can_choose_a_billing_plan_that_best_suit_them__1_Some_can_chose_to_pay_in_full__others_in_monthly__quarterly_or_yearly_installments__2_", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Group name can not be empty..
    /// </summary>
    public static string GroupNameCanNotBeEmptyRule {
        get {
            return ResourceManager.GetString("GroupNameCanNotBeEmptyRule", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Please enter a valid class code.
    /// </summary>
    public static string GroupNumberValidator_enter_a_valid_code {
        get {
            return ResourceManager.GetString("GroupNumberValidator_enter_a_valid_code", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Group payment plan.
    /// </summary>
    public static string GroupPaymentPlan {
        get {
            return ResourceManager.GetString("GroupPaymentPlan", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Can not create a billing plan with same name for the same class..
    /// </summary>
    public static string GroupPaymentPlanCanNotCreateWithDuplicateNameRule {
        get {
            return ResourceManager.GetString("GroupPaymentPlanCanNotCreateWithDuplicateNameRule", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Groups.
    /// </summary>
    public static string Groups {
        get {
            return ResourceManager.GetString("Groups", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Groups taught.
    /// </summary>
    public static string Groups_taught {
        get {
            return ResourceManager.GetString("Groups_taught", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Can not delete group, because {0} students are currently enrolled to it..
    /// </summary>
    public static string GroupsService_Can_not_delete_group__because__0__students_are_currently_enrolled_to_it_ {
        get {
            // {0} is the count of enrolled students shown in the message.
            return ResourceManager.GetString("GroupsService_Can_not_delete_group__because__0__students_are_currently_enrolled_to_it_", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Guardian Space.
    /// </summary>
    public static string Guardian_Space {
        get {
            return ResourceManager.GetString("Guardian_Space", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Gynecology.
    /// </summary>
    public static string Gynecology {
        get {
            return ResourceManager.GetString("Gynecology", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to has been de-registered from {0}, effective on {1}..
    /// </summary>
    public static string has_been_de_registered_from__0__effective_on__1__ {
        get {
            // The text starts in lower case because it continues a sentence that begins with a
            // name. It takes two arguments, {0} and {1}.
            return ResourceManager.GetString("has_been_de_registered_from__0__effective_on__1__", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Has not completed any level yet!.
    /// </summary>
    public static string Has_not_completed_any_level_yet_ {
        get {
            return ResourceManager.GetString("Has_not_completed_any_level_yet_", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Has paid all fees due to the school for the current school year.
    /// </summary>
    public static string Has_paid_all_fees_due_to_the_school_for_the_current_school_year_ {
        get {
            return ResourceManager.GetString("Has_paid_all_fees_due_to_the_school_for_the_current_school_year_", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Haven&apos;t Completed  ({0}).
    /// </summary>
    public static string Haven_t_Completed__0_ {
        get {
            // {0} is the only argument. It is shown inside the parentheses after the label.
            return ResourceManager.GetString("Haven_t_Completed__0_", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Head Teacher.
    /// </summary>
    public static string Head_Teacher {
        get {
            return ResourceManager.GetString("Head_Teacher", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Header Row.
    /// </summary>
    public static string Header_Row {
        get {
            return ResourceManager.GetString("Header_Row", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Hello.
    /// </summary>
    public static string Hello {
        get {
            return ResourceManager.GetString("Hello", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Here is the generated schedule for the selected classes and time limits.
    /// </summary>
    public static string Here_is_the_generated_schedule_for_the_selected_classes_and_time_limits {
        get {
            return ResourceManager.GetString("Here_is_the_generated_schedule_for_the_selected_classes_and_time_limits", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Hereby certifies that the person:.
    /// </summary>
    public static string Hereby_certifies_that_the_person_ {
        get {
            return ResourceManager.GetString("Hereby_certifies_that_the_person_", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Hide Rank.
    /// </summary>
    public static string Hide_Rank {
        get {
            // The lookup key is "Hide Rank" with a space, not the property name. Renaming the
            // property leaves the key unchanged, and the key must match the resource entry
            // exactly, or GetString finds nothing and returns null.
            return ResourceManager.GetString("Hide Rank", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to High.
    /// </summary>
    public static string High {
        get {
            return ResourceManager.GetString("High", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to High School.
    /// </summary>
    public static string High_School {
        get {
            return ResourceManager.GetString("High_School", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Highest Average.
    /// </summary>
    public static string Highest_Average {
        get {
            return ResourceManager.GetString("Highest_Average", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to History.
    /// </summary>
    public static string History {
        get {
            return ResourceManager.GetString("History", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Holidays.
    /// </summary>
    public static string Holidays {
        get {
            return ResourceManager.GetString("Holidays", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Holidays are days when the school is closed. You can add, edit, or delete holidays here..
    /// </summary>
    public static string Holidays_are_days_when_the_school_is_closed__You_can_add__edit_or_delete_holidays_here_ {
        get {
            return ResourceManager.GetString("Holidays_are_days_when_the_school_is_closed__You_can_add__edit_or_delete_holidays_here_", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Homework.
    /// </summary>
    public static string Homework {
        get {
            return ResourceManager.GetString("Homework", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Honor Roll.
    /// </summary>
    public static string Honor_Roll {
        get {
            return ResourceManager.GetString("Honor_Roll", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Hosted by galneTra.
    /// </summary>
    public static string Hosted_by_galneTra {
        get {
            return ResourceManager.GetString("Hosted_by_galneTra", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Hourly rate.
    /// </summary>
    public static string Hourly_rate {
        get {
            return ResourceManager.GetString("Hourly_rate", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Hourly rate:  {0}  {1} Time(s) * {2} = {3}  -  (With Registration and Social Package of {4} Time(s)) × {5} TL = {6}.
    /// </summary>
    public static string Hourly_rate_0__1_Time____2___3__1__4____5___1__6_ {
        get {
            // This is a format string with seven arguments, {0} to {6}. {1} is used three times,
            // so one value repeats in each spot. The call must supply at least seven arguments, or
            // string.Format throws FormatException.
            return ResourceManager.GetString("Hourly_rate_0__1_Time____2___3__1__4____5___1__6_", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Hours of Absence.
    /// </summary>
    public static string Hours_of_Absence {
        get {
            return ResourceManager.GetString("Hours_of_Absence", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Hours Rate.
    /// </summary>
    public static string Hours_Rate {
        get {
            return ResourceManager.GetString("Hours_Rate", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Hours Taught.
    /// </summary>
    public static string Hours_Taught {
        get {
            return ResourceManager.GetString("Hours_Taught", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Hours Worked.
    /// </summary>
    public static string Hours_Worked {
        get {
            return ResourceManager.GetString("Hours_Worked", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Computer Engineer.
    /// </summary>
    public static string HrService_Computer_Engineer {
        get {
            return ResourceManager.GetString("HrService_Computer_Engineer", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Doctorate in Mathematics.
    /// </summary>
    public static string HrService_Doctorate_in_Mathematics {
        get {
            return ResourceManager.GetString("HrService_Doctorate_in_Mathematics", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Master In English.
    /// </summary>
    public static string HrService_Master_In_English {
        get {
            return ResourceManager.GetString("HrService_Master_In_English", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to successfully.
    /// </summary>
    public static string HttpExtensions_successfully_ {
        get {
            return ResourceManager.GetString("HttpExtensions_successfully_", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Human Resource Management.
    /// </summary>
    public static string Human_Resource_Management {
        get {
            return ResourceManager.GetString("Human_Resource_Management", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Hundred Point ({0}) Numerical Grading.
    /// </summary>
    public static string Hundred_Point__0__Numerical_Grading {
        get {
            // {0} is the only argument. It goes inside the parentheses of the displayed name.
            return ResourceManager.GetString("Hundred_Point__0__Numerical_Grading", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Hundred Point Numerical Grading in X.XX.
    /// </summary>
    public static string Hundred_Point_Numerical_Grading {
        get {
            // "X.XX" is literal text, not a placeholder, so this value needs no format arguments.
            return ResourceManager.GetString("Hundred_Point_Numerical_Grading", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to ID Number.
    /// </summary>
    public static string ID_Number {
        get {
            return ResourceManager.GetString("ID_Number", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Student | Parent&apos;s ID.
    /// </summary>
    public static string identity {
        get {
            return ResourceManager.GetString("identity", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Identity Number.
    /// </summary>
    public static string Identity_Number {
        get {
            return ResourceManager.GetString("Identity_Number", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to If no activity is selected, this mean all activities can happen in this room.
    /// </summary>
    public static string If_no_activity_is_selected__this_mean_all_activities_can_happen_in_this_room {
        get {
            return ResourceManager.GetString("If_no_activity_is_selected__this_mean_all_activities_can_happen_in_this_room", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to If the problem persists please contact us at.
    /// </summary>
    public static string If_the_problem_persists_please_contact_us_at_ {
        get {
            return ResourceManager.GetString("If_the_problem_persists_please_contact_us_at_", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to If you have any questions concerning this invoice, contact us at {0}.
    /// </summary>
    public static string If_you_have_any_questions_concerning_this_invoice_contact_us_at__0__ {
        get {
            // {0} is the only argument, the contact shown in the invoice message.
            return ResourceManager.GetString("If_you_have_any_questions_concerning_this_invoice_contact_us_at__0__", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Immunology.
    /// </summary>
    public static string Immunology {
        get {
            return ResourceManager.GetString("Immunology", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Import.
    /// </summary>
    public static string Import {
        get {
            return ResourceManager.GetString("Import", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Import From Excel.
    /// </summary>
    public static string Import_From_Excel {
        get {
            return ResourceManager.GetString("Import_From_Excel", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Import my data.
    /// </summary>
    public static string Import_my_data {
        get {
            return ResourceManager.GetString("Import_my_data", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Import Result.
    /// </summary>
    public static string Import_Result {
        get {
            return ResourceManager.GetString("Import_Result", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Import Your Excel Data.
    /// </summary>
    public static string Import_Your_Excel_Data {
        get {
            return ResourceManager.GetString("Import_Your_Excel_Data", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Import your existing students from excel sheet.
    /// </summary>
    public static string Import_your_existing_students_from_excel_sheet {
        get {
            return ResourceManager.GetString("Import_your_existing_students_from_excel_sheet", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Imported Items.
    /// </summary>
    public static string Imported_items {
        get {
            return ResourceManager.GetString("Imported_items", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Importing: {0}..
    /// </summary>
    public static string Importing__0_ {
        get {
            // {0} is the only argument, the item being imported.
            return ResourceManager.GetString("Importing__0_", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Importing students ...  .
    /// </summary>
    public static string Importing_students____ {
        get {
            return ResourceManager.GetString("Importing_students____", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Included payments can&apos;t be edited or deleted until the transfer is completed..
    /// </summary>
    public static string Included_payments_can_t_be_edited_or_deleted_until_the_transfer_is_completed_ {
        get {
            return ResourceManager.GetString("Included_payments_can_t_be_edited_or_deleted_until_the_transfer_is_completed_", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Included Salaries.
    /// </summary>
    public static string Included_Salaries {
        get {
            return ResourceManager.GetString("Included_Salaries", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Including country&apos;s, ministry&apos;s, and school&apos;s headers. Customizable for consistent, professional output..
    /// </summary>
    public static string Including_country__ministry__and_school_headers__Customizable_for_consistent__professional_output_ {
        get {
            return ResourceManager.GetString("Including_country__ministry__and_school_headers__Customizable_for_consistent__professional_output_", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Income.
    /// </summary>
    public static string Income {
        get {
            return ResourceManager.GetString("Income", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Incomes.
    /// </summary>
    public static string Incomes {
        get {
            return ResourceManager.GetString("Incomes", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Industrial Engineering.
    /// </summary>
    public static string Industrial_Engineering {
        get {
            return ResourceManager.GetString("Industrial_Engineering", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to installing ....
    /// </summary>
    public static string installing____ {
        get {
            return ResourceManager.GetString("installing____", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Installment.
    /// </summary>
    public static string Installment {
        get {
            return ResourceManager.GetString("Installment", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Installment Description.
    /// </summary>
    public static string Installment_Description {
        get {
            return ResourceManager.GetString("Installment_Description", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Can not pay more than fee amount.
    /// </summary>
    public static string InstallmentService_Can_not_pay_more_than_fee_amount {
        get {
            return ResourceManager.GetString("InstallmentService_Can_not_pay_more_than_fee_amount", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Reference Number Already Exist.
    /// </summary>
    public static string InstallmentService_Reference_Number_already_exist {
        get {
            return ResourceManager.GetString("InstallmentService_Reference_Number_already_exist", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Institute.
    /// </summary>
    public static string Institute {
        get {
            return ResourceManager.GetString("Institute", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Institution.
    /// </summary>
    public static string Institution {
        get {
            return ResourceManager.GetString("Institution", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Insufficient.
    /// </summary>
    public static string Insufficient {
        get {
            return ResourceManager.GetString("Insufficient", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Insufficient SMS credits.
    /// </summary>
    public static string Insufficient_SMS_credits {
        get {
            return ResourceManager.GetString("Insufficient_SMS_credits", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Insurance.
    /// </summary>
    public static string Insurance {
        get {
            return ResourceManager.GetString("Insurance", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Internet.
    /// </summary>
    public static string Internet {
        get {
            return ResourceManager.GetString("Internet", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Internet...  .
    /// </summary>
    public static string Internet____ {
        get {
            return ResourceManager.GetString("Internet____", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to INTERNET_IP:  .
    /// </summary>
    public static string INTERNET_IP___ {
        get {
            return ResourceManager.GetString("INTERNET_IP___", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Invalid email or password.
    /// </summary>
    public static string Invalid_email_or_password {
        get {
            return ResourceManager.GetString("Invalid_email_or_password", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Invalid number.
    /// </summary>
    public static string Invalid_number {
        get {
            return ResourceManager.GetString("Invalid_number", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Invalid number format.
    /// </summary>
    public static string Invalid_number_format {
        get {
            return ResourceManager.GetString("Invalid_number_format", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Invalid path.
    /// </summary>
    public static string Invalid_path {
        get {
            return ResourceManager.GetString("Invalid_path", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Insufficient inventory quantity for product &apos;{0}&apos; in account &apos;{1}&apos;. Required: {2}, Available: {3}.
    /// </summary>
    public static string InvenInsufficient_inventory_quantity_for_product__0__in_account__1___2_Required___3___Available___4_ {
        get {
            // The text takes four arguments, {0} to {3}: product, account, required quantity and
            // available quantity. Go by the placeholders in the text, not the numbers in the
            // property name.
            return ResourceManager.GetString("InvenInsufficient_inventory_quantity_for_product__0__in_account__1___2_Required___3___Available___4_", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Invoice Description.
    /// </summary>
    public static string Invoice_Description {
        get {
            return ResourceManager.GetString("Invoice_Description", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Invoice is fully paid.
    /// </summary>
    public static string Invoice_is_fully_paid_ {
        get {
            return ResourceManager.GetString("Invoice_is_fully_paid_", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Invoice payments will go to their respective linked accounting books..
    /// </summary>
    public static string Invoice_payments_will_go_to_their_respective_linked_accounting_books_ {
        get {
            return ResourceManager.GetString("Invoice_payments_will_go_to_their_respective_linked_accounting_books_", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Invoice saved successfully.
    /// </summary>
    public static string Invoice_saved_successfully_ {
        get {
            return ResourceManager.GetString("Invoice_saved_successfully_", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Invoice due date can not be outside campaign..
    /// </summary>
    public static string InvoiceDueDateCanNotBeOutsideCampaignRule {
        get {
            return ResourceManager.GetString("InvoiceDueDateCanNotBeOutsideCampaignRule", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Invoice requires account book to accept invoices..
    /// </summary>
    public static string InvoiceRequiresAccountBookToAcceptInvoicesRule {
        get {
            return ResourceManager.GetString("InvoiceRequiresAccountBookToAcceptInvoicesRule", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Invoices Amount.
    /// </summary>
    public static string Invoices_Amount {
        get {
            return ResourceManager.GetString("Invoices_Amount", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Invoices Paid.
    /// </summary>
    public static string Invoices_Paid {
        get {
            return ResourceManager.GetString("Invoices_Paid", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Is admitted to  &apos;{0}&apos;.
    /// </summary>
    public static string Is_admitted_to__0_ {
        get {
            // {0} is the only argument. The single quotes around it are part of the text.
            return ResourceManager.GetString("Is_admitted_to__0_", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Is currently enrolled on a different section.
    /// </summary>
    public static string Is_currently_enrolled_on_a_different_section {
        get {
            return ResourceManager.GetString("Is_currently_enrolled_on_a_different_section", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Is enrolled to a different track.
    /// </summary>
    public static string Is_enrolled_to_a_different_track {
        get {
            return ResourceManager.GetString("Is_enrolled_to_a_different_track", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Is not currently enrolled to  -{1}-.
    /// </summary>
    public static string Is_not_currently_enrolled_to__1__ {
        get {
            // The text uses only {1}, so formatting needs two arguments. Index 0 is supplied but
            // never shown, and passing one argument throws FormatException.
            return ResourceManager.GetString("Is_not_currently_enrolled_to__1__", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Is not enrolled to any group.
    /// </summary>
    public static string Is_not_enrolled_to_any_group_ {
        get {
            return ResourceManager.GetString("Is_not_enrolled_to_any_group_", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Is regularly enrolled in the following program.
    /// </summary>
    public static string Is_regularly_enrolled_in_the_following_program_ {
        get {
            return ResourceManager.GetString("Is_regularly_enrolled_in_the_following_program_", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Is required.
    /// </summary>
    public static string Is_required {
        get {
            return ResourceManager.GetString("Is_required", resourceCulture);
        }
    }
}
