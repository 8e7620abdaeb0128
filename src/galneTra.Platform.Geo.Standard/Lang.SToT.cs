/*
 * Each localized text is exposed as a static read-only string property. Its getter asks the shared
 * ResourceManager for one fixed key and passes the shared resourceCulture. No property keeps its
 * result, so every read does a new lookup, and changing resourceCulture between two reads can make
 * the same property return texts in different languages. The key is usually the property name, but
 * where the key holds spaces or punctuation, the property name has an underscore for each such
 * character. Filling placeholders is left to callers, which pass the returned text to a formatting
 * call; nothing here formats or checks a text.
 */
namespace galneTra.Platform.Geo.Standard {
    public partial class Lang {
        
        /// <summary>
        /// The key "SMS Delivered:" differs from the property name because its space and colon each
        /// became an underscore: "SMS", space, "Delivered", colon gives SMS_Delivered_. Renaming
        /// the property leaves the lookup unchanged. Editing the string literal breaks it unless
        /// the resource entry is renamed to match.
        /// </summary>
        public static string SMS_Delivered_ {
            get {
                // When no culture in the fallback chain holds this key, ResourceManager.GetString
                // returns null rather than throwing. Code that concatenates the result or calls a
                // method on it has to allow for that null.
                return ResourceManager.GetString("SMS Delivered:", resourceCulture);
            }
        }
        
        /// <summary>
        /// The key matches the property name exactly, including its mixed case. ResourceManager
        /// compares keys case-sensitively unless its IgnoreCase flag is set, so an entry stored as
        /// "sms_delivery" would not be found by this getter.
        /// </summary>
        public static string Sms_Delivery {
            get {
                return ResourceManager.GetString("Sms_Delivery", resourceCulture);
            }
        }
        
        /// <summary>
        /// The trailing underscore is part of the key itself here, not a replaced character, so the
        /// resource entry must also end with an underscore to be found.
        /// </summary>
        public static string Sms_details_are_empty_ {
            get {
                return ResourceManager.GetString("Sms_details_are_empty_", resourceCulture);
            }
        }
        
        /// <summary>
        /// This key and the SMS_packs key below share a long prefix, but they are separate entries.
        /// Editing one text in a resource file leaves the other unchanged.
        /// </summary>
        public static string SMS_messages_to_students__parents_and_school_staff {
            get {
                return ResourceManager.GetString("SMS_messages_to_students__parents_and_school_staff", resourceCulture);
            }
        }
        
        /// <summary>
        /// Only the key string decides which entry is returned, so this getter and the one above
        /// stay independent even if their texts read almost the same.
        /// </summary>
        public static string SMS_packs_to_send_SMS_messages_to_students__parents_and_school_staff {
            get {
                return ResourceManager.GetString("SMS_packs_to_send_SMS_messages_to_students__parents_and_school_staff", resourceCulture);
            }
        }
        
        public static string Sms_Providers {
            get {
                return ResourceManager.GetString("Sms_Providers", resourceCulture);
            }
        }
        
        /// <summary>
        /// The key's numbering suggests one format item. If the stored text holds one, a caller
        /// fills it with string.Format: formatting it with a recipient such as "0612" gives the
        /// text with "0612" in place of the item. The getter returns the unformatted text.
        /// </summary>
        public static string Sms_sent_to__0__successfully_ {
            get {
                return ResourceManager.GetString("Sms_sent_to__0__successfully_", resourceCulture);
            }
        }
        
        /// <summary>
        /// Only the text is returned. Putting the failure detail into it is the caller's job,
        /// through a formatting call with as many arguments as the stored text has format items.
        /// </summary>
        public static string SmsService_Enqueue_Failed_to_enqueue_job_for_sms_delivery__0__ {
            get {
                return ResourceManager.GetString("SmsService_Enqueue_Failed_to_enqueue_job_for_sms_delivery__0__", resourceCulture);
            }
        }
        
        /// <summary>
        /// This key and the SmsService_Parse key below map to different entries even though their
        /// wording differs only in the prefix. Each can be translated separately, and a missing
        /// translation of one does not affect the other.
        /// </summary>
        public static string SmsService_IsValidNumber_Error_parsing_phone_number {
            get {
                return ResourceManager.GetString("SmsService_IsValidNumber_Error_parsing_phone_number", resourceCulture);
            }
        }
        
        public static string SmsService_Parse_Error_parsing_phone_number {
            get {
                return ResourceManager.GetString("SmsService_Parse_Error_parsing_phone_number", resourceCulture);
            }
        }
        
        /// <summary>
        /// Single-word keys like this one match the property name exactly, so the entry name and
        /// the identifier must stay spelled the same for lookups to succeed.
        /// </summary>
        public static string Snacks {
            get {
                return ResourceManager.GetString("Snacks", resourceCulture);
            }
        }
        
        public static string Software_Engineering {
            get {
                return ResourceManager.GetString("Software_Engineering", resourceCulture);
            }
        }
        
        /// <summary>
        /// If the stored text carries four format items numbered 0 to 3, string.Format needs at
        /// least four arguments. Passing three throws FormatException, while a fifth argument is
        /// simply ignored.
        /// </summary>
        public static string Solvents__0____1____2__or__3__is_required_ {
            get {
                return ResourceManager.GetString("Solvents__0____1____2__or__3__is_required_", resourceCulture);
            }
        }
        
        /// <summary>
        /// The key "Something went wrong" contains spaces, so it cannot equal the property name.
        /// Searches for the identifier in resource files will not find this entry; search for the
        /// quoted key instead.
        /// </summary>
        public static string Something_went_wrong {
            get {
                return ResourceManager.GetString("Something went wrong", resourceCulture);
            }
        }
        
