/*
 * Exposes user-interface text as static string properties, each of which returns the entry stored
 * under one fixed key. Every getter makes the same call, ResourceManager.GetString with a literal
 * key and the shared resourceCulture value. The text a caller gets therefore depends on that
 * culture at the moment of the read, not on anything captured earlier. Nothing is cached,
 * formatted or checked here: each read performs a fresh lookup and hands back whatever it returns.
 * Most keys repeat the property name exactly, but a few do not, so the string literal, not the
 * identifier, decides which entry is read.
 */
namespace galneTra.Academics.ViewModels.Resources {
    public partial class R {
        
        /// <summary>
        /// The identifier repeats the lookup key character for character, which is why it is so
        /// long. Callers refer to the property, not the key, so the property could be renamed
        /// without affecting which entry is read, because the key lives only in the string literal
        /// below.
        /// </summary>
        public static string Pricing_refers_to_the_process_of_determining_the_value_or_cost_of_a_product_or_service__often_based_on_factors_such_as_production_costs__market_demand__and_competition_ {
            get {
                // The key is written as three literals joined with +. All three parts are
                // constants, so the compiler folds them into one string, and the lookup sees a
                // single key identical to the property name. When editing, keep the pieces joined
                // exactly as they are. An added space or a lost character at either join point
                // changes the key, and the call would then look up an entry that does not match
                // the stored one.
                return ResourceManager.GetString("Pricing_refers_to_the_process_of_determining_the_value_or_cost_of_a_product_or_ser" +
                        "vice__often_based_on_factors_such_as_production_costs__market_demand__and_compet" +
                        "ition_", resourceCulture);
            }
        }
        
        /// <summary>
        /// Primary and every other property here is read-only, with a getter and no setter. Callers
        /// cannot overwrite the text. There is no backing field, so each read goes back to the
        /// lookup rather than reusing an earlier result.
        /// </summary>
        public static string Primary {
            get {
                // resourceCulture is read at call time, not stored per property. If it changes
                // between two reads of Primary, the second read asks for the entry in the new
                // culture and can return different text from the first.
                return ResourceManager.GetString("Primary", resourceCulture);
            }
        }
        
        public static string Primary_School {
            get {
                return ResourceManager.GetString("Primary_School", resourceCulture);
            }
        }
        
        /// <summary>
        /// Principal_Account and Principal_accounts_only use separate keys. Changing the stored
        /// text for one leaves the other as it was, even though both start with the same word.
        /// </summary>
        public static string Principal_Account {
            get {
                return ResourceManager.GetString("Principal_Account", resourceCulture);
            }
        }
        
        public static string Principal_accounts_only {
            get {
                return ResourceManager.GetString("Principal_accounts_only", resourceCulture);
            }
        }
        
        /// <summary>
        /// Print is a one-word key of its own. The longer Print_ properties below do not build on
        /// it; each looks up its own complete entry, so rewording Print has no effect on
        /// Print_financial_reports or the others.
        /// </summary>
        public static string Print {
            get {
                return ResourceManager.GetString("Print", resourceCulture);
            }
        }
        
        public static string Print_financial_reports {
            get {
                return ResourceManager.GetString("Print_financial_reports", resourceCulture);
            }
        }
        
        /// <summary>
        /// Print_ID_Card and Print_Students_IDs are separate entries. A screen that shows both
        /// makes two independent lookups, one per property read.
        /// </summary>
        public static string Print_ID_Card {
            get {
                return ResourceManager.GetString("Print_ID_Card", resourceCulture);
            }
        }
        
        public static string Print_payment_receipt {
            get {
                return ResourceManager.GetString("Print_payment_receipt", resourceCulture);
            }
        }
        
        public static string Print_Report_Card {
            get {
                return ResourceManager.GetString("Print_Report_Card", resourceCulture);
            }
        }
        
        public static string Print_student_account_statement {
            get {
                return ResourceManager.GetString("Print_student_account_statement", resourceCulture);
            }
        }
        
        public static string Print_Students_IDs {
            get {
                return ResourceManager.GetString("Print_Students_IDs", resourceCulture);
            }
        }
        
        public static string Print_students_in_arrears {
            get {
                return ResourceManager.GetString("Print_students_in_arrears", resourceCulture);
            }
        }
        
        public static string Print_the_document {
            get {
                return ResourceManager.GetString("Print_the_document", resourceCulture);
            }
        }
        
        public static string Print_this_list {
            get {
                return ResourceManager.GetString("Print_this_list", resourceCulture);
            }
        }
        
        public static string Print_Weekly_Timetable {
            get {
                return ResourceManager.GetString("Print_Weekly_Timetable", resourceCulture);
            }
        }
        
        /// <summary>
        /// The key contains a 0 between double underscores, and the trailing underscores are part
        /// of the key as well. The getter only returns the stored text and substitutes nothing into
        /// it, so a caller that needs a count in the message must apply its own formatting to the
        /// returned string.
        /// </summary>
        public static string Printing__0__report_cards____ {
            get {
                return ResourceManager.GetString("Printing__0__report_cards____", resourceCulture);
            }
        }
        
        /// <summary>
        /// The three trailing underscores belong to the key literal. Dropping or adding one
        /// produces a different key, and that key would not match this entry.
        /// </summary>
        public static string Printing_students_cards___ {
            get {
                return ResourceManager.GetString("Printing_students_cards___", resourceCulture);
            }
        }
        
        public static string Privacy_First_Design {
            get {
                return ResourceManager.GetString("Privacy_First_Design", resourceCulture);
            }
        }
        
        public static string Privacy_policy {
            get {
                return ResourceManager.GetString("Privacy_policy", resourceCulture);
            }
        }
        
