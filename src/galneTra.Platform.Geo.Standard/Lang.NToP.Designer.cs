namespace galneTra.Platform.Geo.Standard;

public partial class Lang {
    
    public static string New_York {
        get {
            return ResourceManager.GetString("New_York", resourceCulture);
        }
    }
    
    public static string NewPaycheck {
        get {
            return ResourceManager.GetString("NewPaycheck", resourceCulture);
        }
    }
    
    public static string Next_Salary {
        get {
            return ResourceManager.GetString("Next Salary", resourceCulture);
        }
    }

    public static string Night {
        get {
            return ResourceManager.GetString("Night", resourceCulture);
        }
    }
    
    public static string No_Academic_Campaign_Yet {
        get {
            return ResourceManager.GetString("No_Academic_Campaign_Yet", resourceCulture);
        }
    }
    
    public static string No_backups_yet {
        get {
            return ResourceManager.GetString("No backups yet", resourceCulture);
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
    
    public static string No_data_found_to_export_ {
        get {
            return ResourceManager.GetString("No_data_found_to_export_", resourceCulture);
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
    
    public static string No_enrollment_found {
        get {
            return ResourceManager.GetString("No enrollment found", resourceCulture);
        }
    }
    
    public static string No_enrollment_found_ {
        get {
            return ResourceManager.GetString("No_enrollment_found_", resourceCulture);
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
    
    public static string No_grade_found_ {
        get {
            return ResourceManager.GetString("No grade found.", resourceCulture);
        }
    }
    
    public static string No_holidays_found {
        get {
            return ResourceManager.GetString("No holidays found", resourceCulture);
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
    
    public static string No_pages_to_display {
        get {
            return ResourceManager.GetString("No pages to display", resourceCulture);
        }
    }
    
    public static string No_payment_found_for__0__ {
        get {
            return ResourceManager.GetString("No_payment_found_for__0__", resourceCulture);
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
            return ResourceManager.GetString("No_record_found__please_ensure_that_your_sheet_does_not_contain_complex_data_type_like_" +
                    "tables_and_charts_", resourceCulture);
        }
    }
    
    public static string No_records_to_export_ {
        get {
            return ResourceManager.GetString("No_records_to_export_", resourceCulture);
        }
    }
    
    public static string No_response {
        get {
            return ResourceManager.GetString("No_response", resourceCulture);
        }
    }
    
    public static string No_response_was_received_from_the_server_ {
        get {
            return ResourceManager.GetString("No_response_was_received_from_the_server_", resourceCulture);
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
            return ResourceManager.GetString("No schools found. Click the button below to create a new school.", resourceCulture);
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
    
    public static string No_ticket_found_ {
        get {
            return ResourceManager.GetString("No ticket found.", resourceCulture);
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
    
    public static string None {
        get {
            return ResourceManager.GetString("None", resourceCulture);
        }
    }
    
    public static string Normal {
        get {
            return ResourceManager.GetString("Normal", resourceCulture);
        }
    }
    
    public static string Not_allowed_to_view__add__edit_or_delete__0_ {
        get {
            return ResourceManager.GetString("Not_allowed_to_view__add__edit_or_delete__0_", resourceCulture);
        }
    }
    
    public static string Not_authorized {
        get {
            return ResourceManager.GetString("Not_authorized", resourceCulture);
        }
    }
    
    public static string Not_authorized_to_mark_this_student {
        get {
            return ResourceManager.GetString("Not_authorized_to_mark_this_student", resourceCulture);
        }
    }
    
    public static string Not_enrolled {
        get {
            return ResourceManager.GetString("Not_enrolled", resourceCulture);
        }
    }
    
    public static string Not_Found {
        get {
            return ResourceManager.GetString("Not_Found", resourceCulture);
        }
    }
    
    public static string NOT_NOW {
        get {
            return ResourceManager.GetString("NOT NOW", resourceCulture);
        }
    }
    
    public static string NotFound__0__with_id__1__not_found_ {
        get {
            return ResourceManager.GetString("NotFound__0__with_id__1__not_found_", resourceCulture);
        }
    }
    
    public static string Notifications {
        get {
            return ResourceManager.GetString("Notifications", resourceCulture);
        }
    }
    
    public static string Notify {
        get {
            return ResourceManager.GetString("Notify", resourceCulture);
        }
    }
    
    public static System.IO.UnmanagedMemoryStream NotifySound {
        get {
            return ResourceManager.GetStream("NotifySound", resourceCulture);
        }
    }
    
    public static string Null {
        get {
            return ResourceManager.GetString("Null", resourceCulture);
        }
    }
    
    public static string Number {
        get {
            return ResourceManager.GetString("Number", resourceCulture);
        }
    }
    
    public static string Number_of_enrolled_students {
        get {
            return ResourceManager.GetString("Number of enrolled students", resourceCulture);
        }
    }
    
    public static string Number_of_enrollments {
        get {
            return ResourceManager.GetString("Number of enrollments", resourceCulture);
        }
    }
    
    public static string Number_of_Months {
        get {
            return ResourceManager.GetString("Number_of_Months", resourceCulture);
        }
    }
    
    public static string Number_of_Semesters {
        get {
            return ResourceManager.GetString("Number_of_Semesters", resourceCulture);
        }
    }
    
    public static string Number_of_staff {
        get {
            return ResourceManager.GetString("Number of staff", resourceCulture);
        }
    }
    
    public static string NumberSymbol {
        get {
            return ResourceManager.GetString("NumberSymbol", resourceCulture);
        }
    }
    
    public static string Numeric {
        get {
            return ResourceManager.GetString("Numeric", resourceCulture);
        }
    }
    
    public static string Occasional_Billing {
        get {
            return ResourceManager.GetString("Occasional_Billing", resourceCulture);
        }
    }
    
    public static string Of {
        get {
            return ResourceManager.GetString("Of", resourceCulture);
        }
    }
    
    public static string OK {
        get {
            return ResourceManager.GetString("OK", resourceCulture);
        }
    }
    
    public static string On {
        get {
            return ResourceManager.GetString("On", resourceCulture);
        }
    }
    
    public static string Once {
        get {
            return ResourceManager.GetString("Once", resourceCulture);
        }
    }
    
    public static string Once_you_register_Lessons_you_ll_see_them_here_ {
        get {
            return ResourceManager.GetString("Once_you_register_Lessons_you_ll_see_them_here_", resourceCulture);
        }
    }
    
    public static string Once_you_register_students__0_you_ll_see_them_here_ {
        get {
            return ResourceManager.GetString("Once_you_register_students__0_you_ll_see_them_here_", resourceCulture);
        }
    }
    
    public static string One_you_add_tracks_you_will_see_them_here_ {
        get {
            return ResourceManager.GetString("One_you_add_tracks_you_will_see_them_here_", resourceCulture);
        }
    }
    
    public static string Only_payments_made_into_principal_account_are_taken_into_account {
        get {
            return ResourceManager.GetString("Only_payments_made_into_principal_account_are_taken_into_account", resourceCulture);
        }
    }
    
    public static string Open {
        get {
            return ResourceManager.GetString("Open", resourceCulture);
        }
    }
    
    public static string Open_galneTra_portal_to_login_or_create_a_service_account {
        get {
            return ResourceManager.GetString("Open galneTra portal to login or create a service account", resourceCulture);
        }
    }
    
    public static string Open_website {
        get {
            return ResourceManager.GetString("Open website", resourceCulture);
        }
    }
    
    public static string Operation_aborted_ {
        get {
            return ResourceManager.GetString("Operation_aborted_", resourceCulture);
        }
    }
    
    public static string Operation_canceled {
        get {
            return ResourceManager.GetString("Operation_canceled", resourceCulture);
        }
    }
    
    public static string Operation_is_not_in_a_state_to_be_approved_ {
        get {
            return ResourceManager.GetString("Operation_is_not_in_a_state_to_be_approved_", resourceCulture);
        }
    }
    
    public static string Optical {
        get {
            return ResourceManager.GetString("Optical", resourceCulture);
        }
    }
    
    public static string Optional {
        get {
            return ResourceManager.GetString("Optional", resourceCulture);
        }
    }
    
    public static string Optional_course_not_found {
        get {
            return ResourceManager.GetString("Optional_course_not_found", resourceCulture);
        }
    }
    
    public static string Optional_Courses {
        get {
            return ResourceManager.GetString("Optional Courses", resourceCulture);
        }
    }
    
    public static string Order {
        get {
            return ResourceManager.GetString("Order", resourceCulture);
        }
    }
    
    public static string Order__0__can_not_be_fulfilled_because_it_is_in__1__state_ {
        get {
            return ResourceManager.GetString("Order__0__can_not_be_fulfilled_because_it_is_in__1__state_", resourceCulture);
        }
    }
    
    public static string Order__0__is_in_state__1__and_cannot_be_paid_for_ {
        get {
            return ResourceManager.GetString("Order__0__is_in_state__1__and_cannot_be_paid_for_", resourceCulture);
        }
    }
    
    public static string OrderController_Add_Inventory_not_found_ {
        get {
            return ResourceManager.GetString("OrderController_Add_Inventory_not_found_", resourceCulture);
        }
    }
    
    public static string Other {
        get {
            return ResourceManager.GetString("Other", resourceCulture);
        }
    }
    
    public static string Other_Expenses {
        get {
            return ResourceManager.GetString("Other_Expenses", resourceCulture);
        }
    }
    
    public static string Other_Income {
        get {
            return ResourceManager.GetString("Other_Income", resourceCulture);
        }
    }
    
    public static string Others {
        get {
            return ResourceManager.GetString("Others", resourceCulture);
        }
    }
    
    public static string Paid {
        get {
            return ResourceManager.GetString("Paid", resourceCulture);
        }
    }
    
    public static string Paid__0_C2_ {
        get {
            return ResourceManager.GetString("Paid__0_C2_", resourceCulture);
        }
    }
    
    public static string Paid_By {
        get {
            return ResourceManager.GetString("Paid By", resourceCulture);
        }
    }
    
    public static string Paid_by__0_C2_ {
        get {
            return ResourceManager.GetString("Paid_by__0_C2_", resourceCulture);
        }
    }
    
    public static string Paid_School_fees {
        get {
            return ResourceManager.GetString("Paid School fees", resourceCulture);
        }
    }
    
    public static string Paid_To {
        get {
            return ResourceManager.GetString("Paid_To", resourceCulture);
        }
    }
    
    public static string Paid_Wages {
        get {
            return ResourceManager.GetString("Paid Wages", resourceCulture);
        }
    }
    
    public static string Paris {
        get {
            return ResourceManager.GetString("Paris", resourceCulture);
        }
    }
    
    public static string PartTime {
        get {
            return ResourceManager.GetString("PartTime", resourceCulture);
        }
    }
    
    public static string Password {
        get {
            return ResourceManager.GetString("Password", resourceCulture);
        }
    }
    
    public static string Password_confirmation_not_correct {
        get {
            return ResourceManager.GetString("Password_confirmation_not_correct", resourceCulture);
        }
    }
    
    public static string Password_reset_failed__Please_retry_again {
        get {
            return ResourceManager.GetString("Password_reset_failed__Please_retry_again", resourceCulture);
        }
    }
    
    public static string Paused {
        get {
            return ResourceManager.GetString("Paused", resourceCulture);
        }
    }
    
    public static string Pausing {
        get {
            return ResourceManager.GetString("Pausing", resourceCulture);
        }
    }
    
    public static string PAY {
        get {
            return ResourceManager.GetString("PAY", resourceCulture);
        }
    }
    
    public static string Pay_using {
        get {
            return ResourceManager.GetString("Pay using", resourceCulture);
        }
    }
    
    public static string Paycheck {
        get {
            return ResourceManager.GetString("Paycheck", resourceCulture);
        }
    }
    
    public static string Paycheck_already_paid {
        get {
            return ResourceManager.GetString("Paycheck_already_paid", resourceCulture);
        }
    }
    
    public static string Paycheck_can_t_be_zero {
        get {
            return ResourceManager.GetString("Paycheck_can_t_be_zero", resourceCulture);
        }
    }
    
    public static string Paycheck_of__0_M___YY_ {
        get {
            return ResourceManager.GetString("Paycheck_of__0_M___YY_", resourceCulture);
        }
    }
    
    public static string Paycheck_of__0_MMMM___YY_ {
        get {
            return ResourceManager.GetString("Paycheck_of__0_MMMM___YY_", resourceCulture);
        }
    }
    
    public static string Paycheck_of__0_YYYY_ {
        get {
            return ResourceManager.GetString("Paycheck_of__0_YYYY_", resourceCulture);
        }
    }
    
    public static string Paycheck_of_Q_0_ {
        get {
            return ResourceManager.GetString("Paycheck_of_Q_0_", resourceCulture);
        }
    }
    
    public static string Paycheck_of_S_0_ {
        get {
            return ResourceManager.GetString("Paycheck_of_S_0_", resourceCulture);
        }
    }
    
    public static string Paycheck_of_W_0_ {
        get {
            return ResourceManager.GetString("Paycheck_of_W_0_", resourceCulture);
        }
    }
    
    public static string Paycheck_should_list_at_least_one_salary {
        get {
            return ResourceManager.GetString("Paycheck_should_list_at_least_one_salary", resourceCulture);
        }
    }
    
    public static string Paychecks {
        get {
            return ResourceManager.GetString("Paychecks", resourceCulture);
        }
    }
    
    public static string PaychecksView_Are_you_sure_to_delete_ {
        get {
            return ResourceManager.GetString("PaychecksView_Are_you_sure_to_delete_", resourceCulture);
        }
    }
    
    public static string Payment {
        get {
            return ResourceManager.GetString("Payment", resourceCulture);
        }
    }
    
    public static string Payment_by {
        get {
            return ResourceManager.GetString("Payment by", resourceCulture);
        }
    }
    
    public static string Payment_channel__0__is_not_supported_yet_ {
        get {
            return ResourceManager.GetString("Payment_channel__0__is_not_supported_yet_", resourceCulture);
        }
    }
    
    public static string Payment_content_is_empty {
        get {
            return ResourceManager.GetString("Payment_content_is_empty", resourceCulture);
        }
    }
    
    public static string Payment_Date {
        get {
            return ResourceManager.GetString("Payment Date", resourceCulture);
        }
    }
    
    public static string Payment_details {
        get {
            return ResourceManager.GetString("Payment_details", resourceCulture);
        }
    }
    
    public static string Payment_of__0_ {
        get {
            return ResourceManager.GetString("Payment_of__0_", resourceCulture);
        }
    }
    
    public static string Payment_of_tuition_fee {
        get {
            return ResourceManager.GetString("Payment of tuition fee", resourceCulture);
        }
    }
    
    public static string Payment_Receipt {
        get {
            return ResourceManager.GetString("Payment_Receipt", resourceCulture);
        }
    }
    
    public static string PaymentCancelled {
        get {
            return ResourceManager.GetString("PaymentCancelled", resourceCulture);
        }
    }
    
    public static string PaymentDisputed {
        get {
            return ResourceManager.GetString("PaymentDisputed", resourceCulture);
        }
    }
    
    public static string PaymentFailed {
        get {
            return ResourceManager.GetString("PaymentFailed", resourceCulture);
        }
    }
    
    public static string PaymentPending {
        get {
            return ResourceManager.GetString("PaymentPending", resourceCulture);
        }
    }
    
    public static string PaymentRefunded {
        get {
            return ResourceManager.GetString("PaymentRefunded", resourceCulture);
        }
    }
    
    public static string Payments {
        get {
            return ResourceManager.GetString("Payments", resourceCulture);
        }
    }
    
    public static string PaymentSucceeded {
        get {
            return ResourceManager.GetString("PaymentSucceeded", resourceCulture);
        }
    }
    
    public static string PaypalInvoice {
        get {
            return ResourceManager.GetString("PaypalInvoice", resourceCulture);
        }
    }
    
    public static string PaypalService_OnInvoicePaid_Order__0__amount_is_not_valid__expected__1__found__2__ {
        get {
            return ResourceManager.GetString("PaypalService_OnInvoicePaid_Order__0__amount_is_not_valid__expected__1__found__2__", resourceCulture);
        }
    }
    
    public static string PaypalService_OnInvoicePaid_Order__0__is_already_paid_ {
        get {
            return ResourceManager.GetString("PaypalService_OnInvoicePaid_Order__0__is_already_paid_", resourceCulture);
        }
    }
    
    public static string PDF_file_exported_successfully_ {
        get {
            return ResourceManager.GetString("PDF_file_exported_successfully_", resourceCulture);
        }
    }
    
    public static string PDF_Viewer {
        get {
            return ResourceManager.GetString("PDF_Viewer", resourceCulture);
        }
    }
    
    public static string Pending {
        get {
            return ResourceManager.GetString("Pending", resourceCulture);
        }
    }
    
    public static string Percentage_must_be_between_0_and_100 {
        get {
            return ResourceManager.GetString("Percentage_must_be_between_0_and_100", resourceCulture);
        }
    }
    
    public static string Personal {
        get {
            return ResourceManager.GetString("Personal", resourceCulture);
        }
    }
    
    public static string Ph_D_ {
        get {
            return ResourceManager.GetString("Ph_D_", resourceCulture);
        }
    }
    
    public static string PhD {
        get {
            return ResourceManager.GetString("PhD", resourceCulture);
        }
    }
    
    public static string Philology {
        get {
            return ResourceManager.GetString("Philology", resourceCulture);
        }
    }
    
    public static string Phone {
        get {
            return ResourceManager.GetString("Phone", resourceCulture);
        }
    }
    
    public static string Phone_Number {
        get {
            return ResourceManager.GetString("Phone_Number", resourceCulture);
        }
    }
    
    public static string Picture {
        get {
            return ResourceManager.GetString("Picture", resourceCulture);
        }
    }
    
    public static string place {
        get {
            return ResourceManager.GetString("place", resourceCulture);
        }
    }
    
    public static string PlaceOfBirth {
        get {
            return ResourceManager.GetString("PlaceOfBirth", resourceCulture);
        }
    }
    
    public static string Plan_a_Schedule {
        get {
            return ResourceManager.GetString("Plan_a_Schedule", resourceCulture);
        }
    }
    
    public static string Plan_a_schedule_for__0_____1_ {
        get {
            return ResourceManager.GetString("Plan_a_schedule_for__0_____1_", resourceCulture);
        }
    }
    
    public static string Plan_an_academic_year {
        get {
            return ResourceManager.GetString("Plan an academic year", resourceCulture);
        }
    }
    
    public static string Plan_an_Evaluation {
        get {
            return ResourceManager.GetString("Plan_an_Evaluation", resourceCulture);
        }
    }
    
    public static string Plan_an_evaluation_for__0_____1_ {
        get {
            return ResourceManager.GetString("Plan_an_evaluation_for__0_____1_", resourceCulture);
        }
    }
    
    public static string Plan_and_Activities {
        get {
            return ResourceManager.GetString("Plan and Activities", resourceCulture);
        }
    }
    
    public static string Plan_Courses_and_Assessments {
        get {
            return ResourceManager.GetString("Plan Courses and Assessments", resourceCulture);
        }
    }
    
    public static string Planning {
        get {
            return ResourceManager.GetString("Planning", resourceCulture);
        }
    }
    
    public static string Planpaychecks_and_manage_paychecks {
        get {
            return ResourceManager.GetString("Planpaychecks_and_manage_paychecks", resourceCulture);
        }
    }
    
    public static string Plapaychecks_and_manage_paychecks {
        get {
            return ResourceManager.GetString("Plapaychecks_and_manage_paychecks", resourceCulture);
        }
    }
    
    public static string Please_add_terms_to__0__first_ {
        get {
            return ResourceManager.GetString("Please_add_terms_to__0__first_", resourceCulture);
        }
    }
    
    public static string Please_change_the_number_and_try_again_ {
        get {
            return ResourceManager.GetString("Please_change_the_number_and_try_again_", resourceCulture);
        }
    }
    
    public static string Please_check_your_email__0__for_a_receipt_from_PayPal_ {
        get {
            return ResourceManager.GetString("Please_check_your_email__0__for_a_receipt_from_PayPal_", resourceCulture);
        }
    }
    
    public static string Please_check_your_email_for_confirmation_ {
        get {
            return ResourceManager.GetString("Please_check_your_email_for_confirmation_", resourceCulture);
        }
    }
    
    public static string Please_choose_a_folder_to_save_the_images {
        get {
            return ResourceManager.GetString("Please_choose_a_folder_to_save_the_images", resourceCulture);
        }
    }
    
    public static string Please_contact_your_administrator_ {
        get {
            return ResourceManager.GetString("Please_contact_your_administrator_", resourceCulture);
        }
    }
    
    public static string Please_create_an_account_on__0__then_connect__1__first_ {
        get {
            return ResourceManager.GetString("Please_create_an_account_on__0__then_connect__1__first_", resourceCulture);
        }
    }
    
    public static string please_enter_a_valid_username {
        get {
            return ResourceManager.GetString("please_enter_a_valid_username", resourceCulture);
        }
    }
    
    public static string Please_enter_the_reason_for_declining_this_operation {
        get {
            return ResourceManager.GetString("Please_enter_the_reason_for_declining_this_operation", resourceCulture);
        }
    }
    
    public static string Please_re_schedule_termes_dates {
        get {
            return ResourceManager.GetString("Please_re_schedule_termes_dates", resourceCulture);
        }
    }
    
    public static string Please_reduce_the_quantity_or_try_again_later_ {
        get {
            return ResourceManager.GetString("Please_reduce_the_quantity_or_try_again_later_", resourceCulture);
        }
    }
    
    public static string Please_review_and_confirm_the_schedule_before_saving_it {
        get {
            return ResourceManager.GetString("Please_review_and_confirm_the_schedule_before_saving_it", resourceCulture);
        }
    }
    
    public static string Please_select_a_bank_account_ {
        get {
            return ResourceManager.GetString("Please_select_a_bank_account_", resourceCulture);
        }
    }
    
    public static string Please_select_a_course_ {
        get {
            return ResourceManager.GetString("Please_select_a_course_", resourceCulture);
        }
    }
    
    public static string Please_select_a_discipline {
        get {
            return ResourceManager.GetString("Please_select_a_discipline", resourceCulture);
        }
    }
    
    public static string Please_select_a_group_ {
        get {
            return ResourceManager.GetString("Please_select_a_group_", resourceCulture);
        }
    }
    
    public static string Please_select_a_room_ {
        get {
            return ResourceManager.GetString("Please_select_a_room_", resourceCulture);
        }
    }
    
    public static string Please_select_a_teacher_ {
        get {
            return ResourceManager.GetString("Please_select_a_teacher_", resourceCulture);
        }
    }
    
    public static string Please_select_an_activity_ {
        get {
            return ResourceManager.GetString("Please_select_an_activity_", resourceCulture);
        }
    }
    
    public static string Please_select_an_galneTra_backup_file_to_upload {
        get {
            return ResourceManager.GetString("Please_select_an_galneTra_backup_file_to_upload", resourceCulture);
        }
    }
    
    public static string Please_select_an_excel_file {
        get {
            return ResourceManager.GetString("Please_select_an_excel_file", resourceCulture);
        }
    }
    
    public static string Please_select_at_least_one_payment_to_transfer_ {
        get {
            return ResourceManager.GetString("Please_select_at_least_one_payment_to_transfer_", resourceCulture);
        }
    }
    
    public static string Please_select_files {
        get {
            return ResourceManager.GetString("Please_select_files", resourceCulture);
        }
    }
    
    public static string Poor {
        get {
            return ResourceManager.GetString("Poor", resourceCulture);
        }
    }
    
    public static System.Drawing.Bitmap portrait1 {
        get {
            object obj = ResourceManager.GetObject("portrait1", resourceCulture);
            return ((System.Drawing.Bitmap)(obj));
        }
    }
    
    public static System.Drawing.Bitmap portrait10 {
        get {
            object obj = ResourceManager.GetObject("portrait10", resourceCulture);
            return ((System.Drawing.Bitmap)(obj));
        }
    }
    
    public static System.Drawing.Bitmap portrait11 {
        get {
            object obj = ResourceManager.GetObject("portrait11", resourceCulture);
            return ((System.Drawing.Bitmap)(obj));
        }
    }
    
    public static System.Drawing.Bitmap portrait12 {
        get {
            object obj = ResourceManager.GetObject("portrait12", resourceCulture);
            return ((System.Drawing.Bitmap)(obj));
        }
    }
    
    public static System.Drawing.Bitmap portrait13 {
        get {
            object obj = ResourceManager.GetObject("portrait13", resourceCulture);
            return ((System.Drawing.Bitmap)(obj));
        }
    }
    
    public static System.Drawing.Bitmap portrait14 {
        get {
            object obj = ResourceManager.GetObject("portrait14", resourceCulture);
            return ((System.Drawing.Bitmap)(obj));
        }
    }
    
    public static System.Drawing.Bitmap portrait15 {
        get {
            object obj = ResourceManager.GetObject("portrait15", resourceCulture);
            return ((System.Drawing.Bitmap)(obj));
        }
    }
    
    public static System.Drawing.Bitmap portrait16 {
        get {
            object obj = ResourceManager.GetObject("portrait16", resourceCulture);
            return ((System.Drawing.Bitmap)(obj));
        }
    }
    
    public static System.Drawing.Bitmap portrait17 {
        get {
            object obj = ResourceManager.GetObject("portrait17", resourceCulture);
            return ((System.Drawing.Bitmap)(obj));
        }
    }
    
    public static System.Drawing.Bitmap portrait18 {
        get {
            object obj = ResourceManager.GetObject("portrait18", resourceCulture);
            return ((System.Drawing.Bitmap)(obj));
        }
    }
    
    public static System.Drawing.Bitmap portrait19 {
        get {
            object obj = ResourceManager.GetObject("portrait19", resourceCulture);
            return ((System.Drawing.Bitmap)(obj));
        }
    }
    
    public static System.Drawing.Bitmap portrait2 {
        get {
            object obj = ResourceManager.GetObject("portrait2", resourceCulture);
            return ((System.Drawing.Bitmap)(obj));
        }
    }
    
    public static System.Drawing.Bitmap portrait20 {
        get {
            object obj = ResourceManager.GetObject("portrait20", resourceCulture);
            return ((System.Drawing.Bitmap)(obj));
        }
    }
    
    public static System.Drawing.Bitmap portrait21 {
        get {
            object obj = ResourceManager.GetObject("portrait21", resourceCulture);
            return ((System.Drawing.Bitmap)(obj));
        }
    }
    
    public static System.Drawing.Bitmap portrait22 {
        get {
            object obj = ResourceManager.GetObject("portrait22", resourceCulture);
            return ((System.Drawing.Bitmap)(obj));
        }
    }
    
    public static System.Drawing.Bitmap portrait3 {
        get {
            object obj = ResourceManager.GetObject("portrait3", resourceCulture);
            return ((System.Drawing.Bitmap)(obj));
        }
    }
    
    public static System.Drawing.Bitmap portrait4 {
        get {
            object obj = ResourceManager.GetObject("portrait4", resourceCulture);
            return ((System.Drawing.Bitmap)(obj));
        }
    }
    
    public static System.Drawing.Bitmap portrait5 {
        get {
            object obj = ResourceManager.GetObject("portrait5", resourceCulture);
            return ((System.Drawing.Bitmap)(obj));
        }
    }
    
    public static System.Drawing.Bitmap portrait6 {
        get {
            object obj = ResourceManager.GetObject("portrait6", resourceCulture);
            return ((System.Drawing.Bitmap)(obj));
        }
    }
    
    public static System.Drawing.Bitmap portrait7 {
        get {
            object obj = ResourceManager.GetObject("portrait7", resourceCulture);
            return ((System.Drawing.Bitmap)(obj));
        }
    }
    
    public static System.Drawing.Bitmap portrait8 {
        get {
            object obj = ResourceManager.GetObject("portrait8", resourceCulture);
            return ((System.Drawing.Bitmap)(obj));
        }
    }
    
    public static System.Drawing.Bitmap portrait9 {
        get {
            object obj = ResourceManager.GetObject("portrait9", resourceCulture);
            return ((System.Drawing.Bitmap)(obj));
        }
    }
    
    public static string Position {
        get {
            return ResourceManager.GetString("Position", resourceCulture);
        }
    }
}