        /// <summary>
        /// The double underscore in this key stands where the property-name rule would replace a
        /// period and a space. Whatever characters the key holds, the lookup uses the literal
        /// exactly as written.
        /// </summary>
        public static string Sorry_about_that__Please_try_refreshing_and_contact_us_if_the_problem_persists_ {
            get {
                return ResourceManager.GetString("Sorry_about_that__Please_try_refreshing_and_contact_us_if_the_problem_persists_", resourceCulture);
            }
        }
        
        /// <summary>
        /// Two items are expected here, source then destination, going by the key's numbering.
        /// Swapping the argument order in a caller swaps the two values in the output without any
        /// error.
        /// </summary>
        public static string Source_and_destination_inventory_cultures_do_not_match__Source___0___Destination___1_ {
            get {
                return ResourceManager.GetString("Source_and_destination_inventory_cultures_do_not_match__Source___0___Destination___1_", resourceCulture);
            }
        }
        
        /// <summary>
        /// The key keeps its spaces ("Source BankAccount Account"), so only that exact spelling,
        /// with single spaces and this casing, finds the entry.
        /// </summary>
        public static string Source_BankAccount_Account {
            get {
                return ResourceManager.GetString("Source BankAccount Account", resourceCulture);
            }
        }
        
        public static string South_Africa {
            get {
                return ResourceManager.GetString("South_Africa", resourceCulture);
            }
        }
        
        public static string Special {
            get {
                return ResourceManager.GetString("Special", resourceCulture);
            }
        }
        
        public static string Specialties {
            get {
                return ResourceManager.GetString("Specialties", resourceCulture);
            }
        }
        
        /// <summary>
        /// Specialties_of__0_ and the plain Specialties key above are separate entries. One carries
        /// a placeholder for a caller to fill, and the other is used as returned.
        /// </summary>
        public static string Specialties_of__0_ {
            get {
                return ResourceManager.GetString("Specialties_of__0_", resourceCulture);
            }
        }
        
        public static string Sports {
            get {
                return ResourceManager.GetString("Sports", resourceCulture);
            }
        }
        
        public static string Staff {
            get {
                return ResourceManager.GetString("Staff", resourceCulture);
            }
        }
        
        /// <summary>
        /// Like the other count and rate labels below, this key is stored with spaces, while the
        /// property name uses underscores in their place.
        /// </summary>
        public static string Staff_Absence_Count {
            get {
                return ResourceManager.GetString("Staff Absence Count", resourceCulture);
            }
        }
        
        public static string Staff_Attendance_Rate {
            get {
                return ResourceManager.GetString("Staff Attendance Rate", resourceCulture);
            }
        }
        
        public static string Staff_is_busy {
            get {
                return ResourceManager.GetString("Staff_is_busy", resourceCulture);
            }
        }
        
        public static string Staff_List {
            get {
                return ResourceManager.GetString("Staff_List", resourceCulture);
            }
        }
        
        /// <summary>
        /// Lookups are exact, so Staff_not_found and Staff_not_valide below resolve to separate
        /// texts even though both report a staff problem.
        /// </summary>
        public static string Staff_not_found {
            get {
                return ResourceManager.GetString("Staff_not_found", resourceCulture);
            }
        }
        
        /// <summary>
        /// The key's spelling must be kept exactly as written. Correcting it in the literal without
        /// renaming the resource entry would make this getter return null.
        /// </summary>
        public static string Staff_not_valide {
            get {
                return ResourceManager.GetString("Staff_not_valide", resourceCulture);
            }
        }
        
        public static string Staff_privileges {
            get {
                return ResourceManager.GetString("Staff privileges", resourceCulture);
            }
        }
        
        public static string Staff_Tardiness_Count {
            get {
                return ResourceManager.GetString("Staff Tardiness Count", resourceCulture);
            }
        }
        
        public static string Staff_Tardiness_Rate {
            get {
                return ResourceManager.GetString("Staff Tardiness Rate", resourceCulture);
            }
        }
        
        /// <summary>
        /// Staffs and Staffs_ below are two distinct keys that differ only by a trailing
        /// underscore. Each needs its own entry in every resource file that should translate it.
        /// </summary>
        public static string Staffs {
            get {
                return ResourceManager.GetString("Staffs", resourceCulture);
            }
        }
        
        public static string Staffs_ {
            get {
                return ResourceManager.GetString("Staffs_", resourceCulture);
            }
        }
        
        /// <summary>
        /// The "StaffsView_" prefix is just part of the key string. A single format item is
        /// expected for the name being deleted, if the stored text follows the key.
        /// </summary>
        public static string StaffsView_Are_you_sure_to_delete__0__from_the_database__ {
            get {
                return ResourceManager.GetString("StaffsView_Are_you_sure_to_delete__0__from_the_database__", resourceCulture);
            }
        }
        
        public static string Standard {
            get {
                return ResourceManager.GetString("Standard", resourceCulture);
            }
        }
        
        public static string Start_Date {
            get {
                return ResourceManager.GetString("Start_Date", resourceCulture);
            }
        }
        
        /// <summary>
        /// This text, Start_time_higher_to_end_time, and
        /// The_end_time_must_be_greater_than_the_start_time are three separate keys. A caller picks
        /// one by property, and a translation of one does not fill the others.
        /// </summary>
        public static string Start_date_should_not_be_greater_than_end_date {
            get {
                return ResourceManager.GetString("Start_date_should_not_be_greater_than_end_date", resourceCulture);
            }
        }
        
        public static string Start_Directly_Using_galneTra {
            get {
                return ResourceManager.GetString("Start Directly Using galneTra", resourceCulture);
            }
        }
        
        /// <summary>
        /// The key "Start Row" contains a space, unlike Start_Date and Start_Time around it, which
        /// use underscores. Each must match its entry exactly.
        /// </summary>
        public static string Start_Row {
            get {
                return ResourceManager.GetString("Start Row", resourceCulture);
            }
        }
        