        /// <summary>
        /// This key is written in PascalCase with no underscores, unlike most of its neighbours.
        /// The literal is matched as written, so spelling it Privacy_Policy_Text would request a
        /// different key, not this one.
        /// </summary>
        public static string PrivacyPolicyText {
            get {
                return ResourceManager.GetString("PrivacyPolicyText", resourceCulture);
            }
        }
        
        public static string Private_School {
            get {
                return ResourceManager.GetString("Private_School", resourceCulture);
            }
        }
        
        /// <summary>
        /// PrivilegeDescription follows the same joined-word spelling as PrivacyPolicyText. Any
        /// code or resource entry that refers to it has to use this exact form.
        /// </summary>
        public static string PrivilegeDescription {
            get {
                return ResourceManager.GetString("PrivilegeDescription", resourceCulture);
            }
        }
        
        public static string Professional_aptitude_certificate {
            get {
                return ResourceManager.GetString("Professional_aptitude_certificate", resourceCulture);
            }
        }
        
        public static string Professional_License {
            get {
                return ResourceManager.GetString("Professional_License", resourceCulture);
            }
        }
        
        public static string Projected {
            get {
                return ResourceManager.GetString("Projected", resourceCulture);
            }
        }
        
        /// <summary>
        /// The five Proxy_ getters that start here are independent lookups with no shared state
        /// beyond ResourceManager and resourceCulture. Reading all of them on one screen costs five
        /// GetString calls, and no caching between them happens in this class.
        /// </summary>
        public static string Proxy_Check_Failed {
            get {
                return ResourceManager.GetString("Proxy_Check_Failed", resourceCulture);
            }
        }
        
        public static string Proxy_Disabled_Successfully {
            get {
                return ResourceManager.GetString("Proxy_Disabled_Successfully", resourceCulture);
            }
        }
        
        /// <summary>
        /// Proxy_Restart_Warning returns only the warning text. Any restart it describes is carried
        /// out by whichever caller displays the message, not by anything in this getter.
        /// </summary>
        public static string Proxy_Restart_Warning {
            get {
                return ResourceManager.GetString("Proxy_Restart_Warning", resourceCulture);
            }
        }
        
        public static string Proxy_Server_Enabled {
            get {
                return ResourceManager.GetString("Proxy_Server_Enabled", resourceCulture);
            }
        }
        
        public static string Proxy_Settings {
            get {
                return ResourceManager.GetString("Proxy_Settings", resourceCulture);
            }
        }
        
        public static string Public {
            get {
                return ResourceManager.GetString("Public", resourceCulture);
            }
        }
        
        /// <summary>
        /// The run of underscores after INTERNET is part of both the identifier and the key. Anyone
        /// referencing the key by hand has to reproduce that run exactly, because a different count
        /// gives a different key.
        /// </summary>
        public static string Public__INTERNET_________ {
            get {
                return ResourceManager.GetString("Public__INTERNET_________", resourceCulture);
            }
        }
        
        /// <summary>
        /// Only text is returned here. Copying to the clipboard is done by the caller; this getter
        /// does no clipboard work.
        /// </summary>
        public static string Public_IP_is_copied_to_the_clipboard {
            get {
                return ResourceManager.GetString("Public_IP_is_copied_to_the_clipboard", resourceCulture);
            }
        }
        
        public static string Public_School {
            get {
                return ResourceManager.GetString("Public_School", resourceCulture);
            }
        }
        
        public static string Qualification {
            get {
                return ResourceManager.GetString("Qualification", resourceCulture);
            }
        }
        
        /// <summary>
        /// The trailing underscore is part of the key. Quarterly_fees without it would look up a
        /// separate entry.
        /// </summary>
        public static string Quarterly_fees_ {
            get {
                return ResourceManager.GetString("Quarterly_fees_", resourceCulture);
            }
        }
        
        public static string Quarterly_Plan {
            get {
                return ResourceManager.GetString("Quarterly_Plan", resourceCulture);
            }
        }
        
        public static string Rank {
            get {
                return ResourceManager.GetString("Rank", resourceCulture);
            }
        }
        
        public static string Rate_Late {
            get {
                return ResourceManager.GetString("Rate_Late", resourceCulture);
            }
        }
        
        public static string Re_enter_password {
            get {
                return ResourceManager.GetString("Re_enter_password", resourceCulture);
            }
        }
        
        public static string Re_Housing {
            get {
                return ResourceManager.GetString("Re_Housing", resourceCulture);
            }
        }
        
        /// <summary>
        /// ReactiveModel_ is just leading text in the key, not a reference to a type. The lookup
        /// goes through the same ResourceManager call as every other property, and the returned
        /// message is whatever is stored under the full prefixed key.
        /// </summary>
        public static string ReactiveModel_There_is_no_connection_to_the_server {
            get {
                return ResourceManager.GetString("ReactiveModel_There_is_no_connection_to_the_server", resourceCulture);
            }
        }
        
        /// <summary>
        /// This key shares the ReactiveModel_ prefix with the one above, but the two are
        /// independent entries. Changing one message leaves the other unchanged.
        /// </summary>
        public static string ReactiveModel_You_are_not_authorized_to_access_this_resource {
            get {
                return ResourceManager.GetString("ReactiveModel_You_are_not_authorized_to_access_this_resource", resourceCulture);
            }
        }
        
        public static string Ready {
            get {
                return ResourceManager.GetString("Ready", resourceCulture);
            }
        }
        
        public static string Receive_payments {
            get {
                return ResourceManager.GetString("Receive_payments", resourceCulture);
            }
        }
        
        public static string Receive_school_fees {
            get {
                return ResourceManager.GetString("Receive_school_fees", resourceCulture);
            }
        }
        
        public static string Recent_Payments {
            get {
                return ResourceManager.GetString("Recent_Payments", resourceCulture);
            }
        }
        
