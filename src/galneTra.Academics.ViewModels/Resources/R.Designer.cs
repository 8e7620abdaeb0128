namespace galneTra.Academics.ViewModels.Resources {
    public partial class R {
        public static string Building {
            get {
                return ResourceManager.GetString("Building", resourceCulture);
            }
        }
        public static string Built_On {
            get {
                return ResourceManager.GetString("Built_On", resourceCulture);
            }
        }
        public static string Bulletin_Legal_Footer {
            get {
                return ResourceManager.GetString("Bulletin_Legal_Footer", resourceCulture);
            }
        }
        public static string Business_Management {
            get {
                return ResourceManager.GetString("Business_Management", resourceCulture);
            }
        }
        public static string Buy_a_licence {
            get {
                return ResourceManager.GetString("Buy_a_licence", resourceCulture);
            }
        }
        public static string Buy_SMS_Packs {
            get {
                return ResourceManager.GetString("Buy_SMS_Packs", resourceCulture);
            }
        }
        public static string by {
            get {
                return ResourceManager.GetString("by", resourceCulture);
            }
        }
        public static string By__0__or__1__or__2__or__3__must_be_provided_ {
            get {
                return ResourceManager.GetString("By__0__or__1__or__2__or__3__must_be_provided_", resourceCulture);
            }
        }
        public static string By_option {
            get {
                return ResourceManager.GetString("By_option", resourceCulture);
            }
        }
        public static string By_signing_up__you_agree_to_our_ {
            get {
                return ResourceManager.GetString("By_signing_up__you_agree_to_our_", resourceCulture);
            }
        }
        public static string C {
            get {
                return ResourceManager.GetString("C", resourceCulture);
            }
        }
        public static string Cable {
            get {
                return ResourceManager.GetString("Cable", resourceCulture);
            }
        }
        public static string Campaign_Description {
            get {
                return ResourceManager.GetString("Campaign_Description", resourceCulture);
            }
        }
        public static string Campaign_year_terms_should_not_overlaps {
            get {
                return ResourceManager.GetString("Campaign_year_terms_should_not_overlaps", resourceCulture);
            }
        }
        public static string CampaignCanNotCreateOverlappingRule {
            get {
                return ResourceManager.GetString("CampaignCanNotCreateOverlappingRule", resourceCulture);
            }
        }
        public static string CampaignCanNotDeleteWhenAnyEnrollmentRule {
            get {
                return ResourceManager.GetString("CampaignCanNotDeleteWhenAnyEnrollmentRule", resourceCulture);
            }
        }
        public static string CampaignCanNotUpdateWithDuplicateNameRule {
            get {
                return ResourceManager.GetString("CampaignCanNotUpdateWithDuplicateNameRule", resourceCulture);
            }
        }
        public static string Campaigns {
            get {
                return ResourceManager.GetString("Campaigns", resourceCulture);
            }
        }
        public static string Campaigns_define_academic_years_and_terms__allowing_you_to_plan_subjects__exams__and_activities_within_them_ {
            get {
                return ResourceManager.GetString("Campaigns_define_academic_years_and_terms__allowing_you_to_plan_subjects__exams__and_activities_within_them_", resourceCulture);
            }
        }
        public static string Campus_A {
            get {
                return ResourceManager.GetString("Campus_A", resourceCulture);
            }
        }
        public static string Campus_B {
            get {
                return ResourceManager.GetString("Campus_B", resourceCulture);
            }
        }
        public static string Can_not_delete__0___because__1__students_are_currently_enrolled_to_it_ {
            get {
                return ResourceManager.GetString("Can_not_delete__0___because__1__students_are_currently_enrolled_to_it_", resourceCulture);
            }
        }
        public static string Can_not_delete_paycheck {
            get {
                return ResourceManager.GetString("Can_not_delete_paycheck", resourceCulture);
            }
        }
        public static string Can_not_delete_student__0__because_hes_currently_enrolled_to__1___Please_cancel_or_withdraw_the_enrollments_first_ {
            get {
                return ResourceManager.GetString("Can_not_delete_student__0__because_hes_currently_enrolled_to__1___Please_cancel_or_withdraw_the_enrollments_first_", resourceCulture);
            }
        }
        public static string Can_not_issue_a_certificate_of_deregistration_to__0__ {
            get {
                return ResourceManager.GetString("Can_not_issue_a_certificate_of_deregistration_to__0__", resourceCulture);
            }
        }
        public static string Can_not_upload_file_for_model_of_type__0__ {
            get {
                return ResourceManager.GetString("Can_not_upload_file_for_model_of_type__0__", resourceCulture);
            }
        }
        public static string CANCEL {
            get {
                return ResourceManager.GetString("CANCEL", resourceCulture);
            }
        }
        public static string Cancel_lower {
            get {
                return ResourceManager.GetString("Cancel_lower", resourceCulture);
            }
        }
        public static string Cancel_Payment {
            get {
                return ResourceManager.GetString("Cancel_Payment", resourceCulture);
            }
        }
        public static string Candidate {
            get {
                return ResourceManager.GetString("Candidate", resourceCulture);
            }
        }
        public static string Candidates {
            get {
                return ResourceManager.GetString("Candidates", resourceCulture);
            }
        }
        public static string CanExecute__0__require_a_room__please_create_a_room_for_this_activity_ {
            get {
                return ResourceManager.GetString("CanExecute__0__require_a_room__please_create_a_room_for_this_activity_", resourceCulture);
            }
        }
        public static string Cannot_change_amount_of_fee_because_it_has_been_paid__0_Please_delete_the_payment_made_by__1__on__2_f__and_try_again_ {
            get {
                return ResourceManager.GetString("Cannot_change_amount_of_fee_because_it_has_been_paid__0_Please_delete_the_payment_made_by__1__on__2_f__and_try_again_", resourceCulture);
            }
        }
        public static string Cannot_Check_Firewall_Invalid_IP {
            get {
                return ResourceManager.GetString("Cannot_Check_Firewall_Invalid_IP", resourceCulture);
            }
        }
        public static string Cannot_Determine_Server_IP {
            get {
                return ResourceManager.GetString("Cannot_Determine_Server_IP", resourceCulture);
            }
        }
        public static string Cannot_edit_requirement_or_weight_because_there_are_marks_for_this_discipline__0_You_can_delete_the_discipline_and_create_a_new_one_with_the_new_requirement_or_weight_instead_ {
            get {
                return ResourceManager.GetString("Cannot_edit_requirement_or_weight_because_there_are_marks_for_this_discipline__0_You_can_delete_the_discipline_and_create_a_new_one_with_the_new_requirement_or_weight_instead_", resourceCulture);
            }
        }
        public static string Cannot_enroll__0__in__1___Capacity_of__2__students_reached {
            get {
                return ResourceManager.GetString("Cannot_enroll__0__in__1___Capacity_of__2__students_reached", resourceCulture);
            }
        }
        public static string Cannot_enroll_in__0__Must_complete__1__first {
            get {
                return ResourceManager.GetString("Cannot_enroll_in__0__Must_complete__1__first", resourceCulture);
            }
        }
        public static string Capacity {
            get {
                return ResourceManager.GetString("Capacity", resourceCulture);
            }
        }
        public static string Captcha_validation_failed_ {
            get {
                return ResourceManager.GetString("Captcha_validation_failed_", resourceCulture);
            }
        }
        public static string Card_expiration_date___0_ {
            get {
                return ResourceManager.GetString("Card_expiration_date___0_", resourceCulture);
            }
        }
        public static string Cash {
            get {
                return ResourceManager.GetString("Cash", resourceCulture);
            }
        }
        public static string Cash_Balance {
            get {
                return ResourceManager.GetString("Cash_Balance", resourceCulture);
            }
        }
        public static string Cash_journal {
            get {
                return ResourceManager.GetString("Cash_journal", resourceCulture);
            }
        }
        public static string Cash_Registry {
            get {
                return ResourceManager.GetString("Cash_Registry", resourceCulture);
            }
        }
        public static string Category {
            get {
                return ResourceManager.GetString("Category", resourceCulture);
            }
        }
        public static string Certificat {
            get {
                return ResourceManager.GetString("Certificat", resourceCulture);
            }
        }
        public static string Certificate_Of_All_Fees_Paid {
            get {
                return ResourceManager.GetString("Certificate_Of_All_Fees_Paid", resourceCulture);
            }
        }
        public static string Certificate_of_all_fees_paid_are_to_attest_that_a_student_has_paid_all_fees_ {
            get {
                return ResourceManager.GetString("Certificate_of_all_fees_paid_are_to_attest_that_a_student_has_paid_all_fees_", resourceCulture);
            }
        }
        public static string Certificate_Of_All_Fees_Paid_Description {
            get {
                return ResourceManager.GetString("Certificate_Of_All_Fees_Paid_Description", resourceCulture);
            }
        }
        public static string Certificate_Of_Attendance {
            get {
                return ResourceManager.GetString("Certificate_Of_Attendance", resourceCulture);
            }
        }
        public static string Certificate_Of_Attendance_Description {
            get {
                return ResourceManager.GetString("Certificate_Of_Attendance_Description", resourceCulture);
            }
        }
        public static string Certificate_Of_Completion {
            get {
                return ResourceManager.GetString("Certificate_Of_Completion", resourceCulture);
            }
        }
        public static string Certificate_Of_Completion_Description {
            get {
                return ResourceManager.GetString("Certificate_Of_Completion_Description", resourceCulture);
            }
        }
        public static string Certificate_of_completion_exported_successfully_ {
            get {
                return ResourceManager.GetString("Certificate_of_completion_exported_successfully_", resourceCulture);
            }
        }
        public static string Certificate_of_de_registration {
            get {
                return ResourceManager.GetString("Certificate_of_de_registration", resourceCulture);
            }
        }
        public static string Certificate_of_de_registration_Description {
            get {
                return ResourceManager.GetString("Certificate_of_de_registration_Description", resourceCulture);
            }
        }
        public static string Certificate_Of_Good_Conduct {
            get {
                return ResourceManager.GetString("Certificate_Of_Good_Conduct", resourceCulture);
            }
        }
        public static string Certificate_of_good_conduct_are_to_attest_that_a_student_has_good_conduct_ {
            get {
                return ResourceManager.GetString("Certificate_of_good_conduct_are_to_attest_that_a_student_has_good_conduct_", resourceCulture);
            }
        }
        public static string Change__0__Billing {
            get {
                return ResourceManager.GetString("Change__0__Billing", resourceCulture);
            }
        }
        public static string Change_Billing {
            get {
                return ResourceManager.GetString("Change_Billing", resourceCulture);
            }
        }
        public static string Change_Password {
            get {
                return ResourceManager.GetString("Change_Password", resourceCulture);
            }
        }
        public static string Changing_server_to__0_____ {
            get {
                return ResourceManager.GetString("Changing_server_to__0_____", resourceCulture);
            }
        }
        public static string Chapter {
            get {
                return ResourceManager.GetString("Chapter", resourceCulture);
            }
        }
        public static string Check {
            get {
                return ResourceManager.GetString("Check", resourceCulture);
            }
        }
        public static string Check_for_updates {
            get {
                return ResourceManager.GetString("Check_for_updates", resourceCulture);
            }
        }
        public static string Check_Not_Implemented {
            get {
                return ResourceManager.GetString("Check_Not_Implemented", resourceCulture);
            }
        }
        public static string Checking {
            get {
                return ResourceManager.GetString("Checking", resourceCulture);
            }
        }
        public static string Checkout__0_____1__on__2_dd_MMM__HH_mm_ {
            get {
                return ResourceManager.GetString("Checkout__0_____1__on__2_dd_MMM__HH_mm_", resourceCulture);
            }
        }
        public static string Checks_admission_requirements_for_enrolling_to_group {
            get {
                return ResourceManager.GetString("Checks_admission_requirements_for_enrolling_to_group", resourceCulture);
            }
        }
        public static string Checks_if_student_has_been_admitted_to_group_for_campaign {
            get {
                return ResourceManager.GetString("Checks_if_student_has_been_admitted_to_group_for_campaign", resourceCulture);
            }
        }
        public static string Chemistry {
            get {
                return ResourceManager.GetString("Chemistry", resourceCulture);
            }
        }
        public static string Chinese {
            get {
                return ResourceManager.GetString("Chinese", resourceCulture);
            }
        }
        public static string choose {
            get {
                return ResourceManager.GetString("choose", resourceCulture);
            }
        }
        public static string Choose_a_document {
            get {
                return ResourceManager.GetString("Choose_a_document", resourceCulture);
            }
        }
        public static string Choose_a_name {
            get {
                return ResourceManager.GetString("Choose_a_name", resourceCulture);
            }
        }
        public static string Choose_a_Staff {
            get {
                return ResourceManager.GetString("Choose_a_Staff", resourceCulture);
            }
        }
        public static string Choose_supervisors {
            get {
                return ResourceManager.GetString("Choose_supervisors", resourceCulture);
            }
        }
        public static string Choose_The_Corrector {
            get {
                return ResourceManager.GetString("Choose_The_Corrector", resourceCulture);
            }
        }
        public static string Choose_Your_Export_Format {
            get {
                return ResourceManager.GetString("Choose_Your_Export_Format", resourceCulture);
            }
        }
        public static string Choose_your_school_activities {
            get {
                return ResourceManager.GetString("Choose_your_school_activities", resourceCulture);
            }
        }
        public static string CIV_APC {
            get {
                return ResourceManager.GetString("CIV_APC", resourceCulture);
            }
        }
        public static string CIV_Motto {
            get {
                return ResourceManager.GetString("CIV_Motto", resourceCulture);
            }
        }
        public static string CIV_Secondary {
            get {
                return ResourceManager.GetString("CIV_Secondary", resourceCulture);
            }
        }
        public static string Civil_Engineering {
            get {
                return ResourceManager.GetString("Civil_Engineering", resourceCulture);
            }
        }
        public static string Class {
            get {
                return ResourceManager.GetString("Class", resourceCulture);
            }
        }
        public static string Class__ {
            get {
                return ResourceManager.GetString("Class__", resourceCulture);
            }
        }
        public static string Class_Average {
            get {
                return ResourceManager.GetString("Class_Average", resourceCulture);
            }
        }
        public static string Class_Council {
            get {
                return ResourceManager.GetString("Class_Council", resourceCulture);
            }
        }
        public static string Class_Results {
            get {
                return ResourceManager.GetString("Class_Results", resourceCulture);
            }
        }
        public static string Class_Size {
            get {
                return ResourceManager.GetString("Class_Size", resourceCulture);
            }
        }
        public static string Classe__ {
            get {
                return ResourceManager.GetString("Classe__", resourceCulture);
            }
        }
        public static string Classes_Schedules {
            get {
                return ResourceManager.GetString("Classes_Schedules", resourceCulture);
            }
        }
        public static string Classes_supervised {
            get {
                return ResourceManager.GetString("Classes_supervised", resourceCulture);
            }
        }
        public static string Classic {
            get {
                return ResourceManager.GetString("Classic", resourceCulture);
            }
        }
        public static string Classrooms {
            get {
                return ResourceManager.GetString("Classrooms", resourceCulture);
            }
        }
        public static string Classrooms_and_enrollments_management {
            get {
                return ResourceManager.GetString("Classrooms_and_enrollments_management", resourceCulture);
            }
        }
        public static string Cleaning {
            get {
                return ResourceManager.GetString("Cleaning", resourceCulture);
            }
        }
        public static string Clear_all {
            get {
                return ResourceManager.GetString("Clear_all", resourceCulture);
            }
        }
        public static string Click_on_the_button_below_to_login_to_galneTra_Cloud_account_using_your_browser_ {
            get {
                return ResourceManager.GetString("Click_on_the_button_below_to_login_to_galneTra_Cloud_account_using_your_browser_", resourceCulture);
            }
        }
        public static string Click_on_the_buttons_to_add_or_remove_a_privilege_ {
            get {
                return ResourceManager.GetString("Click_on_the_buttons_to_add_or_remove_a_privilege_", resourceCulture);
            }
        }
        public static string Click_To_Change {
            get {
                return ResourceManager.GetString("Click_To_Change", resourceCulture);
            }
        }
        public static string Click_to_change_logo {
            get {
                return ResourceManager.GetString("Click_to_change_logo", resourceCulture);
            }
        }
        public static string Click_to_change_the_image {
            get {
                return ResourceManager.GetString("Click_to_change_the_image", resourceCulture);
            }
        }
        public static string Click_to_copy {
            get {
                return ResourceManager.GetString("Click_to_copy", resourceCulture);
            }
        }
        public static string Click_to_open_file_browser_ {
            get {
                return ResourceManager.GetString("Click_to_open_file_browser_", resourceCulture);
            }
        }
        public static string Client_Mode_Diagnostics_Target {
            get {
                return ResourceManager.GetString("Client_Mode_Diagnostics_Target", resourceCulture);
            }
        }
        public static string Close_ {
            get {
                return ResourceManager.GetString("Close_", resourceCulture);
            }
        }
        public static string Cloud {
            get {
                return ResourceManager.GetString("Cloud", resourceCulture);
            }
        }
        public static string Cloud_Server {
            get {
                return ResourceManager.GetString("Cloud_Server", resourceCulture);
            }
        }
        public static string CNSS {
            get {
                return ResourceManager.GetString("CNSS", resourceCulture);
            }
        }
        public static string Code {
            get {
                return ResourceManager.GetString("Code", resourceCulture);
            }
        }
        public static string Coeff_ {
            get {
                return ResourceManager.GetString("Coeff_", resourceCulture);
            }
        }
        public static string Coeff__ {
            get {
                return ResourceManager.GetString("Coeff__", resourceCulture);
            }
        }
        public static string Coefficient {
            get {
                return ResourceManager.GetString("Coefficient", resourceCulture);
            }
        }
        public static string Collected {
            get {
                return ResourceManager.GetString("Collected", resourceCulture);
            }
        }
        public static string Collected_Amount {
            get {
                return ResourceManager.GetString("Collected_Amount", resourceCulture);
            }
        }
        public static string Collection_rate {
            get {
                return ResourceManager.GetString("Collection_rate", resourceCulture);
            }
        }
        public static string College {
            get {
                return ResourceManager.GetString("College", resourceCulture);
            }
        }
        public static string Color {
            get {
                return ResourceManager.GetString("Color", resourceCulture);
            }
        }
        public static string Column_ {
            get {
                return ResourceManager.GetString("Column_", resourceCulture);
            }
        }
        public static string Commendation {
            get {
                return ResourceManager.GetString("Commendation", resourceCulture);
            }
        }
        public static string Comments {
            get {
                return ResourceManager.GetString("Comments", resourceCulture);
            }
        }
        public static string Common_courses_ {
            get {
                return ResourceManager.GetString("Common_courses_", resourceCulture);
            }
        }
        public static string Completed__0_ {
            get {
                return ResourceManager.GetString("Completed__0_", resourceCulture);
            }
        }
        public static string Completed_On {
            get {
                return ResourceManager.GetString("Completed_On", resourceCulture);
            }
        }
        public static string Completed_the_programs_and_courses_required_for_this_level_ {
            get {
                return ResourceManager.GetString("Completed_the_programs_and_courses_required_for_this_level_", resourceCulture);
            }
        }
        public static string Completing {
            get {
                return ResourceManager.GetString("Completing", resourceCulture);
            }
        }
        public static string Compose__the_ {
            get {
                return ResourceManager.GetString("Compose__the_", resourceCulture);
            }
        }
        public static string Condition {
            get {
                return ResourceManager.GetString("Condition", resourceCulture);
            }
        }
        public static string Conduct_Blame {
            get {
                return ResourceManager.GetString("Conduct_Blame", resourceCulture);
            }
        }
        public static string Conduct_Warning {
            get {
                return ResourceManager.GetString("Conduct_Warning", resourceCulture);
            }
        }
        public static string Confirm_Account {
            get {
                return ResourceManager.GetString("Confirm_Account", resourceCulture);
            }
        }
        public static string Confirmation {
            get {
                return ResourceManager.GetString("Confirmation", resourceCulture);
            }
        }
        public static string Connect {
            get {
                return ResourceManager.GetString("Connect", resourceCulture);
            }
        }
        public static string Connect_my_account {
            get {
                return ResourceManager.GetString("Connect_my_account", resourceCulture);
            }
        }
        public static string Connect_my_account_with_galneTra {
            get {
                return ResourceManager.GetString("Connect_my_account_with_galneTra", resourceCulture);
            }
        }
        public static string Connect_to_a_server_installed_on_another_machine {
            get {
                return ResourceManager.GetString("Connect_to_a_server_installed_on_another_machine", resourceCulture);
            }
        }
        public static string Connect_to_galneTra_Cloud {
            get {
                return ResourceManager.GetString("Connect_to_galneTra_Cloud", resourceCulture);
            }
        }
        public static string Connect_to_our_server_using {
            get {
                return ResourceManager.GetString("Connect_to_our_server_using", resourceCulture);
            }
        }
        public static string Connect_to_this_server_from_other_machines_or_connect_to_a_another_server {
            get {
                return ResourceManager.GetString("Connect_to_this_server_from_other_machines_or_connect_to_a_another_server", resourceCulture);
            }
        }
        public static string Connected_to_service_account_as__0_ {
            get {
                return ResourceManager.GetString("Connected_to_service_account_as__0_", resourceCulture);
            }
        }
        public static string Connection_Failed {
            get {
                return ResourceManager.GetString("Connection_Failed", resourceCulture);
            }
        }
        public static string Connection_Timeout_Message {
            get {
                return ResourceManager.GetString("Connection_Timeout_Message", resourceCulture);
            }
        }
        public static string Contact_us {
            get {
                return ResourceManager.GetString("Contact_us", resourceCulture);
            }
        }
        public static string Content_displayed_at_the_top_of_all_generated_documents__report_cards__transcripts__certificates__etc____ {
            get {
                return ResourceManager.GetString("Content_displayed_at_the_top_of_all_generated_documents__report_cards__transcripts__certificates__etc____", resourceCulture);
            }
        }
        public static string Continue {
            get {
                return ResourceManager.GetString("Continue", resourceCulture);
            }
        }
        public static string Control_attendances {
            get {
                return ResourceManager.GetString("Control_attendances", resourceCulture);
            }
        }
        public static string ControlState_It_s_a_bit_empty_here___ {
            get {
                return ResourceManager.GetString("ControlState_It_s_a_bit_empty_here___", resourceCulture);
            }
        }
        public static string Copied_to_clipboard {
            get {
                return ResourceManager.GetString("Copied_to_clipboard", resourceCulture);
            }
        }
        public static string Copy_download_link {
            get {
                return ResourceManager.GetString("Copy_download_link", resourceCulture);
            }
        }
        public static string Copyright__0___1_ {
            get {
                return ResourceManager.GetString("Copyright__0___1_", resourceCulture);
            }
        }
        public static string Correction_of_evaluations {
            get {
                return ResourceManager.GetString("Correction_of_evaluations", resourceCulture);
            }
        }
        public static string Corrector_remark___ {
            get {
                return ResourceManager.GetString("Corrector_remark___", resourceCulture);
            }
        }
        public static string Correctors {
            get {
                return ResourceManager.GetString("Correctors", resourceCulture);
            }
        }
        public static string Cost_030_sms {
            get {
                return ResourceManager.GetString("Cost_030_sms", resourceCulture);
            }
        }
        public static string Could_Not_Access_Firewall_Rule_API {
            get {
                return ResourceManager.GetString("Could_Not_Access_Firewall_Rule_API", resourceCulture);
            }
        }
        public static string Could_Not_Access_Registry_Proxy {
            get {
                return ResourceManager.GetString("Could_Not_Access_Registry_Proxy", resourceCulture);
            }
        }
        public static string Could_Not_Access_Windows_Firewall_API {
            get {
                return ResourceManager.GetString("Could_Not_Access_Windows_Firewall_API", resourceCulture);
            }
        }
        public static string Could_Not_Check_Namespace_Reservation {
            get {
                return ResourceManager.GetString("Could_Not_Check_Namespace_Reservation", resourceCulture);
            }
        }
        public static string Could_Not_Check_Outbound_Firewall {
            get {
                return ResourceManager.GetString("Could_Not_Check_Outbound_Firewall", resourceCulture);
            }
        }
        public static string Could_Not_Determine_Client_IPs {
            get {
                return ResourceManager.GetString("Could_Not_Determine_Client_IPs", resourceCulture);
            }
        }
        public static string Could_Not_Resolve_Hostname {
            get {
                return ResourceManager.GetString("Could_Not_Resolve_Hostname", resourceCulture);
            }
        }
        public static string Council_Observation {
            get {
                return ResourceManager.GetString("Council_Observation", resourceCulture);
            }
        }
        public static string Course {
            get {
                return ResourceManager.GetString("Course", resourceCulture);
            }
        }
        public static string CourseCodeValidator_code_not_valid {
            get {
                return ResourceManager.GetString("CourseCodeValidator_code_not_valid", resourceCulture);
            }
        }
        public static string Courses {
            get {
                return ResourceManager.GetString("Courses", resourceCulture);
            }
        }
        public static string Create__restore_backups {
            get {
                return ResourceManager.GetString("Create__restore_backups", resourceCulture);
            }
        }
        public static string Create_a_new_backup {
            get {
                return ResourceManager.GetString("Create_a_new_backup", resourceCulture);
            }
        }
        public static string Create_a_new_holiday_for_your_school_ {
            get {
                return ResourceManager.GetString("Create_a_new_holiday_for_your_school_", resourceCulture);
            }
        }
        public static string Create_a_school {
            get {
                return ResourceManager.GetString("Create_a_school", resourceCulture);
            }
        }
        public static string Create_account {
            get {
                return ResourceManager.GetString("Create_account", resourceCulture);
            }
        }
        public static string Create_accounts_for_your_staffs_and_teachers_and_let_them_connect_to_this_server_using_these_IP_addresses {
            get {
                return ResourceManager.GetString("Create_accounts_for_your_staffs_and_teachers_and_let_them_connect_to_this_server_using_these_" +
                        "IP_addresses", resourceCulture);
            }
        }
        public static string Create_an_account_on_our_website {
            get {
                return ResourceManager.GetString("Create_an_account_on_our_website", resourceCulture);
            }
        }
        public static string Create_an_account_or_login_on_our_website {
            get {
                return ResourceManager.GetString("Create_an_account_or_login_on_our_website", resourceCulture);
            }
        }
        public static string Create_my_account {
            get {
                return ResourceManager.GetString("Create_my_account", resourceCulture);
            }
        }
        public static string Create_new_payment_plan {
            get {
                return ResourceManager.GetString("Create_new_payment_plan", resourceCulture);
            }
        }
        public static string Create_new_school {
            get {
                return ResourceManager.GetString("Create_new_school", resourceCulture);
            }
        }
        public static string Create_timetable_for_each_class_and_course {
            get {
                return ResourceManager.GetString("Create_timetable_for_each_class_and_course", resourceCulture);
            }
        }
        public static string Create_your_first_account {
            get {
                return ResourceManager.GetString("Create_your_first_account", resourceCulture);
            }
        }
        public static string Created_Firewall_Rule {
            get {
                return ResourceManager.GetString("Created_Firewall_Rule", resourceCulture);
            }
        }
        public static string Created_Outbound_Firewall_Rule {
            get {
                return ResourceManager.GetString("Created_Outbound_Firewall_Rule", resourceCulture);
            }
        }
        public static string Creating {
            get {
                return ResourceManager.GetString("Creating", resourceCulture);
            }
        }
        public static string Creating_a_school____ {
            get {
                return ResourceManager.GetString("Creating_a_school____", resourceCulture);
            }
        }
        public static string Creating_a_service_account_will_enable_the_purchase_of_server_licenses_and_SMS_bundles_ {
            get {
                return ResourceManager.GetString("Creating_a_service_account_will_enable_the_purchase_of_server_licenses_and_SMS_bundles_", resourceCulture);
            }
        }
        public static string Creating_account___ {
            get {
                return ResourceManager.GetString("Creating_account___", resourceCulture);
            }
        }
        public static string Credit {
            get {
                return ResourceManager.GetString("Credit", resourceCulture);
            }
        }
        public static string Credit__ {
            get {
                return ResourceManager.GetString("Credit__", resourceCulture);
            }
        }
        public static string Credit_Finance {
            get {
                return ResourceManager.GetString("Credit_Finance", resourceCulture);
            }
        }
        public static string Credits {
            get {
                return ResourceManager.GetString("Credits", resourceCulture);
            }
        }
        public static string Cryogenics {
            get {
                return ResourceManager.GetString("Cryogenics", resourceCulture);
            }
        }
        public static string Curricular {
            get {
                return ResourceManager.GetString("Curricular", resourceCulture);
            }
        }
        public static string Custom_Attributes {
            get {
                return ResourceManager.GetString("Custom_Attributes", resourceCulture);
            }
        }
        public static string CustomBranding {
            get {
                return ResourceManager.GetString("CustomBranding", resourceCulture);
            }
        }
        public static string Cycle {
            get {
                return ResourceManager.GetString("Cycle", resourceCulture);
            }
        }
        public static string Cycle_I {
            get {
                return ResourceManager.GetString("Cycle_I", resourceCulture);
            }
        }
        public static string Cycle_II {
            get {
                return ResourceManager.GetString("Cycle_II", resourceCulture);
            }
        }
        public static string Cycle_III {
            get {
                return ResourceManager.GetString("Cycle_III", resourceCulture);
            }
        }
        public static string Daily_revenue {
            get {
                return ResourceManager.GetString("Daily_revenue", resourceCulture);
            }
        }
        public static string Dakar {
            get {
                return ResourceManager.GetString("Dakar", resourceCulture);
            }
        }
        public static string Dashboard {
            get {
                return ResourceManager.GetString("Dashboard", resourceCulture);
            }
        }
        public static string Data {
            get {
                return ResourceManager.GetString("Data", resourceCulture);
            }
        }
        public static string Data_is_too_large_to_fit_on_a_single_page_ {
            get {
                return ResourceManager.GetString("Data_is_too_large_to_fit_on_a_single_page_", resourceCulture);
            }
        }
        public static string Database {
            get {
                return ResourceManager.GetString("Database", resourceCulture);
            }
        }
        public static string Database_Backup {
            get {
                return ResourceManager.GetString("Database_Backup", resourceCulture);
            }
        }
        public static string Database_operations {
            get {
                return ResourceManager.GetString("Database_operations", resourceCulture);
            }
        }
        public static string DatabaseView_All_data_is_deleted_successfully_ {
            get {
                return ResourceManager.GetString("DatabaseView_All_data_is_deleted_successfully_", resourceCulture);
            }
        }
        public static string DatabaseView_All_data_will_be_deleted__are_you_sure_to_continue__ {
            get {
                return ResourceManager.GetString("DatabaseView_All_data_will_be_deleted__are_you_sure_to_continue__", resourceCulture);
            }
        }
        public static string DatabaseView_Deleting___ {
            get {
                return ResourceManager.GetString("DatabaseView_Deleting___", resourceCulture);
            }
        }
        public static string DataGenerator_Create_Generating_demo_data_for__0____ {
            get {
                return ResourceManager.GetString("DataGenerator_Create_Generating_demo_data_for__0____", resourceCulture);
            }
        }
        public static string DataSMS_packs_to_send_SMS_messages_to_students__parents_and_school_staff {
            get {
                return ResourceManager.GetString("DataSMS_packs_to_send_SMS_messages_to_students__parents_and_school_staff", resourceCulture);
            }
        }
        public static string Date {
            get {
                return ResourceManager.GetString("Date", resourceCulture);
            }
        }
        public static string Date_Added_ {
            get {
                return ResourceManager.GetString("Date_Added_", resourceCulture);
            }
        }
        public static string Date_Due {
            get {
                return ResourceManager.GetString("Date_Due", resourceCulture);
            }
        }
        public static string DATE_OF_BIRTH_ {
            get {
                return ResourceManager.GetString("DATE_OF_BIRTH_", resourceCulture);
            }
        }
        public static string Date_Paid {
            get {
                return ResourceManager.GetString("Date_Paid", resourceCulture);
            }
        }
        public static string Days_overdue {
            get {
                return ResourceManager.GetString("Days_overdue", resourceCulture);
            }
        }
    }
}