        public static string Start_Time {
            get {
                return ResourceManager.GetString("Start_Time", resourceCulture);
            }
        }
        
        public static string Start_time_higher_to_end_time {
            get {
                return ResourceManager.GetString("Start_time_higher_to_end_time", resourceCulture);
            }
        }
        
        public static string Started {
            get {
                return ResourceManager.GetString("Started", resourceCulture);
            }
        }
        
        public static string Starting {
            get {
                return ResourceManager.GetString("Starting", resourceCulture);
            }
        }
        
        /// <summary>
        /// Worked example of the naming rule: the key "starting ..." has a space and three periods,
        /// four characters that are not valid in an identifier. Each became an underscore, giving
        /// starting____. Starting above is a separate key with different casing and no dots.
        /// </summary>
        public static string starting____ {
            get {
                return ResourceManager.GetString("starting ...", resourceCulture);
            }
        }
        
        /// <summary>
        /// "Starts At" and "Starts On" below are two keys with spaces. Their texts are returned as
        /// stored and are not combined with any date by this getter.
        /// </summary>
        public static string Starts_At {
            get {
                return ResourceManager.GetString("Starts At", resourceCulture);
            }
        }
        
        public static string Starts_On {
            get {
                return ResourceManager.GetString("Starts On", resourceCulture);
            }
        }
        
        public static string Stationary {
            get {
                return ResourceManager.GetString("Stationary", resourceCulture);
            }
        }
        
        /// <summary>
        /// Stopped and Stopping below are independent entries, as are Started and Starting above. A
        /// state label is chosen by the caller reading the matching property.
        /// </summary>
        public static string Stopped {
            get {
                return ResourceManager.GetString("Stopped", resourceCulture);
            }
        }
        
        public static string Stopping {
            get {
                return ResourceManager.GetString("Stopping", resourceCulture);
            }
        }
        
        public static string StripePayment {
            get {
                return ResourceManager.GetString("StripePayment", resourceCulture);
            }
        }
        
        public static string StripeService_CheckoutCompleted_ {
            get {
                return ResourceManager.GetString("StripeService_CheckoutCompleted_", resourceCulture);
            }
        }
        
        /// <summary>
        /// The single-word key Student and the plural Students further down are separate entries,
        /// so a language with different singular and plural forms gets each from its own text.
        /// </summary>
        public static string Student {
            get {
                return ResourceManager.GetString("Student", resourceCulture);
            }
        }
        
        /// <summary>
        /// The key's numbering points to two items: the student first, then the amount. An amount
        /// passed as a number is rendered with the format provider given to string.Format, or with
        /// the current culture if none is given, and that culture can differ from resourceCulture.
        /// </summary>
        public static string Student__0__has__1__in_unpaid_fees_ {
            get {
                return ResourceManager.GetString("Student__0__has__1__in_unpaid_fees_", resourceCulture);
            }
        }
        
        /// <summary>
        /// This text is returned with any placeholder still unfilled. A caller must format it
        /// before showing it, or the raw item marker will appear in the interface.
        /// </summary>
        public static string Student__0__is_not_enrolled_in_any_level_yet_ {
            get {
                return ResourceManager.GetString("Student__0__is_not_enrolled_in_any_level_yet_", resourceCulture);
            }
        }
        
        public static string Student_Account_Statement {
            get {
                return ResourceManager.GetString("Student_Account_Statement", resourceCulture);
            }
        }
        
        public static string STUDENT_CARD {
            get {
                return ResourceManager.GetString("STUDENT_CARD", resourceCulture);
            }
        }
        
        public static string Student_enrolled_in_the_following_program_ {
            get {
                return ResourceManager.GetString("Student_enrolled_in_the_following_program_", resourceCulture);
            }
        }
        
        public static string Student_ID {
            get {
                return ResourceManager.GetString("Student_ID", resourceCulture);
            }
        }
        
        public static string Student_Management {
            get {
                return ResourceManager.GetString("Student_Management", resourceCulture);
            }
        }
        
        /// <summary>
        /// The key names a template for marks sent by text message. Whatever placeholders the
        /// stored text holds must match the arguments the sending code supplies, because a mismatch
        /// surfaces only as FormatException when formatting.
        /// </summary>
        public static string Student_Marks_Send_Sms_Template {
            get {
                return ResourceManager.GetString("Student_Marks_Send_Sms_Template", resourceCulture);
            }
        }
        
        public static string Student_Report_Card {
            get {
                return ResourceManager.GetString("Student_Report_Card", resourceCulture);
            }
        }
        
        public static string Student_Space {
            get {
                return ResourceManager.GetString("Student_Space", resourceCulture);
            }
        }
        
        /// <summary>
        /// If the stored text uses a short date specifier on its second item, as the key suggests,
        /// the caller must pass a DateTime or DateTimeOffset there. The date is written in the
        /// culture of the format provider, not in resourceCulture.
        /// </summary>
        public static string Student_with_account__0__born_on__1_d__already_exists {
            get {
                return ResourceManager.GetString("Student_with_account__0__born_on__1_d__already_exists", resourceCulture);
            }
        }
        
        public static string StudentNumber {
            get {
                return ResourceManager.GetString("StudentNumber", resourceCulture);
            }
        }
        
        public static string Students {
            get {
                return ResourceManager.GetString("Students", resourceCulture);
            }
        }
        
        /// <summary>
        /// The key "Students Absences Count" keeps its spaces and its plural "Students". The entry
        /// name must match that exact spelling.
        /// </summary>
        public static string Students_Absences_Count {
            get {
                return ResourceManager.GetString("Students Absences Count", resourceCulture);
            }
        }
        
        public static string Students_cards_have_been_generated_successfully_ {
            get {
                return ResourceManager.GetString("Students_cards_have_been_generated_successfully_", resourceCulture);
            }
        }
        