        /// <summary>
        /// REFERENCE_ is all capitals with a trailing underscore, and Reference_Number is mixed
        /// case. C# identifiers are case-sensitive, so these are two distinct properties, and each
        /// passes its own literal to the lookup.
        /// </summary>
        public static string REFERENCE_ {
            get {
                return ResourceManager.GetString("REFERENCE_", resourceCulture);
            }
        }
        
        public static string Reference_Number {
            get {
                return ResourceManager.GetString("Reference_Number", resourceCulture);
            }
        }
        
        /// <summary>
        /// The three Refresh_ keys that start here carry numbered markers in their names. Each
        /// getter returns the raw stored text, so matching arguments to whatever markers that text
        /// contains is left entirely to the caller.
        /// </summary>
        public static string Refresh__0__are_not_affected_to_any_department {
            get {
                return ResourceManager.GetString("Refresh__0__are_not_affected_to_any_department", resourceCulture);
            }
        }
        
        /// <summary>
        /// Compared with the previous key, this one carries both a 0 and a 1 marker. The getter
        /// passes nothing along to fill them, so the returned text comes back exactly as stored.
        /// </summary>
        public static string Refresh__0__enrolled_to__1_ {
            get {
                return ResourceManager.GetString("Refresh__0__enrolled_to__1_", resourceCulture);
            }
        }
        
        public static string Refresh__0__have__1_ {
            get {
                return ResourceManager.GetString("Refresh__0__have__1_", resourceCulture);
            }
        }
        
        public static string Regional_Direction {
            get {
                return ResourceManager.GetString("Regional_Direction", resourceCulture);
            }
        }
        
        public static string Regional_Education_Directorate {
            get {
                return ResourceManager.GetString("Regional_Education_Directorate", resourceCulture);
            }
        }
        
        public static string Register_courses__classes {
            get {
                return ResourceManager.GetString("Register_courses__classes", resourceCulture);
            }
        }
        
        public static string Register_new_staff {
            get {
                return ResourceManager.GetString("Register_new_staff", resourceCulture);
            }
        }
        
        public static string Register_new_students_ {
            get {
                return ResourceManager.GetString("Register_new_students_", resourceCulture);
            }
        }
        
        public static string Register_staffs_and_teachers {
            get {
                return ResourceManager.GetString("Register_staffs_and_teachers", resourceCulture);
            }
        }
        
        public static string Register_students {
            get {
                return ResourceManager.GetString("Register_students", resourceCulture);
            }
        }
        
        /// <summary>
        /// Registration_fees and Registration_number differ only after the shared prefix. They are
        /// separate keys, so a typo in the suffix selects the other entry or none at all.
        /// </summary>
        public static string Registration_fees {
            get {
                return ResourceManager.GetString("Registration_fees", resourceCulture);
            }
        }
        
        public static string Registration_number {
            get {
                return ResourceManager.GetString("Registration_number", resourceCulture);
            }
        }
        
        public static string Registrations {
            get {
                return ResourceManager.GetString("Registrations", resourceCulture);
            }
        }
        
        /// <summary>
        /// Remained_Amount and Remaining are separate entries with no relationship in code. Each
        /// returns its own stored text independently of the other.
        /// </summary>
        public static string Remained_Amount {
            get {
                return ResourceManager.GetString("Remained_Amount", resourceCulture);
            }
        }
        
        public static string Remaining {
            get {
                return ResourceManager.GetString("Remaining", resourceCulture);
            }
        }
        
        public static string Remote_Server {
            get {
                return ResourceManager.GetString("Remote_Server", resourceCulture);
            }
        }
        
        public static string Rent {
            get {
                return ResourceManager.GetString("Rent", resourceCulture);
            }
        }
        
        /// <summary>
        /// Seven Repeat_Every_ getters follow, one per weekday, each with its own key. They appear
        /// in alphabetical order, Friday, Monday, Saturday, Sunday, Thursday, Tuesday, Wednesday,
        /// not in week order. Code that lists them by day has to arrange them itself.
        /// </summary>
        public static string Repeat_Every_Friday {
            get {
                return ResourceManager.GetString("Repeat_Every_Friday", resourceCulture);
            }
        }
        
        public static string Repeat_Every_Monday {
            get {
                return ResourceManager.GetString("Repeat_Every_Monday", resourceCulture);
            }
        }
        
        public static string Repeat_Every_Saturday {
            get {
                return ResourceManager.GetString("Repeat_Every_Saturday", resourceCulture);
            }
        }
        
        public static string Repeat_Every_Sunday {
            get {
                return ResourceManager.GetString("Repeat_Every_Sunday", resourceCulture);
            }
        }
        
        public static string Repeat_Every_Thursday {
            get {
                return ResourceManager.GetString("Repeat_Every_Thursday", resourceCulture);
            }
        }
        
        public static string Repeat_Every_Tuesday {
            get {
                return ResourceManager.GetString("Repeat_Every_Tuesday", resourceCulture);
            }
        }
        
        public static string Repeat_Every_Wednesday {
            get {
                return ResourceManager.GetString("Repeat_Every_Wednesday", resourceCulture);
            }
        }
        
        /// <summary>
        /// Repeater is a single-word key. As with the other getters, the returned value is passed
        /// through unchanged, with no fallback text supplied here.
        /// </summary>
        public static string Repeater {
            get {
                return ResourceManager.GetString("Repeater", resourceCulture);
            }
        }
        
        public static string Report_Card {
            get {
                return ResourceManager.GetString("Report_Card", resourceCulture);
            }
        }
        
        public static string Report_Card_Number {
            get {
                return ResourceManager.GetString("Report_Card_Number", resourceCulture);
            }
        }
        
        public static string Reports {
            get {
                return ResourceManager.GetString("Reports", resourceCulture);
            }
        }
        
        public static string Republic_of_Ivory_Coast {
            get {
                return ResourceManager.GetString("Republic_of_Ivory_Coast", resourceCulture);
            }
        }
        
