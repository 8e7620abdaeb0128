namespace galneTra.Platform.Geo.Standard {
    using System;
    
    
    public partial class Lang {
        
        /// <summary>
        ///   Looks up a localized string similar to Enrollment.
        /// </summary>
        public static string Enrollment {
            get {
                return ResourceManager.GetString("Enrollment", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Enrollment end date.
        /// </summary>
        public static string Enrollment_end_date {
            get {
                return ResourceManager.GetString("Enrollment end date", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Enrollment not found.
        /// </summary>
        public static string Enrollment_not_found {
            get {
                return ResourceManager.GetString("Enrollment_not_found", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Enrollment Number.
        /// </summary>
        public static string Enrollment_Number {
            get {
                return ResourceManager.GetString("Enrollment Number", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Enrollment start date.
        /// </summary>
        public static string Enrollment_start_date {
            get {
                return ResourceManager.GetString("Enrollment start date", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Enrollments.
        /// </summary>
        public static string Enrollments {
            get {
                return ResourceManager.GetString("Enrollments", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The enrollment is not in waiting state, and can not be deleted.
        /// </summary>
        public static string EnrollmeThe_enrollment_is_not_in_waiting_state_and_can_not_be_deleted_ {
            get {
                return ResourceManager.GetString("EnrollmeThe_enrollment_is_not_in_waiting_state_and_can_not_be_deleted_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to &apos;{0}&apos; is not authorized to &apos;{1}&apos;.
        /// </summary>
        public static string Ensure__0__is_not_authorized_to__1__ {
            get {
                return ResourceManager.GetString("Ensure__0__is_not_authorized_to__1__", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ensure that you&apos;re connected to the internet and try again..
        /// </summary>
        public static string Ensure_that_you_are_connected_to_the_internet_and_try_again_ {
            get {
                return ResourceManager.GetString("Ensure_that_you_are_connected_to_the_internet_and_try_again_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Enter a valid name.
        /// </summary>
        public static string Enter_a_valid_name {
            get {
                return ResourceManager.GetString("Enter_a_valid_name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Enter a value.
        /// </summary>
        public static string Enter_a_value {
            get {
                return ResourceManager.GetString("Enter_a_value", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Enter an email.
        /// </summary>
        public static string Enter_an_email {
            get {
                return ResourceManager.GetString("Enter_an_email", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Enter at least 2 characters.
        /// </summary>
        public static string Enter_at_least_2_characters {
            get {
                return ResourceManager.GetString("Enter_at_least_2_characters", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Enter at least 3 characters.
        /// </summary>
        public static string Enter_at_least_3_characters {
            get {
                return ResourceManager.GetString("Enter_at_least_3_characters", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Enter or choose a valid session.
        /// </summary>
        public static string Enter_or_choose_a_valid_session {
            get {
                return ResourceManager.GetString("Enter_or_choose_a_valid_session", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Enter your school informations.
        /// </summary>
        public static string Enter_your_school_informations {
            get {
                return ResourceManager.GetString("Enter_your_school_informations", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Enter your username.
        /// </summary>
        public static string enter_your_username {
            get {
                return ResourceManager.GetString("enter_your_username", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Enterprise.
        /// </summary>
        public static string Enterprise {
            get {
                return ResourceManager.GetString("Enterprise", resourceCulture);
            }
        }
        
        public static string Entertainment {
            get {
                return ResourceManager.GetString("Entertainment", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Entity &apos;{0}&apos; With id ({1}), is not associated with any school.
        /// </summary>
        public static string Entity__0__with_id__1__is_not_associated_with_a_school_ {
            get {
                return ResourceManager.GetString("Entity__0__with_id__1__is_not_associated_with_a_school_", resourceCulture);
            }
        }
        
        public static string Error {
            get {
                return ResourceManager.GetString("Error", resourceCulture);
            }
        }
        
        public static string Error_adding__0__with_id__1_ {
            get {
                return ResourceManager.GetString("Error_adding__0__with_id__1_", resourceCulture);
            }
        }
        
        public static string Error_deleting__0__with_id__1__ {
            get {
                return ResourceManager.GetString("Error_deleting__0__with_id__1__", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Error deserializing &apos;{0}&apos; into &apos;{1}&apos;.
        /// </summary>
        public static string Error_deserializing__0__into__1__ {
            get {
                return ResourceManager.GetString("Error_deserializing__0__into__1__", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Error Details.
        /// </summary>
        public static string Error_Details {
            get {
                return ResourceManager.GetString("Error Details", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Error exporting data.
        /// </summary>
        public static string Error_exporting_data {
            get {
                return ResourceManager.GetString("Error_exporting_data", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Error importing student, {0}.
        /// </summary>
        public static string Error_importing_student__0_ {
            get {
                return ResourceManager.GetString("Error_importing_student__0_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to An error occured while saving &apos;{0}&apos; to the database.
        /// </summary>
        public static string Error_saving__0__to_the_database_ {
            get {
                return ResourceManager.GetString("Error_saving__0__to_the_database_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Error updating &apos;{0}&apos; with id {1}.
        /// </summary>
        public static string Error_updating__0__with_id__1_ {
            get {
                return ResourceManager.GetString("Error_updating__0__with_id__1_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Error updating &apos;{0}&apos; with ID:({1}).
        /// </summary>
        public static string Error_updating__0__with_id__1__ {
            get {
                return ResourceManager.GetString("Error_updating__0__with_id__1__", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to An error occured while updating the database.
        /// </summary>
        public static string Error_while_updating_the_database_ {
            get {
                return ResourceManager.GetString("Error_while_updating_the_database_", resourceCulture);
            }
        }
        
        public static string ErrorSmile {
            get {
                return ResourceManager.GetString("ErrorSmile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to We are currently down for a scheduled maintenance and should be back soon.
        /// </summary>
        public static string ErrWe_are_currently_down_for_a_scheduled_maintenance_and_should_be_back_soon_ {
            get {
                return ResourceManager.GetString("ErrWe_are_currently_down_for_a_scheduled_maintenance_and_should_be_back_soon_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to galneTra - the best school management software.
        /// </summary>
        public static string galneTra__the_best_school_management_software_ {
            get {
                return ResourceManager.GetString("galneTra__the_best_school_management_software_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to galneTra Cloud is a cloud based solution for galneTra.
        /// </summary>
        public static string galneTra_Cloud_is_a_cloud_based_solution_for_galneTra {
            get {
                return ResourceManager.GetString("galneTra Cloud is a cloud based solution for galneTra", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to galneTra is a modern school management software. download it from this link.
        /// </summary>
        public static string galneTra_is_a_modern_school_management_software__download_it_from_this_link_ {
            get {
                return ResourceManager.GetString("galneTra_is_a_modern_school_management_software__download_it_from_this_link_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to galneTra is free to use for up to {0} students.
        /// </summary>
        public static string galneTra_is_free_to_use_for_up_to__0__students_ {
            get {
                return ResourceManager.GetString("galneTra_is_free_to_use_for_up_to__0__students_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to You are running the latest version of galneTra.
        /// </summary>
        public static string galneTra_is_up_to_date_ {
            get {
                return ResourceManager.GetString("galneTra_is_up_to_date_", resourceCulture);
            }
        }
        
        public static string galneTra_Server {
            get {
                return ResourceManager.GetString("galneTra_Server", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to galneTra_Server For on-premise client-server self hosting.
        /// </summary>
        public static string galneTra_Server_for_on_premise_client_server_self_hosting {
            get {
                return ResourceManager.GetString("galneTra_Server_for_on_premise_client_server_self_hosting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to galneTra updated to version {0} successfully.
        /// </summary>
        public static string galneTra_updated_to_version__0__successfully_ {
            get {
                return ResourceManager.GetString("galneTra_updated_to_version__0__successfully_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Evaluation.
        /// </summary>
        public static string Evaluation {
            get {
                return ResourceManager.GetString("Evaluation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Evaluation date.
        /// </summary>
        public static string Evaluation_date {
            get {
                return ResourceManager.GetString("Evaluation_date", resourceCulture);
            }
        }
        
        public static string Evening {
            get {
                return ResourceManager.GetString("Evening", resourceCulture);
            }
        }
        
        public static string Examinations {
            get {
                return ResourceManager.GetString("Examinations", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Examinations Marked.
        /// </summary>
        public static string Examinations_Marked {
            get {
                return ResourceManager.GetString("Examinations Marked", resourceCulture);
            }
        }
        
        public static string Excellent {
            get {
                return ResourceManager.GetString("Excellent", resourceCulture);
            }
        }
        
        public static string Excursions {
            get {
                return ResourceManager.GetString("Excursions", resourceCulture);
            }
        }
        
        public static string Excuse {
            get {
                return ResourceManager.GetString("Excuse", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Execute.
        /// </summary>
        public static string Execute {
            get {
                return ResourceManager.GetString("Execute", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Executed.
        /// </summary>
        public static string Executed {
            get {
                return ResourceManager.GetString("Executed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Executing.
        /// </summary>
        public static string Executing {
            get {
                return ResourceManager.GetString("Executing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Exit.
        /// </summary>
        public static string Exit {
            get {
                return ResourceManager.GetString("Exit", resourceCulture);
            }
        }
        
        public static string Expelled {
            get {
                return ResourceManager.GetString("Expelled", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Expense.
        /// </summary>
        public static string Expense {
            get {
                return ResourceManager.GetString("Expense", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Expenses.
        /// </summary>
        public static string Expenses {
            get {
                return ResourceManager.GetString("Expenses", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Expenses as of {0:f}.
        /// </summary>
        public static string Expenses_as_of__0_f_ {
            get {
                return ResourceManager.GetString("Expenses_as_of__0_f_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to expired.
        /// </summary>
        public static string Expired {
            get {
                return ResourceManager.GetString("Expired", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Expiry Date.
        /// </summary>
        public static string ExpiryDate {
            get {
                return ResourceManager.GetString("ExpiryDate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Export.
        /// </summary>
        public static string Export {
            get {
                return ResourceManager.GetString("Export", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Export All Expenses To Excel.
        /// </summary>
        public static string Export_All_Expenses_To_Excel {
            get {
                return ResourceManager.GetString("Export All Expenses To Excel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Export All Paid School Fees To Excel.
        /// </summary>
        public static string Export_All_Paid_School_Fees_To_Excel {
            get {
                return ResourceManager.GetString("Export All Paid School Fees To Excel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Export All Payments By This Student To Excel.
        /// </summary>
        public static string Export_All_Payments_By_This_Student_To_Excel {
            get {
                return ResourceManager.GetString("Export All Payments By This Student To Excel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Export insolvent students.
        /// </summary>
        public static string Export_insolvent_students {
            get {
                return ResourceManager.GetString("Export insolvent students", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Export my data.
        /// </summary>
        public static string Export_my_data {
            get {
                return ResourceManager.GetString("Export my data", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Export solvent students.
        /// </summary>
        public static string Export_solvent_students {
            get {
                return ResourceManager.GetString("Export solvent students", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Export Students Marks.
        /// </summary>
        public static string Export_Students_Marks {
            get {
                return ResourceManager.GetString("Export Students Marks", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Export Students...
        /// </summary>
        public static string Export_Students_to_PDF_or_Excel {
            get {
                return ResourceManager.GetString("Export Students to PDF or Excel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Export to PDF.
        /// </summary>
        public static string Export_to_PDF {
            get {
                return ResourceManager.GetString("Export to PDF", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Export Your Data.
        /// </summary>
        public static string Export_Your_Data {
            get {
                return ResourceManager.GetString("Export Your Data", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Exported  {0} records to Excel.
        /// </summary>
        public static string Exported__0__records_to_Excel_ {
            get {
                return ResourceManager.GetString("Exported__0__records_to_Excel_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Exported  {0} records to pdf.
        /// </summary>
        public static string Exported__0__records_to_pdf {
            get {
                return ResourceManager.GetString("Exported__0__records_to_pdf", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Exported records to pdf successfully.
        /// </summary>
        public static string Exported_records_to_pdf_successfully_ {
            get {
                return ResourceManager.GetString("Exported_records_to_pdf_successfully_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Exported successfully.
        /// </summary>
        public static string Exported_successfully_ {
            get {
                return ResourceManager.GetString("Exported_successfully_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Exporting to excel file...
        /// </summary>
        public static string Exporting_to_excel_file___ {
            get {
                return ResourceManager.GetString("Exporting_to_excel_file___", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Exporting to PDF file...
        /// </summary>
        public static string Exporting_to_PDF_file___ {
            get {
                return ResourceManager.GetString("Exporting_to_PDF_file___", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to describe has.
        /// </summary>
        public static string Extensions_Describe_Has {
            get {
                return ResourceManager.GetString("Extensions_Describe_Has", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to describe has to.
        /// </summary>
        public static string Extensions_Describe_Has_To {
            get {
                return ResourceManager.GetString("Extensions_Describe_Has_To", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to N* check.
        /// </summary>
        public static string Extensions_N_check_ {
            get {
                return ResourceManager.GetString("Extensions_N_check ", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to N* Reference.
        /// </summary>
        public static string Extensions_N_Reference {
            get {
                return ResourceManager.GetString("Extensions_N_Reference", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to N* Reference.
        /// </summary>
        public static string Extensions_N_Reference_ {
            get {
                return ResourceManager.GetString("Extensions_N_Reference_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Received by.
        /// </summary>
        public static string Extensions_Received_by_ {
            get {
                return ResourceManager.GetString("Extensions_Received_by_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Total Due:.
        /// </summary>
        public static string Extensions_Total_Due_ {
            get {
                return ResourceManager.GetString("Extensions_Total_Due_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Extra Curricular.
        /// </summary>
        public static string Extra_Curricular {
            get {
                return ResourceManager.GetString("Extra_Curricular", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Extra Curricular Activities.
        /// </summary>
        public static string Extra_Curricular_Activities {
            get {
                return ResourceManager.GetString("Extra_Curricular_Activities", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Faculty.
        /// </summary>
        public static string Faculty {
            get {
                return ResourceManager.GetString("Faculty", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Fail.
        /// </summary>
        public static string Fail {
            get {
                return ResourceManager.GetString("Fail", resourceCulture);
            }
        }
        
        public static string Failed {
            get {
                return ResourceManager.GetString("Failed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Failed items.
        /// </summary>
        public static string Failed_items {
            get {
                return ResourceManager.GetString("Failed items", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Failed to add data to exporter.
        /// </summary>
        public static string Failed_to_add_data_to_exporter_ {
            get {
                return ResourceManager.GetString("Failed_to_add_data_to_exporter_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to failed to create a file share.
        /// </summary>
        public static string Failed_to_create_a_file_share_ {
            get {
                return ResourceManager.GetString("Failed_to_create_a_file_share_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to failed to create account for &apos;{0}&apos;.
        /// </summary>
        public static string Failed_to_create_account_for__0__ {
            get {
                return ResourceManager.GetString("Failed_to_create_account_for__0__", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to failed to create local user account.
        /// </summary>
        public static string Failed_to_create_local_user_account_ {
            get {
                return ResourceManager.GetString("Failed_to_create_local_user_account_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Failed to deliver:.
        /// </summary>
        public static string Failed_to_deliver_ {
            get {
                return ResourceManager.GetString("Failed to deliver:", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Failed to export {0} to {1} file {2}. [{3}].
        /// </summary>
        public static string Failed_to_export__0__to__1__file__2__3_ {
            get {
                return ResourceManager.GetString("Failed_to_export__0__to__1__file__2__3_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to An error occured while exporting to {0} file {1}- {2}.
        /// </summary>
        public static string Failed_to_export_to__0__file__1__2_ {
            get {
                return ResourceManager.GetString("Failed_to_export_to__0__file__1__2_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to failed to fill cell {&quot;{0} - {1}&quot;} with value [&quot;{2}&quot; - {3}.{4}].
        /// </summary>
        public static string Failed_to_fill_cell__0___1__with_value__2___3__4_ {
            get {
                return ResourceManager.GetString("Failed_to_fill_cell__0___1__with_value__2___3__4_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Failed to find &apos;{0}&apos; with Id {1}.
        /// </summary>
        public static string Failed_to_find__0__with_id__1_ {
            get {
                return ResourceManager.GetString("Failed_to_find__0__with_id__1_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Failed to find &apos;{0}&apos; with Id {1}.
        /// </summary>
        public static string Failed_to_find__0__with_number__1_ {
            get {
                return ResourceManager.GetString("Failed_to_find__0__with_number__1_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Failed to get value for {0} from {1} - {2}.{3}.
        /// </summary>
        public static string Failed_to_get_value_for__0__from__1___2__3_ {
            get {
                return ResourceManager.GetString("Failed_to_get_value_for__0__from__1___2__3_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Failed to login.
        /// </summary>
        public static string Failed_to_login {
            get {
                return ResourceManager.GetString("Failed_to_login", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Failed to login with &apos;{0}&apos;, please try again later.
        /// </summary>
        public static string Failed_to_login_with__0___please_try_again_later_ {
            get {
                return ResourceManager.GetString("Failed_to_login_with__0___please_try_again_later_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to failed to map {0} from {1} - {2}.{3}.
        /// </summary>
        public static string Failed_to_map__0__from__1___2__3_ {
            get {
                return ResourceManager.GetString("Failed_to_map__0__from__1___2__3_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to failed to open file for {0} export ({1}-{2}).
        /// </summary>
        public static string Failed_to_open_file_for__0__export__1__2_ {
            get {
                return ResourceManager.GetString("Failed_to_open_file_for__0__export__1__2_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Failed to reset your password, please try again later.
        /// </summary>
        public static string Failed_to_reset_your_password__please_try_again_later_ {
            get {
                return ResourceManager.GetString("Failed_to_reset_your_password__please_try_again_later_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to failed to resolve user context.
        /// </summary>
        public static string Failed_to_resolve_user_context_ {
            get {
                return ResourceManager.GetString("Failed_to_resolve_user_context_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Failed to send license request.
        /// </summary>
        public static string Failed_to_send_license_request_ {
            get {
                return ResourceManager.GetString("Failed_to_send_license_request_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Failed to sign up, please try again later.
        /// </summary>
        public static string Failed_to_sign_up__please_try_again_later_ {
            get {
                return ResourceManager.GetString("Failed_to_sign_up__please_try_again_later_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Failed to update the database.
        /// </summary>
        public static string Failed_to_update_the_database {
            get {
                return ResourceManager.GetString("Failed_to_update_the_database", resourceCulture);
            }
        }
        
        public static string Fair {
            get {
                return ResourceManager.GetString("Fair", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Fairly Good.
        /// </summary>
        public static string Fairly_Good {
            get {
                return ResourceManager.GetString("Fairly_Good", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Fee.
        /// </summary>
        public static string Fee {
            get {
                return ResourceManager.GetString("Fee", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Fee with same name exist for this bill.
        /// </summary>
        public static string Fee_with_same_name_exist_for_this_bill {
            get {
                return ResourceManager.GetString("Fee_with_same_name_exist_for_this_bill", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Enter at least 3 characters.
        /// </summary>
        public static string FeeRecipsRefValidator_at_least_3_characters {
            get {
                return ResourceManager.GetString("FeeRecipsRefValidator_at_least_3_characters", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This reference already exists.
        /// </summary>
        public static string FeeRecipsRefValidator_This_reference_already_exists {
            get {
                return ResourceManager.GetString("FeeRecipsRefValidator_This_reference_already_exists", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Fees Already Paid.
        /// </summary>
        public static string Fees_already_paid {
            get {
                return ResourceManager.GetString("Fees_already_paid", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0}&apos;s should be deleted before deleting {1}.
        /// </summary>
        public static string FeesService_Depending__0_s_should_be_deleted_before_deleting__1_ {
            get {
                return ResourceManager.GetString("FeesService_Depending__0_s_should_be_deleted_before_deleting__1_", resourceCulture);
            }
        }
        
        public static string Female {
            get {
                return ResourceManager.GetString("Female", resourceCulture);
            }
        }
        
        public static string Feminine {
            get {
                return ResourceManager.GetString("Feminine", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Field Trip/Excursions.
        /// </summary>
        public static string Field_Trip___Excursions {
            get {
                return ResourceManager.GetString("Field_Trip___Excursions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to File.
        /// </summary>
        public static string File {
            get {
                return ResourceManager.GetString("File", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to File is not found..
        /// </summary>
        public static string File_is_not_found_ {
            get {
                return ResourceManager.GetString("File_is_not_found_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to File not found.
        /// </summary>
        public static string File_not_found {
            get {
                return ResourceManager.GetString("File_not_found", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to FileEntry.
        /// </summary>
        public static string FileEntry {
            get {
                return ResourceManager.GetString("FileEntry", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Files.
        /// </summary>
        public static string Files {
            get {
                return ResourceManager.GetString("Files", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Finance.
        /// </summary>
        public static string Finance {
            get {
                return ResourceManager.GetString("Finance", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Financial Resources Management.
        /// </summary>
        public static string Financial_Resources_Management {
            get {
                return ResourceManager.GetString("Financial Resources Management", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Financial statement saved successfully.
        /// </summary>
        public static string Financial_statement_saved_successfully_ {
            get {
                return ResourceManager.GetString("Financial_statement_saved_successfully_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to finishing....
        /// </summary>
        public static string Finishing____ {
            get {
                return ResourceManager.GetString("Finishing____", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to First.
        /// </summary>
        public static string first {
            get {
                return ResourceManager.GetString("first", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to First Enrollment.
        /// </summary>
        public static string First_Enrollment {
            get {
                return ResourceManager.GetString("First_Enrollment", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to First Name.
        /// </summary>
        public static string First_Name {
            get {
                return ResourceManager.GetString("First Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to First No. &apos;{0}&apos; found with the given criteria.
        /// </summary>
        public static string First_No__0__found_with_the_given_criteria {
            get {
                return ResourceManager.GetString("First_No__0__found_with_the_given_criteria", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to First or lastname name.
        /// </summary>
        public static string First_or_lastname_name {
            get {
                return ResourceManager.GetString("First or lastname name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to FirstName.
        /// </summary>
        public static string FirstName {
            get {
                return ResourceManager.GetString("FirstName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to FiveYearly.
        /// </summary>
        public static string FiveYearly {
            get {
                return ResourceManager.GetString("FiveYearly", resourceCulture);
            }
        }
        
        public static string For {
            get {
                return ResourceManager.GetString("For", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to For any questions, please contact {0}.
        /// </summary>
        public static string For_any_questions__please_contact__0__ {
            get {
                return ResourceManager.GetString("For_any_questions__please_contact__0__", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Forbidden.
        /// </summary>
        public static string Forbidden {
            get {
                return ResourceManager.GetString("Forbidden", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Four Point Alpha Grading {A+,A, A-, B+,B,B-,C+,C,C-,D,D-,F}.
        /// </summary>
        public static string Four_Point_Alpha_Grading__A__A___B___B__B___C___C__C___D___D__F_ {
            get {
                return ResourceManager.GetString("Four_Point_Alpha_Grading__A__A___B___B__B___C___C__C___D___D__F_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Four Point Alpha Grading {A,B,C,D,F}.
        /// </summary>
        public static string Four_Point_Alpha_Grading__A__B__C__D__F_ {
            get {
                return ResourceManager.GetString("Four_Point_Alpha_Grading__A__B__C__D__F_", resourceCulture);
            }
        }
        
        public static string Free {
            get {
                return ResourceManager.GetString("Free", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Free wesite.
        /// </summary>
        public static string Free_website {
            get {
                return ResourceManager.GetString("Free_website", resourceCulture);
            }
        }
        
        public static string French {
            get {
                return ResourceManager.GetString("French", resourceCulture);
            }
        }
        
        public static string Fri {
            get {
                return ResourceManager.GetString("Fri", resourceCulture);
            }
        }
        
        public static string Friday {
            get {
                return ResourceManager.GetString("Friday", resourceCulture);
            }
        }
        
        public static string From {
            get {
                return ResourceManager.GetString("From", resourceCulture);
            }
        }
        
        public static string Fula {
            get {
                return ResourceManager.GetString("Fula", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Fulfilled.
        /// </summary>
        public static string Fulfilled {
            get {
                return ResourceManager.GetString("Fulfilled", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Fulfilling.
        /// </summary>
        public static string Fulfilling {
            get {
                return ResourceManager.GetString("Fulfilling", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Fulfillment method &apos;{0}&apos; is not implemented.
        /// </summary>
        public static string Fulfillment_method__0__is_not_implemented_ {
            get {
                return ResourceManager.GetString("Fulfillment_method__0__is_not_implemented_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Full Name.
        /// </summary>
        public static string FullName {
            get {
                return ResourceManager.GetString("FullName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Full Time.
        /// </summary>
        public static string FullTime {
            get {
                return ResourceManager.GetString("FullTime", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Fundamental School.
        /// </summary>
        public static string Fundamental_School {
            get {
                return ResourceManager.GetString("Fundamental_School", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Fundraising.
        /// </summary>
        public static string Fundraising {
            get {
                return ResourceManager.GetString("Fundraising", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Galileo High school.
        /// </summary>
        public static string Galileo_High_school {
            get {
                return ResourceManager.GetString("Galileo_High_school", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Gathering &apos;{0}&apos; data....
        /// </summary>
        public static string Gathering__0__data____ {
            get {
                return ResourceManager.GetString("Gathering__0__data____", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Gender.
        /// </summary>
        public static string Gender {
            get {
                return ResourceManager.GetString("Gender", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to General.
        /// </summary>
        public static string General {
            get {
                return ResourceManager.GetString("General", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to General Average.
        /// </summary>
        public static string General_Average {
            get {
                return ResourceManager.GetString("General Average", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Generate Planning.
        /// </summary>
        public static string Generate_Planning {
            get {
                return ResourceManager.GetString("Generate Planning", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to generate Report Cards.
        /// </summary>
        public static string Generate_Report_Cards {
            get {
                return ResourceManager.GetString("Generate Report Cards", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Generated Schedule.
        /// </summary>
        public static string Generated_Schedule {
            get {
                return ResourceManager.GetString("Generated_Schedule", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to generating enrollments to ....
        /// </summary>
        public static string Generating_enrollments_to_ {
            get {
                return ResourceManager.GetString("Generating_enrollments_to_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to generating enrolls....
        /// </summary>
        public static string Generating_enrolls____ {
            get {
                return ResourceManager.GetString("Generating_enrolls____", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Generating payments for ....
        /// </summary>
        public static string Generating_payments_for_ {
            get {
                return ResourceManager.GetString("Generating_payments_for_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The end date must be greater than the start date.
        /// </summary>
        public static string GenericController_Normalize_The_end_date_must_be_greater_than_the_start_date {
            get {
                return ResourceManager.GetString("GenericController_Normalize_The_end_date_must_be_greater_than_the_start_date", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The record you attempted to update {0}, was modified by another user after you got the original value. {1} The update of your record was rejected..
        /// </summary>
        public static string GenericContThe_record_you_attempted_to_update_0_was_modified_by_another_user_after_you_got_the_original_value__1_The_update_of_your_record_was_rejected_ {
            get {
                return ResourceManager.GetString("GenericContThe_record_you_attempted_to_update_0_was_modified_by_another_user_after_you_got_the_origin" +
                        "al_value__1_The_update_of_your_record_was_rejected_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Geography.
        /// </summary>
        public static string Geography {
            get {
                return ResourceManager.GetString("Geography", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Geometry.
        /// </summary>
        public static string Geometry {
            get {
                return ResourceManager.GetString("Geometry", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Get more out of galneTra.
        /// </summary>
        public static string Get_more_out_of_galneTra {
            get {
                return ResourceManager.GetString("Get more out of galneTra", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Gifts.
        /// </summary>
        public static string Gifts {
            get {
                return ResourceManager.GetString("Gifts", resourceCulture);
            }
        }
        
        public static string Good {
            get {
                return ResourceManager.GetString("Good", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Gpa.
        /// </summary>
        public static string Gpa {
            get {
                return ResourceManager.GetString("Gpa", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Grade.
        /// </summary>
        public static string Grade {
            get {
                return ResourceManager.GetString("Grade", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Grade evaluations.
        /// </summary>
        public static string Grade_evaluations {
            get {
                return ResourceManager.GetString("Grade_evaluations", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Grade examinations assigned to you.
        /// </summary>
        public static string Grade_examinations_assigned_to_you {
            get {
                return ResourceManager.GetString("Grade examinations assigned to you", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Grade Calculus.
        /// </summary>
        public static string GradeCalculus {
            get {
                return ResourceManager.GetString("GradeCalculus", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Graded by.
        /// </summary>
        public static string Graded_by {
            get {
                return ResourceManager.GetString("Graded_by", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Graded on.
        /// </summary>
        public static string Graded_on {
            get {
                return ResourceManager.GetString("Graded_on", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Grade Scale.
        /// </summary>
        public static string GradeScale {
            get {
                return ResourceManager.GetString("GradeScale", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Grading System.
        /// </summary>
        public static string GradingSystem {
            get {
                return ResourceManager.GetString("GradingSystem", resourceCulture);
            }
        }
        
        public static string Graduate {
            get {
                return ResourceManager.GetString("Graduate", resourceCulture);
            }
        }
        
        public static string Graduated {
            get {
                return ResourceManager.GetString("Graduated", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Granted.
        /// </summary>
        public static string Granted {
            get {
                return ResourceManager.GetString("Granted", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to granting ....
        /// </summary>
        public static string Granting {
            get {
                return ResourceManager.GetString("Granting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Group.
        /// </summary>
        public static string Group {
            get {
                return ResourceManager.GetString("Group", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Group Code.
        /// </summary>
        public static string Group_Code {
            get {
                return ResourceManager.GetString("Group Code", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Group Pay / Income %.
        /// </summary>
        public static string Group_Income_Percentage {
            get {
                return ResourceManager.GetString("Group_Income_Percentage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Group is busy.
        /// </summary>
        public static string Group_is_busy {
            get {
                return ResourceManager.GetString("Group_is_busy", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please enter a valid group name.
        /// </summary>
        public static string Group_name_can_not_be_empty {
            get {
                return ResourceManager.GetString("Group_name_can_not_be_empty", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Group not found.
        /// </summary>
        public static string Group_not_found {
            get {
                return ResourceManager.GetString("Group_not_found", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Group with same code exists for this track.
        /// </summary>
        public static string Group_with_same_code_exists_for_this_track {
            get {
                return ResourceManager.GetString("Group_with_same_code_exists_for_this_track", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Group with same name and level exist. Please chose another name....
        /// </summary>
        public static string Group_with_same_name_and_level_exist__Please_chose_another_name_ {
            get {
                return ResourceManager.GetString("Group_with_same_name_and_level_exist__Please_chose_another_name_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Attendances.
        /// </summary>
        public static string GroupAttendanceViewModel_Attendances {
            get {
                return ResourceManager.GetString("GroupAttendanceViewModel_Attendances", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Group bills deleted successfully!.
        /// </summary>
        public static string GroupBills_deleted_successfully {
            get {
                return ResourceManager.GetString("GroupBills_deleted_successfully", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Billing plans allow students to pay for their courses in installments

        ///

        ///• When enrolling, a student can choose a billing plan that best suit them.

        ///

        ///• Some can chose to pay in full, others in monthly, quarterly or yearly installments.

        ///

        ///•
        /// </summary>
        public static string GroupInvoicesViewModel_GroupInvoicesViewModel_Billing_plans_allow_students_to_pay_for_their_courses_in_installments__0_When_enrolling__a_student_can_choose_a_billing_plan_that_best_suit_them__1_Some_can_chose_to_pay_in_full__others_in_monthly__quarterly_or_yearly_installments__2_ {
            get {
                return ResourceManager.GetString("GroupInvoicesViewModel_GroupInvoicesViewModel_Billing_plans_allow_students_to_pay_for_their_course" +
                        "s_in_installments__0_When_enrolling__a_student_can_choose_a_billing_plan_that_best_suit_them__1_Some_can_chose" +
                        "_to_pay_in_full__others_in_monthly__quarterly_or_yearly_installments__2_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Return an existing code.
        /// </summary>
        public static string GroupNumberValidator_enter_a_valid_code {
            get {
                return ResourceManager.GetString("GroupNumberValidator_enter_a_valid_code", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Groups.
        /// </summary>
        public static string Groups {
            get {
                return ResourceManager.GetString("Groups", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Groups taught.
        /// </summary>
        public static string Groups_taught {
            get {
                return ResourceManager.GetString("Groups_taught", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Can&apos;t delete group, because &apos;{0}&apos; students are currently enrolled to it.
        /// </summary>
        public static string GroupsService_Can_not_delete_group__because__0__students_are_currently_enrolled_to_it_ {
            get {
                return ResourceManager.GetString("GroupsService_Can_not_delete_group__because__0__students_are_currently_enrolled_to_it_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Guardian Space.
        /// </summary>
        public static string Guardian_Space {
            get {
                return ResourceManager.GetString("Guardian_Space", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Gynecology.
        /// </summary>
        public static string Gynecology {
            get {
                return ResourceManager.GetString("Gynecology", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Half Year.
        /// </summary>
        public static string Half_Year {
            get {
                return ResourceManager.GetString("Half_Year", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Half Yearly.
        /// </summary>
        public static string Half_Yearly {
            get {
                return ResourceManager.GetString("Half_Yearly", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Handicapped.
        /// </summary>
        public static string Handicapped {
            get {
                return ResourceManager.GetString("Handicapped", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Has.
        /// </summary>
        public static string Has {
            get {
                return ResourceManager.GetString("Has", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to has been de registered from &apos;{0}&apos;, effective on &apos;{1}&apos;.
        /// </summary>
        public static string has_been_de_registered_from__0__effective_on__1__ {
            get {
                return ResourceManager.GetString("has_been_de_registered_from__0__effective_on__1__", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Has not completed any level yet.
        /// </summary>
        public static string Has_not_completed_any_level_yet_ {
            get {
                return ResourceManager.GetString("Has_not_completed_any_level_yet_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to has not yet paid all fees due to the school for the current school year.
        /// </summary>
        public static string Has_paid_all_fees_due_to_the_school_for_the_current_school_year_ {
            get {
                return ResourceManager.GetString("Has_paid_all_fees_due_to_the_school_for_the_current_school_year_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Haven&apos;t Completed &apos;{0}&apos;.
        /// </summary>
        public static string Haven_t_Completed__0_ {
            get {
                return ResourceManager.GetString("Haven_t_Completed__0_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to He.
        /// </summary>
        public static string he {
            get {
                return ResourceManager.GetString("he", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Header Row.
        /// </summary>
        public static string Header_Row {
            get {
                return ResourceManager.GetString("Header Row", resourceCulture);
            }
        }
        
        public static string HealthState {
            get {
                return ResourceManager.GetString("HealthState", resourceCulture);
            }
        }
        
        public static string Hello {
            get {
                return ResourceManager.GetString("Hello", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Here is the generated schedule for the selected classes and time limits.
        /// </summary>
        public static string Here_is_the_generated_schedule_for_the_selected_classes_and_time_limits {
            get {
                return ResourceManager.GetString("Here_is_the_generated_schedule_for_the_selected_classes_and_time_limits", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Hereby certifies that the person.
        /// </summary>
        public static string Hereby_certifies_that_the_person_ {
            get {
                return ResourceManager.GetString("Hereby_certifies_that_the_person_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to High.
        /// </summary>
        public static string High {
            get {
                return ResourceManager.GetString("High", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to High School.
        /// </summary>
        public static string High_School {
            get {
                return ResourceManager.GetString("High_School", resourceCulture);
            }
        }
    }
}