        public static string Students_enrolled {
            get {
                return ResourceManager.GetString("Students_enrolled", resourceCulture);
            }
        }
        
        /// <summary>
        /// Students_Enrolled_in__0_ and the Students_enrolled key above differ in casing and in the
        /// trailing placeholder. Both are matched case-sensitively, so they never resolve to each
        /// other.
        /// </summary>
        public static string Students_Enrolled_in__0_ {
            get {
                return ResourceManager.GetString("Students_Enrolled_in__0_", resourceCulture);
            }
        }
        
        public static string Students_enrolled_in_this_class_will_show_up_here {
            get {
                return ResourceManager.GetString("Students_enrolled_in_this_class_will_show_up_here", resourceCulture);
            }
        }
        
        public static string Students_List {
            get {
                return ResourceManager.GetString("Students_List", resourceCulture);
            }
        }
        
        public static string Students_Management {
            get {
                return ResourceManager.GetString("Students Management", resourceCulture);
            }
        }
        
        public static string Students_Reached {
            get {
                return ResourceManager.GetString("Students Reached", resourceCulture);
            }
        }
        
        public static string Students_Tardiness_Count {
            get {
                return ResourceManager.GetString("Students Tardiness Count", resourceCulture);
            }
        }
        
        public static string Students_taught {
            get {
                return ResourceManager.GetString("Students taught", resourceCulture);
            }
        }
        
        public static string Studies_Management {
            get {
                return ResourceManager.GetString("Studies_Management", resourceCulture);
            }
        }
        
        public static string Study_Activities {
            get {
                return ResourceManager.GetString("Study_Activities", resourceCulture);
            }
        }
        
        /// <summary>
        /// Study_Plan looks up "Study Plan" with a space, while Study_Planning below looks up a key
        /// with an underscore. The property names alone do not show which form each key uses.
        /// </summary>
        public static string Study_Plan {
            get {
                return ResourceManager.GetString("Study Plan", resourceCulture);
            }
        }
        
        public static string Study_Planning {
            get {
                return ResourceManager.GetString("Study_Planning", resourceCulture);
            }
        }
        
        public static string Study_Space {
            get {
                return ResourceManager.GetString("Study_Space", resourceCulture);
            }
        }
        
        public static string Study_System {
            get {
                return ResourceManager.GetString("Study System", resourceCulture);
            }
        }
        
        /// <summary>
        /// The key keeps the "StudyPlanning_" prefix before "Attendance", and a caller fills its
        /// one expected placeholder.
        /// </summary>
        public static string StudyPlanning_Attendance__0_ {
            get {
                return ResourceManager.GetString("StudyPlanning_Attendance__0_", resourceCulture);
            }
        }
        
        /// <summary>
        /// Succeeded and Success below are separate keys, so a screen that shows one cannot fall
        /// back to the other's text.
        /// </summary>
        public static string Succeeded {
            get {
                return ResourceManager.GetString("Succeeded", resourceCulture);
            }
        }
        
        public static string Success {
            get {
                return ResourceManager.GetString("Success", resourceCulture);
            }
        }
        
        /// <summary>
        /// The text is returned unformatted, and the value a caller passes to string.Format ends up
        /// inside the returned message verbatim.
        /// </summary>
        public static string Success_your_new_password_is___0_ {
            get {
                return ResourceManager.GetString("Success_your_new_password_is___0_", resourceCulture);
            }
        }
        
        public static string Sum_collected_superior_to_100__of_group_income {
            get {
                return ResourceManager.GetString("Sum_collected_superior_to_100__of_group_income", resourceCulture);
            }
        }
        
        public static string Summary {
            get {
                return ResourceManager.GetString("Summary", resourceCulture);
            }
        }
        
        /// <summary>
        /// Sun and Sunday come from the resource files, not from the culture's DateTimeFormatInfo
        /// day names. Their spelling in any language is whatever the resource entry holds.
        /// </summary>
        public static string Sun {
            get {
                return ResourceManager.GetString("Sun", resourceCulture);
            }
        }
        
        public static string Sunday {
            get {
                return ResourceManager.GetString("Sunday", resourceCulture);
            }
        }
        
        /// <summary>
        /// One placeholder is expected for the supervisor, by the key's numbering. Supervisors
        /// below is an unrelated plain label.
        /// </summary>
        public static string Supervised_by__0_ {
            get {
                return ResourceManager.GetString("Supervised_by__0_", resourceCulture);
            }
        }
        
        public static string Supervisors {
            get {
                return ResourceManager.GetString("Supervisors", resourceCulture);
            }
        }
        
        public static string Support {
            get {
                return ResourceManager.GetString("Support", resourceCulture);
            }
        }
        
        public static string Surgery {
            get {
                return ResourceManager.GetString("Surgery", resourceCulture);
            }
        }
        
        public static string Suspended {
            get {
                return ResourceManager.GetString("Suspended", resourceCulture);
            }
        }
        
        public static string System_Space {
            get {
                return ResourceManager.GetString("System_Space", resourceCulture);
            }
        }
        
        public static string Take_attendance {
            get {
                return ResourceManager.GetString("Take_attendance", resourceCulture);
            }
        }
        
        /// <summary>
        /// These tardiness keys are stored with spaces, like the staff and student variants above.
        /// The count and rate texts are labels only, and no figure is computed here.
        /// </summary>
        public static string Tardiness_Count {
            get {
                return ResourceManager.GetString("Tardiness Count", resourceCulture);
            }
        }
        
        public static string Tardiness_Rate {
            get {
                return ResourceManager.GetString("Tardiness Rate", resourceCulture);
            }
        }
        
        public static string TaskEntry {
            get {
                return ResourceManager.GetString("TaskEntry", resourceCulture);
            }
        }
        
        public static string TaskJob {
            get {
                return ResourceManager.GetString("TaskJob", resourceCulture);
            }
        }
        
