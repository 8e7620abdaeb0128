namespace galneTra.Academics.ViewModels.Resources {
    using System;
    
    
    public partial class R {
        
        /// <summary>
        ///   Looks up a localized string similar to This entry does not support approval .
        /// </summary>
        public static string This_entry_does_not_support_approval_ {
            get {
                return ResourceManager.GetString("This_entry_does_not_support_approval_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This event does not require attendance.
        /// </summary>
        public static string This_event_does_not_require_attendance {
            get {
                return ResourceManager.GetString("This_event_does_not_require_attendance", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This event does not require grading.
        /// </summary>
        public static string This_event_does_not_require_grading {
            get {
                return ResourceManager.GetString("This_event_does_not_require_grading", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This group have no discipline. please register disciplines for this group.
        /// </summary>
        public static string This_group_have_no_discipline__please_register_disciplines_for_this_group {
            get {
                return ResourceManager.GetString("This_group_have_no_discipline__please_register_disciplines_for_this_group", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This license is not valid for this machine .
        /// </summary>
        public static string This_license_is_not_valid_for_this_machine_ {
            get {
                return ResourceManager.GetString("This_license_is_not_valid_for_this_machine_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This license is not valid for this machine . Please contact your distributor-vendor to renew the license .
        /// </summary>
        public static string This_license_is_not_valid_for_this_machine__Please_contact_your_distributor_vendor_to_renew_the_license_ {
            get {
                return ResourceManager.GetString("This_license_is_not_valid_for_this_machine__Please_contact_your_distributor_vendor_to_r" +
                        "enew_the_license_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This Machine.
        /// </summary>
        public static string This_Machine {
            get {
                return ResourceManager.GetString("This_Machine", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This month.
        /// </summary>
        public static string This_month {
            get {
                return ResourceManager.GetString("This_month", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This Occurrence.
        /// </summary>
        public static string This_Occurrence {
            get {
                return ResourceManager.GetString("This_Occurrence", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This page is not available.
        /// </summary>
        public static string This_page_is_not_available {
            get {
                return ResourceManager.GetString("This_page_is_not_available", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This reference already exists.
        /// </summary>
        public static string This_reference_already_exists {
            get {
                return ResourceManager.GetString("This_reference_already_exists", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This service is in beta. Please contact us if you have any questions or issue.
        /// </summary>
        public static string This_service_is_in_beta__Please_contact_us_if_you_have_any_questions_or_issue_ {
            get {
                return ResourceManager.GetString("This_service_is_in_beta__Please_contact_us_if_you_have_any_questions_or_issue_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This week.
        /// </summary>
        public static string This_week {
            get {
                return ResourceManager.GetString("This_week", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This will send {0} SMS to students / parents who have not been notified yet. ({1})
        ///You can edit the message below to customize it..
        /// </summary>
        public static string This_will_send__0__SMS_to_students_parents_who_have_not_been_notified_yet__1_You_can_edit_the_message_below_to_customize_it_ {
            get {
                return ResourceManager.GetString("This_will_send__0__SMS_to_students_parents_who_have_not_been_notified_yet__1_You_can_ed" +
                        "it_the_message_below_to_customize_it_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This will transfer {0} payments worth {1} {2} from {3} to {4} .
        /// </summary>
        public static string This_will_transfer__0__payments_worth__1__2_from__3__to__4__ {
            get {
                return ResourceManager.GetString("This_will_transfer__0__payments_worth__1__2_from__3__to__4__", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This year.
        /// </summary>
        public static string This_year {
            get {
                return ResourceManager.GetString("This_year", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Thu.
        /// </summary>
        public static string Thu {
            get {
                return ResourceManager.GetString("Thu", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Thursday.
        /// </summary>
        public static string Thursday {
            get {
                return ResourceManager.GetString("Thursday", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ticket not found.
        /// </summary>
        public static string Ticket_not_found {
            get {
                return ResourceManager.GetString("Ticket_not_found", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Timbuktu.
        /// </summary>
        public static string Timbuktu {
            get {
                return ResourceManager.GetString("Timbuktu", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Time Load.
        /// </summary>
        public static string Time_Load {
            get {
                return ResourceManager.GetString("Time_Load", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Time Period.
        /// </summary>
        public static string Time_Period {
            get {
                return ResourceManager.GetString("Time_Period", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Time Preference.
        /// </summary>
        public static string Time_Preference {
            get {
                return ResourceManager.GetString("Time_Preference", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Timed out.
        /// </summary>
        public static string TimedOut {
            get {
                return ResourceManager.GetString("TimedOut", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Time out.
        /// </summary>
        public static string TimeOut {
            get {
                return ResourceManager.GetString("TimeOut", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Timetable.
        /// </summary>
        public static string Timetable {
            get {
                return ResourceManager.GetString("Timetable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Timetable - Courses and Documents.
        /// </summary>
        public static string Timetable_Courses_and_Documents {
            get {
                return ResourceManager.GetString("Timetable_Courses_and_Documents", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Timetable Load.
        /// </summary>
        public static string Timetable_Load {
            get {
                return ResourceManager.GetString("Timetable_Load", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Timetable Management.
        /// </summary>
        public static string Timetable_Management {
            get {
                return ResourceManager.GetString("Timetable_Management", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Timetables Management.
        /// </summary>
        public static string Timetables_Management {
            get {
                return ResourceManager.GetString("Timetables_Management", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Title.
        /// </summary>
        public static string Title {
            get {
                return ResourceManager.GetString("Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to To.
        /// </summary>
        public static string To {
            get {
                return ResourceManager.GetString("To", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to .
        /// </summary>
        public static string to_ {
            get {
                return ResourceManager.GetString("to_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to To a Group.
        /// </summary>
        public static string To_a_Group {
            get {
                return ResourceManager.GetString("To_a_Group", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to To buy a licence for your galneTra follow these 3 steps.
        /// </summary>
        public static string To_buy_a_licence_for_your_galneTra_follow_these_3_steps_ {
            get {
                return ResourceManager.GetString("To_buy_a_licence_for_your_galneTra_follow_these_3_steps_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to To get more out of galneTra, upgrade your license to {0}.
        /// </summary>
        public static string To_get_more_out_of_galneTra_upgrade_your_license_to__0_ {
            get {
                return ResourceManager.GetString("To_get_more_out_of_galneTra_upgrade_your_license_to__0_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to To secure your data.
        /// </summary>
        public static string To_secure_your_data_ {
            get {
                return ResourceManager.GetString("To_secure_your_data_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to To Staffs.
        /// </summary>
        public static string To_Staffs {
            get {
                return ResourceManager.GetString("To_Staffs", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to To Students.
        /// </summary>
        public static string To_Students {
            get {
                return ResourceManager.GetString("To_Students", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Too short.
        /// </summary>
        public static string Too_short {
            get {
                return ResourceManager.GetString("Too_short", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Top Debtors.
        /// </summary>
        public static string Top_Debtors {
            get {
                return ResourceManager.GetString("Top_Debtors", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Total.
        /// </summary>
        public static string Total {
            get {
                return ResourceManager.GetString("Total", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Total allocated time during the academic year (in min).
        /// </summary>
        public static string Total_allocated_time_during_the_academic_year__in_min_ {
            get {
                return ResourceManager.GetString("Total_allocated_time_during_the_academic_year__in_min_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Total Arears.
        /// </summary>
        public static string Total_Arears {
            get {
                return ResourceManager.GetString("Total_Arears", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Total Balance.
        /// </summary>
        public static string Total_Balance {
            get {
                return ResourceManager.GetString("Total_Balance", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Total Due.
        /// </summary>
        public static string Total_Due {
            get {
                return ResourceManager.GetString("Total_Due", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Total Expected.
        /// </summary>
        public static string Total_Expected {
            get {
                return ResourceManager.GetString("Total_Expected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Total Expenses.
        /// </summary>
        public static string Total_Expenses {
            get {
                return ResourceManager.GetString("Total_Expenses", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Total expenses for the selected period.
        /// </summary>
        public static string Total_expenses_for_the_selected_period {
            get {
                return ResourceManager.GetString("Total_expenses_for_the_selected_period", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Total Hours.
        /// </summary>
        public static string Total_Hours {
            get {
                return ResourceManager.GetString("Total_Hours", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Total Hours Per Week.
        /// </summary>
        public static string Total_Hours_Per_Week {
            get {
                return ResourceManager.GetString("Total_Hours_Per_Week", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Total Income.
        /// </summary>
        public static string Total_Income {
            get {
                return ResourceManager.GetString("Total_Income", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Total income for the selected period.
        /// </summary>
        public static string Total_income_for_the_selected_period {
            get {
                return ResourceManager.GetString("Total_income_for_the_selected_period", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Total Invoices Balance.
        /// </summary>
        public static string Total_Invoices_Balance {
            get {
                return ResourceManager.GetString("Total_Invoices_Balance", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Total Invoices Cost.
        /// </summary>
        public static string Total_Invoices_Cost {
            get {
                return ResourceManager.GetString("Total_Invoices_Cost", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Total invoices cost for the selected period.
        /// </summary>
        public static string Total_invoices_cost_for_the_selected_period {
            get {
                return ResourceManager.GetString("Total_invoices_cost_for_the_selected_period", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Total Invoices Paid.
        /// </summary>
        public static string Total_Invoices_Paid {
            get {
                return ResourceManager.GetString("Total_Invoices_Paid", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Total Markings.
        /// </summary>
        public static string Total_Markings {
            get {
                return ResourceManager.GetString("Total_Markings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Total Paid.
        /// </summary>
        public static string Total_Paid {
            get {
                return ResourceManager.GetString("Total_Paid", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Total school fees paid for the selected period.
        /// </summary>
        public static string Total_school_fees_paid_for_the_selected_period {
            get {
                return ResourceManager.GetString("Total_school_fees_paid_for_the_selected_period", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Total Supervised.
        /// </summary>
        public static string Total_Supervised {
            get {
                return ResourceManager.GetString("Total_Supervised", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Total UnPaid.
        /// </summary>
        public static string Total_UnPaid {
            get {
                return ResourceManager.GetString("Total_UnPaid", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Total wages paid for the selected period.
        /// </summary>
        public static string Total_wages_paid_for_the_selected_period {
            get {
                return ResourceManager.GetString("Total_wages_paid_for_the_selected_period", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Total weekly time.
        /// </summary>
        public static string Total_weekly_time {
            get {
                return ResourceManager.GetString("Total_weekly_time", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Totaling.
        /// </summary>
        public static string Totaling {
            get {
                return ResourceManager.GetString("Totaling", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Track.
        /// </summary>
        public static string Track {
            get {
                return ResourceManager.GetString("Track", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Track--.
        /// </summary>
        public static string Track__ {
            get {
                return ResourceManager.GetString("Track__", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Track - {0}.
        /// </summary>
        public static string Track___0_ {
            get {
                return ResourceManager.GetString("Track___0_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Track Code.
        /// </summary>
        public static string Track_Code {
            get {
                return ResourceManager.GetString("Track_Code", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Track Description.
        /// </summary>
        public static string Track_Description {
            get {
                return ResourceManager.GetString("Track_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Track not found.
        /// </summary>
        public static string Track_not_found {
            get {
                return ResourceManager.GetString("Track_not_found", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Track with the same name already exists for the same cycle.
        /// </summary>
        public static string Track_with_same_name_and_cycle_exist {
            get {
                return ResourceManager.GetString("Track_with_same_name_and_cycle_exist", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Track with the same name already exists in this seesion.
        /// </summary>
        public static string TrackCanNotCreateWithDuplicateNameRule {
            get {
                return ResourceManager.GetString("TrackCanNotCreateWithDuplicateNameRule", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Enter at least 2 characters.
        /// </summary>
        public static string TrackNumberValidator_enter_at_least_2_characters {
            get {
                return ResourceManager.GetString("TrackNumberValidator_enter_at_least_2_characters", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Track of the same code exist.
        /// </summary>
        public static string TrackNumberValidator_Track_of_the_same_code_exist {
            get {
                return ResourceManager.GetString("TrackNumberValidator_Track_of_the_same_code_exist", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tracks.
        /// </summary>
        public static string Tracks {
            get {
                return ResourceManager.GetString("Tracks", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to TRACKS - {0}.
        /// </summary>
        public static string TRACKS___0__ {
            get {
                return ResourceManager.GetString("TRACKS___0__", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Are you sure to delete &quot;{0}&quot; definitely?.
        /// </summary>
        public static string TracksView_Are_you_sure_to_delete__0__definitely__ {
            get {
                return ResourceManager.GetString("TracksView_Are_you_sure_to_delete__0__definitely__", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Are you sure to delete &quot;{0}&quot; definitively?.
        /// </summary>
        public static string TracksView_Are_you_sure_to_delete__0__definitively__ {
            get {
                return ResourceManager.GetString("TracksView_Are_you_sure_to_delete__0__definitively__", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please cancel all enrollments entries before deleting this group.
        /// </summary>
        public static string TracksView_Please_cancel_all_enrollments_entries_before_deleting_this_group {
            get {
                return ResourceManager.GetString("TracksView_Please_cancel_all_enrollments_entries_before_deleting_this_group", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Traditional.
        /// </summary>
        public static string Traditional {
            get {
                return ResourceManager.GetString("Traditional", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Training.
        /// </summary>
        public static string Training {
            get {
                return ResourceManager.GetString("Training", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Training Center.
        /// </summary>
        public static string Training_Center {
            get {
                return ResourceManager.GetString("Training_Center", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Transaction.
        /// </summary>
        public static string Transaction {
            get {
                return ResourceManager.GetString("Transaction", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Transaction Description.
        /// </summary>
        public static string Transaction_Description {
            get {
                return ResourceManager.GetString("Transaction_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Transactions.
        /// </summary>
        public static string Transactions {
            get {
                return ResourceManager.GetString("Transactions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Transactions - ...... - Operations.
        /// </summary>
        public static string Transactions_____________Operations {
            get {
                return ResourceManager.GetString("Transactions_____________Operations", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Transfer.
        /// </summary>
        public static string Transfer {
            get {
                return ResourceManager.GetString("Transfer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Transfer Number.
        /// </summary>
        public static string Transfer_Number {
            get {
                return ResourceManager.GetString("Transfer_Number", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Transfer payments from one account/book account to another .
        /// </summary>
        public static string Transfer_payments_from_one_accountBook_account_to_another_ {
            get {
                return ResourceManager.GetString("Transfer_payments_from_one_accountBook_account_to_another_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Transferred.
        /// </summary>
        public static string Transferred {
            get {
                return ResourceManager.GetString("Transferred", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Transfers History.
        /// </summary>
        public static string Transfers_History {
            get {
                return ResourceManager.GetString("Transfers_History", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Transportation.
        /// </summary>
        public static string Transportation {
            get {
                return ResourceManager.GetString("Transportation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reference number duplicate.
        /// </summary>
        public static string TreasuryService_Reference_number_duplicate {
            get {
                return ResourceManager.GetString("TreasuryService_Reference_number_duplicate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Transaction can&apos;t be zero.
        /// </summary>
        public static string TreasuryService_Transaction_can_t_be_zero {
            get {
                return ResourceManager.GetString("TreasuryService_Transaction_can_t_be_zero", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Trimester.
        /// </summary>
        public static string Trimester {
            get {
                return ResourceManager.GetString("Trimester", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Trimestral Report Card.
        /// </summary>
        public static string Trimestral_Report_Card {
            get {
                return ResourceManager.GetString("Trimestral_Report_Card", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Try to search with a different keyword !.
        /// </summary>
        public static string Try_to_search_with_a_different_keyword_ {
            get {
                return ResourceManager.GetString("Try_to_search_with_a_different_keyword_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to TS.
        /// </summary>
        public static string TS {
            get {
                return ResourceManager.GetString("TS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tue.
        /// </summary>
        public static string Tue {
            get {
                return ResourceManager.GetString("Tue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tuesday.
        /// </summary>
        public static string Tuesday {
            get {
                return ResourceManager.GetString("Tuesday", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tuition &amp; Fees.
        /// </summary>
        public static string Tuition___Fees {
            get {
                return ResourceManager.GetString("Tuition___Fees", resourceCulture);
            }
        }
        
        public static string Tuition_fees_reminder_notice {
            get {
                return ResourceManager.GetString("Tuition_fees_reminder_notice", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Payment  - [Family Name] - Tuition-fees.
        /// </summary>
        public static string Tuition_fees_reminder_notice_Description {
            get {
                return ResourceManager.GetString("Tuition_fees_reminder_notice_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tutorials.
        /// </summary>
        public static string Tutorials {
            get {
                return ResourceManager.GetString("Tutorials", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 20 Point (0% - 100% score).
        /// </summary>
        public static string Twenty_Point__0__Numerical_Grading {
            get {
                return ResourceManager.GetString("Twenty_Point__0__Numerical_Grading", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 20 Point Numerical Grading.
        /// </summary>
        public static string Twenty_Point_Numerical_Grading {
            get {
                return ResourceManager.GetString("Twenty_Point_Numerical_Grading", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Twillio.
        /// </summary>
        public static string Twillio {
            get {
                return ResourceManager.GetString("Twillio", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Type to search for students by name ....
        /// </summary>
        public static string Type_to_search_for_students_by_name___ {
            get {
                return ResourceManager.GetString("Type_to_search_for_students_by_name___", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Uniforms.
        /// </summary>
        public static string Uniforms {
            get {
                return ResourceManager.GetString("Uniforms", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to University.
        /// </summary>
        public static string University {
            get {
                return ResourceManager.GetString("University", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unjustified.
        /// </summary>
        public static string Unjustified {
            get {
                return ResourceManager.GetString("Unjustified", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unknown handler ({0}).
        /// </summary>
        public static string Unknown_handler___0_ {
            get {
                return ResourceManager.GetString("Unknown_handler___0_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unlimited.
        /// </summary>
        public static string Unlimited {
            get {
                return ResourceManager.GetString("Unlimited", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unlimited accounts .
        /// </summary>
        public static string Unlimited_accounts {
            get {
                return ResourceManager.GetString("Unlimited_accounts", resourceCulture);
            }
        }
        
        public static string Unlimited_accounts__current_ {
            get {
                return ResourceManager.GetString("Unlimited_accounts__current_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unlimited accounts (current {0}).
        /// </summary>
        public static string Unlimited_accounts__current__0__ {
            get {
                return ResourceManager.GetString("Unlimited_accounts__current__0__", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unlimited files .
        /// </summary>
        public static string Unlimited_files {
            get {
                return ResourceManager.GetString("Unlimited_files", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unlimited files (current {0}).
        /// </summary>
        public static string Unlimited_files__current__0__ {
            get {
                return ResourceManager.GetString("Unlimited_files__current__0__", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unlimited staffs .
        /// </summary>
        public static string Unlimited_staffs {
            get {
                return ResourceManager.GetString("Unlimited_staffs", resourceCulture);
            }
        }
        
        public static string Unlimited_staffs__current_ {
            get {
                return ResourceManager.GetString("Unlimited_staffs__current_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unlimited staffs (current {0}).
        /// </summary>
        public static string Unlimited_staffs__current__0__ {
            get {
                return ResourceManager.GetString("Unlimited_staffs__current__0__", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unlimited students .
        /// </summary>
        public static string Unlimited_students {
            get {
                return ResourceManager.GetString("Unlimited_students", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unlimited students (current {0}).
        /// </summary>
        public static string Unlimited_students__current__0__ {
            get {
                return ResourceManager.GetString("Unlimited_students__current__0__", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unlimited support and maintenance.
        /// </summary>
        public static string Unlimited_support_and_maintenance {
            get {
                return ResourceManager.GetString("Unlimited_support_and_maintenance", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unpaid students.
        /// </summary>
        public static string Unpaid_students {
            get {
                return ResourceManager.GetString("Unpaid_students", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unreachable.
        /// </summary>
        public static string Unreachable {
            get {
                return ResourceManager.GetString("Unreachable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to up to.
        /// </summary>
        public static string Up_to_ {
            get {
                return ResourceManager.GetString("Up_to_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to up to {0} - {1}.
        /// </summary>
        public static string Up_to__0___1_ {
            get {
                return ResourceManager.GetString("Up_to__0___1_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Up to {0} accounts .
        /// </summary>
        public static string Up_to__0__accounts {
            get {
                return ResourceManager.GetString("Up_to__0__accounts", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Up to {0} accounts (current {1}).
        /// </summary>
        public static string Up_to__0__accounts__current__1__ {
            get {
                return ResourceManager.GetString("Up_to__0__accounts__current__1__", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Up to {0} files.
        /// </summary>
        public static string Up_to__0__files {
            get {
                return ResourceManager.GetString("Up_to__0__files", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Up to {0} files (current {1}).
        /// </summary>
        public static string Up_to__0__files__current__1__ {
            get {
                return ResourceManager.GetString("Up_to__0__files__current__1__", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Up to {0} staff (current {1}).
        /// </summary>
        public static string Up_to__0__staff__current__1__ {
            get {
                return ResourceManager.GetString("Up_to__0__staff__current__1__", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Up to {0} staffs .
        /// </summary>
        public static string Up_to__0__staffs {
            get {
                return ResourceManager.GetString("Up_to__0__staffs", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Up to {0} staffs (current {1}).
        /// </summary>
        public static string Up_to__0__staffs__current__1__ {
            get {
                return ResourceManager.GetString("Up_to__0__staffs__current__1__", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Up to {0} students .
        /// </summary>
        public static string Up_to__0__students {
            get {
                return ResourceManager.GetString("Up_to__0__students", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Up to {0} students (current {1}).
        /// </summary>
        public static string Up_to__0__students__current__1__ {
            get {
                return ResourceManager.GetString("Up_to__0__students__current__1__", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} has already paid for this enrollment plan. {1} Please refund existing payments before changing the enrollment plan..
        /// </summary>
        public static string Update__0__has_already_paid_for_this_enrollment_plan__1_Please_refund_existing_payments_before_changing_the_enrollment_plan_ {
            get {
                return ResourceManager.GetString("Update__0__has_already_paid_for_this_enrollment_plan__1_Please_refund_existing_payments" +
                        "_before_changing_the_enrollment_plan_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} name can not be empty..
        /// </summary>
        public static string Update__0__name_can_not_be_empty_ {
            get {
                return ResourceManager.GetString("Update__0__name_can_not_be_empty_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Update school.
        /// </summary>
        public static string Update_school {
            get {
                return ResourceManager.GetString("Update_school", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} &apos;s account didn&apos;t grant you access enough permissions to access any space . Please contact your administrator.
        /// </summary>
        public static string UpdateAccount__0__didn_t_grant_you_access_enough_permissions_to_access_any_space__Please_contact_your_administrator_ {
            get {
                return ResourceManager.GetString("UpdateAccount__0__didn_t_grant_you_access_enough_permissions_to_access_any_space__Pleas" +
                        "e_contact_your_administrator_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Updating ...
        /// </summary>
        public static string Updating___ {
            get {
                return ResourceManager.GetString("Updating___", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to UPGRADE.
        /// </summary>
        public static string UPGRADE {
            get {
                return ResourceManager.GetString("UPGRADE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Upgrade your license.
        /// </summary>
        public static string Upgrade_your_license {
            get {
                return ResourceManager.GetString("Upgrade_your_license", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Upload a document.
        /// </summary>
        public static string Upload_a_document {
            get {
                return ResourceManager.GetString("Upload_a_document", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Uploaded successfully.
        /// </summary>
        public static string Uploaded_successfully {
            get {
                return ResourceManager.GetString("Uploaded_successfully", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to URL invalid.
        /// </summary>
        public static string URL_invalid {
            get {
                return ResourceManager.GetString("URL_invalid", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Url is not reachable.
        /// </summary>
        public static string Url_is_not_reachable {
            get {
                return ResourceManager.GetString("Url_is_not_reachable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to US.
        /// </summary>
        public static string US {
            get {
                return ResourceManager.GetString("US", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Use as default.
        /// </summary>
        public static string Use_as_default {
            get {
                return ResourceManager.GetString("Use_as_default", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to User.
        /// </summary>
        public static string User {
            get {
                return ResourceManager.GetString("User", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to User Activities.
        /// </summary>
        public static string User_Activities {
            get {
                return ResourceManager.GetString("User_Activities", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to User invalide.
        /// </summary>
        public static string User_invalide {
            get {
                return ResourceManager.GetString("User_invalide", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to User Rejected.
        /// </summary>
        public static string User_Rejected {
            get {
                return ResourceManager.GetString("User_Rejected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Username already exists . Please enter a different user name..
        /// </summary>
        public static string Username_already_exists__Please_enter_a_different_user_name_ {
            get {
                return ResourceManager.GetString("Username_already_exists__Please_enter_a_different_user_name_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Utilities.
        /// </summary>
        public static string Utilities {
            get {
                return ResourceManager.GetString("Utilities", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Failed to install the database engine . Please retry again ..
        /// </summary>
        public static string Utils_Failed_to_install_the_database_engine__Please_retry_again_ {
            get {
                return ResourceManager.GetString("Utils_Failed_to_install_the_database_engine__Please_retry_again_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Failed to install the server on this machine . Please retry again ..
        /// </summary>
        public static string Utils_Failed_to_install_the_server_on_this_machine__Please_retry_again_ {
            get {
                return ResourceManager.GetString("Utils_Failed_to_install_the_server_on_this_machine__Please_retry_again_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Not connected to internet ....
        /// </summary>
        public static string Utils_Not_connected_to_internet {
            get {
                return ResourceManager.GetString("Utils_Not_connected_to_internet", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Not connected to local network ...
        /// </summary>
        public static string Utils_Not_connected_to_local_network {
            get {
                return ResourceManager.GetString("Utils_Not_connected_to_local_network", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to There is an error , please retry later ...
        /// </summary>
        public static string Utils_There_is_an_error__please_retry_later_ {
            get {
                return ResourceManager.GetString("Utils_There_is_an_error__please_retry_later_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Valid for {0}.
        /// </summary>
        public static string Valid_for__0_ {
            get {
                return ResourceManager.GetString("Valid_for__0_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Valid for {0} month.
        /// </summary>
        public static string Valid_for_1_month {
            get {
                return ResourceManager.GetString("Valid_for_1_month", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} already has the number &quot;{1}&quot; in track &quot;{2}&quot;. Group numbers must be unique within the same track..
        /// </summary>
        public static string ValidateAsync__0__already_has_the_number__1___2_Group_numbers_must_be_unique_within_the_same_track_ {
            get {
                return ResourceManager.GetString("ValidateAsync__0__already_has_the_number__1___2_Group_numbers_must_be_unique_within_the" +
                        "_same_track_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Validates that the group name is not empty during updates.
        /// </summary>
        public static string Validates_that_the_group_name_is_not_empty_during_updates {
            get {
                return ResourceManager.GetString("Validates_that_the_group_name_is_not_empty_during_updates", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Value cannot exceed {0}.
        /// </summary>
        public static string Value_cannot_exceed__0_ {
            get {
                return ResourceManager.GetString("Value_cannot_exceed__0_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Value is required.
        /// </summary>
        public static string Value_is_required {
            get {
                return ResourceManager.GetString("Value_is_required", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Value is required.
        /// </summary>
        public static string Value_is_required_ {
            get {
                return ResourceManager.GetString("Value_is_required_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Value must be at least {0}.
        /// </summary>
        public static string Value_must_be_at_least__0_ {
            get {
                return ResourceManager.GetString("Value_must_be_at_least__0_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to VAT %.
        /// </summary>
        public static string VAT__ {
            get {
                return ResourceManager.GetString("VAT__", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to VAT % is {0:F2}%.
        /// </summary>
        public static string VAT____0_F2__ {
            get {
                return ResourceManager.GetString("VAT____0_F2__", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Very Bad.
        /// </summary>
        public static string Very_Bad {
            get {
                return ResourceManager.GetString("Very_Bad", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Very Good.
        /// </summary>
        public static string Very_Good {
            get {
                return ResourceManager.GetString("Very_Good", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to View {0} approval requests.
        /// </summary>
        public static string View__0__approval_requests {
            get {
                return ResourceManager.GetString("View__0__approval_requests", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to View attendances.
        /// </summary>
        public static string View_attendances {
            get {
                return ResourceManager.GetString("View_attendances", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to View buildings.
        /// </summary>
        public static string View_buildings {
            get {
                return ResourceManager.GetString("View_buildings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to View campaigns.
        /// </summary>
        public static string View_campaigns {
            get {
                return ResourceManager.GetString("View_campaigns", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to View class billings.
        /// </summary>
        public static string View_class_billings {
            get {
                return ResourceManager.GetString("View_class_billings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to View enrollments.
        /// </summary>
        public static string View_enrollments {
            get {
                return ResourceManager.GetString("View_enrollments", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to View lessons courses.
        /// </summary>
        public static string View_lessons_courses {
            get {
                return ResourceManager.GetString("View_lessons_courses", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to View paychecks.
        /// </summary>
        public static string View_paychecks {
            get {
                return ResourceManager.GetString("View_paychecks", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to View payments.
        /// </summary>
        public static string View_payments {
            get {
                return ResourceManager.GetString("View_payments", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to View privileges.
        /// </summary>
        public static string View_privileges {
            get {
                return ResourceManager.GetString("View_privileges", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to View rooms.
        /// </summary>
        public static string View_rooms {
            get {
                return ResourceManager.GetString("View_rooms", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to View schedules.
        /// </summary>
        public static string View_schedules {
            get {
                return ResourceManager.GetString("View_schedules", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to View school.
        /// </summary>
        public static string View_school {
            get {
                return ResourceManager.GetString("View_school", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to View school fees payments.
        /// </summary>
        public static string View_school_fees_payments {
            get {
                return ResourceManager.GetString("View_school_fees_payments", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to View sent SMS.
        /// </summary>
        public static string View_sent_sms {
            get {
                return ResourceManager.GetString("View_sent_sms", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to View staffs.
        /// </summary>
        public static string View_staffs {
            get {
                return ResourceManager.GetString("View_staffs", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to View student scores.
        /// </summary>
        public static string View_student_scores {
            get {
                return ResourceManager.GetString("View_student_scores", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to View students.
        /// </summary>
        public static string View_students {
            get {
                return ResourceManager.GetString("View_students", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to View students attendances.
        /// </summary>
        public static string View_students_attendances {
            get {
                return ResourceManager.GetString("View_students_attendances", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to View students evaluations.
        /// </summary>
        public static string View_students_evaluations {
            get {
                return ResourceManager.GetString("View_students_evaluations", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to View tracks.
        /// </summary>
        public static string View_tracks {
            get {
                return ResourceManager.GetString("View_tracks", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to View transactions.
        /// </summary>
        public static string View_transactions {
            get {
                return ResourceManager.GetString("View_transactions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to ViewModel {0} of {1} on {2}:.
        /// </summary>
        public static string ViewModel__0__of__1__on__2_ {
            get {
                return ResourceManager.GetString("ViewModel__0__of__1__on__2_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Visualisation &amp; Reports.
        /// </summary>
        public static string Visualisation_Reports {
            get {
                return ResourceManager.GetString("Visualisation_Reports", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Vocational studies certificate.
        /// </summary>
        public static string Vocational_studies_certificate {
            get {
                return ResourceManager.GetString("Vocational_studies_certificate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to WAEC/WASSCE Grading System.
        /// </summary>
        public static string WAEC_WASSCE_Grading_System {
            get {
                return ResourceManager.GetString("WAEC_WASSCE_Grading_System", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Wage management.
        /// </summary>
        public static string Wage_management {
            get {
                return ResourceManager.GetString("Wage_management", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Wages.
        /// </summary>
        public static string Wages {
            get {
                return ResourceManager.GetString("Wages", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Waiting ({0}).
        /// </summary>
        public static string Waiting__0_ {
            get {
                return ResourceManager.GetString("Waiting__0_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Washing.
        /// </summary>
        public static string Washing {
            get {
                return ResourceManager.GetString("Washing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Water.
        /// </summary>
        public static string Water {
            get {
                return ResourceManager.GetString("Water", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Wave.
        /// </summary>
        public static string Wave {
            get {
                return ResourceManager.GetString("Wave", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to We are always looking for ways to improve our platform . {0} Please let us know if you have any feedback or suggestions .
        /// </summary>
        public static string We_are_always_looking_for_ways_to_improve_our_platform__0_Please_let_us_know_if_you_have_any_feedback_or_suggestions_ {
            get {
                return ResourceManager.GetString("We_are_always_looking_for_ways_to_improve_our_platform__0_Please_let_us_know_if_you_hav" +
                        "e_any_feedback_or_suggestions_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to We couldn&apos;t print student ID this time, please try again.
        /// </summary>
        public static string We_couldn_t_print_student_ID_this_time__please_try_again_ {
            get {
                return ResourceManager.GetString("We_couldn_t_print_student_ID_this_time__please_try_again_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to We&apos;d love to hear from you! Reach out with questions, feedback, or just to say hi!.
        /// </summary>
        public static string We_d_love_to_hear_from_you__Reach_out_with_questions__feedback__or_just_to_say_hi_ {
            get {
                return ResourceManager.GetString("We_d_love_to_hear_from_you__Reach_out_with_questions__feedback__or_just_to_say_hi_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to We will add you some test data . You will be able to delete them later.
        /// </summary>
        public static string We_will_add_you_some_test_data__you_will_be_able_to_delete_them_later {
            get {
                return ResourceManager.GetString("We_will_add_you_some_test_data__you_will_be_able_to_delete_them_later", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to We will contact you as soon as possible .
        /// </summary>
        public static string We_will_contact_you_as_soon_as_possible {
            get {
                return ResourceManager.GetString("We_will_contact_you_as_soon_as_possible", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to We will contact you shortly .
        /// </summary>
        public static string We_will_contact_you_shortly_ {
            get {
                return ResourceManager.GetString("We_will_contact_you_shortly_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to We will send an email to the student with a link to complete the registration process..
        /// </summary>
        public static string We_will_send_an_email_to_the_student_with_a_link_to_complete_the_registration_process_ {
            get {
                return ResourceManager.GetString("We_will_send_an_email_to_the_student_with_a_link_to_complete_the_registration_process" +
                        "_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to We will send an email with a link to complete the registration process..
        /// </summary>
        public static string We_will_send_an_email_with_a_link_to_complete_the_registration_process_ {
            get {
                return ResourceManager.GetString("We_will_send_an_email_with_a_link_to_complete_the_registration_process_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Weak.
        /// </summary>
        public static string Weak {
            get {
                return ResourceManager.GetString("Weak", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Wed.
        /// </summary>
        public static string Wed {
            get {
                return ResourceManager.GetString("Wed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Wednesday.
        /// </summary>
        public static string Wednesday {
            get {
                return ResourceManager.GetString("Wednesday", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Weekly Time Load.
        /// </summary>
        public static string Weekly_Time_Load {
            get {
                return ResourceManager.GetString("Weekly_Time_Load", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Weekly Timetable.
        /// </summary>
        public static string Weekly_Timetable {
            get {
                return ResourceManager.GetString("Weekly_Timetable", resourceCulture);
            }
        }
    }
}
