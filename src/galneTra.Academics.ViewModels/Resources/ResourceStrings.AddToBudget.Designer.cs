namespace galneTra.Academics.ViewModels.Resources {
    public partial class R {
        
        public static string Add_new_Holiday {
            get {
                return ResourceManager.GetString("Add_new_Holiday", resourceCulture);
            }
        }
        
        public static string Add_new_Term {
            get {
                return ResourceManager.GetString("Add_new_Term", resourceCulture);
            }
        }
        
        public static string Add_occasional_fee {
            get {
                return ResourceManager.GetString("Add_occasional_fee", resourceCulture);
            }
        }
        
        public static string Add_staff_by_email {
            get {
                return ResourceManager.GetString("Add_staff_by_email", resourceCulture);
            }
        }
        
        public static string Add_student_by_email {
            get {
                return ResourceManager.GetString("Add_student_by_email", resourceCulture);
            }
        }
        
        public static string Add_test_data {
            get {
                return ResourceManager.GetString("Add_test_data", resourceCulture);
            }
        }
        
        public static string Add_test_data_optional {
            get {
                return ResourceManager.GetString("Add_test_data_optional", resourceCulture);
            }
        }
        
        public static string Add_Test_Data_Tooltip {
            get {
                return ResourceManager.GetString("Add_Test_Data_Tooltip", resourceCulture);
            }
        }
        
        public static string Add_your_first_campaign {
            get {
                return ResourceManager.GetString("Add_your_first_campaign", resourceCulture);
            }
        }
        
        public static string Add_your_first_track {
            get {
                return ResourceManager.GetString("Add_your_first_track", resourceCulture);
            }
        }
        
        public static string AddActivity_Edit_Activity {
            get {
                return ResourceManager.GetString("AddActivity_Edit_Activity", resourceCulture);
            }
        }
        
        public static string AddBill_New_bill_can_not_be_added_because__0__have_ended_ {
            get {
                return ResourceManager.GetString("AddBill_New_bill_can_not_be_added_because__0__have_ended_", resourceCulture);
            }
        }
        
        public static string AddBill_Select_a_campaign {
            get {
                return ResourceManager.GetString("AddBill_Select_a_campaign", resourceCulture);
            }
        }
        
        public static string AddBill_Select_a_group {
            get {
                return ResourceManager.GetString("AddBill_Select_a_group", resourceCulture);
            }
        }
        
        public static string AddClasse_No_activity_found__please_add_some_activities_ {
            get {
                return ResourceManager.GetString("AddClasse_No_activity_found__please_add_some_activities_", resourceCulture);
            }
        }
        
        public static string AddClasse_Select_a_discipline {
            get {
                return ResourceManager.GetString("AddClasse_Select_a_discipline", resourceCulture);
            }
        }
        
        public static string AddEnroll__to_ {
            get {
                return ResourceManager.GetString("AddEnroll__to_", resourceCulture);
            }
        }
        
        public static string AddEnroll_Academic_campaign_not_found {
            get {
                return ResourceManager.GetString("AddEnroll_Academic_campaign_not_found", resourceCulture);
            }
        }
        
        public static string AddEnroll_Are_you_sure_to_enroll_ {
            get {
                return ResourceManager.GetString("AddEnroll_Are_you_sure_to_enroll_", resourceCulture);
            }
        }
        
        public static string AddEnroll_None {
            get {
                return ResourceManager.GetString("AddEnroll_None", resourceCulture);
            }
        }
        
        public static string AddEnroll_The_period_of_registration_for__0__begins_on__1__ {
            get {
                return ResourceManager.GetString("AddEnroll_The_period_of_registration_for__0__begins_on__1__", resourceCulture);
            }
        }
        
        public static string AddEnroll_The_period_of_registration_for__0__have_ended {
            get {
                return ResourceManager.GetString("AddEnroll_The_period_of_registration_for__0__have_ended", resourceCulture);
            }
        }
        
        public static string AddFee_New_bill_can_not_be_added_because__0__have_ended_ {
            get {
                return ResourceManager.GetString("AddFee_New_bill_can_not_be_added_because__0__have_ended_", resourceCulture);
            }
        }
        
        public static string AddFee_Please_select_a_campaign_ {
            get {
                return ResourceManager.GetString("AddFee_Please_select_a_campaign_", resourceCulture);
            }
        }
        
        public static string AddFee_Select_a_bill {
            get {
                return ResourceManager.GetString("AddFee_Select_a_bill", resourceCulture);
            }
        }
        
        public static string AddFee_Select_a_student {
            get {
                return ResourceManager.GetString("AddFee_Select_a_student", resourceCulture);
            }
        }
        
        public static string Adding__0__students____ {
            get {
                return ResourceManager.GetString("Adding__0__students____", resourceCulture);
            }
        }
        
        public static string Adding__0__teachers____ {
            get {
                return ResourceManager.GetString("Adding__0__teachers____", resourceCulture);
            }
        }
        
        public static string Adding_Academics_years____ {
            get {
                return ResourceManager.GetString("Adding_Academics_years____", resourceCulture);
            }
        }
        
        public static string Adding_activities____ {
            get {
                return ResourceManager.GetString("Adding_activities____", resourceCulture);
            }
        }
        
        public static string Adding_bills____ {
            get {
                return ResourceManager.GetString("Adding_bills____", resourceCulture);
            }
        }
        
        public static string Adding_classes____ {
            get {
                return ResourceManager.GetString("Adding_classes____", resourceCulture);
            }
        }
        
        public static string Adding_disciplines____ {
            get {
                return ResourceManager.GetString("Adding_disciplines____", resourceCulture);
            }
        }
        
        public static string Adding_groups____ {
            get {
                return ResourceManager.GetString("Adding_groups____", resourceCulture);
            }
        }
        
        public static string Adding_jobs____ {
            get {
                return ResourceManager.GetString("Adding_jobs____", resourceCulture);
            }
        }
        
        public static string Adding_lessons____ {
            get {
                return ResourceManager.GetString("Adding_lessons____", resourceCulture);
            }
        }
        
        public static string Adding_rooms____ {
            get {
                return ResourceManager.GetString("Adding_rooms____", resourceCulture);
            }
        }
        
        public static string Adding_schedules____ {
            get {
                return ResourceManager.GetString("Adding_schedules____", resourceCulture);
            }
        }
        
        public static string Adding_specialties____ {
            get {
                return ResourceManager.GetString("Adding_specialties____", resourceCulture);
            }
        }
        
        public static string Adding_test_data___ {
            get {
                return ResourceManager.GetString("Adding_test_data___", resourceCulture);
            }
        }
        
        public static string Adding_tracks____ {
            get {
                return ResourceManager.GetString("Adding_tracks____", resourceCulture);
            }
        }
        
        public static string Adding_transactions____ {
            get {
                return ResourceManager.GetString("Adding_transactions____", resourceCulture);
            }
        }
        
        public static string AddLesson_Select_a_campaign {
            get {
                return ResourceManager.GetString("AddLesson_Select_a_campaign", resourceCulture);
            }
        }
        
        public static string AddLesson_Select_a_discipline {
            get {
                return ResourceManager.GetString("AddLesson_Select_a_discipline", resourceCulture);
            }
        }
        
        public static string Address {
            get {
                return ResourceManager.GetString("Address", resourceCulture);
            }
        }
        
        public static string AddSalary_Staff_not_found {
            get {
                return ResourceManager.GetString("AddSalary_Staff_not_found", resourceCulture);
            }
        }
        
        public static string Admission_end_date {
            get {
                return ResourceManager.GetString("Admission_end_date", resourceCulture);
            }
        }
        
        public static string admission_id_already_exist {
            get {
                return ResourceManager.GetString("admission_id_already_exist", resourceCulture);
            }
        }
        
        public static string Admission_not_found {
            get {
                return ResourceManager.GetString("Admission_not_found", resourceCulture);
            }
        }
        
        public static string Admission_start_date {
            get {
                return ResourceManager.GetString("Admission_start_date", resourceCulture);
            }
        }
        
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
        
        public static string Alerts {
            get {
                return ResourceManager.GetString("Alerts", resourceCulture);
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
                return ResourceManager.GetString("All_events", resourceCulture);
            }
        }
        
        public static string All_events_in_the_series_will_be_deleted_ {
            get {
                return ResourceManager.GetString("All_events_in_the_series_will_be_deleted_", resourceCulture);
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
                return ResourceManager.GetString("All_other_events_in_the_series_will_remain_", resourceCulture);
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
        
        public static string All_Plans {
            get {
                return ResourceManager.GetString("All_Plans", resourceCulture);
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
        
        public static string All_time_balance__Total_Balance {
            get {
                return ResourceManager.GetString("All_time_balance__Total_Balance", resourceCulture);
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
        
        public static string Allow_Rule_Already_Exists {
            get {
                return ResourceManager.GetString("Allow_Rule_Already_Exists", resourceCulture);
            }
        }
        
        public static string Alphabetical {
            get {
                return ResourceManager.GetString("Alphabetical", resourceCulture);
            }
        }
        
        public static string Already_An_IP_Address {
            get {
                return ResourceManager.GetString("Already_An_IP_Address", resourceCulture);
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
        
        public static string An_activity_is_a_specific_task_or_set_of_tasks_that_groups_engage_in__often_as_part_of_a_structured_program_or_curriculum__designed_to_achieve_specific_educational_or_developmental_outcomes_ {
            get {
                return ResourceManager.GetString("An_activity_is_a_specific_task_or_set_of_tasks_that_groups_engage_in__often_as_part_of_a_structured_program_or_curriculum__designed_to_achieve_specific_educational_or_developmental_outcomes_", resourceCulture);
            }
        }
        
        public static string An_education_system_is_a_structured_framework_that_encompasses_the_policies__institutions__and_practices_designed_to_provide_education_and_training_to_individuals_within_a_specific_context_ {
            get {
                return ResourceManager.GetString("An_education_system_is_a_structured_framework_that_encompasses_the_policies__institutions__and_practices_designed_to_provide_education_and_training_to_individuals_within_a_specific_context_", resourceCulture);
            }
        }
        
        public static string An_enrollment_is_the_process_of_officially_registering_or_signing_up_for_a_course__program__or_institution__confirming_one_s_participation_and_commitment_to_the_educational_experience_ {
            get {
                return ResourceManager.GetString("An_enrollment_is_the_process_of_officially_registering_or_signing_up_for_a_course__program__or_institution__confirming_one_s_participation_and_commitment_to_the_educational_experience_", resourceCulture);
            }
        }
        
        public static string An_error_occurred_while_generating_the_report_ {
            get {
                return ResourceManager.GetString("An_error_occurred_while_generating_the_report_", resourceCulture);
            }
        }
        
        public static string And_is_in_good_standing_and_has_no_outstanding_financial_obligations_to__0__ {
            get {
                return ResourceManager.GetString("And_is_in_good_standing_and_has_no_outstanding_financial_obligations_to__0__", resourceCulture);
            }
        }
        
        public static string Annual_Avg {
            get {
                return ResourceManager.GetString("Annual_Avg", resourceCulture);
            }
        }
        
        public static string Annual_Distinctions_and_Sanctions {
            get {
                return ResourceManager.GetString("Annual_Distinctions_and_Sanctions", resourceCulture);
            }
        }
        
        public static string Annual_General_Average {
            get {
                return ResourceManager.GetString("Annual_General_Average", resourceCulture);
            }
        }
        
        public static string Annual_General_Avg {
            get {
                return ResourceManager.GetString("Annual_General_Avg", resourceCulture);
            }
        }
        
        public static string Annual_General_Rank {
            get {
                return ResourceManager.GetString("Annual_General_Rank", resourceCulture);
            }
        }
        
        public static string Annual_Time_Load {
            get {
                return ResourceManager.GetString("Annual_Time_Load", resourceCulture);
            }
        }
        
        public static string App_Diagnostics_Not_Found {
            get {
                return ResourceManager.GetString("App_Diagnostics_Not_Found", resourceCulture);
            }
        }
        
        public static string App_There_is_an_error__please_retry_later_ {
            get {
                return ResourceManager.GetString("App_There_is_an_error__please_retry_later_", resourceCulture);
            }
        }
        
        public static string Application_Bound_All_Interfaces {
            get {
                return ResourceManager.GetString("Application_Bound_All_Interfaces", resourceCulture);
            }
        }
        
        public static string Application_Bound_Localhost_Only {
            get {
                return ResourceManager.GetString("Application_Bound_Localhost_Only", resourceCulture);
            }
        }
        
        public static string Apply_Fix {
            get {
                return ResourceManager.GetString("Apply_Fix", resourceCulture);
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
        
        public static string Approval_request_for {
            get {
                return ResourceManager.GetString("Approval_request_for", resourceCulture);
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
        
        public static string Are_there_any_features_you_d_like_to_have_but_did_not_find {
            get {
                return ResourceManager.GetString("Are_there_any_features_you_d_like_to_have_but_did_not_find", resourceCulture);
            }
        }
        
        public static string Are_there_any_features_you_d_like_to_have_but_did_not_find__ {
            get {
                return ResourceManager.GetString("Are_there_any_features_you_d_like_to_have_but_did_not_find__", resourceCulture);
            }
        }
        
        public static string Are_there_any_problems__ {
            get {
                return ResourceManager.GetString("Are_there_any_problems__", resourceCulture);
            }
        }
        
        public static string Are_you_are_sure_to_remove__0___ {
            get {
                return ResourceManager.GetString("Are_you_are_sure_to_remove__0___", resourceCulture);
            }
        }
        
        public static string Are_you_generally_satisfied_with_the_galneTra__ {
            get {
                return ResourceManager.GetString("Are_you_generally_satisfied_with_the_galneTra__", resourceCulture);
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
        
        public static string Are_you_sure_you_want_to_delete__0___1_This_will_delete_all_the_school_data_and_cannot_be_undone_ {
            get {
                return ResourceManager.GetString("Are_you_sure_you_want_to_delete__0___1_This_will_delete_all_the_school_data_and_cannot_" +
                        "be_undone_", resourceCulture);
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
                return ResourceManager.GetString("Assessment__Grades", resourceCulture);
            }
        }
        
        public static string Assiduity {
            get {
                return ResourceManager.GetString("Assiduity", resourceCulture);
            }
        }
        
        public static string Assiduity_refers_to_the_quality_of_being_diligent__attentive__and_persistent_in_one_s_efforts_or_duties__especially_in_the_context_of_attendance_and_participation_in_scheduled_activities_ {
            get {
                return ResourceManager.GetString("Assiduity_refers_to_the_quality_of_being_diligent__attentive__and_persistent_in_one_s_e" +
                        "fforts_or_duties__especially_in_the_context_of_attendance_and_participation_in" +
                        "_scheduled_activities_", resourceCulture);
            }
        }
        
        public static string Assign_Corrector {
            get {
                return ResourceManager.GetString("Assign_Corrector", resourceCulture);
            }
        }
        
        public static string Assign_Supervisor {
            get {
                return ResourceManager.GetString("Assign_Supervisor", resourceCulture);
            }
        }
        
        public static string Assigned_Label {
            get {
                return ResourceManager.GetString("Assigned_Label", resourceCulture);
            }
        }
        
        public static string Assistant_Space {
            get {
                return ResourceManager.GetString("Assistant_Space", resourceCulture);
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
        
        public static string At_least__0__items_must_be_selected {
            get {
                return ResourceManager.GetString("At_least__0__items_must_be_selected", resourceCulture);
            }
        }
        
        public static string At_least_one_item_must_be_selected {
            get {
                return ResourceManager.GetString("At_least_one_item_must_be_selected", resourceCulture);
            }
        }
        
        public static string Attendance {
            get {
                return ResourceManager.GetString("Attendance", resourceCulture);
            }
        }
        
        public static string Attendance_Rate {
            get {
                return ResourceManager.GetString("Attendance_Rate", resourceCulture);
            }
        }
        
        public static string Attendance_required {
            get {
                return ResourceManager.GetString("Attendance_required", resourceCulture);
            }
        }
        
        public static string Attendance_taking {
            get {
                return ResourceManager.GetString("Attendance_taking", resourceCulture);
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
                return ResourceManager.GetString("Attribute_a_Certificate", resourceCulture);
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
        
        public static string Auto_generate_schedule_planning {
            get {
                return ResourceManager.GetString("Auto_generate_schedule_planning", resourceCulture);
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
        
        public static string Avg {
            get {
                return ResourceManager.GetString("Avg", resourceCulture);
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
        
        public static string Avg_out_of_20 {
            get {
                return ResourceManager.GetString("Avg_out_of_20", resourceCulture);
            }
        }
        
        public static string Bac_1 {
            get {
                return ResourceManager.GetString("Bac_1", resourceCulture);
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
        
        public static string Backups {
            get {
                return ResourceManager.GetString("Backups", resourceCulture);
            }
        }
        
        public static string Backups_allow_you_to_restore_your_data_to_a_previous_state_ {
            get {
                return ResourceManager.GetString("Backups_allow_you_to_restore_your_data_to_a_previous_state_", resourceCulture);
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
                return ResourceManager.GetString("Balance_for_the_selected_period", resourceCulture);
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
        
        public static string Boarder {
            get {
                return ResourceManager.GetString("Boarder", resourceCulture);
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
        
        public static string Born_on {
            get {
                return ResourceManager.GetString("Born_on", resourceCulture);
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
                return ResourceManager.GetString("Browse_to__portal_open_desktop__then_click_connect_my_account_to_galneTra", resourceCulture);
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
    }
}