        /// <summary>
        /// A short key like Tax names only a label. Any amount or rate shown beside it comes from
        /// the caller.
        /// </summary>
        public static string Tax {
            get {
                return ResourceManager.GetString("Tax", resourceCulture);
            }
        }
        
        public static string Teacher {
            get {
                return ResourceManager.GetString("Teacher", resourceCulture);
            }
        }
        
        public static string Teacher_needed {
            get {
                return ResourceManager.GetString("Teacher needed", resourceCulture);
            }
        }
        
        public static string Teacher_Space {
            get {
                return ResourceManager.GetString("Teacher_Space", resourceCulture);
            }
        }
        
        public static string Teachers {
            get {
                return ResourceManager.GetString("Teachers", resourceCulture);
            }
        }
        
        public static string Technology___Equipment {
            get {
                return ResourceManager.GetString("Technology___Equipment", resourceCulture);
            }
        }
        
        public static string Temporary {
            get {
                return ResourceManager.GetString("Temporary", resourceCulture);
            }
        }
        
        /// <summary>
        /// Ten_Point__0__Numerical_Grading carries a placeholder, and Ten_Point_Numerical_Grading
        /// below has none. Each is its own entry, and the caller decides which one fits.
        /// </summary>
        public static string Ten_Point__0__Numerical_Grading {
            get {
                return ResourceManager.GetString("Ten_Point__0__Numerical_Grading", resourceCulture);
            }
        }
        
        public static string Ten_Point_Numerical_Grading {
            get {
                return ResourceManager.GetString("Ten_Point_Numerical_Grading", resourceCulture);
            }
        }
        
        public static string Term {
            get {
                return ResourceManager.GetString("Term", resourceCulture);
            }
        }
        
        /// <summary>
        /// This key starts with a lowercase "term". Because keys are matched case-sensitively by
        /// default, an entry named "Term_dates_should_be_in_campaign_year" would not be found.
        /// </summary>
        public static string term_dates_should_be_in_campaign_year {
            get {
                return ResourceManager.GetString("term_dates_should_be_in_campaign_year", resourceCulture);
            }
        }
        
        public static string Term_name_should_not_be_empty {
            get {
                return ResourceManager.GetString("Term_name_should_not_be_empty", resourceCulture);
            }
        }
        
        public static string Terminated {
            get {
                return ResourceManager.GetString("Terminated", resourceCulture);
            }
        }
        
        public static string Terminating {
            get {
                return ResourceManager.GetString("Terminating", resourceCulture);
            }
        }
        
        public static string Terms {
            get {
                return ResourceManager.GetString("Terms", resourceCulture);
            }
        }
        
        /// <summary>
        /// The key "terms of use" is lowercase with spaces, unlike Terms above and
        /// TermsOfServiceText below, which are separate entries.
        /// </summary>
        public static string terms_of_use {
            get {
                return ResourceManager.GetString("terms of use", resourceCulture);
            }
        }
        
        public static string TermsOfServiceText {
            get {
                return ResourceManager.GetString("TermsOfServiceText", resourceCulture);
            }
        }
        
        /// <summary>
        /// Test_Sms returns a fixed label. It does not send anything, as every getter here only
        /// reads a resource text.
        /// </summary>
        public static string Test_Sms {
            get {
                return ResourceManager.GetString("Test_Sms", resourceCulture);
            }
        }
        
        public static string Testing_data_added_successfully__you_can_delete_all_data_from_setting_after_you_finished_testing_ {
            get {
                return ResourceManager.GetString("Testing_data_added_successfully__you_can_delete_all_data_from_setting_after_you_finished_testing_", resourceCulture);
            }
        }
        
        public static string Text {
            get {
                return ResourceManager.GetString("Text", resourceCulture);
            }
        }
        
        public static string Text_too_long {
            get {
                return ResourceManager.GetString("Text_too_long", resourceCulture);
            }
        }
        
        public static string Thank_you_for_choosing {
            get {
                return ResourceManager.GetString("Thank you for choosing", resourceCulture);
            }
        }
        
        public static string Thank_You_For_Your_Business_ {
            get {
                return ResourceManager.GetString("Thank_You_For_Your_Business_", resourceCulture);
            }
        }
        
        public static string Thank_you_for_your_feedback {
            get {
                return ResourceManager.GetString("Thank_you_for_your_feedback", resourceCulture);
            }
        }
        
        /// <summary>
        /// By the key's numbering, two items follow: what expired, then since when. If the second
        /// is a date, it is rendered by the format provider's culture.
        /// </summary>
        public static string The__0__has_expired_since__1__and_can_no_longer_be_approved_ {
            get {
                return ResourceManager.GetString("The__0__has_expired_since__1__and_can_no_longer_be_approved_", resourceCulture);
            }
        }
        
        public static string The__0__is_already__1_ {
            get {
                return ResourceManager.GetString("The__0__is_already__1_", resourceCulture);
            }
        }
        
        public static string The__0__is_cancelled_successfully_ {
            get {
                return ResourceManager.GetString("The__0__is_cancelled_successfully_", resourceCulture);
            }
        }
        
        /// <summary>
        /// Three items are expected here, numbered 0 to 2, going by the key. The middle one sits
        /// between two sentences, and the caller must supply it along with the other two or
        /// formatting throws.
        /// </summary>
        public static string The__0__is_not_yet_due_for_approval__1_Please_try_again_after__2_ {
            get {
                return ResourceManager.GetString("The__0__is_not_yet_due_for_approval__1_Please_try_again_after__2_", resourceCulture);
            }
        }
        
        public static string The__0__is_successfully_completed_ {
            get {
                return ResourceManager.GetString("The__0__is_successfully_completed_", resourceCulture);
            }
        }
        
