namespace galneTra.Academics.ViewModels.Resources {
    public partial class R {
        
        public static string IsApproved__0__is_not_supported_for___1___because_it_is_not_in___2___state_ {
            get {
                return ResourceManager.GetString("IsApproved__0__is_not_supported_for___1___because_it_is_not_in___2___state_", resourceCulture);
            }
        }
        
        public static string IsGroupFree__0__is_on___1___break_from__2_t__to__3_t_ {
            get {
                return ResourceManager.GetString("IsGroupFree__0__is_on___1___break_from__2_t__to__3_t_", resourceCulture);
            }
        }
        
        public static string IsGroupFree__0__is_on___1___holiday_from__2__to__3_ {
            get {
                return ResourceManager.GetString("IsGroupFree__0__is_on___1___holiday_from__2__to__3_", resourceCulture);
            }
        }
        
        public static string IsValidNumber_Error_parsing_phone_number {
            get {
                return ResourceManager.GetString("IsValidNumber_Error_parsing_phone_number", resourceCulture);
            }
        }
        
        public static string It_s_a_bit_empty_here___ {
            get {
                return ResourceManager.GetString("It_s_a_bit_empty_here___", resourceCulture);
            }
        }
        
        public static string Job {
            get {
                return ResourceManager.GetString("Job", resourceCulture);
            }
        }
        
        public static string JobPosition {
            get {
                return ResourceManager.GetString("JobPosition", resourceCulture);
            }
        }
        
        public static string Justified {
            get {
                return ResourceManager.GetString("Justified", resourceCulture);
            }
        }
        
        public static string Kindergarten {
            get {
                return ResourceManager.GetString("Kindergarten", resourceCulture);
            }
        }
        
        public static string l_Cancel {
            get {
                return ResourceManager.GetString("l_Cancel", resourceCulture);
            }
        }
        
        public static string Label {
            get {
                return ResourceManager.GetString("Label", resourceCulture);
            }
        }
        
        public static string LAN_IP_____________ {
            get {
                return ResourceManager.GetString("LAN_IP_____________", resourceCulture);
            }
        }
        
        public static string LAN_IP_is_copied_to_the_clipboard {
            get {
                return ResourceManager.GetString("LAN_IP_is_copied_to_the_clipboard", resourceCulture);
            }
        }
        
        public static string Landscape {
            get {
                return ResourceManager.GetString("Landscape", resourceCulture);
            }
        }
        
        public static string last {
            get {
                return ResourceManager.GetString("last", resourceCulture);
            }
        }
        
        public static string Last_month {
            get {
                return ResourceManager.GetString("Last_month", resourceCulture);
            }
        }
        
        public static string Last_Name {
            get {
                return ResourceManager.GetString("Last_Name", resourceCulture);
            }
        }
        
        public static string Last_Salary {
            get {
                return ResourceManager.GetString("Last_Salary", resourceCulture);
            }
        }
        
        public static string Last_week {
            get {
                return ResourceManager.GetString("Last_week", resourceCulture);
            }
        }
        
        public static string Late__Min_ {
            get {
                return ResourceManager.GetString("Late__Min_", resourceCulture);
            }
        }
        
        public static string Late_by__0__mins {
            get {
                return ResourceManager.GetString("Late_by__0__mins", resourceCulture);
            }
        }
        
        public static string Late_Count {
            get {
                return ResourceManager.GetString("Late_Count", resourceCulture);
            }
        }
        
        public static string Learn_more_about_our_features {
            get {
                return ResourceManager.GetString("Learn_more_about_our_features", resourceCulture);
            }
        }
        
        public static string Learn_more_at_ {
            get {
                return ResourceManager.GetString("Learn_more_at_", resourceCulture);
            }
        }
        
        public static string Lecture {
            get {
                return ResourceManager.GetString("Lecture", resourceCulture);
            }
        }
        
        public static string Lecturer {
            get {
                return ResourceManager.GetString("Lecturer", resourceCulture);
            }
        }
        
        public static string Left_line_1 {
            get {
                return ResourceManager.GetString("Left_line_1", resourceCulture);
            }
        }
        
        public static string Left_line_2 {
            get {
                return ResourceManager.GetString("Left_line_2", resourceCulture);
            }
        }
        
