namespace galneTra.Academics.ViewModels.Resources {
    public partial class R {
        
        public static string Notify {
            get {
                return ResourceManager.GetString("Notify", resourceCulture);
            }
        }

        public static string Null {
            get {
                return ResourceManager.GetString("Null", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Number of enrolled students.
        /// </summary>
        public static string Number_of_enrolled_students {
            get {
                return ResourceManager.GetString("Number_of_enrolled_students", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Number of enrollments.
        /// </summary>
        public static string Number_of_enrollments {
            get {
                return ResourceManager.GetString("Number_of_enrollments", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Number of Months.
        /// </summary>
        public static string Number_of_Months {
            get {
                return ResourceManager.GetString("Number_of_Months", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Number of records in the database.
        /// </summary>
        public static string Number_of_records_in_the_database {
            get {
                return ResourceManager.GetString("Number_of_records_in_the_database", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Number of Semesters.
        /// </summary>
        public static string Number_of_Semesters {
            get {
                return ResourceManager.GetString("Number_of_Semesters", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Number of staff.
        /// </summary>
        public static string Number_of_staff {
            get {
                return ResourceManager.GetString("Number_of_staff", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The model number must be unique among models associated with the selected campaign..
        /// </summary>
        public static string NumberMustBeUniqueRule {
            get {
                return ResourceManager.GetString("NumberMustBeUniqueRule", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No..
        /// </summary>
        public static string NumberSymbol {
            get {
                return ResourceManager.GetString("NumberSymbol", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Numeric.
        /// </summary>
        public static string Numeric {
            get {
                return ResourceManager.GetString("Numeric", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Occasional Billing.
        /// </summary>
        public static string Occasional_Billing {
            get {
                return ResourceManager.GetString("Occasional_Billing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to of.
        /// </summary>
        public static string Of {
            get {
                return ResourceManager.GetString("Of", resourceCulture);
            }
        }
        
        public static string Offline_storage {
            get {
                return ResourceManager.GetString("Offline_storage", resourceCulture);
            }
        }

        public static string Offline_Storage_Tooltip {
            get {
                return ResourceManager.GetString("Offline_Storage_Tooltip", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to OK.
        /// </summary>
        public static string OK {
            get {
                return ResourceManager.GetString("OK", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to On.
        /// </summary>
        public static string On {
            get {
                return ResourceManager.GetString("On", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Once you register Lessons, you&apos;ll see them here..
        /// </summary>
        public static string Once_you_register_Lessons_you_ll_see_them_here_ {
            get {
                return ResourceManager.GetString("Once_you_register_Lessons_you_ll_see_them_here_", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Once you register students ({0}), you&apos;ll see them here..
        /// </summary>
        public static string Once_you_register_students__0_you_ll_see_them_here_ {
            get {
                return ResourceManager.GetString("Once_you_register_students__0_you_ll_see_them_here_", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to One you add tracks, you will see them here..
        /// </summary>
        public static string One_you_add_tracks_you_will_see_them_here_ {
            get {
                return ResourceManager.GetString("One_you_add_tracks_you_will_see_them_here_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Only classes can be cloned.
        /// </summary>
        public static string Only_classes_can_be_cloned {
            get {
                return ResourceManager.GetString("Only_classes_can_be_cloned", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Only payments made into {account} are taken into account.
        /// </summary>
        public static string Only_payments_made_into_principal_account_are_taken_into_account {
            get {
                return ResourceManager.GetString("Only_payments_made_into_principal_account_are_taken_into_account", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Open.
        /// </summary>
        public static string Open {
            get {
                return ResourceManager.GetString("Open", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Open galneTra portal to login or create a service account.
        /// </summary>
        public static string Open_galneTra_portal_to_login_or_create_a_service_account {
            get {
                return ResourceManager.GetString("Open_galneTra_portal_to_login_or_create_a_service_account", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Open website.
        /// </summary>
        public static string Open_website {
            get {
                return ResourceManager.GetString("Open_website", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Operation canceled.
        /// </summary>
        public static string Operation_canceled {
            get {
                return ResourceManager.GetString("Operation_canceled", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Operational alerts.
        /// </summary>
        public static string Operational_alerts {
            get {
                return ResourceManager.GetString("Operational_alerts", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Optical.
        /// </summary>
        public static string Optical {
            get {
                return ResourceManager.GetString("Optical", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Optional course not found .
        /// </summary>
        public static string Optional_course_not_found {
            get {
                return ResourceManager.GetString("Optional_course_not_found", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Optional courses.
        /// </summary>
        public static string Optional_Courses {
            get {
                return ResourceManager.GetString("Optional_Courses", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Options.
        /// </summary>
        public static string Options {
            get {
                return ResourceManager.GetString("Options", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Or create a new campaign .
        /// </summary>
        public static string Or_create_a_new_campaign_ {
            get {
                return ResourceManager.GetString("Or_create_a_new_campaign_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to or personal account.
        /// </summary>
        public static string or_personal_account {
            get {
                return ResourceManager.GetString("or_personal_account", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Orange Money.
        /// </summary>
        public static string OrangeMoney {
            get {
                return ResourceManager.GetString("OrangeMoney", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Order {0} can not be fulfilled because it is in {1} state.
        /// </summary>
        public static string Order__0__can_not_be_fulfilled_because_it_is_in__1__state_ {
            get {
                return ResourceManager.GetString("Order__0__can_not_be_fulfilled_because_it_is_in__1__state_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Order {0} is in state {1} and cannot be paid for.
        /// </summary>
        public static string Order__0__is_in_state__1__and_cannot_be_paid_for_ {
            get {
                return ResourceManager.GetString("Order__0__is_in_state__1__and_cannot_be_paid_for_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add - Inventory not found .
        /// </summary>
        public static string OrderController_Add_Inventory_not_found_ {
            get {
                return ResourceManager.GetString("OrderController_Add_Inventory_not_found_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Other expenses.
        /// </summary>
        public static string Other_Expenses {
            get {
                return ResourceManager.GetString("Other_Expenses", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Other income.
        /// </summary>
        public static string Other_Income {
            get {
                return ResourceManager.GetString("Other_Income", resourceCulture);
            }
        }
        
        public static string Outbound_Firewall {
            get {
                return ResourceManager.GetString("Outbound_Firewall", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Outbound Firewall Blocking Port.
        /// </summary>
        public static string Outbound_Firewall_Blocking_Port {
            get {
                return ResourceManager.GetString("Outbound_Firewall_Blocking_Port", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Page Orientation.
        /// </summary>
        public static string Page_Orientation {
            get {
                return ResourceManager.GetString("Page_Orientation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Paid {0:C2}.
        /// </summary>
        public static string Paid__0_C2_ {
            get {
                return ResourceManager.GetString("Paid__0_C2_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Paid by.
        /// </summary>
        public static string Paid_By {
            get {
                return ResourceManager.GetString("Paid_By", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Paid by {0:C2}.
        /// </summary>
        public static string Paid_by__0_C2_ {
            get {
                return ResourceManager.GetString("Paid_by__0_C2_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Paid school fees .
        /// </summary>
        public static string Paid_School_fees {
            get {
                return ResourceManager.GetString("Paid_School_fees", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Paid To.
        /// </summary>
        public static string Paid_To {
            get {
                return ResourceManager.GetString("Paid_To", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Paid wages.
        /// </summary>
        public static string Paid_Wages {
            get {
                return ResourceManager.GetString("Paid_Wages", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pass.
        /// </summary>
        public static string Pass {
            get {
                return ResourceManager.GetString("Pass", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Passable.
        /// </summary>
        public static string Passable_Label {
            get {
                return ResourceManager.GetString("Passable_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Password.
        /// </summary>
        public static string Password {
            get {
                return ResourceManager.GetString("Password", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Password confirmation not correct.
        /// </summary>
        public static string Password_confirmation_not_correct {
            get {
                return ResourceManager.GetString("Password_confirmation_not_correct", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Password reset failed. Please retry again.
        /// </summary>
        public static string Password_reset_failed__Please_retry_again {
            get {
                return ResourceManager.GetString("Password_reset_failed__Please_retry_again", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Paused.
        /// </summary>
        public static string Paused {
            get {
                return ResourceManager.GetString("Paused", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pausing.
        /// </summary>
        public static string Pausing {
            get {
                return ResourceManager.GetString("Pausing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to PAY.
        /// </summary>
        public static string PAY {
            get {
                return ResourceManager.GetString("PAY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pay using.
        /// </summary>
        public static string Pay_using {
            get {
                return ResourceManager.GetString("Pay_using", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Paycheck.
        /// </summary>
        public static string Paycheck {
            get {
                return ResourceManager.GetString("Paycheck", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Paycheck is already paid..
        /// </summary>
        public static string Paycheck_already_paid {
            get {
                return ResourceManager.GetString("Paycheck_already_paid", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Paycheck can&apos;t be 0.
        /// </summary>
        public static string Paycheck_can_t_be_zero {
            get {
                return ResourceManager.GetString("Paycheck_can_t_be_zero", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Paycheck Description.
        /// </summary>
        public static string Paycheck_Description {
            get {
                return ResourceManager.GetString("Paycheck_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Paycheck of {0:M / YY}.
        /// </summary>
        public static string Paycheck_of__0_M___YY_ {
            get {
                return ResourceManager.GetString("Paycheck_of__0_M___YY_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Paycheck of {0:MMMM / YY}.
        /// </summary>
        public static string Paycheck_of__0_MMMM___YY_ {
            get {
                return ResourceManager.GetString("Paycheck_of__0_MMMM___YY_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Paycheck of {0:YYYY}.
        /// </summary>
        public static string Paycheck_of__0_YYYY_ {
            get {
                return ResourceManager.GetString("Paycheck_of__0_YYYY_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Paycheck of Q {0}.
        /// </summary>
        public static string Paycheck_of_Q_0_ {
            get {
                return ResourceManager.GetString("Paycheck_of_Q_0_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Paycheck of S {0}.
        /// </summary>
        public static string Paycheck_of_S_0_ {
            get {
                return ResourceManager.GetString("Paycheck_of_S_0_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Paycheck of W {0}.
        /// </summary>
        public static string Paycheck_of_W_0_ {
            get {
                return ResourceManager.GetString("Paycheck_of_W_0_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Paycheck should list at least one salary.
        /// </summary>
        public static string Paycheck_should_list_at_least_one_salary {
            get {
                return ResourceManager.GetString("Paycheck_should_list_at_least_one_salary", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Paychecks.
        /// </summary>
        public static string Paychecks {
            get {
                return ResourceManager.GetString("Paychecks", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Are you sure to delete .
        /// </summary>
        public static string PaychecksView_Are_you_sure_to_delete_ {
            get {
                return ResourceManager.GetString("PaychecksView_Are_you_sure_to_delete_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Payment by .
        /// </summary>
        public static string Payment_by {
            get {
                return ResourceManager.GetString("Payment_by", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Payment channel &apos;{0}&apos; is not supported yet.
        /// </summary>
        public static string Payment_channel__0__is_not_supported_yet_ {
            get {
                return ResourceManager.GetString("Payment_channel__0__is_not_supported_yet_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Payment content is empty.
        /// </summary>
        public static string Payment_content_is_empty {
            get {
                return ResourceManager.GetString("Payment_content_is_empty", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Payment Date.
        /// </summary>
        public static string Payment_Date {
            get {
                return ResourceManager.GetString("Payment_Date", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Payment Description.
        /// </summary>
        public static string Payment_Description {
            get {
                return ResourceManager.GetString("Payment_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Payment details.
        /// </summary>
        public static string Payment_details {
            get {
                return ResourceManager.GetString("Payment_details", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Payment for {0} by {1} .
        /// </summary>
        public static string Payment_for__0__by__1_ {
            get {
                return ResourceManager.GetString("Payment_for__0__by__1_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Payment of {0}.
        /// </summary>
        public static string Payment_of__0_ {
            get {
                return ResourceManager.GetString("Payment_of__0_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Payment of tuition fee.
        /// </summary>
        public static string Payment_of_tuition_fee {
            get {
                return ResourceManager.GetString("Payment_of_tuition_fee", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Payment plan is required for group payment plan creation .
        /// </summary>
        public static string Payment_plan_is_required_for_group_payment_plan_creation_ {
            get {
                return ResourceManager.GetString("Payment_plan_is_required_for_group_payment_plan_creation_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Payment Receipt .
        /// </summary>
        public static string Payment_Receipt {
            get {
                return ResourceManager.GetString("Payment_Receipt", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Payment cancelled.
        /// </summary>
        public static string PaymentCancelled {
            get {
                return ResourceManager.GetString("PaymentCancelled", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Payment disputed.
        /// </summary>
        public static string PaymentDisputed {
            get {
                return ResourceManager.GetString("PaymentDisputed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Payment failed.
        /// </summary>
        public static string PaymentFailed {
            get {
                return ResourceManager.GetString("PaymentFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Payment pending.
        /// </summary>
        public static string PaymentPending {
            get {
                return ResourceManager.GetString("PaymentPending", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Payment refunded.
        /// </summary>
        public static string PaymentRefunded {
            get {
                return ResourceManager.GetString("PaymentRefunded", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Payment requires at least one selected account book to accept payments.
        /// </summary>
        public static string PaymentRequiresAccountBookToAcceptPaymentsRule {
            get {
                return ResourceManager.GetString("PaymentRequiresAccountBookToAcceptPaymentsRule", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Payments.
        /// </summary>
        public static string Payments {
            get {
                return ResourceManager.GetString("Payments", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Payments by method.
        /// </summary>
        public static string Payments_by_method {
            get {
                return ResourceManager.GetString("Payments_by_method", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Payments due.
        /// </summary>
        public static string Payments_due {
            get {
                return ResourceManager.GetString("Payments_due", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Payment succeeded.
        /// </summary>
        public static string PaymentSucceeded {
            get {
                return ResourceManager.GetString("PaymentSucceeded", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to PaypalService.OnInvoicePaid: Order {0} amount is not valid, expected {1}, found {2}.
        /// </summary>
        public static string PaypalService_OnInvoicePaid_Order__0__amount_is_not_valid__expected__1__found__2__ {
            get {
                return ResourceManager.GetString("PaypalService_OnInvoicePaid_Order__0__amount_is_not_valid__expected__1__found__2__", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to PaypalService.OnInvoicePaid: Order {0} is already paid .
        /// </summary>
        public static string PaypalService_OnInvoicePaid_Order__0__is_already_paid_ {
            get {
                return ResourceManager.GetString("PaypalService_OnInvoicePaid_Order__0__is_already_paid_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to PDF file exported successfully .
        /// </summary>
        public static string PDF_file_exported_successfully_ {
            get {
                return ResourceManager.GetString("PDF_file_exported_successfully_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to PDF Viewer.
        /// </summary>
        public static string PDF_Viewer {
            get {
                return ResourceManager.GetString("PDF_Viewer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Save to &apos;{0}&apos; account &apos;{1}&apos;, {2} will be able to view and download this document .
        /// </summary>
        public static string PdfViewer_PdfViewer_Save_to__0__account_1__2__will_be_able_to_view_and_download_this_document_ {
            get {
                return ResourceManager.GetString("PdfViewer_PdfViewer_Save_to__0__account_1__2__will_be_able_to_view_and_download_this_document_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to &apos;{0}&apos; has been saved to &apos;{1}&apos; space .
        /// </summary>
        public static string PdfViewer_SaveToAccount_OnClick__0__has_been_saved_to__1__space_ {
            get {
                return ResourceManager.GetString("PdfViewer_SaveToAccount_OnClick__0__has_been_saved_to__1__space_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Per Student.
        /// </summary>
        public static string Per_Student {
            get {
                return ResourceManager.GetString("Per_Student", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Percentage must be between 0 and 100.
        /// </summary>
        public static string Percentage_must_be_between_0_and_100 {
            get {
                return ResourceManager.GetString("Percentage_must_be_between_0_and_100", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Personal.
        /// </summary>
        public static string Personal {
            get {
                return ResourceManager.GetString("Personal", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ph.D..
        /// </summary>
        public static string Ph_D_ {
            get {
                return ResourceManager.GetString("Ph_D_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to PhD.
        /// </summary>
        public static string PhD {
            get {
                return ResourceManager.GetString("PhD", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Philology.
        /// </summary>
        public static string Philology {
            get {
                return ResourceManager.GetString("Philology", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Phone - Main contract.
        /// </summary>
        public static string Phone {
            get {
                return ResourceManager.GetString("Phone", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Phone Number.
        /// </summary>
        public static string Phone_Number {
            get {
                return ResourceManager.GetString("Phone_Number", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Place.
        /// </summary>
        public static string place {
            get {
                return ResourceManager.GetString("place", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Place of Birth.
        /// </summary>
        public static string Place_of_Birth {
            get {
                return ResourceManager.GetString("Place_of_Birth", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Plan a Schedule.
        /// </summary>
        public static string Plan_a_Schedule {
            get {
                return ResourceManager.GetString("Plan_a_Schedule", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Plan a schedule for {0}, {1} .
        /// </summary>
        public static string Plan_a_schedule_for__0_____1_ {
            get {
                return ResourceManager.GetString("Plan_a_schedule_for__0_____1_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Plan an academic year.
        /// </summary>
        public static string Plan_an_academic_year {
            get {
                return ResourceManager.GetString("Plan_an_academic_year", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Plan an Evaluation.
        /// </summary>
        public static string Plan_an_Evaluation {
            get {
                return ResourceManager.GetString("Plan_an_Evaluation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Plan an evaluation for {0}, {1} .
        /// </summary>
        public static string Plan_an_evaluation_for__0_____1_ {
            get {
                return ResourceManager.GetString("Plan_an_evaluation_for__0_____1_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Plan and Activities.
        /// </summary>
        public static string Plan_and_Activities {
            get {
                return ResourceManager.GetString("Plan_and_Activities", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Plan Courses and Assessments.
        /// </summary>
        public static string Plan_Courses_and_Assessments {
            get {
                return ResourceManager.GetString("Plan_Courses_and_Assessments", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Planning.
        /// </summary>
        public static string Planning {
            get {
                return ResourceManager.GetString("Planning", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Plan paychecks and manage paychecks.
        /// </summary>
        public static string Planpaychecks_and_manage_paychecks {
            get {
                return ResourceManager.GetString("Planpaychecks_and_manage_paychecks", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Plan paychecks and manage paychecks.
        /// </summary>
        public static string Plapaychecks_and_manage_paychecks {
            get {
                return ResourceManager.GetString("Plapaychecks_and_manage_paychecks", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please add terms to &apos;{0}&apos; first .
        /// </summary>
        public static string Please_add_terms_to__0__first_ {
            get {
                return ResourceManager.GetString("Please_add_terms_to__0__first_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please check your email ({0}) for a receipt from PayPal..
        /// </summary>
        public static string Please_check_your_email__0__for_a_receipt_from_PayPal_ {
            get {
                return ResourceManager.GetString("Please_check_your_email__0__for_a_receipt_from_PayPal_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please choose a folder to save the images .
        /// </summary>
        public static string Please_choose_a_folder_to_save_the_images {
            get {
                return ResourceManager.GetString("Please_choose_a_folder_to_save_the_images", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please contact us with details about the model you&apos;d like.
        /// </summary>
        public static string Please_contact_us_with_details_about_the_model_you_d_like {
            get {
                return ResourceManager.GetString("Please_contact_us_with_details_about_the_model_you_d_like", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please contact your administrator .
        /// </summary>
        public static string Please_contact_your_administrator_ {
            get {
                return ResourceManager.GetString("Please_contact_your_administrator_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please create an account on &apos;{0}&apos; then connect &apos;{1}&apos; first..
        /// </summary>
        public static string Please_create_an_account_on__0__then_connect__1__first_ {
            get {
                return ResourceManager.GetString("Please_create_an_account_on__0__then_connect__1__first_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please ensure that the date range of the schedule is within the campaign date range ({0}) .
        /// </summary>
        public static string Please_ensure_that_the_date_range_of_the_schedule_is_within_the_campaign_date_range__0_ {
            get {
                return ResourceManager.GetString("Please_ensure_that_the_date_range_of_the_schedule_is_within_the_campaign_date_range__0_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to please enter a valid username.
        /// </summary>
        public static string please_enter_a_valid_username {
            get {
                return ResourceManager.GetString("please_enter_a_valid_username", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please enter the reason for declining this operation.
        /// </summary>
        public static string Please_enter_the_reason_for_declining_this_operation {
            get {
                return ResourceManager.GetString("Please_enter_the_reason_for_declining_this_operation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please reduce the quantity or try again later .
        /// </summary>
        public static string Please_reduce_the_quantity_or_try_again_later_ {
            get {
                return ResourceManager.GetString("Please_reduce_the_quantity_or_try_again_later_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please review and confirm the schedule before saving it .
        /// </summary>
        public static string Please_review_and_confirm_the_schedule_before_saving_it {
            get {
                return ResourceManager.GetString("Please_review_and_confirm_the_schedule_before_saving_it", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please select a bank account .
        /// </summary>
        public static string Please_select_a_bank_account_ {
            get {
                return ResourceManager.GetString("Please_select_a_bank_account_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please select a course .
        /// </summary>
        public static string Please_select_a_course_ {
            get {
                return ResourceManager.GetString("Please_select_a_course_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please select a discipline.
        /// </summary>
        public static string Please_select_a_discipline {
            get {
                return ResourceManager.GetString("Please_select_a_discipline", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please select a group .
        /// </summary>
        public static string Please_select_a_group_ {
            get {
                return ResourceManager.GetString("Please_select_a_group_", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Please select a room .
        /// </summary>
        public static string Please_select_a_room_ {
            get {
                return ResourceManager.GetString("Please_select_a_room_", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Please select a teacher .
        /// </summary>
        public static string Please_select_a_teacher_ {
            get {
                return ResourceManager.GetString("Please_select_a_teacher_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please select an activity .
        /// </summary>
        public static string Please_select_an_activity_ {
            get {
                return ResourceManager.GetString("Please_select_an_activity_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please select an galneTra backup file to upload .
        /// </summary>
        public static string Please_select_an_galneTra_backup_file_to_upload {
            get {
                return ResourceManager.GetString("Please_select_an_galneTra_backup_file_to_upload", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please select an excel file .
        /// </summary>
        public static string Please_select_an_excel_file {
            get {
                return ResourceManager.GetString("Please_select_an_excel_file", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please select at least one payment to transfer .
        /// </summary>
        public static string Please_select_at_least_one_payment_to_transfer_ {
            get {
                return ResourceManager.GetString("Please_select_at_least_one_payment_to_transfer_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please select files .
        /// </summary>
        public static string Please_select_files {
            get {
                return ResourceManager.GetString("Please_select_files", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Poor.
        /// </summary>
        public static string Poor {
            get {
                return ResourceManager.GetString("Poor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Allowing access to the internet from your computer using port {0} requires manual port-forwarding to be setup. Would you like to signup now to nginx DDNS service ?.
        /// </summary>
        public static string Port_Forwarding_Description {
            get {
                return ResourceManager.GetString("Port_Forwarding_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Port Mapping.
        /// </summary>
        public static string Port_Mapping {
            get {
                return ResourceManager.GetString("Port_Mapping", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Port mapping check failed.
        /// </summary>
        public static string Port_Mapping_Check_Failed {
            get {
                return ResourceManager.GetString("Port_Mapping_Check_Failed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Port mapping configured.
        /// </summary>
        public static string Port_Mapping_Configured {
            get {
                return ResourceManager.GetString("Port_Mapping_Configured", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Port mapping created .
        /// </summary>
        public static string Port_Mapping_Created {
            get {
                return ResourceManager.GetString("Port_Mapping_Created", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Port mapping not foud.
        /// </summary>
        public static string Port_Mapping_Not_Found {
            get {
                return ResourceManager.GetString("Port_Mapping_Not_Found", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Portrait Mode.
        /// </summary>
        public static string Portait_Mode {
            get {
                return ResourceManager.GetString("Portait_Mode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Portrait.
        /// </summary>
        public static string Portrait {
            get {
                return ResourceManager.GetString("Portrait", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a System.Drawing.Bitmap similar to (Bitmap).
        /// </summary>
        public static System.Drawing.Bitmap portrait1 {
            get {
                object obj = ResourceManager.GetObject("portrait1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a System.Drawing.Bitmap similar to (Bitmap).
        /// </summary>
        public static System.Drawing.Bitmap portrait10 {
            get {
                object obj = ResourceManager.GetObject("portrait10", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a System.Drawing.Bitmap similar to (Bitmap).
        /// </summary>
        public static System.Drawing.Bitmap portrait11 {
            get {
                object obj = ResourceManager.GetObject("portrait11", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a System.Drawing.Bitmap similar to (Bitmap).
        /// </summary>
        public static System.Drawing.Bitmap portrait12 {
            get {
                object obj = ResourceManager.GetObject("portrait12", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a System.Drawing.Bitmap similar to (Bitmap).
        /// </summary>
        public static System.Drawing.Bitmap portrait13 {
            get {
                object obj = ResourceManager.GetObject("portrait13", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a System.Drawing.Bitmap similar to (Bitmap).
        /// </summary>
        public static System.Drawing.Bitmap portrait14 {
            get {
                object obj = ResourceManager.GetObject("portrait14", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a System.Drawing.Bitmap similar to (Bitmap).
        /// </summary>
        public static System.Drawing.Bitmap portrait15 {
            get {
                object obj = ResourceManager.GetObject("portrait15", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a System.Drawing.Bitmap similar to (Bitmap).
        /// </summary>
        public static System.Drawing.Bitmap portrait16 {
            get {
                object obj = ResourceManager.GetObject("portrait16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a System.Drawing.Bitmap similar to (Bitmap).
        /// </summary>
        public static System.Drawing.Bitmap portrait17 {
            get {
                object obj = ResourceManager.GetObject("portrait17", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a System.Drawing.Bitmap similar to (Bitmap).
        /// </summary>
        public static System.Drawing.Bitmap portrait18 {
            get {
                object obj = ResourceManager.GetObject("portrait18", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a System.Drawing.Bitmap similar to (Bitmap).
        /// </summary>
        public static System.Drawing.Bitmap portrait19 {
            get {
                object obj = ResourceManager.GetObject("portrait19", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a System.Drawing.Bitmap similar to (Bitmap).
        /// </summary>
        public static System.Drawing.Bitmap portrait2 {
            get {
                object obj = ResourceManager.GetObject("portrait2", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a System.Drawing.Bitmap similar to (Bitmap).
        /// </summary>
        public static System.Drawing.Bitmap portrait20 {
            get {
                object obj = ResourceManager.GetObject("portrait20", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a System.Drawing.Bitmap similar to (Bitmap).
        /// </summary>
        public static System.Drawing.Bitmap portrait21 {
            get {
                object obj = ResourceManager.GetObject("portrait21", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a System.Drawing.Bitmap similar to (Bitmap).
        /// </summary>
        public static System.Drawing.Bitmap portrait22 {
            get {
                object obj = ResourceManager.GetObject("portrait22", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a System.Drawing.Bitmap similar to (Bitmap).
        /// </summary>
        public static System.Drawing.Bitmap portrait3 {
            get {
                object obj = ResourceManager.GetObject("portrait3", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a System.Drawing.Bitmap similar to (Bitmap).
        /// </summary>
        public static System.Drawing.Bitmap portrait4 {
            get {
                object obj = ResourceManager.GetObject("portrait4", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a System.Drawing.Bitmap similar to (Bitmap).
        /// </summary>
        public static System.Drawing.Bitmap portrait5 {
            get {
                object obj = ResourceManager.GetObject("portrait5", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a System.Drawing.Bitmap similar to (Bitmap).
        /// </summary>
        public static System.Drawing.Bitmap portrait6 {
            get {
                object obj = ResourceManager.GetObject("portrait6", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a System.Drawing.Bitmap similar to (Bitmap).
        /// </summary>
        public static System.Drawing.Bitmap portrait7 {
            get {
                object obj = ResourceManager.GetObject("portrait7", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a System.Drawing.Bitmap similar to (Bitmap).
        /// </summary>
        public static System.Drawing.Bitmap portrait8 {
            get {
                object obj = ResourceManager.GetObject("portrait8", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a System.Drawing.Bitmap similar to (Bitmap).
        /// </summary>
        public static System.Drawing.Bitmap portrait9 {
            get {
                object obj = ResourceManager.GetObject("portrait9", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Position.
        /// </summary>
        public static string Position {
            get {
                return ResourceManager.GetString("Position", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Positions and remuneration.
        /// </summary>
        public static string Positions_and_remuneration {
            get {
                return ResourceManager.GetString("Positions_and_remuneration", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Postal Address.
        /// </summary>
        public static string Postal_Address {
            get {
                return ResourceManager.GetString("Postal_Address", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Practical course.
        /// </summary>
        public static string Practical_course {
            get {
                return ResourceManager.GetString("Practical_course", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Practical Drawing.
        /// </summary>
        public static string Practical_Drawing {
            get {
                return ResourceManager.GetString("Practical_Drawing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Practical Informatic.
        /// </summary>
        public static string Practical_Informatic {
            get {
                return ResourceManager.GetString("Practical_Informatic", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Practical Work.
        /// </summary>
        public static string Practical_Work {
            get {
                return ResourceManager.GetString("Practical_Work", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Prescribed Time.
        /// </summary>
        public static string Prescribed_Time {
            get {
                return ResourceManager.GetString("Prescribed_Time", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Prevents creation of campaigns with overlapping dates in the same section.
        /// </summary>
        public static string Prevents_creation_of_campaigns_with_overlapping_dates_in_the_same_section {
            get {
                return ResourceManager.GetString("Prevents_creation_of_campaigns_with_overlapping_dates_in_the_same_section", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Prevents creation of disciplines with duplicate numbers within the same group.
        /// </summary>
        public static string Prevents_creation_of_disciplines_with_duplicate_numbers_within_the_same_group {
            get {
                return ResourceManager.GetString("Prevents_creation_of_disciplines_with_duplicate_numbers_within_the_same_group", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Prevents creation of duplicate enrollments for the same student, group, and campaign.
        /// </summary>
        public static string Prevents_creation_of_duplicate_enrollments_for_the_same_student_group_and_campaign {
            get {
                return ResourceManager.GetString("Prevents_creation_of_duplicate_enrollments_for_the_same_student_group_and_campaign", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Prevents creation of duplicate students with same account in same school.
        /// </summary>
        public static string Prevents_creation_of_duplicate_students_with_same_account_in_same_school {
            get {
                return ResourceManager.GetString("Prevents_creation_of_duplicate_students_with_same_account_in_same_school", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Prevents creation of group payment plans with duplicate names within same group and campaign.
        /// </summary>
        public static string Prevents_creation_of_group_payment_plans_with_duplicate_names_within_same_group_and_campaign {
            get {
                return ResourceManager.GetString("Prevents_creation_of_group_payment_plans_with_duplicate_names_within_same_group_and_campaign", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Prevents creation of groups with duplicate names within the same track.
        /// </summary>
        public static string Prevents_creation_of_groups_with_duplicate_names_within_the_same_track {
            get {
                return ResourceManager.GetString("Prevents_creation_of_groups_with_duplicate_names_within_the_same_track", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Prevents creation of groups with duplicate numbers within the same track.
        /// </summary>
        public static string Prevents_creation_of_groups_with_duplicate_numbers_within_the_same_track {
            get {
                return ResourceManager.GetString("Prevents_creation_of_groups_with_duplicate_numbers_within_the_same_track", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Prevents creation of tracks with duplicate names within the same school.
        /// </summary>
        public static string Prevents_creation_of_tracks_with_duplicate_names_within_the_same_school {
            get {
                return ResourceManager.GetString("Prevents_creation_of_tracks_with_duplicate_names_within_the_same_school", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Prevents deletion of a campaign if any enrollments are associated with it.
        /// </summary>
        public static string Prevents_deletion_of_a_campaign_if_any_enrollments_are_associated_with_it {
            get {
                return ResourceManager.GetString("Prevents_deletion_of_a_campaign_if_any_enrollments_are_associated_with_it", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Prevents deletion of a student who has active enrollments.
        /// </summary>
        public static string Prevents_deletion_of_a_student_who_has_active_enrollments {
            get {
                return ResourceManager.GetString("Prevents_deletion_of_a_student_who_has_active_enrollments", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Prevents deletion of accepted enrollments in ended campaigns.
        /// </summary>
        public static string Prevents_deletion_of_accepted_enrollments_in_ended_campaigns {
            get {
                return ResourceManager.GetString("Prevents_deletion_of_accepted_enrollments_in_ended_campaigns", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Prevents deletion of groups that have active enrolled students.
        /// </summary>
        public static string Prevents_deletion_of_groups_that_have_active_enrolled_students {
            get {
                return ResourceManager.GetString("Prevents_deletion_of_groups_that_have_active_enrolled_students", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Prevents enrolling a deleted student.
        /// </summary>
        public static string Prevents_enrolling_a_deleted_student {
            get {
                return ResourceManager.GetString("Prevents_enrolling_a_deleted_student", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Prevents student from enrolling to different section when currently enrolled in another section.
        /// </summary>
        public static string Prevents_student_from_enrolling_to_different_section_when_currently_enrolled {
            get {
                return ResourceManager.GetString("Prevents_student_from_enrolling_to_different_section_when_currently_enrolled", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Prevents student from enrolling to multiple tracks simultaneously.
        /// </summary>
        public static string Prevents_student_from_enrolling_to_multiple_tracks_simultaneously {
            get {
                return ResourceManager.GetString("Prevents_student_from_enrolling_to_multiple_tracks_simultaneously", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Prevents student from enrolling to same level and track when already enrolled.
        /// </summary>
        public static string Prevents_student_from_enrolling_to_same_level_and_track_when_already_enrolled {
            get {
                return ResourceManager.GetString("Prevents_student_from_enrolling_to_same_level_and_track_when_already_enrolled", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Prevents updating campaigns with duplicate names.
        /// </summary>
        public static string Prevents_updating_campaigns_with_duplicate_names {
            get {
                return ResourceManager.GetString("Prevents_updating_campaigns_with_duplicate_names", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Prevents updating enrollment status when student is enrolled to higher grade.
        /// </summary>
        public static string Prevents_updating_enrollment_status_when_student_is_enrolled_to_higher_grade {
            get {
                return ResourceManager.GetString("Prevents_updating_enrollment_status_when_student_is_enrolled_to_higher_grade", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Preview group not found .
        /// </summary>
        public static string Preview_group_not_found {
            get {
                return ResourceManager.GetString("Preview_group_not_found", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Preview group is not in &apos;Completed&apos; state..
        /// </summary>
        public static string PreviewGroupCompletedRule {
            get {
                return ResourceManager.GetString("PreviewGroupCompletedRule", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Previous Module.
        /// </summary>
        public static string Previous_Module {
            get {
                return ResourceManager.GetString("Previous_Module", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pricing.
        /// </summary>
        public static string Pricing {
            get {
                return ResourceManager.GetString("Pricing", resourceCulture);
            }
        }
    }
}