        /// <summary>
        /// The approval texts around here share a pattern: item 0 names the entry and later items
        /// name other parties or dates. Their order in the arguments must follow each stored text.
        /// </summary>
        public static string The__0__is_successfully_submitted_to__1__for_approval_ {
            get {
                return ResourceManager.GetString("The__0__is_successfully_submitted_to__1__for_approval_", resourceCulture);
            }
        }
        
        public static string The_activity_require_a_room {
            get {
                return ResourceManager.GetString("The_activity_require_a_room", resourceCulture);
            }
        }
        
        public static string The_activity_require_a_teacher {
            get {
                return ResourceManager.GetString("The_activity_require_a_teacher", resourceCulture);
            }
        }
        
        public static string The_database_is_being_backed_up {
            get {
                return ResourceManager.GetString("The_database_is_being_backed_up", resourceCulture);
            }
        }
        
        public static string The_database_is_currently_in_use__do_you_want_to_restart__ {
            get {
                return ResourceManager.GetString("The_database_is_currently_in_use__do_you_want_to_restart__", resourceCulture);
            }
        }
        
        public static string The_database_is_locked__Please_try_again_later_ {
            get {
                return ResourceManager.GetString("The_database_is_locked__Please_try_again_later_", resourceCulture);
            }
        }
        
        public static string The_Director {
            get {
                return ResourceManager.GetString("The_Director", resourceCulture);
            }
        }
        
        public static string The_discipline_is_not__0__specialty {
            get {
                return ResourceManager.GetString("The_discipline_is_not__0__specialty", resourceCulture);
            }
        }
        
        /// <summary>
        /// Two items are expected: the group, then its student limit. A limit passed as an int is
        /// formatted by the provider's culture, so digit grouping can differ from the language of
        /// the text.
        /// </summary>
        public static string The_Effectif_of__0__is_limited_at__1__students {
            get {
                return ResourceManager.GetString("The_Effectif_of__0__is_limited_at__1__students", resourceCulture);
            }
        }
        
        public static string The_end_time_must_be_greater_than_the_start_time {
            get {
                return ResourceManager.GetString("The_end_time_must_be_greater_than_the_start_time", resourceCulture);
            }
        }
        
        public static string The_enrollment_id_already_exist {
            get {
                return ResourceManager.GetString("The_enrollment_id_already_exist", resourceCulture);
            }
        }
        
        public static string The_is_a_problem_with_the_license_ {
            get {
                return ResourceManager.GetString("The_is_a_problem_with_the_license_", resourceCulture);
            }
        }
        
        public static string The_license_has_not_yet_started_ {
            get {
                return ResourceManager.GetString("The_license_has_not_yet_started_", resourceCulture);
            }
        }
        
        /// <summary>
        /// The lookup uses this full sentence as the key, so any change to a single character of
        /// the literal, or of the entry name, makes the getter return null.
        /// </summary>
        public static string The_license_signature_and_data_does_not_match__This_usually_happens_when_a_license_file_is_corrupted_or_has_been_altered_ {
            get {
                return ResourceManager.GetString("The_license_signature_and_data_does_not_match__This_usually_happens_when_a_license_file_is_corrupted_or_has_been_altered_", resourceCulture);
            }
        }
        
        /// <summary>
        /// One placeholder takes the maximum length. The getter does not enforce any length itself;
        /// it only returns the message text.
        /// </summary>
        public static string The_max_length_for_sms_is__0__characters {
            get {
                return ResourceManager.GetString("The_max_length_for_sms_is__0__characters", resourceCulture);
            }
        }
        
        public static string The_maximum_is__0_ {
            get {
                return ResourceManager.GetString("The_maximum_is__0_", resourceCulture);
            }
        }
        
        public static string The_minimum_is__0_ {
            get {
                return ResourceManager.GetString("The_minimum_is__0_", resourceCulture);
            }
        }
        
        /// <summary>
        /// If the stored item carries a month-name format as the key suggests, a DateTime argument
        /// is rendered as the full month name of the provider's culture. The yyyy variant below
        /// also adds the year.
        /// </summary>
        public static string The_month_of__0_MMMM_ {
            get {
                return ResourceManager.GetString("The_month_of__0_MMMM_", resourceCulture);
            }
        }
        
        public static string The_month_of__0_MMMM_yyyy_ {
            get {
                return ResourceManager.GetString("The_month_of__0_MMMM_yyyy_", resourceCulture);
            }
        }
        
        /// <summary>
        /// The_operation_was_canceled_ and The_operation_was_cancelled are two keys that differ in
        /// spelling and in the trailing underscore. Each must be translated on its own.
        /// </summary>
        public static string The_operation_was_canceled_ {
            get {
                return ResourceManager.GetString("The_operation_was_canceled_", resourceCulture);
            }
        }
        
        public static string The_operation_was_cancelled {
            get {
                return ResourceManager.GetString("The_operation_was_cancelled", resourceCulture);
            }
        }
        
        public static string The_Principal {
            get {
                return ResourceManager.GetString("The_Principal", resourceCulture);
            }
        }
        
        public static string The_recipient_bankAccount_account_must_approve_the_transfer_before_it_is_completed_ {
            get {
                return ResourceManager.GetString("The_recipient_bankAccount_account_must_approve_the_transfer_before_it_is_completed_", resourceCulture);
            }
        }
        
        /// <summary>
        /// This very long key must match the resource entry character for character. The key's
        /// numbering points to two items, which a caller fills, for example with line breaks or
        /// other separators, through string.Format.
        /// </summary>
        public static string The_record_you_attempted_to_edit_was_modified_by_another_user_after_you_got_the_original_value__0_The_edit_operation_was_canceled_and_the_current_values_in_the_database_have_been_displayed__1_If_you_still_want_to_edit_this_record__click_the_Save_button_again_ {
            get {
                return ResourceManager.GetString("The_record_you_attempted_to_edit_was_modified_by_another_user_after_you_got_the_original_value__0_The_edit_operation_was_canceled_and_the_current_values_in_the_database_have_been_displayed__1_If_you_still_want_to_edit_this_record__click_the_Save_button_again_", resourceCulture);
            }
        }
        
