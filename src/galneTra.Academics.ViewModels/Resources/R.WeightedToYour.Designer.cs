namespace galneTra.Academics.ViewModels.Resources
{
    using System.CodeDom.Compiler;
    using System.Diagnostics.CodeAnalysis;
    using System.Resources;
    
    public partial class R {
        
        public static string Weighted_Average {
            get {
                return ResourceManager.GetString("Weighted_Average", resourceCulture);
            }
        }
        
        public static string Weighted_Mark {
            get {
                return ResourceManager.GetString("Weighted_Mark", resourceCulture);
            }
        }
        
        public static string Welcome {
            get {
                return ResourceManager.GetString("Welcome", resourceCulture);
            }
        }
        
        public static string Welcome__0_ {
            get {
                return ResourceManager.GetString("Welcome__0_", resourceCulture);
            }
        }
        
        public static string Welcome_to_galneTra {
            get {
                return ResourceManager.GetString("Welcome_to_galneTra", resourceCulture);
            }
        }
        
        public static string Welcome_your_school___0___have_been_successfully_saved__1__Enjoy___ {
            get {
                return ResourceManager.GetString("Welcome_your_school___0___have_been_successfully_saved__1__Enjoy___", resourceCulture);
            }
        }
        
        public static string Western_Union_channel_is_not_supported_yet__0_Please_use_PayPal_channel_instead_ {
            get {
                return ResourceManager.GetString("Western_Union_channel_is_not_supported_yet__0_Please_use_PayPal_channel_instead_", resourceCulture);
            }
        }
        
        public static string WesternUnion {
            get {
                return ResourceManager.GetString("WesternUnion", resourceCulture);
            }
        }
        
        public static string What_feature_appear_useful {
            get {
                return ResourceManager.GetString("What_feature_appear_useful", resourceCulture);
            }
        }
        
        public static string What_is_your_school_name_ {
            get {
                return ResourceManager.GetString("What_is_your_school_name_", resourceCulture);
            }
        }
        
        public static string When_the_staff_signs_up_using_the_same_email__they_will_be_automatically_added_to_this_school_ {
            get {
                return ResourceManager.GetString("When_the_staff_signs_up_using_the_same_email__they_will_be_automatically_added_to" +
                        "_this_school_", resourceCulture);
            }
        }
        
        public static string When_the_student_signs_up_using_the_same_email__they_will_be_automatically_added_to_the_school_ {
            get {
                return ResourceManager.GetString("When_the_student_signs_up_using_the_same_email__they_will_be_automatically_added_to" +
                        "_the_school_", resourceCulture);
            }
        }
        
        public static string When_you_add__0__they_will_show_up_here {
            get {
                return ResourceManager.GetString("When_you_add__0__they_will_show_up_here", resourceCulture);
            }
        }
        
        public static string When_you_add_a_holiday__it_will_appear_here {
            get {
                return ResourceManager.GetString("When_you_add_a_holiday__it_will_appear_here", resourceCulture);
            }
        }
        
        public static string When_you_add_Billings_they_will_show_up_here {
            get {
                return ResourceManager.GetString("When_you_add_Billings_they_will_show_up_here", resourceCulture);
            }
        }
        
        public static string When_you_add_rooms_they_will_show_up_here {
            get {
                return ResourceManager.GetString("When_you_add_rooms_they_will_show_up_here", resourceCulture);
            }
        }
        
        public static string When_you_transfer_payments_from_one_accountBook_account_to_another__the_payments_will_be_removed_from_the_source_accountBook_account_and_added_to_the_destination_accountBook_account_ {
            get {
                return ResourceManager.GetString("When_you_transfer_payments_from_one_accountBook_account_to_another__the_payments_w" +
                        "ill_be_removed_from_the_source_accountBook_account_and_added_to_the_destination" +
                        "_accountBook_account_", resourceCulture);
            }
        }
        
        public static string WinServiceHelper_Please_restart_application_as_administrator {
            get {
                return ResourceManager.GetString("WinServiceHelper_Please_restart_application_as_administrator", resourceCulture);
            }
        }
        
        public static string Wire_Transfer {
            get {
                return ResourceManager.GetString("Wire_Transfer", resourceCulture);
            }
        }
        
        public static string Withdrawn {
            get {
                return ResourceManager.GetString("Withdrawn", resourceCulture);
            }
        }
        
        public static string WithPayPal {
            get {
                return ResourceManager.GetString("WithPayPal", resourceCulture);
            }
        }
        
        public static string WithTransfer {
            get {
                return ResourceManager.GetString("WithTransfer", resourceCulture);
            }
        }
        
        public static string Work_Blame {
            get {
                return ResourceManager.GetString("Work_Blame", resourceCulture);
            }
        }
        
        public static string Work_Warning {
            get {
                return ResourceManager.GetString("Work_Warning", resourceCulture);
            }
        }
        
        public static string Working___ {
            get {
                return ResourceManager.GetString("Working___", resourceCulture);
            }
        }
        
        public static string Working____ {
            get {
                return ResourceManager.GetString("Working____", resourceCulture);
            }
        }
        
        public static string Writing__0__marks____ {
            get {
                return ResourceManager.GetString("Writing__0__marks____", resourceCulture);
            }
        }
        
        public static string X__times {
            get {
                return ResourceManager.GetString("X__times", resourceCulture);
            }
        }
        
        public static string X_times {
            get {
                return ResourceManager.GetString("X_times", resourceCulture);
            }
        }
        
        public static string YearCost {
            get {
                return ResourceManager.GetString("YearCost", resourceCulture);
            }
        }
        
        public static string Yes {
            get {
                return ResourceManager.GetString("Yes", resourceCulture);
            }
        }
        
        public static string You_are_currently_logged_in_as_ {
            get {
                return ResourceManager.GetString("You_are_currently_logged_in_as_", resourceCulture);
            }
        }
        
        public static string You_are_not_authorized_to_approve_this__0__ {
            get {
                return ResourceManager.GetString("You_are_not_authorized_to_approve_this__0__", resourceCulture);
            }
        }
        
        public static string You_are_not_authorized_to_authorize_this_order_ {
            get {
                return ResourceManager.GetString("You_are_not_authorized_to_authorize_this_order_", resourceCulture);
            }
        }
        
        public static string You_are_not_authorized_to_do_this_operation_ {
            get {
                return ResourceManager.GetString("You_are_not_authorized_to_do_this_operation_", resourceCulture);
            }
        }
        
        public static string You_are_not_authorized_to_read_this_content_ {
            get {
                return ResourceManager.GetString("You_are_not_authorized_to_read_this_content_", resourceCulture);
            }
        }
        
        public static string You_are_not_authorized_to_write_this_content_ {
            get {
                return ResourceManager.GetString("You_are_not_authorized_to_write_this_content_", resourceCulture);
            }
        }
        
        public static string You_are_not_connected_to_the_SMS_gateway {
            get {
                return ResourceManager.GetString("You_are_not_connected_to_the_SMS_gateway", resourceCulture);
            }
        }
        
        public static string You_can_add_more_later {
            get {
                return ResourceManager.GetString("You_can_add_more_later", resourceCulture);
            }
        }
        
        public static string You_can_also_create_breaks_time_by_also_selecting_a_time_range_ {
            get {
                return ResourceManager.GetString("You_can_also_create_breaks_time_by_also_selecting_a_time_range_", resourceCulture);
            }
        }
        
        public static string You_can_contact_us_by_email_or_phone_for_any_help_ {
            get {
                return ResourceManager.GetString("You_can_contact_us_by_email_or_phone_for_any_help_", resourceCulture);
            }
        }
        
        public static string You_can_create_a_single_day_holiday_or_a_range_of_holidays_ {
            get {
                return ResourceManager.GetString("You_can_create_a_single_day_holiday_or_a_range_of_holidays_", resourceCulture);
            }
        }
        
        public static string You_can_either_change_the_teacher__remove_all_the_specialties_of__0__or_add__1__to_his_her_specialties_ {
            get {
                return ResourceManager.GetString("You_can_either_change_the_teacher__remove_all_the_specialties_of__0__or_add__1__to_" +
                        "his_her_specialties_", resourceCulture);
            }
        }
        
        public static string You_can_either_install_the_server_on_this_machine_or_connect_to_a_server_installed_on_another_machine {
            get {
                return ResourceManager.GetString("You_can_either_install_the_server_on_this_machine_or_connect_to_a_server_installed_" +
                        "on_another_machine", resourceCulture);
            }
        }
        
        public static string You_can_not_add_the_same_enrollment_twice_ {
            get {
                return ResourceManager.GetString("You_can_not_add_the_same_enrollment_twice_", resourceCulture);
            }
        }
        
        public static string You_can_now_use_your_additional_features_in_the_settings_panel_ {
            get {
                return ResourceManager.GetString("You_can_now_use_your_additional_features_in_the_settings_panel_", resourceCulture);
            }
        }
        
        public static string You_can_only_send_emails_to_peoples_from_your_school {
            get {
                return ResourceManager.GetString("You_can_only_send_emails_to_peoples_from_your_school", resourceCulture);
            }
        }
        
        public static string You_can_only_send_sms_to_peoples_from_your_school {
            get {
                return ResourceManager.GetString("You_can_only_send_sms_to_peoples_from_your_school", resourceCulture);
            }
        }
        
        public static string You_can_t_add_more_than__0__accounts {
            get {
                return ResourceManager.GetString("You_can_t_add_more_than__0__accounts", resourceCulture);
            }
        }
        
        public static string You_can_t_add_more_than__0__files {
            get {
                return ResourceManager.GetString("You_can_t_add_more_than__0__files", resourceCulture);
            }
        }
        
        public static string You_can_t_add_more_than__0__staffs {
            get {
                return ResourceManager.GetString("You_can_t_add_more_than__0__staffs", resourceCulture);
            }
        }
        
        public static string You_can_t_add_more_than__0__students {
            get {
                return ResourceManager.GetString("You_can_t_add_more_than__0__students", resourceCulture);
            }
        }
        
        public static string You_can_t_add_more_than_5_accounts {
            get {
                return ResourceManager.GetString("You_can_t_add_more_than_5_accounts", resourceCulture);
            }
        }
        
        public static string You_can_t_pay_from_this_bank_account__Please_select_one_of_your_bank_accounts_ {
            get {
                return ResourceManager.GetString("You_can_t_pay_from_this_bank_account__Please_select_one_of_your_bank_accounts_", resourceCulture);
            }
        }
        
        public static string You_don_t_have_an_SMS_account_connected__0_Please_create_and_connect_your_account_from_the_portal_at__1__2_ {
            get {
                return ResourceManager.GetString("You_don_t_have_an_SMS_account_connected__0_Please_create_and_connect_your_account_" +
                        "from_the_portal_at__1__2_", resourceCulture);
            }
        }
        
        public static string You_don_t_have_any_space_to_access_ {
            get {
                return ResourceManager.GetString("You_don_t_have_any_space_to_access_", resourceCulture);
            }
        }
        
        public static string You_have_no_schedule_this_week {
            get {
                return ResourceManager.GetString("You_have_no_schedule_this_week", resourceCulture);
            }
        }
        
        public static string You_need__2__credits_to_send_this_message__3_Please_buy_more_sms_credits_ {
            get {
                return ResourceManager.GetString("You_need__2__credits_to_send_this_message__3_Please_buy_more_sms_credits_", resourceCulture);
            }
        }
        
        public static string Your_account_is_successfully_created {
            get {
                return ResourceManager.GetString("Your_account_is_successfully_created", resourceCulture);
            }
        }
        
        public static string Your_current_license___0___is_limited_to__1___2_ {
            get {
                return ResourceManager.GetString("Your_current_license___0___is_limited_to__1___2_", resourceCulture);
            }
        }
        
        public static string Your_data_is_secure_and_encrypted {
            get {
                return ResourceManager.GetString("Your_data_is_secure_and_encrypted", resourceCulture);
            }
        }
        
        public static string Your_data_stays_on_your_computer {
            get {
                return ResourceManager.GetString("Your_data_stays_on_your_computer", resourceCulture);
            }
        }
        
        public static string Your_license_is_expired__Please_contact_your_distributor_vendor_to_renew_the_license_ {
            get {
                return ResourceManager.GetString("Your_license_is_expired__Please_contact_your_distributor_vendor_to_renew_the_licens" +
                        "e_", resourceCulture);
            }
        }
        
        public static string Your_reference_number_is___0_ {
            get {
                return ResourceManager.GetString("Your_reference_number_is___0_", resourceCulture);
            }
        }
        
        public static string Your_service_account_has_been_set_successfully_ {
            get {
                return ResourceManager.GetString("Your_service_account_has_been_set_successfully_", resourceCulture);
            }
        }
        
        public static string NotFound {
            get {
                return ResourceManager.GetString("NotFound", resourceCulture);
            }
        }
        
        public static string Campaign_not_found_Try_again_in_a_moment {
            get {
                return ResourceManager.GetString("Campaign_not_found_Try_again_in_a_moment", resourceCulture);
            }
        }
        
        public static string There_are_no_time_available {
            get {
                return ResourceManager.GetString("There_are_no_time_available", resourceCulture);
            }
        }
        
        public static string CertificateWasNotFound {
            get {
                return ResourceManager.GetString("CertificateWasNotFound", resourceCulture);
            }
        }
        
        public static string Roster_time_span_short_for__0__attend {
            get {
                return ResourceManager.GetString("Roster_time_span_short_for__0__attend", resourceCulture);
            }
        }
        
        public static string Unable_to_find_default_schedule__please_configure_for__0_ {
            get {
                return ResourceManager.GetString("Unable_to_find_default_schedule__please_configure_for__0_", resourceCulture);
            }
        }
        
        public static string Created {
            get {
                return ResourceManager.GetString("Created", resourceCulture);
            }
        }
        
        public static string Teaching_planning_for__0__is_complete {
            get {
                return ResourceManager.GetString("Teaching_planning_for__0__is_complete", resourceCulture);
            }
        }
        
        public static string Evaluation_planning_for__0__is_complete {
            get {
                return ResourceManager.GetString("Evaluation_planning_for__0__is_complete", resourceCulture);
            }
        }
        
        public static string Attendance_pattern_creation_for__0__is_complete {
            get {
                return ResourceManager.GetString("Attendance_pattern_creation_for__0__is_complete", resourceCulture);
            }
        }
        
        public static string Activity_name_can_not_be_empty {
            get {
                return ResourceManager.GetString("Activity_name_can_not_be_empty", resourceCulture);
            }
        }
        
        public static string Could_not_find_a_room_with_provided_id {
            get {
                return ResourceManager.GetString("Could_not_find_a_room_with_provided_id", resourceCulture);
            }
        }
        
        public static string AddEnroll_Payment_Plan_Tooltip {
            get {
                return ResourceManager.GetString("AddEnroll_Payment_Plan_Tooltip", resourceCulture);
            }
        }
        
        public static string AddEnroll_Payment_Plan {
            get {
                return ResourceManager.GetString("AddEnroll_Payment_Plan", resourceCulture);
            }
        }
        
        public static string Copy {
            get {
                return ResourceManager.GetString("Copy", resourceCulture);
            }
        }
        
        public static string We_ll_get_back_to_you_as_soon_as_we_can__and_we_might_need_a_bit_more_information_to_help_you_as_fast_as_possible_ {
            get {
                return ResourceManager.GetString("We_ll_get_back_to_you_as_soon_as_we_can__and_we_might_need_a_bit_more_information_to_help_you_as_fast_as_possible_", resourceCulture);
            }
        }
        
        public static string Available_Mon___Fri___8_00AM___6_00_PM {
            get {
                return ResourceManager.GetString("Available_Mon___Fri___8_00AM___6_00_PM", resourceCulture);
            }
        }
        
        public static string EventDate {
            get {
                return ResourceManager.GetString("EventDate", resourceCulture);
            }
        }
        
        public static string IsPresent {
            get {
                return ResourceManager.GetString("IsPresent", resourceCulture);
            }
        }
        
        public static string IsExcused {
            get {
                return ResourceManager.GetString("IsExcused", resourceCulture);
            }
        }
        
        public static string Tardiness {
            get {
                return ResourceManager.GetString("Tardiness", resourceCulture);
            }
        }
        
        public static string Weight {
            get {
                return ResourceManager.GetString("Weight", resourceCulture);
            }
        }
        
        public static string Specialty {
            get {
                return ResourceManager.GetString("Specialty", resourceCulture);
            }
        }
    }
}
