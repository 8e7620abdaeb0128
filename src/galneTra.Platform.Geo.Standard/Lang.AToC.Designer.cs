namespace galneTra.Platform.Geo.Standard {
    using System;
    
    
    public partial class Lang {
        
        public static string Admitted {
            get {
                return ResourceManager.GetString("Admitted", resourceCulture);
            }
        }
        
        public static string Advancement {
            get {
                return ResourceManager.GetString("Advancement", resourceCulture);
            }
        }
        
        public static string Advancement_by__0_ {
            get {
                return ResourceManager.GetString("Advancement_by__0_", resourceCulture);
            }
        }
        
        public static string Afternoon {
            get {
                return ResourceManager.GetString("Afternoon", resourceCulture);
            }
        }
        
        public static string Algebra {
            get {
                return ResourceManager.GetString("Algebra", resourceCulture);
            }
        }
        
        public static string All {
            get {
                return ResourceManager.GetString("All", resourceCulture);
            }
        }
        
        public static string All_answers {
            get {
                return ResourceManager.GetString("All_answers", resourceCulture);
            }
        }
        
        public static string All_depending__0__must_be_deleted_before_deleting__1_ {
            get {
                return ResourceManager.GetString("All_depending__0__must_be_deleted_before_deleting__1_", resourceCulture);
            }
        }
        
        public static string All_depending_classes_must_be_deleted_before_deleting_ {
            get {
                return ResourceManager.GetString("All_depending_classes_must_be_deleted_before_deleting_", resourceCulture);
            }
        }
        
        public static string All_events {
            get {
                return ResourceManager.GetString("All events", resourceCulture);
            }
        }
        
        public static string All_events_in_the_series_will_be_deleted_ {
            get {
                return ResourceManager.GetString("All events in the series will be deleted.", resourceCulture);
            }
        }
        
        public static string All_existing_data_will_be_deleted_and_replaced_with_this_backup_data__0_Are_you_sure_to_continue_ {
            get {
                return ResourceManager.GetString("All_existing_data_will_be_deleted_and_replaced_with_this_backup_data__0_Are_you_sure_to_continue_", resourceCulture);
            }
        }
        
        public static string All_existing_data_will_be_deleted_are_sure_to_continue__ {
            get {
                return ResourceManager.GetString("All_existing_data_will_be_deleted_are_sure_to_continue__", resourceCulture);
            }
        }
        
        public static string All_Expenses_As_Of__0_f_ {
            get {
                return ResourceManager.GetString("All_Expenses_As_Of__0_f_", resourceCulture);
            }
        }
        
        public static string All_fees {
            get {
                return ResourceManager.GetString("All_fees", resourceCulture);
            }
        }
        
        public static string All_following {
            get {
                return ResourceManager.GetString("All_following", resourceCulture);
            }
        }
        
        public static string All_groups {
            get {
                return ResourceManager.GetString("All_groups", resourceCulture);
            }
        }
        
        public static string All_Insolvent_Students {
            get {
                return ResourceManager.GetString("All_Insolvent_Students", resourceCulture);
            }
        }
        
        public static string All_items_must_have_the_same_currency_and_country_ {
            get {
                return ResourceManager.GetString("All_items_must_have_the_same_currency_and_country_", resourceCulture);
            }
        }
        
        public static string All_of__0_ {
            get {
                return ResourceManager.GetString("All_of__0_", resourceCulture);
            }
        }
        
        public static string All_other_events_in_the_series_will_remain_ {
            get {
                return ResourceManager.GetString("All other events in the series will remain.", resourceCulture);
            }
        }
        
        public static string All_Paid {
            get {
                return ResourceManager.GetString("All_Paid", resourceCulture);
            }
        }
        
        public static string All_Payments_As_Of__0_f_ {
            get {
                return ResourceManager.GetString("All_Payments_As_Of__0_f_", resourceCulture);
            }
        }
        
        public static string All_Payments_As_Of__0_g_ {
            get {
                return ResourceManager.GetString("All_Payments_As_Of__0_g_", resourceCulture);
            }
        }
        
        public static string All_Payments_By__0__As_Of__1_f_ {
            get {
                return ResourceManager.GetString("All_Payments_By__0__As_Of__1_f_", resourceCulture);
            }
        }
        
        public static string All_Solvent_Students {
            get {
                return ResourceManager.GetString("All_Solvent_Students", resourceCulture);
            }
        }
        
        public static string All_students_and_staff_must_belong_to_the_same_school_ {
            get {
                return ResourceManager.GetString("All_students_and_staff_must_belong_to_the_same_school_", resourceCulture);
            }
        }
        
        public static string All_time {
            get {
                return ResourceManager.GetString("All_time", resourceCulture);
            }
        }
        
        public static string All_time_balance__Total_Balance {
            get {
                return ResourceManager.GetString("All time balance ~Total Balance", resourceCulture);
            }
        }
        
        public static string All_your_data_is_saved_on_this_computer {
            get {
                return ResourceManager.GetString("All_your_data_is_saved_on_this_computer", resourceCulture);
            }
        }
        
        public static string Allocated {
            get {
                return ResourceManager.GetString("Allocated", resourceCulture);
            }
        }
        
        public static string Allocating {
            get {
                return ResourceManager.GetString("Allocating", resourceCulture);
            }
        }
        
        public static string Allow__0__has_no_privilege_definition_ {
            get {
                return ResourceManager.GetString("Allow__0__has_no_privilege_definition_", resourceCulture);
            }
        }
        
        public static string Allow_Entity__0__is_not_a_system_privilege_entity_ {
            get {
                return ResourceManager.GetString("Allow_Entity__0__is_not_a_system_privilege_entity_", resourceCulture);
            }
        }
        
        public static string Allowed_to_view__0_ {
            get {
                return ResourceManager.GetString("Allowed_to_view__0_", resourceCulture);
            }
        }
        
        public static string Allowed_to_view__add__edit_or_delete__0_ {
            get {
                return ResourceManager.GetString("Allowed_to_view__add__edit_or_delete__0_", resourceCulture);
            }
        }
        
        public static string Alphabetical {
            get {
                return ResourceManager.GetString("Alphabetical", resourceCulture);
            }
        }
        
        public static string Amount {
            get {
                return ResourceManager.GetString("Amount", resourceCulture);
            }
        }
        
        public static string Amount__0_C2_ {
            get {
                return ResourceManager.GetString("Amount__0_C2_", resourceCulture);
            }
        }
        
        public static string An_account_with__0__already_exists__please_sign_in_or_reset_your_password_ {
            get {
                return ResourceManager.GetString("An_account_with__0__already_exists__please_sign_in_or_reset_your_password_", resourceCulture);
            }
        }
        
        public static string An_error_occurred {
            get {
                return ResourceManager.GetString("An_error_occurred", resourceCulture);
            }
        }
        
        public static string An_input_error_occurred {
            get {
                return ResourceManager.GetString("An_input_error_occurred", resourceCulture);
            }
        }
        
        public static string And_is_in_good_standing_and_has_no_outstanding_financial_obligations_to__0__ {
            get {
                return ResourceManager.GetString("And_is_in_good_standing_and_has_no_outstanding_financial_obligations_to__0__", resourceCulture);
            }
        }
        
        public static string Annual_Time_Load {
            get {
                return ResourceManager.GetString("Annual Time Load", resourceCulture);
            }
        }
        
        public static string App {
            get {
                return ResourceManager.GetString("App", resourceCulture);
            }
        }
        
        public static string App_There_is_an_error__please_retry_later_ {
            get {
                return ResourceManager.GetString("App_There_is_an_error__please_retry_later_", resourceCulture);
            }
        }
        
        public static string AppName {
            get {
                return ResourceManager.GetString("AppName", resourceCulture);
            }
        }
        
        public static string Appreciation {
            get {
                return ResourceManager.GetString("Appreciation", resourceCulture);
            }
        }
        
        public static string Appreciations {
            get {
                return ResourceManager.GetString("Appreciations", resourceCulture);
            }
        }
        
        public static string Approval_of__0____1_ {
            get {
                return ResourceManager.GetString("Approval_of__0____1_", resourceCulture);
            }
        }
        
        public static string Approval_request_for {
            get {
                return ResourceManager.GetString("Approval request for", resourceCulture);
            }
        }
        
        public static string Approval_request_for__0____1_ {
            get {
                return ResourceManager.GetString("Approval_request_for__0____1_", resourceCulture);
            }
        }
        
        public static string Approve {
            get {
                return ResourceManager.GetString("Approve", resourceCulture);
            }
        }
        
        public static string Approve__0__is_successfully_approved_ {
            get {
                return ResourceManager.GetString("Approve__0__is_successfully_approved_", resourceCulture);
            }
        }
        
        public static string Approved {
            get {
                return ResourceManager.GetString("Approved", resourceCulture);
            }
        }
        
        public static string Approving {
            get {
                return ResourceManager.GetString("Approving", resourceCulture);
            }
        }
        
        public static string Are_there_any_features_you_d_like_to_have_but_did_not_find {
            get {
                return ResourceManager.GetString("Are there any features you'd like to have but did not find", resourceCulture);
            }
        }
        
        public static string Are_there_any_features_you_d_like_to_have_but_did_not_find__ {
            get {
                return ResourceManager.GetString("Are_there_any_features_you_d_like_to_have_but_did_not_find__", resourceCulture);
            }
        }
        
        public static string Are_there_any_problems {
            get {
                return ResourceManager.GetString("Are_there_any_problems", resourceCulture);
            }
        }
        
        public static string Are_there_any_problems__ {
            get {
                return ResourceManager.GetString("Are there any problems ?", resourceCulture);
            }
        }
        
        public static string Are_you_are_sure_to_remove__0___ {
            get {
                return ResourceManager.GetString("Are_you_are_sure_to_remove__0___", resourceCulture);
            }
        }
        
        public static string Are_you_generally_satisfied_with_the_galneTra__ {
            get {
                return ResourceManager.GetString("Are you generally satisfied with the galneTra ?", resourceCulture);
            }
        }
        
        public static string Are_you_generally_satisfied_with_the_product___how_do_you_rate_it__ {
            get {
                return ResourceManager.GetString("Are_you_generally_satisfied_with_the_product___how_do_you_rate_it__", resourceCulture);
            }
        }
        
        public static string Are_you_sure_to_confirm__ {
            get {
                return ResourceManager.GetString("Are_you_sure_to_confirm__", resourceCulture);
            }
        }
        
        public static string Are_you_sure_to_create_a_new_backup_ {
            get {
                return ResourceManager.GetString("Are_you_sure_to_create_a_new_backup_", resourceCulture);
            }
        }
        
        public static string Are_you_sure_to_delete__0___ {
            get {
                return ResourceManager.GetString("Are_you_sure_to_delete__0___", resourceCulture);
            }
        }
        
        public static string Are_you_sure_to_delete__0__from_database__ {
            get {
                return ResourceManager.GetString("Are_you_sure_to_delete__0__from_database__", resourceCulture);
            }
        }
        
        public static string Are_you_sure_to_delete_this_backup_ {
            get {
                return ResourceManager.GetString("Are_you_sure_to_delete_this_backup_", resourceCulture);
            }
        }
        
        public static string Are_you_sure_you_want_to_approve__0___1__2_ {
            get {
                return ResourceManager.GetString("Are_you_sure_you_want_to_approve__0___1__2_", resourceCulture);
            }
        }
        
        public static string Are_you_sure_you_want_to_cancel_this__0__ {
            get {
                return ResourceManager.GetString("Are_you_sure_you_want_to_cancel_this__0__", resourceCulture);
            }
        }
        
        public static string Are_you_sure_you_want_to_continue_ {
            get {
                return ResourceManager.GetString("Are_you_sure_you_want_to_continue_", resourceCulture);
            }
        }
        
        public static string Are_you_sure_you_want_to_delete__0___ {
            get {
                return ResourceManager.GetString("Are_you_sure_you_want_to_delete__0___", resourceCulture);
            }
        }
        
        public static string Are_you_sure_you_want_to_delete_this_holiday_ {
            get {
                return ResourceManager.GetString("Are_you_sure_you_want_to_delete_this_holiday_", resourceCulture);
            }
        }
        
        public static string Are_you_sure_you_want_to_delete_this_mark_ {
            get {
                return ResourceManager.GetString("Are_you_sure_you_want_to_delete_this_mark_", resourceCulture);
            }
        }
        
        public static string Are_you_sure_you_want_to_delete_this_ticket_ {
            get {
                return ResourceManager.GetString("Are_you_sure_you_want_to_delete_this_ticket_", resourceCulture);
            }
        }
        
        public static string Art {
            get {
                return ResourceManager.GetString("Art", resourceCulture);
            }
        }
        
        public static string Assessment__Grades {
            get {
                return ResourceManager.GetString("Assessment_ Grades", resourceCulture);
            }
        }
        
        public static string Assiduity {
            get {
                return ResourceManager.GetString("Assiduity", resourceCulture);
            }
        }
        
        public static string Assign_Corrector {
            get {
                return ResourceManager.GetString("Assign Corrector", resourceCulture);
            }
        }
        
        public static string Assign_Supervisor {
            get {
                return ResourceManager.GetString("Assign Supervisor", resourceCulture);
            }
        }
        
        public static string Assistant_Space {
            get {
                return ResourceManager.GetString("Assistant_Space", resourceCulture);
            }
        }

        public static string at {
            get {
                return ResourceManager.GetString("at", resourceCulture);
            }
        }

        public static string at_ {
            get {
                return ResourceManager.GetString("at_", resourceCulture);
            }
        }
        
        public static string at__0_ {
            get {
                return ResourceManager.GetString("at__0_", resourceCulture);
            }
        }
        
        public static string At_least_one_staff_must_be_able_to_manage__0__ {
            get {
                return ResourceManager.GetString("At_least_one_staff_must_be_able_to_manage__0__", resourceCulture);
            }
        }
        
        public static string Attendance {
            get {
                return ResourceManager.GetString("Attendance", resourceCulture);
            }
        }
        
        public static string Attendance_Rate {
            get {
                return ResourceManager.GetString("Attendance Rate", resourceCulture);
            }
        }
        
        public static string Attendance_required {
            get {
                return ResourceManager.GetString("Attendance required", resourceCulture);
            }
        }
        
        public static string Attendance_taking {
            get {
                return ResourceManager.GetString("Attendance taking", resourceCulture);
            }
        }
        
        public static string Attendance_Tickets {
            get {
                return ResourceManager.GetString("Attendance_Tickets", resourceCulture);
            }
        }
        
        public static string AttendanceModelViewModel_Attendance {
            get {
                return ResourceManager.GetString("AttendanceModelViewModel_Attendance", resourceCulture);
            }
        }
        
        public static string Attendances {
            get {
                return ResourceManager.GetString("Attendances", resourceCulture);
            }
        }
        
        public static string Attendances_Rate {
            get {
                return ResourceManager.GetString("Attendances_Rate", resourceCulture);
            }
        }
        
        public static string Attended {
            get {
                return ResourceManager.GetString("Attended", resourceCulture);
            }
        }
        
        public static string Attribute_a_Certificate {
            get {
                return ResourceManager.GetString("Attribute a Certificate", resourceCulture);
            }
        }
        
        public static string Audit {
            get {
                return ResourceManager.GetString("Audit", resourceCulture);
            }
        }
        
        public static string Audit_Logs {
            get {
                return ResourceManager.GetString("Audit_Logs", resourceCulture);
            }
        }
        
        public static string Auditing_allow_you_to_see_the_changes_made_to_the_system_by_all_staffs_ {
            get {
                return ResourceManager.GetString("Auditing_allow_you_to_see_the_changes_made_to_the_system_by_all_staffs_", resourceCulture);
            }
        }
        
        public static string AuditTrail {
            get {
                return ResourceManager.GetString("AuditTrail", resourceCulture);
            }
        }
        
        public static string AuthorizationService_EThe_system_requires_at_least_one_account_with_privilege_to__0___1__ {
            get {
                return ResourceManager.GetString("AuthorizationService_EThe_system_requires_at_least_one_account_with_privilege_to__0___1__", resourceCulture);
            }
        }
        
        public static string Authorize {
            get {
                return ResourceManager.GetString("Authorize", resourceCulture);
            }
        }
        
        public static string Authorized {
            get {
                return ResourceManager.GetString("Authorized", resourceCulture);
            }
        }
        
        public static string Authorizing {
            get {
                return ResourceManager.GetString("Authorizing", resourceCulture);
            }
        }
        
        public static string Auto_generate_schedule_planning {
            get {
                return ResourceManager.GetString("Auto generate schedule planning", resourceCulture);
            }
        }
        
        public static string Automated {
            get {
                return ResourceManager.GetString("Automated", resourceCulture);
            }
        }
        
        public static string Average {
            get {
                return ResourceManager.GetString("Average", resourceCulture);
            }
        }
        
        public static string Average__0_ {
            get {
                return ResourceManager.GetString("Average__0_", resourceCulture);
            }
        }
        
        public static string Average_of_the_first_ranked_student {
            get {
                return ResourceManager.GetString("Average_of_the_first_ranked_student", resourceCulture);
            }
        }
        
        public static string Average_of_the_last_ranked_student {
            get {
                return ResourceManager.GetString("Average_of_the_last_ranked_student", resourceCulture);
            }
        }
        
        public static string Avg_ {
            get {
                return ResourceManager.GetString("Avg_", resourceCulture);
            }
        }
        
        public static string Avg__0__of_the_first_ranked_student {
            get {
                return ResourceManager.GetString("Avg__0__of_the_first_ranked_student", resourceCulture);
            }
        }
        
        public static string Avg__0__of_the_last_ranked_student {
            get {
                return ResourceManager.GetString("Avg__0__of_the_last_ranked_student", resourceCulture);
            }
        }
        
        public static string Bac__1 {
            get {
                return ResourceManager.GetString("Bac__1", resourceCulture);
            }
        }
        
        public static string Bac_2 {
            get {
                return ResourceManager.GetString("Bac_2", resourceCulture);
            }
        }
        
        public static string Bac_4 {
            get {
                return ResourceManager.GetString("Bac_4", resourceCulture);
            }
        }
        
        public static string Baccalaureate {
            get {
                return ResourceManager.GetString("Baccalaureate", resourceCulture);
            }
        }
        
        public static string Bachelor {
            get {
                return ResourceManager.GetString("Bachelor", resourceCulture);
            }
        }
        
        public static string Bachelor_s_Degree {
            get {
                return ResourceManager.GetString("Bachelor_s_Degree", resourceCulture);
            }
        }
        
        public static string Bachelor_s_degree_in_technology {
            get {
                return ResourceManager.GetString("Bachelor_s_degree_in_technology", resourceCulture);
            }
        }
        
        public static string Bachelors_Degree {
            get {
                return ResourceManager.GetString("Bachelors_Degree", resourceCulture);
            }
        }
        
        public static string Back {
            get {
                return ResourceManager.GetString("Back", resourceCulture);
            }
        }
        
        public static string BackgroundJob {
            get {
                return ResourceManager.GetString("BackgroundJob", resourceCulture);
            }
        }
        
        public static string Backup_file_is_downloaded_to__0_ {
            get {
                return ResourceManager.GetString("Backup_file_is_downloaded_to__0_", resourceCulture);
            }
        }
        
        public static string Backup_restored_successfully_ {
            get {
                return ResourceManager.GetString("Backup_restored_successfully_", resourceCulture);
            }
        }
        
        public static string BackupPolicy {
            get {
                return ResourceManager.GetString("BackupPolicy", resourceCulture);
            }
        }
        
        public static string Backups {
            get {
                return ResourceManager.GetString("Backups", resourceCulture);
            }
        }
        
        public static string Backups_allow_you_to_restore_your_data_to_a_previous_state_ {
            get {
                return ResourceManager.GetString("Backups allow you to restore your data to a previous state.", resourceCulture);
            }
        }
        
        public static string Bad {
            get {
                return ResourceManager.GetString("Bad", resourceCulture);
            }
        }
        
        public static string Balance {
            get {
                return ResourceManager.GetString("Balance", resourceCulture);
            }
        }
        
        public static string Balance_for_the_selected_period {
            get {
                return ResourceManager.GetString("Balance for the selected period", resourceCulture);
            }
        }
        
        public static string Bank {
            get {
                return ResourceManager.GetString("Bank", resourceCulture);
            }
        }
        
        public static string Bank_Card {
            get {
                return ResourceManager.GetString("Bank_Card", resourceCulture);
            }
        }
        
        public static string BankAccount {
            get {
                return ResourceManager.GetString("BankAccount", resourceCulture);
            }
        }
        
        public static string BankAccount__0__personal__bankAccount_account {
            get {
                return ResourceManager.GetString("BankAccount__0__personal__bankAccount_account", resourceCulture);
            }
        }
        
        public static string BankAccount_Account {
            get {
                return ResourceManager.GetString("BankAccount Account", resourceCulture);
            }
        }
        
        public static string BankAccount_account_for__0__already_exists {
            get {
                return ResourceManager.GetString("BankAccount_account_for__0__already_exists", resourceCulture);
            }
        }
        
        public static string BankTransfer {
            get {
                return ResourceManager.GetString("BankTransfer", resourceCulture);
            }
        }
        
        public static string Because__0__has__1__in_unpaid_fees_ {
            get {
                return ResourceManager.GetString("Because__0__has__1__in_unpaid_fees_", resourceCulture);
            }
        }
        
        public static string Because__0__is_still_enrolled_in__1__ {
            get {
                return ResourceManager.GetString("Because__0__is_still_enrolled_in__1__", resourceCulture);
            }
        }
        
        public static string Bi_Week {
            get {
                return ResourceManager.GetString("Bi_Week", resourceCulture);
            }
        }
        
        public static string Bi_Weekly {
            get {
                return ResourceManager.GetString("Bi_Weekly", resourceCulture);
            }
        }
        
        public static string Bill {
            get {
                return ResourceManager.GetString("Bill", resourceCulture);
            }
        }
        
        public static string Bill_with_same_name_exist_for_this_group {
            get {
                return ResourceManager.GetString("Bill_with_same_name_exist_for_this_group", resourceCulture);
            }
        }
        
        public static string Billing {
            get {
                return ResourceManager.GetString("Billing", resourceCulture);
            }
        }
        
        public static string Billing_Plans {
            get {
                return ResourceManager.GetString("Billing_Plans", resourceCulture);
            }
        }
        
        public static string BillingPlan {
            get {
                return ResourceManager.GetString("BillingPlan", resourceCulture);
            }
        }
        
        public static string Biochemistry {
            get {
                return ResourceManager.GetString("Biochemistry", resourceCulture);
            }
        }
        
        public static string Biology {
            get {
                return ResourceManager.GetString("Biology", resourceCulture);
            }
        }
        
        public static string birth {
            get {
                return ResourceManager.GetString("birth", resourceCulture);
            }
        }
        
        public static string Birth_Date {
            get {
                return ResourceManager.GetString("Birth_Date", resourceCulture);
            }
        }
        
        public static string Birth_Day {
            get {
                return ResourceManager.GetString("Birth_Day", resourceCulture);
            }
        }
        
        public static string Birth_Place {
            get {
                return ResourceManager.GetString("Birth_Place", resourceCulture);
            }
        }
        
        public static string Boarding_School {
            get {
                return ResourceManager.GetString("Boarding_School", resourceCulture);
            }
        }
        
        public static string Books___Supplies {
            get {
                return ResourceManager.GetString("Books___Supplies", resourceCulture);
            }
        }
        
        public static string Born_on__0___1_ {
            get {
                return ResourceManager.GetString("Born_on__0___1_", resourceCulture);
            }
        }
        
        public static string Branch {
            get {
                return ResourceManager.GetString("Branch", resourceCulture);
            }
        }
        
        public static string BRANCHES {
            get {
                return ResourceManager.GetString("BRANCHES", resourceCulture);
            }
        }
        
        public static string Browse_to__portal_open_desktop__then_click_connect_my_account_to_galneTra {
            get {
                return ResourceManager.GetString("Browse to 'portal/open_desktop' then click connect my account to galneTra", resourceCulture);
            }
        }
        
        public static string BrowseDocuments {
            get {
                return ResourceManager.GetString("BrowseDocuments", resourceCulture);
            }
        }
        
        public static string BTS___Higher_technician_certificate {
            get {
                return ResourceManager.GetString("BTS___Higher_technician_certificate", resourceCulture);
            }
        }
        
        public static string Budget {
            get {
                return ResourceManager.GetString("Budget", resourceCulture);
            }
        }
        
        public static string Budget__0_ {
            get {
                return ResourceManager.GetString("Budget__0_", resourceCulture);
            }
        }
        
        public static string Building {
            get {
                return ResourceManager.GetString("Building", resourceCulture);
            }
        }
        
        public static string Built_On {
            get {
                return ResourceManager.GetString("Built On", resourceCulture);
            }
        }
        
        public static string Business_Management {
            get {
                return ResourceManager.GetString("Business_Management", resourceCulture);
            }
        }
        
        public static string Buy_a_licence {
            get {
                return ResourceManager.GetString("Buy a licence", resourceCulture);
            }
        }
        
        public static string Buy_SMS_Packs {
            get {
                return ResourceManager.GetString("Buy SMS Packs", resourceCulture);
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
                return ResourceManager.GetString("By signing up, you agree to our ", resourceCulture);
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
        
        public static string Campaign {
            get {
                return ResourceManager.GetString("Campaign", resourceCulture);
            }
        }
        
        public static string Campaign_Name {
            get {
                return ResourceManager.GetString("Campaign Name", resourceCulture);
            }
        }
        
        public static string Campaign_name_can_not_be_empty {
            get {
                return ResourceManager.GetString("Campaign_name_can_not_be_empty", resourceCulture);
            }
        }
        
        public static string Campaign_termes_end_after_campaign_year_start {
            get {
                return ResourceManager.GetString("Campaign_termes_end_after_campaign_year_start", resourceCulture);
            }
        }
        
        public static string Campaign_termes_start_before_campaign_year_start {
            get {
                return ResourceManager.GetString("Campaign_termes_start_before_campaign_year_start", resourceCulture);
            }
        }
        
        public static string Campaign_to_edit_not_found {
            get {
                return ResourceManager.GetString("Campaign_to_edit_not_found", resourceCulture);
            }
        }
        
        public static string Campaign_with_same_name_exist_ {
            get {
                return ResourceManager.GetString("Campaign_with_same_name_exist_", resourceCulture);
            }
        }
        
        public static string Campaign_with_same_section_can_not_overlap {
            get {
                return ResourceManager.GetString("Campaign_with_same_section_can_not_overlap", resourceCulture);
            }
        }
        
        public static string Campaign_year_terms_should_not_overlaps {
            get {
                return ResourceManager.GetString("Campaign_year_terms_should_not_overlaps", resourceCulture);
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
        
        public static string Cancel_Payment {
            get {
                return ResourceManager.GetString("Cancel Payment", resourceCulture);
            }
        }
        
        public static string Cancelled {
            get {
                return ResourceManager.GetString("Cancelled", resourceCulture);
            }
        }
        
        public static string Cancelling {
            get {
                return ResourceManager.GetString("Cancelling", resourceCulture);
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
        
        public static string Cannot_divide_two_different_currencies_ {
            get {
                return ResourceManager.GetString("Cannot_divide_two_different_currencies_", resourceCulture);
            }
        }
        
        public static string Cannot_divide_two_different_currencies_from_different_countries_ {
            get {
                return ResourceManager.GetString("Cannot_divide_two_different_currencies_from_different_countries_", resourceCulture);
            }
        }
        
        public static string Cannot_edit_requirement_or_coefficient_because_there_are_marks_for_this_discipline__0_You_can_delete_the_discipline_and_create_a_new_one_with_the_new_requirement_or_coefficient_instead_ {
            get {
                return ResourceManager.GetString("Cannot_edit_requirement_or_coefficient_because_there_are_marks_for_this_discipline__0_You_can_delete_the_discipline_and_create_a_new_one_with_the_new_requirement_or_coefficient_instead_", resourceCulture);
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
                return ResourceManager.GetString("Cash Balance", resourceCulture);
            }
        }
        
        public static string Cash_journal {
            get {
                return ResourceManager.GetString("Cash journal", resourceCulture);
            }
        }
        
        public static string Cash_Registry {
            get {
                return ResourceManager.GetString("Cash Registry", resourceCulture);
            }
        }
        
        public static string Category {
            get {
                return ResourceManager.GetString("Category", resourceCulture);
            }
        }
        
        public static string CEO {
            get {
                return ResourceManager.GetString("CEO", resourceCulture);
            }
        }
        
        public static string Certificat {
            get {
                return ResourceManager.GetString("Certificat", resourceCulture);
            }
        }
        
        public static string Certificate_Of_All_Fees_Paid {
            get {
                return ResourceManager.GetString("Certificate Of All Fees Paid", resourceCulture);
            }
        }
        
        public static string Certificate_of_all_fees_paid_are_to_attest_that_a_student_has_paid_all_fees_ {
            get {
                return ResourceManager.GetString("Certificate_of_all_fees_paid_are_to_attest_that_a_student_has_paid_all_fees_", resourceCulture);
            }
        }
        
        public static string Certificate_Of_Attendance {
            get {
                return ResourceManager.GetString("Certificate Of Attendance", resourceCulture);
            }
        }
        
        public static string Certificate_of_attendance_are_to_attest_that_a_student_has_attended_a_course_of_study_ {
            get {
                return ResourceManager.GetString("Certificate_of_attendance_are_to_attest_that_a_student_has_attended_a_course_of_study_", resourceCulture);
            }
        }
        
        public static string Certificate_Of_Completion {
            get {
                return ResourceManager.GetString("Certificate_Of_Completion", resourceCulture);
            }
        }
        
        public static string Certificate_of_completion_exported_successfully_ {
            get {
                return ResourceManager.GetString("Certificate_of_completion_exported_successfully_", resourceCulture);
            }
        }
    }
}