        public static string The_record_you_attempted_to_update {
            get {
                return ResourceManager.GetString("The_record_you_attempted_to_update", resourceCulture);
            }
        }
        
        public static string The_schedule_does_not_have_any_occurrence {
            get {
                return ResourceManager.GetString("The_schedule_does_not_have_any_occurrence", resourceCulture);
            }
        }
        
        public static string The_service_is_currently_unavailable__Please_try_again_later_ {
            get {
                return ResourceManager.GetString("The_service_is_currently_unavailable__Please_try_again_later_", resourceCulture);
            }
        }
        
        public static string The_student_and_group_or_academic_specified_are_not_from_the_same_school {
            get {
                return ResourceManager.GetString("The_student_and_group_or_academic_specified_are_not_from_the_same_school", resourceCulture);
            }
        }
        
        /// <summary>
        /// As with the record-conflict text above, the two placeholders sit between sentences. The
        /// getter returns them unfilled, so showing the raw text would show the item markers.
        /// </summary>
        public static string The_system_is_in_read_only_mode__0_You_will_not_be_able_to_create_or_update_any_data__1_Please_try_again_in_a_few_minutes_ {
            get {
                return ResourceManager.GetString("The_system_is_in_read_only_mode__0_You_will_not_be_able_to_create_or_update_any_data__1_Please_try_again_in_a_few_minutes_", resourceCulture);
            }
        }
        
        public static string The_term__0__starts__1__ {
            get {
                return ResourceManager.GetString("The_term__0__starts__1__", resourceCulture);
            }
        }
        
        public static string The_time_selected_is_less_than_a_minute {
            get {
                return ResourceManager.GetString("The_time_selected_is_less_than_a_minute", resourceCulture);
            }
        }
        
        public static string The_user_name_or_password_is_incorrect_ {
            get {
                return ResourceManager.GetString("The_user_name_or_password_is_incorrect_", resourceCulture);
            }
        }
        
        /// <summary>
        /// Two items are expected, by the key's numbering: the payment, then its destination. The
        /// getter itself does not check for existing transfers.
        /// </summary>
        public static string There_is_already_an_unprocessed_bank_transfer_for_payment__0__to__1__ {
            get {
                return ResourceManager.GetString("There_is_already_an_unprocessed_bank_transfer_for_payment__0__to__1__", resourceCulture);
            }
        }
        
        public static string There_is_no_activity_available__Please_create_one_first_ {
            get {
                return ResourceManager.GetString("There_is_no_activity_available__Please_create_one_first_", resourceCulture);
            }
        }
        
        public static string There_is_no_evaluation_activity_available__Please_create_one_first_ {
            get {
                return ResourceManager.GetString("There_is_no_evaluation_activity_available__Please_create_one_first_", resourceCulture);
            }
        }
        
        public static string There_is_no_grade_to_send__Please_take_grades_first_and_then_send_SMS_to_students_parents_ {
            get {
                return ResourceManager.GetString("There_is_no_grade_to_send__Please_take_grades_first_and_then_send_SMS_to_students_parents_", resourceCulture);
            }
        }
        
        public static string There_isn_t_any__0__term_that_is_started_ {
            get {
                return ResourceManager.GetString("There_isn_t_any__0__term_that_is_started_", resourceCulture);
            }
        }
        
        public static string Thermophysical {
            get {
                return ResourceManager.GetString("Thermophysical", resourceCulture);
            }
        }
        
        /// <summary>
        /// Two items are expected, one naming the entry and one between sentences. If only one
        /// argument is passed, string.Format throws FormatException when it reaches the second
        /// item.
        /// </summary>
        public static string This__0__has_no_grade_to_send__1_Please_take_grades_first_and_then_send_SMS_to_students_parents_ {
            get {
                return ResourceManager.GetString("This__0__has_no_grade_to_send__1_Please_take_grades_first_and_then_send_SMS_to_students_parents_", resourceCulture);
            }
        }
        
        /// <summary>
        /// This text expects four items, numbered 0 to 3, going by the key. Items 0 and 3 both name
        /// the entry, so a caller usually passes the same value twice, in that order.
        /// </summary>
        public static string This__0__will_be_approved_and_the_payments_will_be_transferred_to__1__bank_account__2_Are_you_sure_you_want_to_approve_this__3__ {
            get {
                return ResourceManager.GetString("This__0__will_be_approved_and_the_payments_will_be_transferred_to__1__bank_account__2_Are_you_sure_you_want_to_approve_this__3__", resourceCulture);
            }
        }
        
        public static string This_account_can_not_be_activated__because_it_belong_to_many_organizations_ {
            get {
                return ResourceManager.GetString("This_account_can_not_be_activated__because_it_belong_to_many_organizations_", resourceCulture);
            }
        }
        
        /// <summary>
        /// The key "This and all the following events will be deleted." has spaces and a final
        /// period. Every space and the period became underscores in the property name.
        /// </summary>
        public static string This_and_all_the_following_events_will_be_deleted_ {
            get {
                return ResourceManager.GetString("This and all the following events will be deleted.", resourceCulture);
            }
        }
        
        public static string This_certificate_attests_that__0__has_obtained_the_necessary_grades_to_validate_the_subjects_taught_and_has_fulfilled_all_the_other_obligations_required_by_our_establishment_ {
            get {
                return ResourceManager.GetString("This_certificate_attests_that__0__has_obtained_the_necessary_grades_to_validate_the_subjects_taught_and_has_fulfilled_all_the_other_obligations_required_by_our_establishment_", resourceCulture);
            }
        }
        