        /// <summary>
        /// The 0 marker in this key is returned as part of whatever raw text is stored. Inserting a
        /// value into that text is the caller's job, because this getter takes no arguments.
        /// </summary>
        public static string Request_a_new_galneTra__0__license {
            get {
                return ResourceManager.GetString("Request_a_new_galneTra__0__license", resourceCulture);
            }
        }
        
        public static string Request_another_model {
            get {
                return ResourceManager.GetString("Request_another_model", resourceCulture);
            }
        }
        
        /// <summary>
        /// The trailing double underscore makes this key distinct from Request_another_model just
        /// above. The two properties read different entries even though their names share most of
        /// their text.
        /// </summary>
        public static string Request_another_model_for__ {
            get {
                return ResourceManager.GetString("Request_another_model_for__", resourceCulture);
            }
        }
        
        public static string Request_sent_successfully_ {
            get {
                return ResourceManager.GetString("Request_sent_successfully_", resourceCulture);
            }
        }
        
        public static string Requested {
            get {
                return ResourceManager.GetString("Requested", resourceCulture);
            }
        }
        
        public static string Requirement {
            get {
                return ResourceManager.GetString("Requirement", resourceCulture);
            }
        }
        
        public static string Requires_Administrator_Privileges {
            get {
                return ResourceManager.GetString("Requires_Administrator_Privileges", resourceCulture);
            }
        }
        
        public static string Requires_billing_plan_when_enrolling {
            get {
                return ResourceManager.GetString("Requires_billing_plan_when_enrolling", resourceCulture);
            }
        }
        
        /// <summary>
        /// The property name and its key do not match here. The identifier uses underscores, but
        /// the literal on the next line is what the lookup actually receives.
        /// </summary>
        public static string Reset_my_data__delete_all_records_ {
            get {
                // The key literal contains spaces and parentheses: "Reset my data (delete all
                // records)". Renaming the property would leave the lookup unaffected. Editing the
                // literal to match the identifier, though, would point at a different key from the
                // entry this line reads today.
                return ResourceManager.GetString("Reset my data (delete all records)", resourceCulture);
            }
        }
        
        public static string Resolved_To_IP {
            get {
                return ResourceManager.GetString("Resolved_To_IP", resourceCulture);
            }
        }
        
        public static string Restart {
            get {
                return ResourceManager.GetString("Restart", resourceCulture);
            }
        }
        
        /// <summary>
        /// Restart and RESTART_NOW are two separate entries. Their different casing makes them
        /// distinct identifiers and distinct keys, so one cannot stand in for the other.
        /// </summary>
        public static string RESTART_NOW {
            get {
                return ResourceManager.GetString("RESTART_NOW", resourceCulture);
            }
        }
        
        public static string Restart_to_apply_update {
            get {
                return ResourceManager.GetString("Restart_to_apply_update", resourceCulture);
            }
        }
        
        public static string Restate {
            get {
                return ResourceManager.GetString("Restate", resourceCulture);
            }
        }
        
        public static string Restore {
            get {
                return ResourceManager.GetString("Restore", resourceCulture);
            }
        }
        
        public static string Restore_database_from_this_backup {
            get {
                return ResourceManager.GetString("Restore_database_from_this_backup", resourceCulture);
            }
        }
        
        public static string Restore_my_license {
            get {
                return ResourceManager.GetString("Restore_my_license", resourceCulture);
            }
        }
        
        /// <summary>
        /// RESULT_FOR__0_ returns its text unformatted. Whoever shows it supplies the value for the
        /// marker.
        /// </summary>
        public static string RESULT_FOR__0_ {
            get {
                return ResourceManager.GetString("RESULT_FOR__0_", resourceCulture);
            }
        }
        
        public static string Resuming {
            get {
                return ResourceManager.GetString("Resuming", resourceCulture);
            }
        }
        
        /// <summary>
        /// Retried and Retrying are independent keys. Getting the text never triggers any retry
        /// itself.
        /// </summary>
        public static string Retried {
            get {
                return ResourceManager.GetString("Retried", resourceCulture);
            }
        }
        
        public static string Retrying {
            get {
                return ResourceManager.GetString("Retrying", resourceCulture);
            }
        }
        
        public static string Revenue_per_day {
            get {
                return ResourceManager.GetString("Revenue_per_day", resourceCulture);
            }
        }
        
        public static string Revenue_trends {
            get {
                return ResourceManager.GetString("Revenue_trends", resourceCulture);
            }
        }
        
        public static string Revision {
            get {
                return ResourceManager.GetString("Revision", resourceCulture);
            }
        }
        
        /// <summary>
        /// Four numbered getters, Right_line_1 to Right_line_4, read four separate keys. There is
        /// no indexed accessor, so code that wants line n must choose the matching property itself.
        /// A fifth line would need both a new entry and a new property.
        /// </summary>
        public static string Right_line_1 {
            get {
                return ResourceManager.GetString("Right_line_1", resourceCulture);
            }
        }
        
        public static string Right_line_2 {
            get {
                return ResourceManager.GetString("Right_line_2", resourceCulture);
            }
        }
        
        public static string Right_line_3 {
            get {
                return ResourceManager.GetString("Right_line_3", resourceCulture);
            }
        }
        
        public static string Right_line_4 {
            get {
                return ResourceManager.GetString("Right_line_4", resourceCulture);
            }
        }
        
        public static string Room {
            get {
                return ResourceManager.GetString("Room", resourceCulture);
            }
        }
        
        /// <summary>
        /// Room___Board has three underscores between its two words. The key literal must keep that
        /// exact count to match the stored entry.
        /// </summary>
        public static string Room___Board {
            get {
                return ResourceManager.GetString("Room___Board", resourceCulture);
            }
        }
        
        /// <summary>
        /// Room__0_ differs from Room only by its marker and underscores. The two are separate
        /// lookups, and this getter does not insert a room value into the text.
        /// </summary>
        public static string Room__0_ {
            get {
                return ResourceManager.GetString("Room__0_", resourceCulture);
            }
        }
        
