#pragma warning disable 1591

namespace galneTra.Platform.Geo.Standard {
    public partial class Lang {
        
        /// <summary>
        ///   Looks up a localized string similar to You are currently logged in as:.
        /// </summary>
        public static string You_are_currently_logged_in_as_ {
            get {
                return ResourceManager.GetString("You are currently logged in as:", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to You are not allowed to activate this account.
        /// </summary>
        public static string You_are_not_allowed_to_activate_this_account_ {
            get {
                return ResourceManager.GetString("You_are_not_allowed_to_activate_this_account_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to You are not authorized to {0}.
        /// </summary>
        public static string You_are_not_authorized_to__0__ {
            get {
                return ResourceManager.GetString("You_are_not_authorized_to__0__", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to You are not authorized to {0}: {1}.
        /// </summary>
        public static string You_are_not_authorized_to__0___1__ {
            get {
                return ResourceManager.GetString("You_are_not_authorized_to__0___1__", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to You are not authorized to approve this {0}.
        /// </summary>
        public static string You_are_not_authorized_to_approve_this__0__ {
            get {
                return ResourceManager.GetString("You_are_not_authorized_to_approve_this__0__", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to You are not authorized to authorize this order.
        /// </summary>
        public static string You_are_not_authorized_to_authorize_this_order_ {
            get {
                return ResourceManager.GetString("You_are_not_authorized_to_authorize_this_order_", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to You are not authorized to do this operation.
        /// </summary>
        public static string You_are_not_authorized_to_do_this_operation_ {
            get {
                return ResourceManager.GetString("You_are_not_authorized_to_do_this_operation_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to You are not authorized to read this content.
        /// </summary>
        public static string You_are_not_authorized_to_read_this_content_ {
            get {
                return ResourceManager.GetString("You_are_not_authorized_to_read_this_content_", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to You are not authorized to view this data or perform this action.
        /// </summary>
        public static string You_are_not_authorized_to_view_this_data_or_perform_this_action {
            get {
                return ResourceManager.GetString("You_are_not_authorized_to_view_this_data_or_perform_this_action", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to You are not authorized to write this content.
        /// </summary>
        public static string You_are_not_authorized_to_write_this_content_ {
            get {
                return ResourceManager.GetString("You_are_not_authorized_to_write_this_content_", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to You are not connected to the SMS gateway.
        /// </summary>
        public static string You_are_not_connected_to_the_SMS_gateway {
            get {
                return ResourceManager.GetString("You_are_not_connected_to_the_SMS_gateway", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to You can add more later.
        /// </summary>
        public static string You_can_add_more_later {
            get {
                return ResourceManager.GetString("You_can_add_more_later", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to You can also create breaks/time-off by also selecting a time range..
        /// </summary>
        public static string You_can_also_create_breaks_time_by_also_selecting_a_time_range_ {
            get {
                return ResourceManager.GetString("You_can_also_create_breaks_time_by_also_selecting_a_time_range_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to You can contact us by email or phone for any help.
        /// </summary>
        public static string You_can_contact_us_by_email_or_phone_for_any_help_ {
            get {
                return ResourceManager.GetString("You_can_contact_us_by_email_or_phone_for_any_help_", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to You can create a single day holiday or a range of holidays.
        /// </summary>
        public static string You_can_create_a_single_day_holiday_or_a_range_of_holidays_ {
            get {
                return ResourceManager.GetString("You_can_create_a_single_day_holiday_or_a_range_of_holidays_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to You can either install the server on this machine or connect to a server installed on another machine.
        /// </summary>
        public static string You_can_either_install_the_server_on_this_machine_or_connect_to_a_server_installed_on_another_machine {
            get {
                return ResourceManager.GetString("You can either install the server on this machine or connect to a server installed on anothe" +
                        "r machine", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to You can not add the same enrollment twice.
        /// </summary>
        public static string You_can_not_add_the_same_enrollment_twice_ {
            get {
                return ResourceManager.GetString("You_can_not_add_the_same_enrollment_twice_", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to You can now use your additional features in the settings panel.
        /// </summary>
        public static string You_can_now_use_your_additional_features_in_the_settings_panel_ {
            get {
                return ResourceManager.GetString("You_can_now_use_your_additional_features_in_the_settings_panel_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to You can only send emails to peoples from your school.
        /// </summary>
        public static string You_can_only_send_emails_to_peoples_from_your_school {
            get {
                return ResourceManager.GetString("You_can_only_send_emails_to_peoples_from_your_school", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to You can only send sms to peoples from your school.
        /// </summary>
        public static string You_can_only_send_sms_to_peoples_from_your_school {
            get {
                return ResourceManager.GetString("You_can_only_send_sms_to_peoples_from_your_school", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to You can&apos;t add more than {0} accounts.
        /// </summary>
        public static string You_can_t_add_more_than__0__accounts {
            get {
                return ResourceManager.GetString("You_can_t_add_more_than__0__accounts", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to You can&apos;t add more than {0} files.
        /// </summary>
        public static string You_can_t_add_more_than__0__files {
            get {
                return ResourceManager.GetString("You_can_t_add_more_than__0__files", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to You can&apos;t add more than {0} staffs.
        /// </summary>
        public static string You_can_t_add_more_than__0__staffs {
            get {
                return ResourceManager.GetString("You_can_t_add_more_than__0__staffs", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to You can&apos;t add more than {0} students.
        /// </summary>
        public static string You_can_t_add_more_than__0__students {
            get {
                return ResourceManager.GetString("You_can_t_add_more_than__0__students", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to You can&apos;t add more than 5 accounts.
        /// </summary>
        public static string You_can_t_add_more_than_5_accounts {
            get {
                return ResourceManager.GetString("You_can_t_add_more_than_5_accounts", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to You can&apos;t pay from this bank account. Please select one of your bank accounts.
        /// </summary>
        public static string You_can_t_pay_from_this_bank_account__Please_select_one_of_your_bank_accounts_ {
            get {
                return ResourceManager.GetString("You_can_t_pay_from_this_bank_account__Please_select_one_of_your_bank_accounts_", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to You cannot remove this privilege for {0}.
        /// </summary>
        public static string You_cannot_remove_this_privilege_for__0__ {
            get {
                return ResourceManager.GetString("You_cannot_remove_this_privilege_for__0__", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to You don&apos;t have an SMS account connected. {0}Please create and connect your account from the portal at {1} {2}.
        /// </summary>
        public static string You_don_t_have_an_SMS_account_connected__0_Please_create_and_connect_your_account_from_the_portal_at__1__2_ {
            get {
                return ResourceManager.GetString("You_don_t_have_an_SMS_account_connected__0_Please_create_and_connect_your_account_from_" +
                        "the_portal_at__1__2_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to You don&apos;t have any space to access.
        /// </summary>
        public static string You_don_t_have_any_space_to_access_ {
            get {
                return ResourceManager.GetString("You_don_t_have_any_space_to_access_", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to You have no schedule this week.
        /// </summary>
        public static string You_have_no_schedule_this_week {
            get {
                return ResourceManager.GetString("You_have_no_schedule_this_week", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to You have reached the maximum number of {0}/{1} allowed by your &apos;{2}&apos; license.{3} Please upgrade your license to &apos;{4}&apos; to continue using this feature..
        /// </summary>
        public static string You_have_reached_the_maximum_number_of__0___1__allowed_by_your__2__license__3_Please_upgrade_your_license_to__4__to_continue_using_this_feature_ {
            get {
                return ResourceManager.GetString("You_have_reached_the_maximum_number_of__0___1__allowed_by_your__2__license__3_Please_upg" +
                        "rade_your_license_to__4__to_continue_using_this_feature_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to You must verify your account before signing?.
        /// </summary>
        public static string You_must_verify_your_account_before_signing_ {
            get {
                return ResourceManager.GetString("You_must_verify_your_account_before_signing_", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to You need {0} credits to send this message ({1}). Please buy more SMS credits?.
        /// </summary>
        public static string You_need__2__credits_to_send_this_message__3_Please_buy_more_sms_credits_ {
            get {
                return ResourceManager.GetString("You_need__2__credits_to_send_this_message__3_Please_buy_more_sms_credits_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Your account is already created. {0} Please check your email to verify your account..
        /// </summary>
        public static string Your_account_is_already_created__please_check_your_email_to_verify_your_account_ {
            get {
                return ResourceManager.GetString("Your_account_is_already_created__please_check_your_email_to_verify_your_account_", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Your account is linked to Google. {0} Please use Google to sign in.
        /// </summary>
        public static string Your_account_is_linked_to_Google__Please_use_Google_to_sign_in_ {
            get {
                return ResourceManager.GetString("Your_account_is_linked_to_Google__Please_use_Google_to_sign_in_", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Your account is successfully created.
        /// </summary>
        public static string Your_account_is_successfully_created {
            get {
                return ResourceManager.GetString("Your_account_is_successfully_created", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Your current license &apos;{0}&apos; is limited to {1}/{2}.
        /// </summary>
        public static string Your_current_license___0___is_limited_to__1___2_ {
            get {
                return ResourceManager.GetString("Your_current_license___0___is_limited_to__1___2_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Your google email is not verified..
        /// </summary>
        public static string Your_google_email_is_not_verified_ {
            get {
                return ResourceManager.GetString("Your_google_email_is_not_verified_", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Your license is expired. Please contact your distributor/vendor to renew the license..
        /// </summary>
        public static string Your_license_is_expired__Please_contact_your_distributor_vendor_to_renew_the_license_ {
            get {
                return ResourceManager.GetString("Your_license_is_expired__Please_contact_your_distributor_vendor_to_renew_the_license_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Your reference number is : {0}.
        /// </summary>
        public static string Your_reference_number_is___0_ {
            get {
                return ResourceManager.GetString("Your_reference_number_is___0_", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Your service account has been set successfully..
        /// </summary>
        public static string Your_service_account_has_been_set_successfully_ {
            get {
                return ResourceManager.GetString("Your_service_account_has_been_set_successfully_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Zero.
        /// </summary>
        public static string Zero {
            get {
                return ResourceManager.GetString("Zero", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Paycheck has been deleted successfully and couldn't be modified.
        /// </summary>
        public static string Paycheck_has_been_deleted_successful_and_couldn_t_be_modified {
            get {
                return ResourceManager.GetString("Paycheck_has_been_deleted_successful_and_couldn_t_be_modified", resourceCulture);
            }
        }
    }
}