        public static string This_certification_is_issued_upon_the_request_of_the_above_mention_for_whatever_legal_purpose_it_may_serve_him_best_ {
            get {
                return ResourceManager.GetString("This_certification_is_issued_upon_the_request_of_the_above_mention_for_whatever_legal_purpose_it_may_serve_him_best_", resourceCulture);
            }
        }
        
        public static string This_discipline_is_not_affected_to_any_group {
            get {
                return ResourceManager.GetString("This_discipline_is_not_affected_to_any_group", resourceCulture);
            }
        }
        
        public static string This_document_is_empty {
            get {
                return ResourceManager.GetString("This document is empty", resourceCulture);
            }
        }
        
        public static string This_entry_does_not_support_approval_ {
            get {
                return ResourceManager.GetString("This_entry_does_not_support_approval_", resourceCulture);
            }
        }
        
        public static string This_entry_does_not_support_numbering_ {
            get {
                return ResourceManager.GetString("This_entry_does_not_support_numbering_", resourceCulture);
            }
        }
        
        public static string This_event_does_not_require_attendance {
            get {
                return ResourceManager.GetString("This_event_does_not_require_attendance", resourceCulture);
            }
        }
        
        public static string This_event_does_not_require_grading {
            get {
                return ResourceManager.GetString("This_event_does_not_require_grading", resourceCulture);
            }
        }
        
        public static string This_feature_is_not_implemented {
            get {
                return ResourceManager.GetString("This_feature_is_not_implemented", resourceCulture);
            }
        }
        
        public static string This_feature_is_not_supported {
            get {
                return ResourceManager.GetString("This_feature_is_not_supported", resourceCulture);
            }
        }
        
        public static string This_group_have_no_discipline__please_register_disciplines_for_this_group {
            get {
                return ResourceManager.GetString("This_group_have_no_discipline__please_register_disciplines_for_this_group", resourceCulture);
            }
        }
        
        /// <summary>
        /// This key and the variant below, which adds the renewal sentence, are separate entries.
        /// The same holds for the two "this machine" texts that follow.
        /// </summary>
        public static string This_license_is_not_valid_for__0__ {
            get {
                return ResourceManager.GetString("This_license_is_not_valid_for__0__", resourceCulture);
            }
        }
        
        public static string This_license_is_not_valid_for__0___Please_contact_your_distributor_vendor_to_renew_the_license_ {
            get {
                return ResourceManager.GetString("This_license_is_not_valid_for__0___Please_contact_your_distributor_vendor_to_renew_the_license_", resourceCulture);
            }
        }
        
        public static string This_license_is_not_valid_for_this_machine_ {
            get {
                return ResourceManager.GetString("This_license_is_not_valid_for_this_machine_", resourceCulture);
            }
        }
        
        public static string This_license_is_not_valid_for_this_machine__Please_contact_your_distributor_vendor_to_renew_the_license_ {
            get {
                return ResourceManager.GetString("This_license_is_not_valid_for_this_machine__Please_contact_your_distributor_vendor_to_renew_the_license_", resourceCulture);
            }
        }
        
        /// <summary>
        /// One placeholder is expected for the start of validity. The getter does not compare any
        /// date; it only returns the message.
        /// </summary>
        public static string This_license_is_valid_from__0__ {
            get {
                return ResourceManager.GetString("This_license_is_valid_from__0__", resourceCulture);
            }
        }
        
        public static string This_Machine {
            get {
                return ResourceManager.GetString("This_Machine", resourceCulture);
            }
        }
        
        public static string This_month {
            get {
                return ResourceManager.GetString("This_month", resourceCulture);
            }
        }
        
        public static string This_Occurrence {
            get {
                return ResourceManager.GetString("This Occurrence", resourceCulture);
            }
        }
        
        public static string This_page_is_not_available {
            get {
                return ResourceManager.GetString("This_page_is_not_available", resourceCulture);
            }
        }
        
        public static string This_reference_already_exists {
            get {
                return ResourceManager.GetString("This_reference_already_exists", resourceCulture);
            }
        }
        
        /// <summary>
        /// The key is a whole sentence with spaces, periods and a final period. Each ". " pair
        /// became two underscores in the property name, so the name cannot be turned back into the
        /// key by swapping underscores for spaces.
        /// </summary>
        public static string This_service_is_in_beta__Please_contact_us_if_you_have_any_questions_or_issue_ {
            get {
                return ResourceManager.GetString("This service is in beta. Please contact us if you have any questions or issue.", resourceCulture);
            }
        }
        
        public static string This_week {
            get {
                return ResourceManager.GetString("This_week", resourceCulture);
            }
        }
        
        public static string This_will_send__0__SMS_to_students_parents_who_have_not_been_notified_yet__1_You_can_edit_the_message_below_to_customize_it_ {
            get {
                return ResourceManager.GetString("This_will_send__0__SMS_to_students_parents_who_have_not_been_notified_yet__1_You_can_edit_the_message_below_to_customize_it_", resourceCulture);
            }
        }
        
        /// <summary>
        /// The key's numbering points to five items, 0 to 4, with items 1 and 2 side by side.
        /// Supplying fewer than five arguments throws FormatException once the first missing item
        /// is reached.
        /// </summary>
        public static string This_will_transfer__0__payments_worth__1__2_from__3__to__4__ {
            get {
                return ResourceManager.GetString("This_will_transfer__0__payments_worth__1__2_from__3__to__4__", resourceCulture);
            }
        }
        
        public static string This_year {
            get {
                return ResourceManager.GetString("This_year", resourceCulture);
            }
        }
        
        /// <summary>
        /// ThreeYearly, like the other single-word keys, is matched exactly as spelled, so its
        /// casing must stay the same in every resource file that translates it.
        /// </summary>
        public static string ThreeYearly {
            get {
                return ResourceManager.GetString("ThreeYearly", resourceCulture);
            }
        }
    }
}