        public static string Room_Description {
            get {
                return ResourceManager.GetString("Room_Description", resourceCulture);
            }
        }
        
        public static string Room_is_busy {
            get {
                return ResourceManager.GetString("Room_is_busy", resourceCulture);
            }
        }
        
        /// <summary>
        /// Room_name_can_not_be_empty returns only the message text. The check it describes is made
        /// wherever the caller validates the name, not in this property.
        /// </summary>
        public static string Room_name_can_not_be_empty {
            get {
                return ResourceManager.GetString("Room_name_can_not_be_empty", resourceCulture);
            }
        }
        
        public static string Room_needed {
            get {
                return ResourceManager.GetString("Room_needed", resourceCulture);
            }
        }
        
        public static string Room_not_found {
            get {
                return ResourceManager.GetString("Room_not_found", resourceCulture);
            }
        }
        
        public static string Room_with_same_name_exist_ {
            get {
                return ResourceManager.GetString("Room_with_same_name_exist_", resourceCulture);
            }
        }
        
        public static string Run {
            get {
                return ResourceManager.GetString("Run", resourceCulture);
            }
        }
        
        public static string Run_All_Checks {
            get {
                return ResourceManager.GetString("Run_All_Checks", resourceCulture);
            }
        }
        
        /// <summary>
        /// This is another long key in which the identifier and the literal are identical. Renaming
        /// the property is safe for the lookup only if the literal stays exactly as written.
        /// </summary>
        public static string Run_into_issues___contact_us_we_give_free_support_to_all_galneTra_users__ {
            get {
                return ResourceManager.GetString("Run_into_issues___contact_us_we_give_free_support_to_all_galneTra_users__", resourceCulture);
            }
        }
        
        public static string Salaries {
            get {
                return ResourceManager.GetString("Salaries", resourceCulture);
            }
        }
        
        public static string Salary {
            get {
                return ResourceManager.GetString("Salary", resourceCulture);
            }
        }
        
        public static string Salary_Description {
            get {
                return ResourceManager.GetString("Salary_Description", resourceCulture);
            }
        }
        
        public static string Salary_Recurrence {
            get {
                return ResourceManager.GetString("Salary_Recurrence", resourceCulture);
            }
        }
        
        /// <summary>
        /// Salary_Space and Secretary_Space, further down, share the _Space suffix but are separate
        /// keys. Neither one is derived from the other.
        /// </summary>
        public static string Salary_Space {
            get {
                return ResourceManager.GetString("Salary_Space", resourceCulture);
            }
        }
        
        public static string Same_Subnet_Message {
            get {
                return ResourceManager.GetString("Same_Subnet_Message", resourceCulture);
            }
        }
        
        public static string Sanctions {
            get {
                return ResourceManager.GetString("Sanctions", resourceCulture);
            }
        }
        
        /// <summary>
        /// Sat and Saturday are separate entries. Reading Sat does not shorten the text of
        /// Saturday, because each getter returns exactly what is stored under its own key.
        /// </summary>
        public static string Sat {
            get {
                return ResourceManager.GetString("Sat", resourceCulture);
            }
        }
        
        public static string Satisfactory {
            get {
                return ResourceManager.GetString("Satisfactory", resourceCulture);
            }
        }
        
        public static string Saturday {
            get {
                return ResourceManager.GetString("Saturday", resourceCulture);
            }
        }
        
        /// <summary>
        /// SAVE is an all-capitals key. A mixed-case Save would be a different identifier and a
        /// different key, so the casing must be kept as written.
        /// </summary>
        public static string SAVE {
            get {
                return ResourceManager.GetString("SAVE", resourceCulture);
            }
        }
        
        /// <summary>
        /// This key carries 0, 1 and 2 markers separated by runs of underscores whose lengths must
        /// be kept exact. The getter returns the raw stored text, and all substitution of the three
        /// values happens in the caller.
        /// </summary>
        public static string SaveAs__0__files_____1______2__All_files__________ {
            get {
                return ResourceManager.GetString("SaveAs__0__files_____1______2__All_files__________", resourceCulture);
            }
        }
        
        public static string Saved_successfully_ {
            get {
                return ResourceManager.GetString("Saved_successfully_", resourceCulture);
            }
        }
        
        public static string Saving___ {
            get {
                return ResourceManager.GetString("Saving___", resourceCulture);
            }
        }
        
        /// <summary>
        /// Saving_attendance_tickets____ and Saving_marks____ end in four underscores, while
        /// Saving___ ends in three. Each count is part of its own key.
        /// </summary>
        public static string Saving_attendance_tickets____ {
            get {
                return ResourceManager.GetString("Saving_attendance_tickets____", resourceCulture);
            }
        }
        
        public static string Saving_marks____ {
            get {
                return ResourceManager.GetString("Saving_marks____", resourceCulture);
            }
        }
        
        public static string Schedule {
            get {
                return ResourceManager.GetString("Schedule", resourceCulture);
            }
        }
        
        public static string Schedule_a_new_class {
            get {
                return ResourceManager.GetString("Schedule_a_new_class", resourceCulture);
            }
        }
        
        public static string Schedule_a_new_evaluation {
            get {
                return ResourceManager.GetString("Schedule_a_new_evaluation", resourceCulture);
            }
        }
        
        public static string Schedule_course_billings {
            get {
                return ResourceManager.GetString("Schedule_course_billings", resourceCulture);
            }
        }
        
        public static string Schedule_deleted_successfully_ {
            get {
                return ResourceManager.GetString("Schedule_deleted_successfully_", resourceCulture);
            }
        }
        
        public static string Schedule_Description {
            get {
                return ResourceManager.GetString("Schedule_Description", resourceCulture);
            }
        }
        