        public static string Left_line_3 {
            get {
                return ResourceManager.GetString("Left_line_3", resourceCulture);
            }
        }
        
        public static string Left_line_4 {
            get {
                return ResourceManager.GetString("Left_line_4", resourceCulture);
            }
        }
        
        public static string Legal_profile_is_not_approved_yet__0_Please_wait_for_the_legal_profile_to_be_approved_before_creating_a_bank_account_ {
            get {
                return ResourceManager.GetString("Legal_profile_is_not_approved_yet__0_Please_wait_for_the_legal_profile_to_be_approved_before_creating_a_bank_account_", resourceCulture);
            }
        }
        
        public static string Lesson {
            get {
                return ResourceManager.GetString("Lesson", resourceCulture);
            }
        }
        
        public static string Lesson__0_ {
            get {
                return ResourceManager.GetString("Lesson__0_", resourceCulture);
            }
        }
        
        public static string Lesson_Description {
            get {
                return ResourceManager.GetString("Lesson_Description", resourceCulture);
            }
        }
        
        public static string Lesson_title_can_not_be_empty {
            get {
                return ResourceManager.GetString("Lesson_title_can_not_be_empty", resourceCulture);
            }
        }
        
        public static string Lessons {
            get {
                return ResourceManager.GetString("Lessons", resourceCulture);
            }
        }
        
        public static string Let_s_get_started {
            get {
                return ResourceManager.GetString("Let_s_get_started", resourceCulture);
            }
        }
        
        public static string Level {
            get {
                return ResourceManager.GetString("Level", resourceCulture);
            }
        }
        
        public static string Level_Name {
            get {
                return ResourceManager.GetString("Level_Name", resourceCulture);
            }
        }
        
        public static string License {
            get {
                return ResourceManager.GetString("License", resourceCulture);
            }
        }
        
        public static string License____lic____lic_ {
            get {
                return ResourceManager.GetString("License____lic____lic_", resourceCulture);
            }
        }
        
        public static string License_request_sent_successfully_ {
            get {
                return ResourceManager.GetString("License_request_sent_successfully_", resourceCulture);
            }
        }
        
        public static string License_signature_validation_error_ {
            get {
                return ResourceManager.GetString("License_signature_validation_error_", resourceCulture);
            }
        }
        
        public static string Licensing_for_this_product_has_expired_ {
            get {
                return ResourceManager.GetString("Licensing_for_this_product_has_expired_", resourceCulture);
            }
        }
        
        public static string line {
            get {
                return ResourceManager.GetString("line", resourceCulture);
            }
        }
        
        public static string LineU {
            get {
                return ResourceManager.GetString("LineU", resourceCulture);
            }
        }
        
        public static string List_of_imported_items_and_failed_items {
            get {
                return ResourceManager.GetString("List_of_imported_items_and_failed_items", resourceCulture);
            }
        }
        
        public static string List_of_students_in_arrears {
            get {
                return ResourceManager.GetString("List_of_students_in_arrears", resourceCulture);
            }
        }
        
        public static string Loading____ {
            get {
                return ResourceManager.GetString("Loading____", resourceCulture);
            }
        }
        
        public static string Local_______ {
            get {
                return ResourceManager.GetString("Local_______", resourceCulture);
            }
        }
        
        public static string Local_Network__LAN_____ {
            get {
                return ResourceManager.GetString("Local_Network__LAN_____", resourceCulture);
            }
        }
        
        public static string Local_Server {
            get {
                return ResourceManager.GetString("Local_Server", resourceCulture);
            }
        }
        
        public static string Local_Server_Icon {
            get {
                return ResourceManager.GetString("Local_Server_Icon", resourceCulture);
            }
        }
        
        public static string logging_in____ {
            get {
                return ResourceManager.GetString("logging_in____", resourceCulture);
            }
        }
        
        public static string Login {
            get {
                return ResourceManager.GetString("Login", resourceCulture);
            }
        }
        
        public static string Login_to_galneTra_Cloud {
            get {
                return ResourceManager.GetString("Login_to_galneTra_Cloud", resourceCulture);
            }
        }
        
        public static string LOGINw {
            get {
                return ResourceManager.GetString("LOGINw", resourceCulture);
            }
        }
        
        public static string Logout {
            get {
                return ResourceManager.GetString("Logout", resourceCulture);
            }
        }
        
        public static string Logs {
            get {
                return ResourceManager.GetString("Logs", resourceCulture);
            }
        }
        
        public static string Low {
            get {
                return ResourceManager.GetString("Low", resourceCulture);
            }
        }
        
        public static string Lowest_Average {
            get {
                return ResourceManager.GetString("Lowest_Average", resourceCulture);
            }
        }
        
        public static string Machining {
            get {
                return ResourceManager.GetString("Machining", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap mainicon {
            get {
                object obj = ResourceManager.GetObject("mainicon", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string Maintenance_free {
            get {
                return ResourceManager.GetString("Maintenance_free", resourceCulture);
            }
        }
        
        public static string Majors {
            get {
                return ResourceManager.GetString("Majors", resourceCulture);
            }
        }
        
        public static string Majors_and_tracks_managements {
            get {
                return ResourceManager.GetString("Majors_and_tracks_managements", resourceCulture);
            }
        }
        
        public static string Make_all_cheques_payable_to__0_ {
            get {
                return ResourceManager.GetString("Make_all_cheques_payable_to__0_", resourceCulture);
            }
        }
        
        public static string Management {
            get {
                return ResourceManager.GetString("Management", resourceCulture);
            }
        }
        
        public static string Map_corresponding_fields {
            get {
                return ResourceManager.GetString("Map_corresponding_fields", resourceCulture);
            }
        }
        
        public static string Mark {
            get {
                return ResourceManager.GetString("Mark", resourceCulture);
            }
        }
        
        public static string Mark_Resume {
            get {
                return ResourceManager.GetString("Mark_Resume", resourceCulture);
            }
        }
        
        public static string Marking {
            get {
                return ResourceManager.GetString("Marking", resourceCulture);
            }
        }
        
        public static string Marking_Required {
            get {
                return ResourceManager.GetString("Marking_Required", resourceCulture);
            }
        }
        
        public static string Marks_are_added_by_directly_marking_scheduled_group_exams_or_manually_ {
            get {
                return ResourceManager.GetString("Marks_are_added_by_directly_marking_scheduled_group_exams_or_manually_", resourceCulture);
            }
        }
        
        public static string Marks_exported_successfully_ {
            get {
                return ResourceManager.GetString("Marks_exported_successfully_", resourceCulture);
            }
        }
        
        public static string MarksService_Evaluation {
            get {
                return ResourceManager.GetString("MarksService_Evaluation", resourceCulture);
            }
        }
        
        public static string MarksService_Evaluation_of__0_ {
            get {
                return ResourceManager.GetString("MarksService_Evaluation_of__0_", resourceCulture);
            }
        }
        
        public static string Masculin {
            get {
                return ResourceManager.GetString("Masculin", resourceCulture);
            }
        }
        
        public static string Master {
            get {
                return ResourceManager.GetString("Master", resourceCulture);
            }
        }
        
        public static string Master_1 {
            get {
                return ResourceManager.GetString("Master_1", resourceCulture);
            }
        }
        
        public static string Master_2 {
            get {
                return ResourceManager.GetString("Master_2", resourceCulture);
            }
        }
        
        public static string Matricule {
            get {
                return ResourceManager.GetString("Matricule", resourceCulture);
            }
        }
        
        public static string Max_Capacity__0_ {
            get {
                return ResourceManager.GetString("Max_Capacity__0_", resourceCulture);
            }
        }
        
        public static string Max_Grade {
            get {
                return ResourceManager.GetString("Max_Grade", resourceCulture);
            }
        }
        
        public static string Maximum__0__items_can_be_selected {
            get {
                return ResourceManager.GetString("Maximum__0__items_can_be_selected", resourceCulture);
            }
        }
        
        public static string Maximum_Hours_Per_day {
            get {
                return ResourceManager.GetString("Maximum_Hours_Per_day", resourceCulture);
            }
        }
        
        public static string Medicine {
            get {
                return ResourceManager.GetString("Medicine", resourceCulture);
            }
        }
        
        public static string Mediocre_Label {
            get {
                return ResourceManager.GetString("Mediocre_Label", resourceCulture);
            }
        }
        
        public static string Medium {
            get {
                return ResourceManager.GetString("Medium", resourceCulture);
            }
        }
        
        public static string MENA {
            get {
                return ResourceManager.GetString("MENA", resourceCulture);
            }
        }
        
        public static string Menu {
            get {
                return ResourceManager.GetString("Menu", resourceCulture);
            }
        }
        
        public static string Message_text_is_required {
            get {
                return ResourceManager.GetString("Message_text_is_required", resourceCulture);
            }
        }
        
        public static string Migrate__0__accountBook_account {
            get {
                return ResourceManager.GetString("Migrate__0__accountBook_account", resourceCulture);
            }
        }
        
        public static string Min__0_ {
            get {
                return ResourceManager.GetString("Min__0_", resourceCulture);
            }
        }
        
        public static string Min__0__characters {
            get {
                return ResourceManager.GetString("Min__0__characters", resourceCulture);
            }
        }
        
        public static string Min_Grade {
            get {
                return ResourceManager.GetString("Min_Grade", resourceCulture);
            }
        }
        
        public static string Minimum_Session_Duration {
            get {
                return ResourceManager.GetString("Minimum_Session_Duration", resourceCulture);
            }
        }
        
        public static string Ministry_of_Education {
            get {
                return ResourceManager.GetString("Ministry_of_Education", resourceCulture);
            }
        }
        
        public static string Mixed {
            get {
                return ResourceManager.GetString("Mixed", resourceCulture);
            }
        }
        
        public static string Mme {
            get {
                return ResourceManager.GetString("Mme", resourceCulture);
            }
        }
        
        public static string Model {
            get {
                return ResourceManager.GetString("Model", resourceCulture);
            }
        }
        
        public static string Model__0__is_not_approved_yet_ {
            get {
                return ResourceManager.GetString("Model__0__is_not_approved_yet_", resourceCulture);
            }
        }
        
        public static string Model__0__times {
            get {
                return ResourceManager.GetString("Model__0__times", resourceCulture);
            }
        }
        
        public static string ModelMapper__0_Transfer_number__1_ {
            get {
                return ResourceManager.GetString("ModelMapper__0_Transfer_number__1_", resourceCulture);
            }
        }
        
        public static string Modern_School_Management {
            get {
                return ResourceManager.GetString("Modern_School_Management", resourceCulture);
            }
        }
        
        public static string Modified_journal {
            get {
                return ResourceManager.GetString("Modified_journal", resourceCulture);
            }
        }
        
        public static string Modular {
            get {
                return ResourceManager.GetString("Modular", resourceCulture);
            }
        }
        
        public static string Module {
            get {
                return ResourceManager.GetString("Module", resourceCulture);
            }
        }
        
        public static string Module__ {
            get {
                return ResourceManager.GetString("Module__", resourceCulture);
            }
        }
        
        public static string Module__0_ {
            get {
                return ResourceManager.GetString("Module__0_", resourceCulture);
            }
        }
        
        public static string Modules___0__and__1__others {
            get {
                return ResourceManager.GetString("Modules___0__and__1__others", resourceCulture);
            }
        }
        
        public static string Mon {
            get {
                return ResourceManager.GetString("Mon", resourceCulture);
            }
        }
        
        public static string Monday {
            get {
                return ResourceManager.GetString("Monday", resourceCulture);
            }
        }
        
        public static string MoneyGram {
            get {
                return ResourceManager.GetString("MoneyGram", resourceCulture);
            }
        }
        
        public static string Monthly_fee_ {
            get {
                return ResourceManager.GetString("Monthly_fee_", resourceCulture);
            }
        }
        
        public static string Monthly_Plan {
            get {
                return ResourceManager.GetString("Monthly_Plan", resourceCulture);
            }
        }
        
        public static string Monthly_revenue {
            get {
                return ResourceManager.GetString("Monthly_revenue", resourceCulture);
            }
        }
        
        public static string Months {
            get {
                return ResourceManager.GetString("Months", resourceCulture);
            }
        }
        
        public static string Mr {
            get {
                return ResourceManager.GetString("Mr", resourceCulture);
            }
        }
        
        public static string MtnMoney {
            get {
                return ResourceManager.GetString("MtnMoney", resourceCulture);
            }
        }
        
        public static string Multiple_choice__one_answer {
            get {
                return ResourceManager.GetString("Multiple_choice__one_answer", resourceCulture);
            }
        }
        
        public static string Multiple_choices__multiple_reponses {
            get {
                return ResourceManager.GetString("Multiple_choices__multiple_reponses", resourceCulture);
            }
        }
        
        public static string Multiple_schools_feature {
            get {
                return ResourceManager.GetString("Multiple_schools_feature", resourceCulture);
            }
        }
        
        public static string Must_belong_to_the_same_organization_ {
            get {
                return ResourceManager.GetString("Must_belong_to_the_same_organization_", resourceCulture);
            }
        }
        
        public static string My_School_Name {
            get {
                return ResourceManager.GetString("My_School_Name", resourceCulture);
            }
        }
        
        public static string Name {
            get {
                return ResourceManager.GetString("Name", resourceCulture);
            }
        }
        
        public static string Name_Signature_and_Stamp_of {
            get {
                return ResourceManager.GetString("Name_Signature_and_Stamp_of", resourceCulture);
            }
        }
        
        public static string Name_Signature_of {
            get {
                return ResourceManager.GetString("Name_Signature_of", resourceCulture);
            }
        }
        
        public static string Namespace_Reservation {
            get {
                return ResourceManager.GetString("Namespace_Reservation", resourceCulture);
            }
        }
        
        public static string Namespace_Reservation_Check_Failed {
            get {
                return ResourceManager.GetString("Namespace_Reservation_Check_Failed", resourceCulture);
            }
        }
        
        public static string Namespace_Reservation_Configured {
            get {
                return ResourceManager.GetString("Namespace_Reservation_Configured", resourceCulture);
            }
        }
        
        public static string Namespace_Reservation_Created {
            get {
                return ResourceManager.GetString("Namespace_Reservation_Created", resourceCulture);
            }
        }
        
        public static string Namespace_Reservation_Not_Found {
            get {
                return ResourceManager.GetString("Namespace_Reservation_Not_Found", resourceCulture);
            }
        }
        
        public static string Nationality {
            get {
                return ResourceManager.GetString("Nationality", resourceCulture);
            }
        }
        
        public static string Nationality_Label {
            get {
                return ResourceManager.GetString("Nationality_Label", resourceCulture);
            }
        }
        
        public static string Net {
            get {
                return ResourceManager.GetString("Net", resourceCulture);
            }
        }
        
        public static string Network_Connectivity_Diagnostics {
            get {
                return ResourceManager.GetString("Network_Connectivity_Diagnostics", resourceCulture);
            }
        }
        
        public static string Network_Location {
            get {
                return ResourceManager.GetString("Network_Location", resourceCulture);
            }
        }
        
        public static string Network_Location_Check_Failed {
            get {
                return ResourceManager.GetString("Network_Location_Check_Failed", resourceCulture);
            }
        }
        
        public static string Never {
            get {
                return ResourceManager.GetString("Never", resourceCulture);
            }
        }
        
        public static string Never_enrolled {
            get {
                return ResourceManager.GetString("Never_enrolled", resourceCulture);
            }
        }
        
        public static string New {
            get {
                return ResourceManager.GetString("New", resourceCulture);
            }
        }
        
        public static string New_Academic_Year {
            get {
                return ResourceManager.GetString("New_Academic_Year", resourceCulture);
            }
        }
        
        public static string NEW_ACCOUNT {
            get {
                return ResourceManager.GetString("NEW_ACCOUNT", resourceCulture);
            }
        }
        
        public static string New_Activity {
            get {
                return ResourceManager.GetString("New_Activity", resourceCulture);
            }
        }
        
        public static string New_Billing {
            get {
                return ResourceManager.GetString("New_Billing", resourceCulture);
            }
        }
        
        public static string New_Campaign {
            get {
                return ResourceManager.GetString("New_Campaign", resourceCulture);
            }
        }
        
        public static string New_Class {
            get {
                return ResourceManager.GetString("New_Class", resourceCulture);
            }
        }
        
        public static string New_Course {
            get {
                return ResourceManager.GetString("New_Course", resourceCulture);
            }
        }
        
        public static string New_Discipline {
            get {
                return ResourceManager.GetString("New_Discipline", resourceCulture);
            }
        }
        
        public static string New_Enrollment {
            get {
                return ResourceManager.GetString("New_Enrollment", resourceCulture);
            }
        }
        
        public static string New_Evaluation {
            get {
                return ResourceManager.GetString("New_Evaluation", resourceCulture);
            }
        }
        
        public static string New_Expense {
            get {
                return ResourceManager.GetString("New_Expense", resourceCulture);
            }
        }
        
        public static string New_Fee {
            get {
                return ResourceManager.GetString("New_Fee", resourceCulture);
            }
        }
        
        public static string New_Group {
            get {
                return ResourceManager.GetString("New_Group", resourceCulture);
            }
        }
        
        public static string New_Income {
            get {
                return ResourceManager.GetString("New_Income", resourceCulture);
            }
        }
        
        public static string New_Lesson {
            get {
                return ResourceManager.GetString("New_Lesson", resourceCulture);
            }
        }
        
        public static string New_Paycheck {
            get {
                return ResourceManager.GetString("New_Paycheck", resourceCulture);
            }
        }
        
        public static string New_paycheck_date_must_be_after_last_paycheck__0_ {
            get {
                return ResourceManager.GetString("New_paycheck_date_must_be_after_last_paycheck__0_", resourceCulture);
            }
        }
        
        public static string New_payment {
            get {
                return ResourceManager.GetString("New_payment", resourceCulture);
            }
        }
        
        public static string New_Room {
            get {
                return ResourceManager.GetString("New_Room", resourceCulture);
            }
        }
        
        public static string New_Salary {
            get {
                return ResourceManager.GetString("New_Salary", resourceCulture);
            }
        }
        
        public static string New_Section {
            get {
                return ResourceManager.GetString("New_Section", resourceCulture);
            }
        }
        
        public static string New_Shared_Course {
            get {
                return ResourceManager.GetString("New_Shared_Course", resourceCulture);
            }
        }
        
        public static string New_Specialty {
            get {
                return ResourceManager.GetString("New_Specialty", resourceCulture);
            }
        }
        
        public static string New_Student {
            get {
                return ResourceManager.GetString("New_Student", resourceCulture);
            }
        }
        
        public static string New_Term {
            get {
                return ResourceManager.GetString("New_Term", resourceCulture);
            }
        }
        
        public static string New_Track {
            get {
                return ResourceManager.GetString("New_Track", resourceCulture);
            }
        }
        
        public static string New_updates_are_available__0_Restart_galneTra_to_apply_updates_ {
            get {
                return ResourceManager.GetString("New_updates_are_available__0_Restart_galneTra_to_apply_updates_", resourceCulture);
            }
        }
        
        public static string NewPaycheck {
            get {
                return ResourceManager.GetString("NewPaycheck", resourceCulture);
            }
        }
        
        public static string Next_Salary {
            get {
                return ResourceManager.GetString("Next_Salary", resourceCulture);
            }
        }
        
        public static string No_absences {
            get {
                return ResourceManager.GetString("No_absences", resourceCulture);
            }
        }
        
        public static string No_Academic_Campaign_Yet {
            get {
                return ResourceManager.GetString("No_Academic_Campaign_Yet", resourceCulture);
            }
        }
        
        public static string No_Application_Listening {
            get {
                return ResourceManager.GetString("No_Application_Listening", resourceCulture);
            }
        }
        
        public static string No_backups_yet {
            get {
                return ResourceManager.GetString("No_backups_yet", resourceCulture);
            }
        }
        
        public static string No_Billing_Found {
            get {
                return ResourceManager.GetString("No_Billing_Found", resourceCulture);
            }
        }
        
        public static string No_course_found {
            get {
                return ResourceManager.GetString("No_course_found", resourceCulture);
            }
        }
        
        public static string No_data {
            get {
                return ResourceManager.GetString("No_data", resourceCulture);
            }
        }
        
        public static string No_data_found {
            get {
                return ResourceManager.GetString("No_data_found", resourceCulture);
            }
        }
        
        public static string No_data_yet {
            get {
                return ResourceManager.GetString("No_data_yet", resourceCulture);
            }
        }
        
        public static string No_discipline_found__please_add_some_disciplines_for_this_group_first_ {
            get {
                return ResourceManager.GetString("No_discipline_found__please_add_some_disciplines_for_this_group_first_", resourceCulture);
            }
        }
        
        public static string No_discipline_found_for_this_student__Please_enroll_the_student_in_a_group_first_ {
            get {
                return ResourceManager.GetString("No_discipline_found_for_this_student__Please_enroll_the_student_in_a_group_first_", resourceCulture);
            }
        }
        
        public static string No_document_found_ {
            get {
                return ResourceManager.GetString("No_document_found_", resourceCulture);
            }
        }
        
        public static string No_enrollment_found {
            get {
                return ResourceManager.GetString("No_enrollment_found", resourceCulture);
            }
        }
        
        public static string No_enrollment_found_ {
            get {
                return ResourceManager.GetString("No_enrollment_found_", resourceCulture);
            }
        }
        
        public static string No_enrollment_found_for__0__ {
            get {
                return ResourceManager.GetString("No_enrollment_found_for__0__", resourceCulture);
            }
        }
        
        public static string No_Enrollment_Yet {
            get {
                return ResourceManager.GetString("No_Enrollment_Yet", resourceCulture);
            }
        }
        
        public static string No_exam {
            get {
                return ResourceManager.GetString("No_exam", resourceCulture);
            }
        }
        
        public static string No_Firewall_Rule_Found {
            get {
                return ResourceManager.GetString("No_Firewall_Rule_Found", resourceCulture);
            }
        }
        
        public static string No_grade_found_ {
            get {
                return ResourceManager.GetString("No_grade_found_", resourceCulture);
            }
        }
        
        public static string No_group_selected {
            get {
                return ResourceManager.GetString("No_group_selected", resourceCulture);
            }
        }
        
        public static string No_holidays_found {
            get {
                return ResourceManager.GetString("No_holidays_found", resourceCulture);
            }
        }
        
        public static string No_inventory_available_for__0__ {
            get {
                return ResourceManager.GetString("No_inventory_available_for__0__", resourceCulture);
            }
        }
        
        public static string No_item_found {
            get {
                return ResourceManager.GetString("No_item_found", resourceCulture);
            }
        }
        
        public static string No_items_found_for_this_order__0__ {
            get {
                return ResourceManager.GetString("No_items_found_for_this_order__0__", resourceCulture);
            }
        }
        
        public static string No_Lesson_Yet_ {
            get {
                return ResourceManager.GetString("No_Lesson_Yet_", resourceCulture);
            }
        }
        
        public static string No_logo_found_for__0___please_add_a_logo_from_settings_first {
            get {
                return ResourceManager.GetString("No_logo_found_for__0___please_add_a_logo_from_settings_first", resourceCulture);
            }
        }
        
        public static string No_message_found {
            get {
                return ResourceManager.GetString("No_message_found", resourceCulture);
            }
        }
        
        public static string No_Outbound_Firewall_Blocking {
            get {
                return ResourceManager.GetString("No_Outbound_Firewall_Blocking", resourceCulture);
            }
        }
        
        public static string No_pages_to_display {
            get {
                return ResourceManager.GetString("No_pages_to_display", resourceCulture);
            }
        }
        
        public static string No_payment_found_for__0__ {
            get {
                return ResourceManager.GetString("No_payment_found_for__0__", resourceCulture);
            }
        }
        
        public static string No_payment_plans_found_for__0__ {
            get {
                return ResourceManager.GetString("No_payment_plans_found_for__0__", resourceCulture);
            }
        }
        
        public static string No_Payment_yet {
            get {
                return ResourceManager.GetString("No_Payment_yet", resourceCulture);
            }
        }
        
        public static string No_photo_found_for__0___please_add_a_photo_first {
            get {
                return ResourceManager.GetString("No_photo_found_for__0___please_add_a_photo_first", resourceCulture);
            }
        }
        
        public static string No_principal_found_for__0__ {
            get {
                return ResourceManager.GetString("No_principal_found_for__0__", resourceCulture);
            }
        }
        
        public static string No_Proxy_Enabled {
            get {
                return ResourceManager.GetString("No_Proxy_Enabled", resourceCulture);
            }
        }
        
        public static string No_qualified_student_found {
            get {
                return ResourceManager.GetString("No_qualified_student_found", resourceCulture);
            }
        }
        
        public static string No_record_found_ {
            get {
                return ResourceManager.GetString("No_record_found_", resourceCulture);
            }
        }
        
        public static string No_record_found__please_ensure_that_your_sheet_does_not_contain_complex_data_type_like_tables_and_charts_ {
            get {
                return ResourceManager.GetString("No_record_found__please_ensure_that_your_sheet_does_not_contain_complex_data_type_like_tables_and_charts_", resourceCulture);
            }
        }
        
        public static string No_records_to_export_ {
            get {
                return ResourceManager.GetString("No_records_to_export_", resourceCulture);
            }
        }
        
        public static string No_room {
            get {
                return ResourceManager.GetString("No_room", resourceCulture);
            }
        }
        
        public static string No_Room_Yet {
            get {
                return ResourceManager.GetString("No_Room_Yet", resourceCulture);
            }
        }
        
        public static string No_Schedule_Found {
            get {
                return ResourceManager.GetString("No_Schedule_Found", resourceCulture);
            }
        }
        
        public static string No_schools_found__Click_the_button_below_to_create_a_new_school_ {
            get {
                return ResourceManager.GetString("No_schools_found__Click_the_button_below_to_create_a_new_school_", resourceCulture);
            }
        }
        
        public static string No_SMS_account_found {
            get {
                return ResourceManager.GetString("No_SMS_account_found", resourceCulture);
            }
        }
        
        public static string No_SMS_credits_left__Please_buy_SMS_credits_first_ {
            get {
                return ResourceManager.GetString("No_SMS_credits_left__Please_buy_SMS_credits_first_", resourceCulture);
            }
        }
        
        public static string No_SMS_inventory_found__Please_buy_SMS_credits_first_ {
            get {
                return ResourceManager.GetString("No_SMS_inventory_found__Please_buy_SMS_credits_first_", resourceCulture);
            }
        }
        
        public static string No_student_found {
            get {
                return ResourceManager.GetString("No_student_found", resourceCulture);
            }
        }
        
        public static string No_student_found_ {
            get {
                return ResourceManager.GetString("No_student_found_", resourceCulture);
            }
        }
        
        public static string No_students_found {
            get {
                return ResourceManager.GetString("No_students_found", resourceCulture);
            }
        }
        
        public static string No_Students_Yet__ {
            get {
                return ResourceManager.GetString("No_Students_Yet__", resourceCulture);
            }
        }
        
        public static string No_tardiness {
            get {
                return ResourceManager.GetString("No_tardiness", resourceCulture);
            }
        }
        
        public static string No_ticket_found_ {
            get {
                return ResourceManager.GetString("No_ticket_found_", resourceCulture);
            }
        }
        
        public static string No_Time_Load_Yet {
            get {
                return ResourceManager.GetString("No_Time_Load_Yet", resourceCulture);
            }
        }
        
        public static string No_track_found {
            get {
                return ResourceManager.GetString("No_track_found", resourceCulture);
            }
        }
        
        public static string No_Track_Yet {
            get {
                return ResourceManager.GetString("No_Track_Yet", resourceCulture);
            }
        }
        
        public static string No_Transaction_Found_ {
            get {
                return ResourceManager.GetString("No_Transaction_Found_", resourceCulture);
            }
        }
        
        public static string No_update_is_available_ {
            get {
                return ResourceManager.GetString("No_update_is_available_", resourceCulture);
            }
        }
        
        public static string No_UPnP_Device_Found {
            get {
                return ResourceManager.GetString("No_UPnP_Device_Found", resourceCulture);
            }
        }
        
        public static string Not_authorized_to_mark_this_student {
            get {
                return ResourceManager.GetString("Not_authorized_to_mark_this_student", resourceCulture);
            }
        }
        
        public static string Not_Checked_Yet {
            get {
                return ResourceManager.GetString("Not_Checked_Yet", resourceCulture);
            }
        }
        
        public static string Not_enrolled {
            get {
                return ResourceManager.GetString("Not_enrolled", resourceCulture);
            }
        }
        
        public static string NOT_NOW {
            get {
                return ResourceManager.GetString("NOT_NOW", resourceCulture);
            }
        }
        
        public static string Not_Ready {
            get {
                return ResourceManager.GetString("Not_Ready", resourceCulture);
            }
        }
        
        public static string Notifications {
            get {
                return ResourceManager.GetString("Notifications", resourceCulture);
            }
        }
    }
}