        public static string Schedule_Generation {
            get {
                return ResourceManager.GetString("Schedule_Generation", resourceCulture);
            }
        }
        
        public static string Schedule_Load {
            get {
                return ResourceManager.GetString("Schedule_Load", resourceCulture);
            }
        }
        
        public static string Schedule_new_courses {
            get {
                return ResourceManager.GetString("Schedule_new_courses", resourceCulture);
            }
        }
        
        public static string Schedule_plan_has_been_saved_successfully_ {
            get {
                return ResourceManager.GetString("Schedule_plan_has_been_saved_successfully_", resourceCulture);
            }
        }
        
        public static string Schedule_planning {
            get {
                return ResourceManager.GetString("Schedule_planning", resourceCulture);
            }
        }
        
        public static string Scheduled {
            get {
                return ResourceManager.GetString("Scheduled", resourceCulture);
            }
        }
        
        public static string Schedules {
            get {
                return ResourceManager.GetString("Schedules", resourceCulture);
            }
        }
        
        /// <summary>
        /// Schedules__0_____1_ is distinct from Schedules just above. The markers and underscore
        /// runs belong to the key, and nothing is substituted here.
        /// </summary>
        public static string Schedules__0_____1_ {
            get {
                return ResourceManager.GetString("Schedules__0_____1_", resourceCulture);
            }
        }
        
        public static string Schedules_Planning {
            get {
                return ResourceManager.GetString("Schedules_Planning", resourceCulture);
            }
        }
        
        /// <summary>
        /// SchedulesView_ is leading text in the key only. It links this entry to no type; the
        /// getter looks up the full literal like every other one.
        /// </summary>
        public static string SchedulesView_Assigned_Successful {
            get {
                return ResourceManager.GetString("SchedulesView_Assigned_Successful", resourceCulture);
            }
        }
        
        /// <summary>
        /// The whole sentence, including its trailing double underscore, forms the key. Any change
        /// to its spelling changes which entry is read.
        /// </summary>
        public static string SchedulesView_The_account_of_this_staff_is_disabled_are_you_sure_to_continue__ {
            get {
                return ResourceManager.GetString("SchedulesView_The_account_of_this_staff_is_disabled_are_you_sure_to_continue__", resourceCulture);
            }
        }
        
        public static string Scholar {
            get {
                return ResourceManager.GetString("Scholar", resourceCulture);
            }
        }
        
        public static string Scholarships {
            get {
                return ResourceManager.GetString("Scholarships", resourceCulture);
            }
        }
        
        public static string School {
            get {
                return ResourceManager.GetString("School", resourceCulture);
            }
        }
        
        public static string School__track_and_group_not_found_ {
            get {
                return ResourceManager.GetString("School__track_and_group_not_found_", resourceCulture);
            }
        }
        
        /// <summary>
        /// School_Fee, School_Fees and SchoolFee, a few lines below, are three different keys. They
        /// differ only in a plural s or an underscore, so picking the wrong property silently
        /// returns another entry's text.
        /// </summary>
        public static string School_Fee {
            get {
                return ResourceManager.GetString("School_Fee", resourceCulture);
            }
        }
        
        public static string School_Fees {
            get {
                return ResourceManager.GetString("School_Fees", resourceCulture);
            }
        }
        
        public static string School_fees_report {
            get {
                return ResourceManager.GetString("School_fees_report", resourceCulture);
            }
        }
        
        public static string School_Name {
            get {
                return ResourceManager.GetString("School_Name", resourceCulture);
            }
        }
        
        /// <summary>
        /// School_name_can_not_be_empty only provides the message. Whether a name is empty is
        /// decided by the caller that displays it.
        /// </summary>
        public static string School_name_can_not_be_empty {
            get {
                return ResourceManager.GetString("School_name_can_not_be_empty", resourceCulture);
            }
        }
        
        public static string School_Principal {
            get {
                return ResourceManager.GetString("School_Principal", resourceCulture);
            }
        }
        
        public static string School_Type {
            get {
                return ResourceManager.GetString("School_Type", resourceCulture);
            }
        }
        
        public static string School_Year {
            get {
                return ResourceManager.GetString("School_Year", resourceCulture);
            }
        }
        
        /// <summary>
        /// SchoolFee has no underscore, which separates it from School_Fee above. Both getters
        /// exist side by side and read different entries.
        /// </summary>
        public static string SchoolFee {
            get {
                return ResourceManager.GetString("SchoolFee", resourceCulture);
            }
        }
        
        public static string Schools {
            get {
                return ResourceManager.GetString("Schools", resourceCulture);
            }
        }
        
        /// <summary>
        /// The SchoolsService_ keys here are passed to the lookup exactly as written, digits and
        /// underscores included. The returned value is whatever is stored under that exact literal.
        /// </summary>
        public static string SchoolsService__32_850_888_222 {
            get {
                return ResourceManager.GetString("SchoolsService__32_850_888_222", resourceCulture);
            }
        }
        
        public static string SchoolsService_Galileo_Galileo_edu {
            get {
                return ResourceManager.GetString("SchoolsService_Galileo_Galileo_edu", resourceCulture);
            }
        }
        
        public static string Score {
            get {
                return ResourceManager.GetString("Score", resourceCulture);
            }
        }
        
        public static string Score_exams {
            get {
                return ResourceManager.GetString("Score_exams", resourceCulture);
            }
        }
        
        public static string Search {
            get {
                return ResourceManager.GetString("Search", resourceCulture);
            }
        }
        
        /// <summary>
        /// The property name and key differ: the identifier ends in three underscores, but the
        /// literal is Search followed by three periods. The literal decides the entry, so tools or
        /// code that derive keys from identifiers would not find this one.
        /// </summary>
        public static string Search___ {
            get {
                return ResourceManager.GetString("Search...", resourceCulture);
            }
        }
        
        /// <summary>
        /// Search_a_person and Search_by__ are separate entries from Search and from each other.
        /// Each property performs its own lookup.
        /// </summary>
        public static string Search_a_person {
            get {
                return ResourceManager.GetString("Search_a_person", resourceCulture);
            }
        }
        
        public static string Search_by__ {
            get {
                return ResourceManager.GetString("Search_by__", resourceCulture);
            }
        }
        
        public static string Seat {
            get {
                return ResourceManager.GetString("Seat", resourceCulture);
            }
        }
        
        public static string Secondary_School {
            get {
                return ResourceManager.GetString("Secondary_School", resourceCulture);
            }
        }
        
        public static string Secretary_Space {
            get {
                return ResourceManager.GetString("Secretary_Space", resourceCulture);
            }
        }
        
        /// <summary>
        /// Section, Section_ and Section__0_ differ only by trailing underscores and a marker. They
        /// are three distinct keys, and each getter returns only its own stored entry.
        /// </summary>
        public static string Section {
            get {
                return ResourceManager.GetString("Section", resourceCulture);
            }
        }
        
        public static string Section_ {
            get {
                return ResourceManager.GetString("Section_", resourceCulture);
            }
        }
        
        public static string Section__0_ {
            get {
                return ResourceManager.GetString("Section__0_", resourceCulture);
            }
        }
        
        /// <summary>
        /// SectionsService_ is part of the key text only. This duplicate-name message is a separate
        /// entry from Room_with_same_name_exist_ and is looked up independently.
        /// </summary>
        public static string SectionsService_Section_with_same_name_exist_ {
            get {
                return ResourceManager.GetString("SectionsService_Section_with_same_name_exist_", resourceCulture);
            }
        }
        
        public static string Select {
            get {
                return ResourceManager.GetString("Select", resourceCulture);
            }
        }
        
        public static string Select_a_backup_file {
            get {
                return ResourceManager.GetString("Select_a_backup_file", resourceCulture);
            }
        }
        
        public static string Select_a_campaign {
            get {
                return ResourceManager.GetString("Select_a_campaign", resourceCulture);
            }
        }
        
        public static string Select_A_Discipline {
            get {
                return ResourceManager.GetString("Select_A_Discipline", resourceCulture);
            }
        }
        
        /// <summary>
        /// Select_a_grader_for__0_ and Select_a_supervisor_for__0_ below share the same shape. Each
        /// returns raw text, so the caller must fill the marker itself.
        /// </summary>
        public static string Select_a_grader_for__0_ {
            get {
                return ResourceManager.GetString("Select_a_grader_for__0_", resourceCulture);
            }
        }
        
        public static string Select_a_license_file {
            get {
                return ResourceManager.GetString("Select_a_license_file", resourceCulture);
            }
        }
        
        public static string Select_A_Period {
            get {
                return ResourceManager.GetString("Select_A_Period", resourceCulture);
            }
        }
        
        public static string Select_a_Printer {
            get {
                return ResourceManager.GetString("Select_a_Printer", resourceCulture);
            }
        }
        
        public static string Select_a_student {
            get {
                return ResourceManager.GetString("Select_a_student", resourceCulture);
            }
        }
        
        public static string Select_a_supervisor_for__0_ {
            get {
                return ResourceManager.GetString("Select_a_supervisor_for__0_", resourceCulture);
            }
        }
        
        public static string Select_a_teacher {
            get {
                return ResourceManager.GetString("Select_a_teacher", resourceCulture);
            }
        }
        
        public static string Select_a_term {
            get {
                return ResourceManager.GetString("Select_a_term", resourceCulture);
            }
        }
        
        public static string Select_a_time_range_and_download_a_report {
            get {
                return ResourceManager.GetString("Select_a_time_range_and_download_a_report", resourceCulture);
            }
        }
        
        public static string Select_a_track {
            get {
                return ResourceManager.GetString("Select_a_track", resourceCulture);
            }
        }
        
        public static string Select_activities_in_this_room {
            get {
                return ResourceManager.GetString("Select_activities_in_this_room", resourceCulture);
            }
        }
        
        /// <summary>
        /// The triple underscore in Select_All___Deselect_All is part of the key and must be
        /// reproduced exactly for the lookup to match.
        /// </summary>
        public static string Select_All___Deselect_All {
            get {
                return ResourceManager.GetString("Select_All___Deselect_All", resourceCulture);
            }
        }
        
        public static string Select_and_buy_a_license_with_your_credit_card {
            get {
                return ResourceManager.GetString("Select_and_buy_a_license_with_your_credit_card", resourceCulture);
            }
        }
        
        /// <summary>
        /// Select_at_least_one_day only returns the message. Requiring a selected day is left to
        /// the code that shows it.
        /// </summary>
        public static string Select_at_least_one_day {
            get {
                return ResourceManager.GetString("Select_at_least_one_day", resourceCulture);
            }
        }
        
        public static string Select_existing_payment_plan {
            get {
                return ResourceManager.GetString("Select_existing_payment_plan", resourceCulture);
            }
        }
        
        public static string Select_or_enter_the_name_of_your_country {
            get {
                return ResourceManager.GetString("Select_or_enter_the_name_of_your_country", resourceCulture);
            }
        }
        
        public static string Select_period_interval {
            get {
                return ResourceManager.GetString("Select_period_interval", resourceCulture);
            }
        }
        
        public static string Select_the_discipline__activity_and_time_preference {
            get {
                return ResourceManager.GetString("Select_the_discipline__activity_and_time_preference", resourceCulture);
            }
        }
        
        public static string Semesters {
            get {
                return ResourceManager.GetString("Semesters", resourceCulture);
            }
        }
        
        /// <summary>
        /// SEND is all capitals, so it is a different key from Send_Email, Send_Sms and the other
        /// Send_ entries that follow.
        /// </summary>
        public static string SEND {
            get {
                return ResourceManager.GetString("SEND", resourceCulture);
            }
        }
        
        public static string Send_a_feedback {
            get {
                return ResourceManager.GetString("Send_a_feedback", resourceCulture);
            }
        }
        
        public static string Send_A_test_message_from_galneTra {
            get {
                return ResourceManager.GetString("Send_A_test_message_from_galneTra", resourceCulture);
            }
        }
        
        public static string Send_all_graded_results_via_SMS {
            get {
                return ResourceManager.GetString("Send_all_graded_results_via_SMS", resourceCulture);
            }
        }
        
        public static string Send_Email {
            get {
                return ResourceManager.GetString("Send_Email", resourceCulture);
            }
        }
        
        public static string Send_graded_result_via_SMS {
            get {
                return ResourceManager.GetString("Send_graded_result_via_SMS", resourceCulture);
            }
        }
        
        public static string Send_grades_results_via_SMS {
            get {
                return ResourceManager.GetString("Send_grades_results_via_SMS", resourceCulture);
            }
        }
        
        public static string Send_Sms {
            get {
                return ResourceManager.GetString("Send_Sms", resourceCulture);
            }
        }
        
        /// <summary>
        /// This key holds 0 and 1 markers after an OnClick_ prefix. Both values are left for the
        /// caller to insert into the returned text.
        /// </summary>
        public static string Send_Sms_OnClick_Send__0__of__1__results_via_SMS {
            get {
                return ResourceManager.GetString("Send_Sms_OnClick_Send__0__of__1__results_via_SMS", resourceCulture);
            }
        }
        
        public static string Send_Sms_OnClick_Send_sms_to__0_ {
            get {
                return ResourceManager.GetString("Send_Sms_OnClick_Send_sms_to__0_", resourceCulture);
            }
        }
        
        /// <summary>
        /// This key and Send_sms_to_all_students_enrolled_in_this_class share a prefix but are
        /// separate entries. Only this one carries a marker, which is not filled here.
        /// </summary>
        public static string Send_sms_to_all_students_enrolled_in__0_ {
            get {
                return ResourceManager.GetString("Send_sms_to_all_students_enrolled_in__0_", resourceCulture);
            }
        }
        
        public static string Send_sms_to_all_students_enrolled_in_this_class {
            get {
                return ResourceManager.GetString("Send_sms_to_all_students_enrolled_in_this_class", resourceCulture);
            }
        }
        
        public static string Send_this_mark_using_SMS {
            get {
                return ResourceManager.GetString("Send_this_mark_using_SMS", resourceCulture);
            }
        }
        
        public static string Send_us_your_model_samples__report_requirements_by_email {
            get {
                return ResourceManager.GetString("Send_us_your_model_samples__report_requirements_by_email", resourceCulture);
            }
        }
        
        public static string Senegal {
            get {
                return ResourceManager.GetString("Senegal", resourceCulture);
            }
        }
        
        public static string Server {
            get {
                return ResourceManager.GetString("Server", resourceCulture);
            }
        }
        
        public static string Server_Binding {
            get {
                return ResourceManager.GetString("Server_Binding", resourceCulture);
            }
        }
        
        public static string Server_Binding_Check_Failed {
            get {
                return ResourceManager.GetString("Server_Binding_Check_Failed", resourceCulture);
            }
        }
        
        /// <summary>
        /// The Server_ messages with markers in this group, Server_changed_to__0__, Server_is__0__
        /// and the reachable and not-reachable pair, all return raw text. Each caller supplies its
        /// own value for the marker.
        /// </summary>
        public static string Server_changed_to__0__ {
            get {
                return ResourceManager.GetString("Server_changed_to__0__", resourceCulture);
            }
        }
        
        public static string Server_Connectivity {
            get {
                return ResourceManager.GetString("Server_Connectivity", resourceCulture);
            }
        }
        
        public static string Server_IP_or_URL {
            get {
                return ResourceManager.GetString("Server_IP_or_URL", resourceCulture);
            }
        }
        
        public static string Server_is__0__ {
            get {
                return ResourceManager.GetString("Server_is__0__", resourceCulture);
            }
        }
        
        public static string Server_is_not_reachable {
            get {
                return ResourceManager.GetString("Server_is_not_reachable", resourceCulture);
            }
        }
        
        /// <summary>
        /// Server_is_not_reachable_at__0__ and Server_is_not_reachable, just above, are separate
        /// keys. Only the one with the marker expects the caller to add a value.
        /// </summary>
        public static string Server_is_not_reachable_at__0__ {
            get {
                return ResourceManager.GetString("Server_is_not_reachable_at__0__", resourceCulture);
            }
        }
        
        public static string Server_is_reachable_at__0__ {
            get {
                return ResourceManager.GetString("Server_is_reachable_at__0__", resourceCulture);
            }
        }
        
        public static string Server_Mode_Diagnostics {
            get {
                return ResourceManager.GetString("Server_Mode_Diagnostics", resourceCulture);
            }
        }
        
        public static string Server_Name__ {
            get {
                return ResourceManager.GetString("Server_Name__", resourceCulture);
            }
        }
        
        public static string Servers {
            get {
                return ResourceManager.GetString("Servers", resourceCulture);
            }
        }
        
        /// <summary>
        /// ServerStatus_ is leading text in the key. This getter and the next one only read text,
        /// and neither starts or checks any server.
        /// </summary>
        public static string ServerStatus_Start_server {
            get {
                return ResourceManager.GetString("ServerStatus_Start_server", resourceCulture);
            }
        }
        
        /// <summary>
        /// The trailing three underscores belong to the key. Like every property in the class, the
        /// result is returned exactly as GetString gives it, with no fallback or formatting.
        /// </summary>
        public static string ServerStatus_starting___ {
            get {
                return ResourceManager.GetString("ServerStatus_starting___", resourceCulture);
            }
        }
    }
}
